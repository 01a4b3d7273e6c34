using UnityEngine;

public class Destroyer : MonoBehaviour 
{

    Block block;

    Vector3 leftPoint = Vector3.zero;

	void Start () 
    {
        block = GetComponent<Block>();
	}
	
	void Update () 
    {
        float distance = block.dist;
        // Screen point (0,0) is the bottom-left corner, so rightP.x is the world x of the camera's
        // left edge.
        Vector3 rightP = Camera.main.ScreenToWorldPoint(leftPoint);

        if (gameObject != null)//производим проверку, прежде чем уничтожить блок, если он уже уничтожен, то пропускаем
        {
            // The block is removed once its position lies more than 2 × dist left of that edge.
            if (rightP.x - distance * 2f > this.transform.position.x)
                Destroy(gameObject);
        }
    }
}
