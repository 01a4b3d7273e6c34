using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen image over the scene. Each Fader call fades the other way from the last one: from clear to the
/// given colour, or from that colour back to clear. OnFinish is raised when a fade ends.
/// </summary>
public class ScreenFaderSE : MonoBehaviour
{
    public event Action OnFinish;

    public bool screenClear { get; private set; }
    public bool screenColor { get; private set; }

    Image image;
    bool toColor;
    Coroutine fading;

    void Awake()
    {
        image = GetComponent<Image>();
        image.color = Color.clear;
        screenClear = true;
    }

    /// <summary>
    /// With realtime set the fade runs in unscaled time, so it also runs while the game is paused.
    /// </summary>
    public void Fader(float time, Color color, bool realtime)
    {
        toColor = !toColor;
        screenClear = false;
        screenColor = false;
        if (fading != null)
            StopCoroutine(fading);
        fading = StartCoroutine(Fade(time, color, realtime));
    }

    IEnumerator Fade(float time, Color color, bool realtime)
    {
        Color from = image.color;
        Color to = toColor ? color : new Color(color.r, color.g, color.b, 0);
        float startTime = realtime ? Time.unscaledTime : Time.time;
        while (true)
        {
            float t = ((realtime ? Time.unscaledTime : Time.time) - startTime) / time;
            image.color = Color.Lerp(from, to, t);
            if (t >= 1)
                break;
            yield return null;
        }

        screenColor = toColor;
        screenClear = !toColor;
        fading = null;
        if (OnFinish != null)
            OnFinish();
    }
}
