// Stand-in for UnityEngine.InputSystem: a keyboard and a mouse whose buttons the host presses and releases.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        private static readonly List<ButtonControl> all = new();

        public ButtonControl() => all.Add(this);

        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame { get; private set; }

        /// <summary>
        /// The stand-in's own call for the host: the button goes down in the coming frame.
        /// </summary>
        public void Press()
        {
            wasPressedThisFrame = !isPressed;
            isPressed = true;
        }

        public void Release() => isPressed = false;

        internal static void EndFrame() => all.ForEach(button => button.wasPressedThisFrame = false);
    }

    public class Vector2Control
    {
        internal Vector2 value;

        public Vector2 ReadValue() => value;
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new();

        public ButtonControl digit1Key { get; } = new();
        public ButtonControl digit2Key { get; } = new();
        public ButtonControl digit3Key { get; } = new();
        public ButtonControl leftShiftKey { get; } = new();
    }

    public class Mouse
    {
        public static Mouse current { get; } = new();

        public ButtonControl leftButton { get; } = new();
        public Vector2Control position { get; } = new();

        public void WarpCursorPosition(Vector2 newPosition) => position.value = newPosition;
    }
}
