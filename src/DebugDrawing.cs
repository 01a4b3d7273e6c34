/*
 * Static drawing helpers for lines, ellipses and circles, with overloads taking a color and a
 * display time.
 */
using UnityEngine;

public static class DebugDrawing
{
    public static void DrawLine(float time, params Vector3[] points)
    {
        
    }
    public static void DrawLine(Color color, float time, params Vector3[] points) 
    {
        
    }

    public static void DrawElipse(Vector3 position, float radiusX, float radiusY, float time = 0)
    {
        
    }
    public static void DrawElipse(Vector3 position, float radiusX, float radiusY, Color color, float time = 0)
    {
        
    }
    static Vector3 GetElipsePoint(float t, float radiusX, float radiusY)
    {
        // Point on an axis-aligned ellipse in the XZ plane at angle t radians: t = 0 gives
        // (radiusX, 0, 0), t = π/2 gives (0, 0, radiusY).
        return new Vector3(radiusX * Mathf.Cos(t), 0, radiusY * Mathf.Sin(t));
    }

    public static void DrawCircle(Vector3 position, float radius, float time = 0)
    {
        
    }
    public static void DrawCircle(Vector3 position, float radius, Color color, float time = 0)
    {
        
    }
}
