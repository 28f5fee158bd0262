// Stand-in for the EasyTouch plug-in's HedgehogTeam.EasyTouch.EasyTouch: touch-gesture events. The stand-in engine has no touch
// screen, so no gesture is ever raised; the settings are kept.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public delegate void GestureHandler(Gesture gesture);

        public static event GestureHandler On_TouchStart;
        public static event GestureHandler On_TouchDown;
        public static event GestureHandler On_TouchUp;
        public static event GestureHandler On_SimpleTap;
        public static event GestureHandler On_DoubleTap;
        public static event GestureHandler On_Swipe;
        public static event GestureHandler On_SwipeEnd;
        public static event GestureHandler On_Pinch;
        public static event GestureHandler On_Twist;
        public static event GestureHandler On_DoubleTap2Fingers;
        public static event GestureHandler On_TouchUp2Fingers;

        static EasyTouch sInstance;

        public bool enable2FingersGesture = true;
        public bool enable2FingersSwipe = true;
        public bool enableUIMode = true;

        // The one EasyTouch object, made on first use.
        public static EasyTouch instance
        {
            get
            {
                if (sInstance == null) sInstance = new GameObject("EasyTouch").AddComponent<EasyTouch>();
                return sInstance;
            }
        }

        // Whether gestures over uGUI elements are detected.
        public static void SetEnableUIDetection(bool enable)
        {
            instance.enableUIMode = enable;
        }
    }
}
