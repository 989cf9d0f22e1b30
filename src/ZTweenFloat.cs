/// <summary>
/// Tweens a float from a start value to an end value over time and passes each eased value to an
/// optional callback. Update recomputes the value from the base class's elapsed time; End reports
/// the exact end value; Return swaps the endpoints after the base call.
/// </summary>
public class ZTweenFloat : ZTweenBase {
    public float tweenStartVal = 0;
    public float tweenEndVal = 0;

    public System.Action<float> onUpdateFunc;

    private float currentVal = 0;

    public ZTweenFloat(float startVal, float endVal, float time, EasingEquations.Ease easeType = EasingEquations.Ease.Linear, float startDelay = 0, bool returnToOriginal = false)
            : base(time, easeType, startDelay, returnToOriginal) {
        tweenStartVal = startVal;
        tweenEndVal = endVal;
    }

    public override void Update() {
        base.Update();
        // The easing function takes a start and a change, not an end: start 2 and end 10 pass a
        // change of 8.
        currentVal = EasingEquations.TweenFloat(currentTime, tweenStartVal, tweenEndVal - tweenStartVal, tweenParams.timeToEnd, tweenParams.easeType);
        if (onUpdateFunc != null) {
            onUpdateFunc(currentVal);
        }
    }

    public override void End() {
        if (onUpdateFunc != null) {
            // Sends the exact end value, so the final reported value does not depend on where the
            // last eased frame landed.
            onUpdateFunc(tweenEndVal);
        }
        base.End();
    }

    public override void Return() {
        base.Return();
        // Swapping the endpoints makes later Update calls run from the old end back to the old
        // start.
        float temp = tweenStartVal;
        tweenStartVal = tweenEndVal;
        tweenEndVal = temp;
    }
}
