using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Runs actions after a delay or a number of frames, from its own Update. Made on first use and
/// kept across scene loads; GameManager, EndMenuUI, SimpleMenu and the bosses drop every pending
/// action with clearAll.
/// </summary>
public class CallbackManager : MonoBehaviour {
    static CallbackManager _instance;
    public static CallbackManager Instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject("CallbackManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<CallbackManager>();
            }
            return _instance;
        }
    }

    class Pending {
        public Action action;
        public bool ignoreTimeScale;
        public float dueTime;
        public int dueFrame = -1;
    }

    private List<Pending> _pending = new List<Pending>();

    void OnDestroy() {
        if (_instance == this) {
            _instance = null;
        }
    }

    /// <summary>
    /// Runs action delay seconds from now; ignoreTimeScale true counts unscaled real time, false (every caller) game time.
    /// </summary>
    public void doLater(Action action, float delay, bool ignoreTimeScale = false) {
        Pending pending = new Pending();
        pending.action = action;
        pending.ignoreTimeScale = ignoreTimeScale;
        pending.dueTime = Now(ignoreTimeScale) + delay;
        _pending.Add(pending);
    }

    /// <summary>
    /// Runs action in the next frame.
    /// </summary>
    public void playOnNextFrame(Action action) {
        playAfterNthFrame(action, 1);
    }

    /// <summary>
    /// Runs action n frames from now.
    /// </summary>
    public void playAfterNthFrame(Action action, int n) {
        Pending pending = new Pending();
        pending.action = action;
        pending.dueFrame = Time.frameCount + n;
        _pending.Add(pending);
    }

    /// <summary>
    /// Drops every pending action.
    /// </summary>
    public void clearAll() {
        _pending.Clear();
    }

    static float Now(bool ignoreTimeScale) {
        return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
    }

    void Update() {
        // A copy, since actions schedule more, or clear them all.
        Pending[] pendings = _pending.ToArray();
        for (int i = 0; i < pendings.Length; i++) {
            Pending pending = pendings[i];
            bool isDue = pending.dueFrame >= 0
                ? Time.frameCount >= pending.dueFrame
                // The small margin keeps float rounding of the clock from costing a frame.
                : Now(pending.ignoreTimeScale) >= pending.dueTime - 0.0001f;
            if (isDue && _pending.Remove(pending)) {
                pending.action();
            }
        }
    }
}
