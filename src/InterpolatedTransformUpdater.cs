/*
 * Calls LateFixedUpdate on this object's InterpolatedTransform, found once in Awake, at each
 * physics step.
 */
using UnityEngine;

public class InterpolatedTransformUpdater : MonoBehaviour
{
    InterpolatedTransform m_interpolatedTransform;

    private void Awake()
    {
        m_interpolatedTransform = GetComponent<InterpolatedTransform>();
    }

    private void FixedUpdate()
    {
        m_interpolatedTransform.LateFixedUpdate();
    }
}
