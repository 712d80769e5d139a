// Stand-in for Lean Touch, the touch input library: the host raises its finger events and sets the
// pinch and drag of the current frame.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition;
        public Vector2 StartScreenPosition;
        public Vector2 SwipeDelta;
    }

    public static class LeanTouch
    {
        public static Action<LeanFinger> OnFingerTap;
        public static Action<LeanFinger> OnFingerDown;
        public static Action<LeanFinger> OnFingerSwipe;
        /// <summary>The pinch of this frame; 1 without a pinch.</summary>
        public static float PinchScale = 1f;
        /// <summary>The drag of this frame in screen pixels.</summary>
        public static Vector2 DragDelta;

        internal static void Reset()
        {
            OnFingerTap = OnFingerDown = OnFingerSwipe = null;
            PinchScale = 1f;
            DragDelta = Vector2.zero;
        }
    }
}
