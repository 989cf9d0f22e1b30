/// <summary>
/// Tweens a Vector3 between two points by easing each axis on its own, then passes the combined
/// vector to an optional callback. It follows the same Update, End and Return flow as the float
/// tween. A single cached vector is overwritten on every frame.
/// </summary>
public class ZTweenVector3 : ZTweenBase {
    public UnityEngine.Vector3 tweenStartVal;
    public UnityEngine.Vector3 tweenEndVal;

    public System.Action<UnityEngine.Vector3> OnUpdateFunc;

    private float currentValX = 0;
    private float currentValY = 0;
    private float currentValZ = 0;
    /// <summary>
    /// Reused every frame through Set. Vector3 is a struct, so the callback gets a copy and cannot
    /// change this field.
    /// </summary>
    private UnityEngine.Vector3 currentVal = new UnityEngine.Vector3();

    public ZTweenVector3(UnityEngine.Vector3 startVal, UnityEngine.Vector3 endVal, float time, EasingEquations.Ease easeType = EasingEquations.Ease.Linear, float startDelay = 0, bool returnToOriginal = false)
            : base(time, easeType, startDelay, returnToOriginal) {
        tweenStartVal = startVal;
        tweenEndVal = endVal;
        currentVal = UnityEngine.Vector3.zero;
    }

    public override void Update() {
        base.Update();
        // All three axes share one time and one ease type, so they stay in step. For a start of
        // (0,0,0) and an end of (4,2,0), the changes are 4 for x, 2 for y and 0 for z.
        currentValX = EasingEquations.TweenFloat(currentTime, tweenStartVal.x, tweenEndVal.x - tweenStartVal.x, tweenParams.timeToEnd, tweenParams.easeType);
        currentValY = EasingEquations.TweenFloat(currentTime, tweenStartVal.y, tweenEndVal.y - tweenStartVal.y, tweenParams.timeToEnd, tweenParams.easeType);
        currentValZ = EasingEquations.TweenFloat(currentTime, tweenStartVal.z, tweenEndVal.z - tweenStartVal.z, tweenParams.timeToEnd, tweenParams.easeType);

        currentVal.Set(currentValX, currentValY, currentValZ);

        if (OnUpdateFunc != null) {
            OnUpdateFunc(currentVal);
        }
    }

    public override void End() {
        if (OnUpdateFunc != null) {
            // Reports the exact target vector on completion rather than the last interpolated one.
            OnUpdateFunc(tweenEndVal);
        }
        base.End();
    }

    public override void Return() {
        base.Return();
        // Swaps the endpoints as whole vectors, so every axis reverses together on the next pass.
        UnityEngine.Vector3 temp = tweenStartVal;
        tweenStartVal = tweenEndVal;
        tweenEndVal = temp;
    }
}
