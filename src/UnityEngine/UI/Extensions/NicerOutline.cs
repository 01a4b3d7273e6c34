/*
 * Draws an outline behind a UI graphic by copying its mesh eight times, each copy tinted with
 * effectColor and shifted by effectDistance along both axes and both diagonals. ModifyMesh reads
 * the vertex stream, runs ApplyShadow once per direction and writes the enlarged stream back, so
 * every vertex appears nine times. The property setters mark the graphic's vertices dirty so the
 * mesh is rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
	public class NicerOutline : BaseMeshEffect
	{
		[SerializeField]
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);
	
		[SerializeField]
		private bool m_UseGraphicAlpha = true;

	
		public Color effectColor
		{
			get
			{
				return this.m_EffectColor;
			}
			set
			{
				this.m_EffectColor = value;
				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

	
		public Vector2 effectDistance
		{
			get
			{
				return this.m_EffectDistance;
			}
			set
			{
				// Each axis is clamped to ±600.
				if (value.x > 600f)
				{
					value.x = 600f;
				}
				if (value.x < -600f)
				{
					value.x = -600f;
				}
				if (value.y > 600f)
				{
					value.y = 600f;
				}
				if (value.y < -600f)
				{
					value.y = -600f;
				}
				// An unchanged value skips the rebuild.
				if (this.m_EffectDistance == value)
				{
					return;
				}
				this.m_EffectDistance = value;
				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

		public bool useGraphicAlpha
		{
			get
			{
				return this.m_UseGraphicAlpha;
			}
			set
			{
				this.m_UseGraphicAlpha = value;
				if (this.graphic != null)
				{
					this.graphic.SetVerticesDirty();
				}
			}
		}

		protected void ApplyShadowZeroAlloc (List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			UIVertex vt;
			// case 814138: avoid ArgumentOutOfRangeException, expand capacity of verts array if necessary
			int neededCapacity = verts.Count * 2;
			if (verts.Capacity < neededCapacity)
				verts.Capacity = neededCapacity;

			// Each vertex in the range is copied to the end of the list, and its original slot is
			// overwritten with the shifted, tinted copy. The shadows therefore sit earlier in the
			// stream, while the unmodified vertices move to the tail and draw on top.
			for (int i = start; i < end; ++i)
			{
				vt = verts[i];
				verts.Add(vt);

				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				var newColor = color;
				if (m_UseGraphicAlpha)
					newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
				vt.color = newColor;
				verts[i] = vt;
			}
		}

		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			// case 814138: avoid ArgumentOutOfRangeException, expand capacity of verts array if necessary
			int neededCapacity = verts.Count * 2;
			if (verts.Capacity < neededCapacity)
				verts.Capacity = neededCapacity;

			ApplyShadowZeroAlloc(verts, color, start, end, x, y);
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!this.IsActive())
			{
				return;
			}
			List<UIVertex> list = new List<UIVertex>();
			vh.GetUIVertexStream(list);
			Text txt = GetComponent<Text>();
			float resizer = 1;
			if (txt && txt.resizeTextForBestFit)
				resizer = (float)txt.cachedTextGenerator.fontSizeUsedForBestFit / (txt.resizeTextMaxSize - 1);
			
			float eX = effectDistance.x * resizer;
			float eY = effectDistance.y * resizer;
			
			
			int start = 0;
			int end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, eX, eY);
			// Each pass starts where the previous pass moved the original vertices. With N
			// vertices, pass one handles 0..N and pass two handles N..2N, ending with 9N vertices.
			start = end;
			end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, eX, -eY);
			start = end;
			end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, -eX, eY);
			start = end;
			end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, -eX, -eY);
			start = end;
			end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, eX, 0);
			start = end;
			end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, -eX, 0);
			start = end;
			end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, 0, eY);
			start = end;
			end = list.Count;
			this.ApplyShadow(list, effectColor, start, list.Count, 0, -eY);
			vh.Clear();
			vh.AddUIVertexTriangleStream(list);
		}
	}
}
