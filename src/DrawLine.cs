using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only declares line and pointer fields; this class draws nothing.
/// </summary>
public class DrawLine : MonoBehaviour {

    public LineRenderer line;
    public bool isMousePressed;
    List<Vector3> pointsList;
    Vector3 mousePos;


    // Update is called once per frame
    void Update()
    {

    }
}
