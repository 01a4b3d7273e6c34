/*
 * Shows the item set for one biome, hides the others, then recolors rock decor with that biome's
 * palette. Items come from the itemsByBiome slots, filled in the inspector, by either SetBiomItems
 * overload or by the editor helper. When the chosen slot is missing, items come instead from the
 * three per-biome arrays chosen by GetItems.
 */
using UnityEngine;

public class SortingScript : MonoBehaviour {

	public Transform[] itemsByBiome;

	//biome: 0 green World, 1 white world, 2-orange world

	public Transform[] greenItems;

	public Transform[] whiteItems;

	public Transform[] orangeItems;

    // Setting colors for sprites for every biome
	public static Color[][] colors = new Color[][] {
		new Color[]{new Color (146f / 255f, 92f / 255f, 52f / 255f),  
                    new Color (120f / 255f, 77f / 255f, 47f / 255f), 
                    new Color (93f / 255f, 42f / 255f, 37f / 255f) },
		new Color[]{new Color (129f / 255f, 167f / 255f, 205f / 255f), 
                    new Color (107f / 255f, 137f / 255f, 161f / 255f), 
                    new Color (71f / 255f, 83f / 255f, 107f / 255f) },
		new Color[]{new Color (84f / 255f, 73f / 255f, 79f / 255f), 
                    new Color (51f / 255f, 43f / 255f, 52f / 255f), 
                    new Color (12f / 255f, 13f / 255f, 16f / 255f) },
	};

	[ContextMenu("Find foliage items")]
	void FindFoliageItems()
	{
		// Editor helper that assigns slots 0, 1 and 2 from the named children; a missing child
		// leaves its slot null.
		var rokItemsNames = new [] {"FoliageParent","FoliageParent-1", "FoliageParent-2" };
		for (int i = 0; i < rokItemsNames.Length; i++)
		{
			SetBiomItems (i, transform.FindChild (rokItemsNames [i]));
			
		}
	}

	/// <summary>
	/// Biomes 0, 1 and 2 map to the green, white and orange arrays; any other value yields null,
	/// which ChangeBiome skips.
	/// </summary>
	Transform[] GetItems(int biome)
	{
		switch (biome) 
		{
		case 0:
			return greenItems;
		case 1:
			return whiteItems;
		case 2:
			return orangeItems;
		}

		return null;
	}

	public void SetBiomItems(Transform[] itemsByBiome)
	{
		this.itemsByBiome = itemsByBiome;
	}

	public void SetBiomItems(int biome, Transform biomeItemsParent)
	{
		if (itemsByBiome == null || itemsByBiome.Length <= biome) {
			// The array grows to three slots, keeping what it holds, so it can be filled one biome
			// at a time.
			System.Array.Resize(ref itemsByBiome, 3);
		}
		itemsByBiome [biome] = biomeItemsParent;
	}

	public void ChangeBiome(int numBiome) 
	{
		if (itemsByBiome != null)
		{
			for(int i=0;i<itemsByBiome.Length;i++)
			{
				if (itemsByBiome [i] != null)
				{
					itemsByBiome [i].gameObject.SetActive (false);
				}
			}
		}

			// Written as the local z of the active items: 0.22 when this object is turned 180
			// degrees about y, otherwise -0.22.
			var yRot = Mathf.Approximately(transform.localRotation.eulerAngles.y, 180f) ? 0.22f : -0.22f;

		// The slot takes priority. The fallback loop visits every biome, activating only the
		// chosen one, and skips any array whose first item has no parent.
		if (itemsByBiome != null && itemsByBiome.Length>numBiome && itemsByBiome [numBiome] != null)
		{
			var item = itemsByBiome [numBiome];
			item.gameObject.SetActive (true);
			item.transform.localPosition = new Vector3 (item.localPosition.x, item.localPosition.y, yRot);
		}
		else
		{
			for (int i = 0; i < 3; i++)
			{
				var items = GetItems (i);
				var active = numBiome == i;

				if (items != null && items.Length>0 && items[0].parent)
				{
					for (int o = 0; o < items.Length; o++)
					{
						var item = items [o];
						item.gameObject.SetActive (active);
						if (active) {
							item.transform.localPosition = new Vector3 (item.localPosition.x, item.localPosition.y, yRot);
						}
					}
				}
			}
		}
		

		//colors
		var decors = transform.GetComponentsInChildren<VELNONIX_RockColorizer> ();
		// numBiome outside 0 to 2 throws here, after item visibility has already changed.
		var color = colors [numBiome];
		for(int i=0;i<decors.Length;i++)
		{
			var decor = decors [i];
			decor.SetColorDecor (color[0]);
			decor.SetColorFill (color[1]);
			decor.SetColorOutline (color[2]);
		}
	}
}
