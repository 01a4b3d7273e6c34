/*
 * Draws a trail that follows the mouse while the button is held. Pressing starts AddPoint every
 * 0.02 s, and after 5 s RemovePoint drops the oldest point at the same rate, so the trail holds
 * about 5 seconds of points. Releasing cancels both repeats and sets the list to null. Update then
 * draws no vertices, and the next press starts a fresh list because AddPoint handles null.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestLine : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private List<Vector3> myPoints;
    private int indexRemove;
    void Start()
    {
        myPoints = new List<Vector3>();
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetWidth(0.2f, 0.2f);
    }
    void Update()
    {
        if (myPoints != null)
        {
            // The line is rebuilt from the list every frame, so its vertex count always matches
            // the points.
            lineRenderer.SetVertexCount(myPoints.Count);
            for (int i = 0; i < myPoints.Count; i++)
            {
                lineRenderer.SetPosition(i, myPoints[i]);
            }
        }
        else
            lineRenderer.SetVertexCount(0);
        if(Input.GetMouseButtonDown(0))
        {
            InvokeRepeating("AddPoint", 0.02f, 0.02f);
            InvokeRepeating("RemovePoint", 5f, 0.02f);
        }
        if(Input.GetMouseButtonUp(0))
        {
            CancelInvoke();
            myPoints = null;
        }
    }

    void RemovePoint()
    {
        myPoints.RemoveAt(0);
    }

    /// <summary>
    /// Copies the existing points into a new list and appends the mouse position. The position is
    /// converted to world space 5 units in front of the camera (z=5).
    /// </summary>
    void AddPoint()
    {
        int iterations = 0;
        List<Vector3> newPoints = new List<Vector3>();
        if (myPoints != null)
        {
            for (iterations = 0; iterations < myPoints.Count; iterations++)
            {
                newPoints.Add(myPoints[iterations]);
            }
        }
        Vector3 pos = new Vector3();
        pos = Input.mousePosition;
        pos.z = 5;
        Vector3 point = Camera.main.ScreenToWorldPoint(pos);
        newPoints.Add(point);
        myPoints = new List<Vector3>();
        myPoints = newPoints;
    }
}
