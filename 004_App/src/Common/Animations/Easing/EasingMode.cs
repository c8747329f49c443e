/*
 * Three easing directions with implicit values 0, 1 and 2, so EaseIn is the default.
 */
namespace Common.Animations.Easing
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut
    }
}
