/*
 * Lays out mission buttons for one biome on a grid of buttonsX columns by buttonsY rows under this
 * object's RectTransform. Start works out equal gaps from the root canvas size. SetPosition then
 * builds or reuses pooled buttons: unique buttons go to cells taken from a per-biome path, and
 * normal buttons fill the other cells in row-major order up to the biome's mission count. Both
 * SetButton overloads convert between a cell index and column/row, then place the button rect
 * using the shared offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionsButtersPositioner : MonoBehaviour
{
	public int buttonsX, buttonsY;
	public float d;
	[Space(5)]
	public RectTransform[] buttons;

	public MissionButton[] normalPerfabs;
	public MissionButton[] uniquePerfabs;

	public int[] greenUniqueButtonsPositions;
	public int[] whiteUniqueButtonsPositions;
	public int[] redUniqueButtonsPositions;

	public Button homeButton;

	private List<MissionButton> normalButtons = new List<MissionButton>(30), uniqueButtons = new List<MissionButton>(5);

	private int biomeNum;
	
	private float buttonWidth = 248f, buttonHeight = 246f;

	private float verticalOffset, horizontalOffset;



	/// <summary>
	/// Returns a new array of length elements copied from data, starting at index.
	/// </summary>
	public T[] SubArray<T>(T[] data, int index, int length)
	{
		T[] result = new T[length];
		Array.Copy(data, index, result, 0, length);
		return result;
	}


	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			MenuManager.Instance.BackToHomeButton();
	}
	

	void Start()
	{
		var rect = transform.root as RectTransform;
        float height = rect.offsetMax.y - rect.offsetMin.y;
		// d is taken as a height in 1080-pixel units and removed from the usable area; for
		// example, d 108 removes 10%.
		height -= height * (d / 1080f);
        float width = rect.offsetMax.x - rect.offsetMin.x;
		
		// This is the gap that fits buttonsY buttons and buttonsY+1 equal gaps into height. With
		// height 1000, buttonsY 3 and buttonHeight 246, the gap is (333.3-246)*0.75 ≈ 65.5, and
		// 3*246 + 4*65.5 = 1000.
		verticalOffset = (height / buttonsY - buttonHeight) * ((float)buttonsY / (buttonsY + 1));
		horizontalOffset = (width / buttonsX - buttonWidth) * ((float)buttonsX / (buttonsX + 1));
		
		// The first call builds the buttons for the current biome and fills the pools; the second
		// call hides the menu until it is opened.
		SetPosition(true, MenuManager.Instance.currentBackgroundBiome);//начальное положение world1
    	SetPosition(false, 0);
        
	}
	
	
	public void SetPosition(bool isSubMenu, int numBiome)
	{
		biomeNum = numBiome;
		
		gameObject.SetActive(isSubMenu);
		homeButton.gameObject.SetActive(isSubMenu);
		if(!isSubMenu)
		{
			return;
		}else
		{
			// Unique buttons are instantiated only while that list is empty; later calls reuse
			// them by their position in the path.
			bool firstFill = uniqueButtons.Count == 0;
			//unique buttons handling
			int[] path = new int[greenUniqueButtonsPositions.Length];
			for(int i = 0; i < path.Length; i++)
				path[i] = 30;

			// Biomes 3 to 6 share a path that puts every unique button at cell 30.
			int[][] biomePath = {greenUniqueButtonsPositions, whiteUniqueButtonsPositions, redUniqueButtonsPositions, path, path, path, path};
			path = biomePath[numBiome];

			for(int i = 0; i < path.Length; i++)
			{//проходим по зелёному или белому, или красному пути
				if(firstFill)
					uniqueButtons.Add(Instantiate(uniquePerfabs[i]));

				SetButton(uniqueButtons[i], path[i], true);
			}

			//normal buttons handling
			int handlerNormalButton = 0;
			int missionCount = ManagerScript.MissionCount((Biome)numBiome);
			for(int j = 0; j < buttonsY; j++)
			{
				for(int i = 0; i < buttonsX; i++)
				{
					int position = i + j * buttonsX;


					// Cells past the mission count hide the next pooled normal button, so leftover
					// buttons from a biome with more missions disappear.
					if(missionCount <= position)
					{
						if(normalButtons.Count > handlerNormalButton)
							normalButtons[handlerNormalButton++].gameObject.SetActive(false);

						continue;
					}
					

					// Cells on the unique path are left for the unique buttons.
					if(path.Contains(position))
						continue;


					if(firstFill || normalButtons.Count <= handlerNormalButton)
					{
						// Prefabs are cycled by pool index modulo the prefab count.
						normalButtons.Add(Instantiate(normalPerfabs[handlerNormalButton%normalPerfabs.Length]));
					}
					SetButton(normalButtons[handlerNormalButton++], i, j);
				}
				
			}
		}
	}





	private void SetButton(MissionButton button, int index, bool special = false)
	{
		// For example, index 7 with buttonsX 5 gives row 1, column 2.
		int j = index / buttonsX;
		int i = index - j * buttonsX;
		SetButton(button, i, j, special);
	}
	
	private void SetButton(MissionButton button, int i, int j, bool special = false)
	{
		int index = i + j * buttonsX;

		var trans = button.transform as RectTransform;
		if(trans.parent != transform)
			trans.SetParent(transform, false);
		
		// Normal buttons are moved only when their cell has changed; unique buttons are always
		// moved.
		if(special || button.GetIndex() != index)
		{
			// Positions are measured from the top-left of the parent, with y growing negative
			// downward.
			float y = -(verticalOffset + (buttonHeight + verticalOffset) * (j));
			float x = (horizontalOffset + buttonWidth) * i + horizontalOffset;
			trans.offsetMax = new Vector2(x + buttonWidth, y);
			trans.offsetMin = new Vector2(x, y - buttonHeight);
		}
		button.Setup(index, (Biome)biomeNum);
        
	}
}
