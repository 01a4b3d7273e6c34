/*
 * Bobs the object along its up axis with a random frequency, amplitude and starting phase, so that
 * copies of it move out of step.
 */
using UnityEngine;

public class VerticalWiggling : MonoBehaviour
{
    const float WORK_CHANCE = 1;

    const float MaxFrequency = 0.5f;
    const float MinFrequency = 0.2f;
    const float MaxAmplitude = 0.5f;
    const float MinAmplitude = 0.2f;
    public float frequency;
    public float amplitude;

    float currentT = 0;
    Vector3 startPos;
    const float DOUBLE_PI = 2 * Mathf.PI;

    void Start()
    {
        // Random.value never exceeds 1, so with WORK_CHANCE at 1 this branch never disables the
        // component.
        if (Random.value > WORK_CHANCE)
        {
            enabled = false;
            return;
        }

        frequency = Random.Range(MinFrequency, MaxFrequency);
        amplitude = Random.Range(MinAmplitude, MaxAmplitude);
        // The centre is raised by one amplitude, so the cosine moves the object between its placed
        // position and twice the amplitude above it.
        startPos = transform.localPosition + transform.up * amplitude;
        currentT = Random.value * DOUBLE_PI;
    }

    void Update()
    {
        // Advances by the frame's scaled time, so frequency is cycles per second. A timeScale of 0
        // freezes it.
        currentT += Time.deltaTime * frequency * DOUBLE_PI;
        if (currentT > DOUBLE_PI)
        {
            // A single subtraction keeps the phase bounded, as long as one frame's step stays
            // under 2π.
            currentT -= DOUBLE_PI;
        }
        transform.localPosition = startPos + transform.up * amplitude * Mathf.Cos(currentT);
    }
}
