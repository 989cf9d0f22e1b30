/// <summary>
/// Duration and curve of a tween.
/// </summary>
public class ZTweenParams {
    public float timeToEnd;
    public EasingEquations.Ease easeType;

    public ZTweenParams(float time, EasingEquations.Ease ease) {
        timeToEnd = time;
        easeType = ease;
    }
}
