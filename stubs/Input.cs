// A stand-in for Unity's Input System: the keyboard and mouse controls that the scripts read,
// pressed and released by the host between frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public enum Key { Space, Enter, Tab, Escape, A, D, E, R, LeftArrow, RightArrow, Digit1, Digit2, Digit3, NumpadEnter, Numpad1, Numpad2, Numpad3 }

    public class Keyboard
    {
        readonly Dictionary<Key, ButtonControl> keys = new Dictionary<Key, ButtonControl>();

        public static Keyboard current { get; internal set; }

        public Keyboard() { anyKey = new AnyKeyControl(this); }

        /// <summary>
        /// A control is made the first time its key is asked for, whereas Unity's keyboard has one
        /// for every key from the start. anyKey here looks only at the keys made so far.
        /// </summary>
        public ButtonControl this[Key key] => keys.TryGetValue(key, out var c) ? c : keys[key] = new ButtonControl();

        /// <summary>Pressed this frame when any key was.</summary>
        public ButtonControl anyKey { get; }
        public ButtonControl spaceKey => this[Key.Space];
        public ButtonControl enterKey => this[Key.Enter];
        public ButtonControl numpadEnterKey => this[Key.NumpadEnter];
        public ButtonControl tabKey => this[Key.Tab];
        public ButtonControl escapeKey => this[Key.Escape];
        public ButtonControl aKey => this[Key.A];
        public ButtonControl dKey => this[Key.D];
        public ButtonControl eKey => this[Key.E];
        public ButtonControl rKey => this[Key.R];
        public ButtonControl leftArrowKey => this[Key.LeftArrow];
        public ButtonControl rightArrowKey => this[Key.RightArrow];
        public ButtonControl digit1Key => this[Key.Digit1];
        public ButtonControl digit2Key => this[Key.Digit2];
        public ButtonControl digit3Key => this[Key.Digit3];
        public ButtonControl numpad1Key => this[Key.Numpad1];
        public ButtonControl numpad2Key => this[Key.Numpad2];
        public ButtonControl numpad3Key => this[Key.Numpad3];

        internal IEnumerable<ButtonControl> Keys => keys.Values;

        internal void BeginFrame()
        {
            foreach (var key in keys.Values) key.BeginFrame();
        }

        sealed class AnyKeyControl : ButtonControl
        {
            readonly Keyboard keyboard;
            public AnyKeyControl(Keyboard keyboard) { this.keyboard = keyboard; }
            public override bool isPressed => keyboard.Keys.Any(k => k.isPressed);
            public override bool wasPressedThisFrame => keyboard.Keys.Any(k => k.wasPressedThisFrame);
        }
    }

    public class Mouse
    {
        public static Mouse current { get; internal set; }
        public ButtonControl leftButton { get; } = new ButtonControl();
        internal void BeginFrame() => leftButton.BeginFrame();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        bool held, queued, tap, releaseNext;
        int pressedFrame = -1;

        public virtual bool isPressed => held;
        /// <summary>True for exactly the frame in which the button went down.</summary>
        public virtual bool wasPressedThisFrame => pressedFrame == Time.frameCount;

        internal void Queue(bool tap)
        {
            queued = true;
            this.tap = tap;
        }

        internal void Release() => held = queued = releaseNext = false;

        internal void BeginFrame()
        {
            if (releaseNext) held = releaseNext = false;
            if (!queued) return;
            queued = false;
            held = true;
            pressedFrame = Time.frameCount;
            releaseNext = tap;
        }
    }
}
