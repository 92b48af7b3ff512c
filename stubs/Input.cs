// Stand-in for the Unity engine's Input: what the host or a test set for the next frame (a key pressed
// for one frame, mouse buttons, mouse position, touch count), and the KeyCode names.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] wanted = new bool[3], held = new bool[3], pressedNow = new bool[3], releasedNow = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }

        /// The key goes down in the next frame and up in the one after.
        public static void PressKey(KeyCode key) => pressed.Add(key);
        /// The button is held (or released) from the next frame on.
        public static void SetMouseButton(int button, bool isDown) => wanted[button] = isDown;

        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => pressedNow[button];
        public static bool GetMouseButtonUp(int button) => releasedNow[button];

        internal static void NextFrame()
        {
            up = down;
            down = pressed;
            pressed = new HashSet<KeyCode>();
            for (int i = 0; i < 3; i++)
            {
                pressedNow[i] = wanted[i] && !held[i];
                releasedNow[i] = !wanted[i] && held[i];
                held[i] = wanted[i];
            }
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
            up.Clear();
            System.Array.Clear(wanted, 0, 3);
            System.Array.Clear(held, 0, 3);
            System.Array.Clear(pressedNow, 0, 3);
            System.Array.Clear(releasedNow, 0, 3);
            mousePosition = Vector3.zero;
            touchCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }
}
