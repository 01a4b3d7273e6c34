/*
 * Scrolls the main texture of this renderer's material by adding speed × frame time to the X and Y
 * offsets every frame.
 */
using UnityEngine;

public class sylaro_UVScroller : MonoBehaviour
{
    public int targetMaterialSlot = 0;
    Renderer myrender;
    public float speedX = 0.0f;

    public float speedY = 0.5f;

    float timeWentX = 0.0f;
    private float timeWentY = 0.0f;

    // Use this for initialization
    void Start() { myrender = GetComponent<Renderer>(); }

    // Update is called once per frame
    void Update()
    {
        timeWentY += Time.deltaTime * speedY;
        timeWentX += Time.deltaTime * speedX;
        // Reading .material gives this renderer its own material instance, so other objects that
        // share the material are not scrolled.
        myrender.material.SetTextureOffset("_MainTex", (new Vector2(timeWentX, timeWentY)));
    }
}
