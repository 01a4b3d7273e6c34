// Stands in for Unity's Input. The host sets the mouse, keys and touches before a frame with SetMouse, SetKey and
// SetTouches; presses and releases count as "down"/"up" for the one frame in which they change.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3], previousButtons = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();
        internal static bool overUI;

        public static bool multiTouchEnabled = true;
        /// <summary>
        /// Fixed values here; Unity reports whether the device actually has a mouse and supports a
        /// stylus.
        /// </summary>
        public static bool mousePresent => true;
        public static bool stylusTouchSupported => false;
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static void SetMouse(Vector3 position, bool leftButton, bool overUserInterface = false)
        {
            mousePosition = position;
            buttons[0] = leftButton;
            overUI = overUserInterface;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        public static void SetTouches(params Touch[] current) => touches = current;

        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && !previousButtons[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && previousButtons[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !previousKeys.Contains(key);

        /// <summary>
        /// Gives -1, 0 or 1 at once and reads the up and down arrows for any other name; Unity
        /// smooths configured axes and throws on undefined ones.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0)
            : (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);

        /// <summary>
        /// Any other name reads mouse button 1.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => GetMouseButtonDown(buttonName == "Fire1" ? 0 : 1);

        internal static void EndFrame()
        {
            buttons.CopyTo(previousButtons, 0);
            previousKeys.Clear();
            previousKeys.UnionWith(keys);
        }

        internal static void Reset()
        {
            SetMouse(Vector3.zero, false);
            keys.Clear();
            touches = new Touch[0];
            EndFrame();
        }
    }
}
