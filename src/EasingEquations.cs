/// <summary>
/// Penner's easing equations: t is the time so far, b the start value, c the change from start to
/// end and d the duration. Every curve gives b at t = 0 and b + c at t = d.
/// </summary>
public static class EasingEquations {
    public enum Ease {
        Linear,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutSine
    }

    public static float TweenFloat(float t, float b, float c, float d, Ease ease) {
        // A zero duration jumps straight to the end instead of dividing by zero.
        if (d <= 0f) {
            return b + c;
        }
        switch (ease) {
            case Ease.EaseInExpo:
                return t == 0f ? b : c * (float)System.Math.Pow(2, 10 * (t / d - 1)) + b;
            case Ease.EaseOutExpo:
                return t == d ? b + c : c * (float)(-System.Math.Pow(2, -10 * t / d) + 1) + b;
            case Ease.EaseInOutSine:
                return -c / 2f * (float)(System.Math.Cos(System.Math.PI * t / d) - 1) + b;
            default:
                return c * t / d + b;
        }
    }
}

// Named by a using directive in PlayerInstance and EffectTween, which use nothing from it.
namespace din.e_utilities.TweenUtility.Scripts { }
