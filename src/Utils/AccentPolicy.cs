/*
 * Defines a value-type record of accent settings and the set of states it can select.
 */
namespace CyviNia.GamerGift.Wpf.Updater.Utils
{
    public struct AccentPolicy
    {
        /// <summary>
        /// Fields keep their declared order because struct layout is sequential by default.
        /// </summary>
        public AccentState AccentState;
        public int AccentFlags;
        public int GradientColor;
        public int AnimationId;
    }

    public enum AccentState
    {
        ACCENT_DISABLED = 0,
        ACCENT_ENABLE_GRADIENT = 1,
        ACCENT_ENABLE_TRANSPARENTGRADIENT = 2,
        ACCENT_ENABLE_BLURBEHIND = 3,
        ACCENT_INVALID_STATE = 4
    }
}
