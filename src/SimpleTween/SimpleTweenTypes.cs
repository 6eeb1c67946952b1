/*
 * Shared tween types: a no-argument callback, seven easing names, and generic getter and setter
 * delegates.
 */
namespace SimpleTween
{
    public delegate void Callback();

    public enum Easing
    {
        EaseLinear,
        EaseIn,
        EaseOut,
        EaseInOut,
        EaseInBack,
        EaseOutBack,
        EaseKick
    }

    public delegate T Getter<T>();

    public delegate void Setter<T>(T val);
}
