/*
 * Lets the mouse draw straight segments. A press creates a two-vertex LineRenderer with both ends
 * at the cursor, and dragging moves the second end. Release fixes that end and drops the
 * reference, so the next press starts a new line.
 */
using UnityEngine;

public class Drawing : MonoBehaviour
{
    LineRenderer line;
    Vector3 mousePos;
    public Material material;
    int currLines = 0;
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (line == null)
                createLine();
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is zeroed so both ends lie on the z = 0 plane.
            mousePos.z = 0;
            line.SetPosition(0, mousePos);
            line.SetPosition(1, mousePos);
        }
        else if (Input.GetMouseButtonUp(0) && line)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            line.SetPosition(1, mousePos);
            line = null;
            currLines++;
        }
        else if (Input.GetMouseButton(0) && line)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            line.SetPosition(1, mousePos);
        }
    }
    


    void createLine()
    {
        // currLines counts finished lines, so names run Line0, Line1 and so on.
        line = new GameObject("Line" + currLines).AddComponent<LineRenderer>();
        line.material = material;
        line.SetVertexCount(2);
        line.SetWidth(0.15f, 0.15f);
        line.useWorldSpace = true;
    }
}
