using UnityEngine;

/// <summary>
/// Smooths an object moved in fixed steps. It keeps the states of the last two steps, recorded by
/// InterpolatedTransformUpdater through LateFixedUpdate, and each frame places the object between them by how far
/// the frame has gone into the next step.
/// </summary>
public class InterpolatedTransform : MonoBehaviour
{
    Vector3[] positions = new Vector3[2];
    Quaternion[] rotations = new Quaternion[2];
    int newest;

    void Awake()
    {
        positions[0] = positions[1] = transform.position;
        rotations[0] = rotations[1] = transform.rotation;
    }

    void FixedUpdate()
    {
        // Each step moves on from the last recorded state, not from the in-between place shown.
        transform.position = positions[newest];
        transform.rotation = rotations[newest];
    }

    public void LateFixedUpdate()
    {
        newest = 1 - newest;
        positions[newest] = transform.position;
        rotations[newest] = transform.rotation;
    }

    void Update()
    {
        float t = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
        transform.position = Vector3.Lerp(positions[1 - newest], positions[newest], t);
        transform.rotation = Quaternion.Slerp(rotations[1 - newest], rotations[newest], t);
    }
}
