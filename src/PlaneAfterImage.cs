/*
 * Draws a trail behind the object from its last 30 positions. Start fills the list with the
 * current position, so the trail begins as a single point. Each Update drops the oldest point from
 * the tail, adds the current position at the head and rewrites every LineRenderer position from
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneAfterImage : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private const int LINE_LENGHT = 30;
    private Vector3[] myPoints = new Vector3[LINE_LENGHT];
    private Queue<Vector3> pointsQueue = new Queue<Vector3>(LINE_LENGHT);
    private LinkedList<Vector3> pointLinkedList = new LinkedList<Vector3>();

    
	void Start()
	{
        for (int i = 0; i < LINE_LENGHT; i++)
        {
            myPoints[i] = transform.position;
        }
        for (int i = 0; i < LINE_LENGHT; i++)
        {
            pointLinkedList.AddLast(transform.position);
        }
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.numPositions = LINE_LENGHT;
        SetPoints();
    }

    void SetPoints()
    {
        LinkedListNode<Vector3> node = pointLinkedList.First;
        for (int i = 0; i < LINE_LENGHT; i++)
        {
            lineRenderer.SetPosition(i, node.Value);
            node = node.Next;
        }
    }

    void Update()
    {
        pointLinkedList.RemoveLast();
        pointLinkedList.AddFirst(transform.position);
        SetPoints();
    }
}
