// Stand-in for Unity's InputSystem package: the pads the host connected, their A, B and Start
// buttons and their left stick, fed by Engine.Press and Engine.HoldStick.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        internal static readonly List<Gamepad> pads = new List<Gamepad>();
        public static IReadOnlyList<Gamepad> all => pads;

        public ButtonControl aButton { get; } = new ButtonControl();
        public ButtonControl bButton { get; } = new ButtonControl();
        public ButtonControl startButton { get; } = new ButtonControl();
        public StickControl leftStick { get; } = new StickControl();
    }

    public class ButtonControl
    {
        internal bool pending;
        public bool wasPressedThisFrame { get; internal set; }
    }

    public class StickControl
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }
}
