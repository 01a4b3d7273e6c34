/*
 * Holds an inspector-set integer index limited to 0 through 15.
 */
using UnityEngine;

public class ImgIndex : MonoBehaviour
{
    [Range(0, 15)]
    public int index;
}
