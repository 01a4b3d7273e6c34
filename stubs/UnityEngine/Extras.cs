// Stands in for TextMesh Pro's texts, Standard Assets' vignette effect and Unity's Android JNI bridge. The texts
// and the vignette keep the values they are given; there is no Java runtime here, so every JNI call throws.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Only Center is declared; TextMesh Pro's alignment enum has many more values.
    /// </summary>
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36;
        public float lineSpacing;
        public float outlineWidth;
        public Color32 outlineColor;
        public Material fontSharedMaterial = new Material();
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
        internal readonly List<Camera> cameras = new List<Camera>();
        public void AddCamera(Camera camera) => cameras.Add(camera);
        public void RemoveCamera(Camera camera) => cameras.Remove(camera);
    }
}

namespace UnityEngine
{
    public struct jvalue { }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) => throw new PlatformNotSupportedException("No Java runtime");
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => throw new PlatformNotSupportedException("No Java runtime");
        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => throw new PlatformNotSupportedException("No Java runtime");
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) => throw new PlatformNotSupportedException("No Java runtime");
    }

    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException("No Java runtime");
        public IntPtr GetRawObject() => throw new PlatformNotSupportedException("No Java runtime");
        /// <summary>
        /// Does nothing here, whereas Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new PlatformNotSupportedException("No Java runtime");
    }
}
