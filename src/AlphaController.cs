/*
 * Sets the opacity of every child sprite, and of an optional UI Image, to one value. Awake caches
 * the child SpriteRenderers and applies the inspector alpha. SetColor recolours the sprites but
 * keeps the stored alpha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlphaController : MonoBehaviour
{
    private SpriteRenderer[] spriteRenderers;

    public Image image;
    public List<SpriteRenderer> exceptFor;

    [Range(0f, 1f)]
    public float alpha;

    private void Awake()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        SetAlpha(alpha);
    }

    public void SetAlpha(float alpha)
    {
        Color c;

        if (image != null)
        {
            c = image.color;
            c.a = alpha;
            image.color = c;
        }

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            c = spriteRenderers[i].color;
            c.a = alpha;
            spriteRenderers[i].color = c;
        }

        this.alpha = alpha;
    }

    public void SetColor(Color color)
    {
        // Keeps the alpha last set by SetAlpha, so a recolour never changes opacity.
        color.a = alpha;

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            // Listed renderers keep their colour here, but SetAlpha still fades them.
            if (exceptFor != null)
            if (exceptFor.Contains(spriteRenderers[i]))
                continue;

            spriteRenderers[i].color = color;
        }
    }
}
