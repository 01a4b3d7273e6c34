/*
 * Scatters two layers of background platforms at random positions when the scene starts. Start
 * draws up to numPlatform candidates per layer within the x and y ranges at z = 5. It keeps only
 * those that Fit accepts against every position stored so far, so layer 2 also keeps clear of
 * layer 1. Each kept instance is parented to this object.
 */
using UnityEngine;

public class CreateRandomMiddlegroundPlatform : MonoBehaviour {
     public GameObject PrefabPlatformL1;
     public GameObject PrefabPlatformL2;

     public int numPlatform;
    
     public float xMin = 20, xMax = 220;
     public float yMin = 5, yMax = -7;

     /// <summary>
     /// Rejects a candidate that lies within minDis of any stored entry. The distance is 3D, though
     /// every placed position has z = 5.
     /// </summary>
     private bool Fit(Vector3 tile, Vector3[] Plat1)
     {
        for (int i = 0; i < Plat1.Length; i++)
        {
            Vector3 Tiles = Plat1[i];
            float dis = Vector3.Distance(tile, Tiles);
            if(dis <= minDis)
            {
                return false;
            }
        }
        return true;
    }

    public float minDis = 20;
    // Tries for one platform before it is left out, so a range too small for numPlatform still ends.
    const int maxTries = 100;
    // Use this for initialization
    void Start () {
        
        Vector3[] Platforms = new Vector3[2 * numPlatform];
        // One counter serves both layers and is reset after every placement and every give-up.
        int tries = 0;

        // Layer 1
        for (int i = 0; i < numPlatform; i++)
        {
            float x = Random.Range(xMin, xMax);
            float y = Random.Range(yMin, yMax);
            Vector3 randomPlatform = new Vector3(x, y, 5);
            if (!Fit(randomPlatform, Platforms))
            {
                // A rejected position retries the same index until maxTries is used up.
                if (++tries < maxTries) i--;
                else tries = 0;
            }

            else
            {
                 tries = 0;
                 GameObject newPlatform = Instantiate(PrefabPlatformL1, randomPlatform, Quaternion.identity);
                 newPlatform.transform.parent = this.gameObject.transform;
                 Platforms[i] = randomPlatform;
            }
        }

        // Layer 2
        for (int i = 0; i < numPlatform; i++)
        {
            float x = Random.Range(xMin, xMax);
            float y = Random.Range(yMin, yMax);
            Vector3 randomPlatform = new Vector3(x, y, 5);
            if (!Fit(randomPlatform, Platforms))
            {
                // With maxTries at 100, the first try plus 99 retries run before the index is
                // skipped, and that array entry keeps its default value.
                if (++tries < maxTries) i--;
                else tries = 0;
            }

            else
            {
                 tries = 0;
                 GameObject newPlatform = Instantiate(PrefabPlatformL2, randomPlatform, Quaternion.identity);
                 newPlatform.transform.parent = this.gameObject.transform;
                 // Layer 2 fills the second half of the array, so each later layer-2 candidate is
                 // checked against both layers.
                 Platforms[i + numPlatform] = randomPlatform;
            }
        }
        

    }
}
