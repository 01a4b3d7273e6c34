/*
 * Spins the object each frame at the given degrees-per-second rates around its local X, Y and Z
 * axes.
 */
using UnityEngine;

public class sylaro_rotate : MonoBehaviour
{
    public float rotate_x;
    public float rotate_y;
    public float rotate_z;

    void Start() { }

    void Update()
    {
        transform.Rotate(
        rotate_x * Time.deltaTime,
        rotate_y * Time.deltaTime,
        rotate_z * Time.deltaTime);
    }
}
