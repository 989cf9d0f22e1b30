using UnityEngine;

/// <summary>
/// Timing of a tween: holds for startDelay, then runs currentTime from 0 to tweenParams.timeToEnd
/// on game time (Time.deltaTime; no caller tweens while timeScale is 0). With returnToOriginal it
/// then plays back to its start once. Subclasses compute their value from currentTime after
/// base.Update. Start (or ZTweenManager.AddTween) hands the tween to ZTweenManager, which updates it
/// each frame.
/// </summary>
public class ZTweenBase {
    public ZTweenParams tweenParams;
    public float currentTime = 0;
    public bool hasEnded = false;

    /// <summary>
    /// Called when the tween reaches its end by itself, not on an outside End().
    /// </summary>
    public System.Action OnCompleteFunc;

    private float _startDelay;
    private bool _returnToOriginal;
    private float _delayLeft;
    private bool _hasReturned;

    public ZTweenBase(float time, EasingEquations.Ease easeType, float startDelay, bool returnToOriginal) {
        tweenParams = new ZTweenParams(time, easeType);
        _startDelay = startDelay;
        _returnToOriginal = returnToOriginal;
    }

    /// <summary>
    /// Starts (or restarts) from the beginning, delay included.
    /// </summary>
    public void Start() {
        currentTime = 0;
        hasEnded = false;
        _hasReturned = false;
        _delayLeft = _startDelay;
        ZTweenManager.Instance.Track(this);
    }

    public virtual void Update() {
        float step = Time.deltaTime;
        if (_delayLeft > 0) {
            _delayLeft -= step;
            if (_delayLeft > 0.0001f) {
                return;
            }
            // The part of the frame past the delay already counts.
            step = System.Math.Max(-_delayLeft, 0);
            _delayLeft = 0;
        }
        currentTime += step;
        // Clamped so the last step computes the end value itself; the small margin keeps float
        // rounding of the summed steps from costing a frame.
        if (currentTime >= tweenParams.timeToEnd - 0.0001f) {
            currentTime = tweenParams.timeToEnd;
        }
    }

    /// <summary>
    /// Stops the tween; the subclasses first send the exact end value.
    /// </summary>
    public virtual void End() {
        hasEnded = true;
    }

    /// <summary>
    /// Plays the tween again from the start; the subclasses swap start and end first.
    /// </summary>
    public virtual void Return() {
        currentTime = 0;
    }

    /// <summary>
    /// One frame, as ZTweenManager runs it: at the end the tween returns once if asked to, else
    /// ends and calls OnCompleteFunc.
    /// </summary>
    internal void Step() {
        Update();
        if (hasEnded || _delayLeft > 0 || currentTime < tweenParams.timeToEnd) {
            return;
        }
        if (_returnToOriginal && !_hasReturned) {
            _hasReturned = true;
            Return();
            return;
        }
        End();
        if (OnCompleteFunc != null) {
            OnCompleteFunc();
        }
    }
}
