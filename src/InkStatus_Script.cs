/*
 * Shows the remaining drawing ink as a column of child sprite cells. On each FixedUpdate it turns
 * the DrawLineMouseSE ink into a count of visible cells, fades cells in or out, and tints them
 * from empty to full. When the player is neither drawing nor charging and cell 0 is hidden, the
 * first visible cell flashes until drawing or charging resumes.
 */
using UnityEngine;
using System.Collections;

public class InkStatus_Script : MonoBehaviour
{
	public Color[] cellColors; //0 - full, 1 - half full; 2 - empty;

	private DrawLineMouseSE drawLineMouseScript;
	private SpriteRenderer[] spriteInkCells;

	private int flashingCellIndex = -1;
	Coroutine flashing;
	
	public Transform inkBackground;

	// Use this for initialization
	void Start ()
	{

		transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x + 8.7666f, transform.position.y, transform.position.z); 
		inkBackground.transform.position = transform.position;


		spriteInkCells = new SpriteRenderer[transform.childCount];

		drawLineMouseScript =  Camera.main.GetComponent<DrawLineMouseSE>();

		// Capacity depends on the current plane and scales the ink to cells.
		maxInk = drawLineMouseScript.maxInkByPlane[BuyPlanes.CurrentPlane()];

		for (int i = 0; i < transform.childCount; i++) {
			spriteInkCells [i] = transform.GetChild (i).GetComponent<SpriteRenderer> ();
			spriteInkCells [i].color = cellColors [0];
		}
			
	}

	void FixedUpdate ()
	{
		UpdateInk ();

	}

	private float maxInk;

	void UpdateInk ()
	{

		// The share of cells is truncated: 50 ink out of 100 with 10 cells shows 5.
		int countCellsForShowing = (int) (drawLineMouseScript.ink*spriteInkCells.Length/maxInk);


		Color colorAssumption;
		var k = countCellsForShowing / 10f;
		if (k < 0.5) {
			colorAssumption = Color.Lerp (cellColors [2], cellColors [1], k * 2);
		} else {
			colorAssumption = Color.Lerp (cellColors [1], cellColors [0], (k - 0.5f) * 2);
		}

		bool flashingIsSet = false;

		for (int i = 0; i < spriteInkCells.Length; i++) {

			var sprite = spriteInkCells [i];
			var newColor = colorAssumption;
			// Cells fill from the last child backwards: with 10 cells and 5 to show, indices 5 to
			// 9 are shown.
			var shouldBeShowed = countCellsForShowing >= spriteInkCells.Length-i;
			newColor.a = sprite.color.a;
			// Alpha moves 2 per second, scaled by 1/timeScale, and is then clamped to 0..1.
			newColor.a += (shouldBeShowed ? 1 : -1) * Time.deltaTime*2 * (1/Time.timeScale);
			if (newColor.a > 1) {
				newColor.a = 1;
			}else if (newColor.a <= 0.0f) {

				newColor.a = 0;
			}

			sprite.color = newColor;

			if (!drawLineMouseScript.isMousePressed && !drawLineMouseScript.isCharinging && !flashingIsSet && shouldBeShowed) {
				// Flashes only while cell 0 is fully hidden. Switching to another cell first hides
				// the old cell and stops its coroutine.
				if (spriteInkCells[0].color.a == 0) {
					flashingIsSet = true;
					if (i != flashingCellIndex && flashing != null) {
						var flashesCell = spriteInkCells[flashingCellIndex];
						var flashesCellColor = flashesCell.color;
						flashesCellColor.a = 0;
						flashesCell.color = flashesCellColor;
						StopCoroutine (flashing);
						flashing = null;
					}
					flashingCellIndex = i;

					if (flashing == null) {
						flashing = StartCoroutine (FlashingCell (spriteInkCells [i], 1.5f));
					}
				}
			}
		}
	}

	IEnumerator FlashingCell (SpriteRenderer sprite, float frequency) {
		var omega = Mathf.PI*2;
		var period = 0f;
		var color = sprite.color;

		while (true) {


			// A frequency of 1.5 gives 1.5 cycles per second. Alpha follows cos/2 + 0.5 and is
			// floored at 0.05.
			period += Time.deltaTime*frequency*omega;
			if (period > omega) 
				period -= omega;

			color.a = Mathf.Cos (period)/2 + 0.5f; 
			if (color.a > 1) {
				color.a = 1;
			}else if (color.a <= 0.05f) {

				color.a = 0.05f;

			}

			sprite.color = color;

			if (drawLineMouseScript.isCharinging || drawLineMouseScript.isMousePressed) {
				// Clearing flashing lets UpdateInk start a new flash later.
				flashing = null;
				break;
			}

			yield return null;
		}
	}
}
