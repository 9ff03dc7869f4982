// Stand-in for the engine's input and clock: the host sets the pointer and keys, and each frame
// latches them; Time holds the host's fixed frame time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
        F1 = 282,
        F2 = 283,
        F3 = 284,
    }

    public static class Input
    {
        private static Vector3 _pendingPosition;
        private static bool _pendingPressed;
        private static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();

        private static bool _pressed;
        private static bool _down;
        private static bool _up;
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// Button 0 is the pointer; there are no others.
        public static bool GetMouseButton(int button)
        {
            return button == 0 && _pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys.Contains(key);
        }

        internal static void SetPointer(float x, float y, bool pressed)
        {
            _pendingPosition = new Vector3(x, y, 0f);
            _pendingPressed = pressed;
        }

        internal static void PressKey(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        // Start of a frame: what the host set becomes this frame's input.
        internal static void Latch()
        {
            mousePosition = _pendingPosition;
            _down = _pendingPressed && !_pressed;
            _up = !_pendingPressed && _pressed;
            _pressed = _pendingPressed;
            _keys.Clear();
            _keys.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
    }
}
