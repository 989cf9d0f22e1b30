using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs every started tween once a frame and drops the ended ones. Made on first use and kept
/// across scene loads; GameManager drops all tweens with CleanUp when it changes scene.
/// </summary>
public class ZTweenManager : MonoBehaviour {
    static ZTweenManager _instance;
    public static ZTweenManager Instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject("ZTweenManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ZTweenManager>();
            }
            return _instance;
        }
    }

    private List<ZTweenBase> _tweens = new List<ZTweenBase>();

    void OnDestroy() {
        if (_instance == this) {
            _instance = null;
        }
    }

    /// <summary>
    /// Starts the tween.
    /// </summary>
    public void AddTween(ZTweenBase tween) {
        tween.Start();
    }

    /// <summary>
    /// Stops updating the tween where it is, without ending it.
    /// </summary>
    public void RemoveTween(ZTweenBase tween) {
        _tweens.Remove(tween);
    }

    public void CleanUp() {
        _tweens.Clear();
    }

    internal void Track(ZTweenBase tween) {
        if (!_tweens.Contains(tween)) {
            _tweens.Add(tween);
        }
    }

    /// <summary>
    /// Fades the group's alpha from 0 to 1 over time seconds after startDelay.
    /// </summary>
    public void AlphaReveal(CanvasGroup canvasGroup, float startDelay, float time) {
        canvasGroup.alpha = 0;
        ZTweenFloat tween = new ZTweenFloat(0, 1, time, EasingEquations.Ease.Linear, startDelay);
        tween.onUpdateFunc = delegate(float val) {
            canvasGroup.alpha = val;
        };
        tween.Start();
    }

    /// <summary>
    /// Grows the transform from zero to its present local scale over time seconds after startDelay.
    /// </summary>
    public void ScaleReveal(Transform target, float startDelay, float time) {
        Vector3 scale = target.localScale;
        target.localScale = Vector3.zero;
        ZTweenVector3 tween = new ZTweenVector3(Vector3.zero, scale, time, EasingEquations.Ease.EaseOutExpo, startDelay);
        tween.OnUpdateFunc = delegate(Vector3 val) {
            target.localScale = val;
        };
        tween.Start();
    }

    void Update() {
        // A copy, since completion handlers start, remove or clear tweens.
        ZTweenBase[] tweens = _tweens.ToArray();
        for (int i = 0; i < tweens.Length; i++) {
            if (!tweens[i].hasEnded && _tweens.Contains(tweens[i])) {
                tweens[i].Step();
            }
        }
        _tweens.RemoveAll(tween => tween.hasEnded);
    }
}
