/*
 * Copies the main camera's rotation every frame, keeping this object screen-aligned.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        transform.rotation = Camera.main.transform.rotation;
    }
}
