/*
 * Runs in edit mode as well as play mode and reskins child sprites to the biome chosen in
 * numBiome: 1 lava, 2 ice, anything else rock. Every frame, each child's current rendered width is
 * compared with each sprite in the chosen set. A sprite within 0.05 world units replaces the
 * child's sprite. Since the inner loop does not stop at the first match, the last matching sprite
 * in the array wins. Example: a child 1.20 units wide takes a lava sprite 1.23 wide. Switching
 * numBiome therefore swaps between sets whose sprites share widths. Children are cached in Start,
 * and each child needs a SpriteRenderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TEST : MonoBehaviour 
{
    [Space(10f)]
    public Sprite[] rockSprites;
    [Space(10f)]
    public Sprite[] lavaSprites;
    [Space(10f)]
    public Sprite[] iceSprites;
    [Space(10f)]
    [Range(0,2)]
    public int numBiome;
    /// <summary>
    /// Filled in Start with the children present at that time. Update writes sprites through this
    /// array, so it is indexed in step with transform.GetChild.
    /// </summary>
    Transform[] getChild;
    void Start()
    {
        getChild = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            getChild[i] = transform.GetChild(i);
        }
    }

    void Update()
    {
        if(numBiome == 1) // lava biome
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                // Bounds reflect the sprite currently shown. After a swap the new width is
                // measured the next frame, so matching keeps working across repeated switches.
                float childSpriteSizeX = child.GetComponent<SpriteRenderer>().bounds.size.x;
                for (int j = 0; j < lavaSprites.Length; j++)
                {
                    var item = lavaSprites[j];
                    float itemSpriteSizeX = item.bounds.size.x;
                    if (Mathf.Abs(childSpriteSizeX - itemSpriteSizeX)  < 0.05)
                    {
                        getChild[i].GetComponent<SpriteRenderer>().sprite = item;
                    }
                }
            }
        }
        else if(numBiome == 2) // ice biome
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                float childSpriteSizeX = child.GetComponent<SpriteRenderer>().bounds.size.x;
                for (int j = 0; j < iceSprites.Length; j++)
                {
                    var item = iceSprites[j];
                    float itemSpriteSizeX = item.bounds.size.x;
                    if (Mathf.Abs(childSpriteSizeX - itemSpriteSizeX) < 0.05)
                    {
                        getChild[i].GetComponent<SpriteRenderer>().sprite = item;
                    }
                }
            }
        }

        else // rock biome
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                float childSpriteSizeX = child.GetComponent<SpriteRenderer>().bounds.size.x;
                for (int j = 0; j < rockSprites.Length; j++)
                {
                    var item = rockSprites[j];
                    float itemSpriteSizeX = item.bounds.size.x;
                    if (Mathf.Abs(childSpriteSizeX - itemSpriteSizeX) < 0.05)
                    {
                        getChild[i].GetComponent<SpriteRenderer>().sprite = item;
                    }
                }
            }
        }
    }
}
