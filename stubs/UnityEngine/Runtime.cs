// Stand-in for the game engine: the object lifecycle behind the scenes (which objects live, the
// Awake / OnEnable / Start / OnDisable / OnDestroy messages, delayed destroys, scene loads and the
// frame loop).
using System;
using System.Collections.Generic;

namespace UnityEngine {

  internal static class Runtime {

    internal enum BuildMode { Normal, Scene, Asset }
    internal enum FramePhase { None, FixedUpdate, Physics, Coroutines, Update, LateUpdate, Render, EndOfFrame, Load }

    internal static BuildMode Mode = BuildMode.Normal;
    internal static bool InFrame;
    internal static FramePhase Phase;
    /// <summary>Above 0, no lifecycle message is sent (scene builders, cloning).</summary>
    internal static int Suppress;
    internal static string SceneName = "";

    /// <summary>Live scene objects (DontDestroyOnLoad ones too), in creation order.</summary>
    internal static readonly List<GameObject> AllObjects = new List<GameObject>();
    internal static readonly List<GameObject> AssetObjects = new List<GameObject>();
    /// <summary>Scripts of scene objects, in creation order (destroyed ones until the frame ends).</summary>
    internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
    internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

    static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
    static string _pendingScene;

    /// <summary>Brings one script's Awake / OnEnable / OnDisable state in line with its object.</summary>
    internal static void Refresh(MonoBehaviour b) {
      if (Suppress > 0 || b._destroyed || b._gameObject == null || b._gameObject._isAsset) { return; }
      GameObject go = b._gameObject;
      bool active = go.activeInHierarchy;
      if (active && !b._awoken) {
        b._awoken = true;
        Messages.Invoke(b, "Awake", null, false);
        if (b._destroyed) { return; }
        active = go.activeInHierarchy;
      }
      bool want = active && b._enabled;
      if (want && !b._enableSent) {
        b._enableSent = true;
        Messages.Invoke(b, "OnEnable", null, true);
      } else if (!want && b._enableSent) {
        b._enableSent = false;
        Messages.Invoke(b, "OnDisable", null, true);
      }
      if (!go.activeInHierarchy) { Scheduler.Stop(b, c => true); }
    }

    internal static void RefreshObject(GameObject go) {
      foreach (Component c in go._components.ToArray()) {
        if (c is MonoBehaviour b) { Refresh(b); }
      }
    }

    internal static void RefreshTree(GameObject go) {
      if (Suppress > 0 || go == null || go._isAsset) { return; }
      RefreshObject(go);
      foreach (Transform child in go._transform._children.ToArray()) { RefreshTree(child._gameObject); }
    }

    internal static void DestroyLater(Object obj, float t) {
      if (obj == null) { return; }
      _destroyQueue.Add(new KeyValuePair<Object, double>(obj, t > 0 ? Time._time + t : double.MinValue));
    }

    static void ProcessDestroys() {
      while (true) {
        List<Object> due = new List<Object>();
        for (int i = 0; i < _destroyQueue.Count; i++) {
          if (_destroyQueue[i].Value <= Time._time + 1e-6) {
            due.Add(_destroyQueue[i].Key);
            _destroyQueue.RemoveAt(i--);
          }
        }
        if (due.Count == 0) { return; }
        foreach (Object obj in due) { DestroyNow(obj); }
      }
    }

    internal static void DestroyNow(Object obj) {
      if (obj == null) { return; }
      if (obj is GameObject go) {
        DisableTree(go);
        DestroyTree(go);
        if (go._transform._parent != null) { go._transform._parent._children.Remove(go._transform); }
        go._transform._parent = null;
      } else if (obj is Transform) {
        Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
      } else if (obj is Component c) {
        if (c is MonoBehaviour b) {
          if (b._enableSent) { b._enableSent = false; Messages.Invoke(b, "OnDisable", null, false); }
          if (b._awoken) { Messages.Invoke(b, "OnDestroy", null, false); }
        }
        c._destroyed = true;
        c._gameObject._components.Remove(c);
      } else {
        obj._destroyed = true;
      }
    }

    static void DisableTree(GameObject go) {
      foreach (Component c in go._components.ToArray()) {
        if (c is MonoBehaviour b && b._enableSent) { b._enableSent = false; Messages.Invoke(b, "OnDisable", null, false); }
      }
      foreach (Transform child in go._transform._children.ToArray()) { DisableTree(child._gameObject); }
    }

    static void DestroyTree(GameObject go) {
      if (go._destroyed) { return; }
      foreach (Component c in go._components.ToArray()) {
        if (c is MonoBehaviour b && b._awoken && !b._destroyed) { Messages.Invoke(b, "OnDestroy", null, false); }
      }
      foreach (Component c in go._components) { c._destroyed = true; }
      go._destroyed = true;
      if (go._isAsset) { AssetObjects.Remove(go); } else { AllObjects.Remove(go); }
      foreach (Transform child in go._transform._children.ToArray()) { DestroyTree(child._gameObject); }
    }

    internal static void RequestScene(string name) {
      if (!Scenes.ContainsKey(name)) {
        Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
        return;
      }
      _pendingScene = name;
    }

    static void LoadPendingScene() {
      if (_pendingScene == null) { return; }
      string name = _pendingScene;
      _pendingScene = null;
      foreach (GameObject go in AllObjects.ToArray()) {
        if (!go._destroyed && go._transform._parent == null && !go._dontDestroy) { DestroyNow(go); }
      }
      SceneName = name;
      BuildMode saved = Mode;
      Mode = BuildMode.Scene;
      Suppress++;
      try {
        Scenes[name]();
      } catch (Exception e) {
        Debug.LogException(e);
      } finally {
        Suppress--;
        Mode = saved;
      }
      if (Suppress > 0) { return; }
      foreach (GameObject go in AllObjects.ToArray()) {
        if (!go._destroyed) { RefreshObject(go); }
      }
    }

    internal static Object BuildAsset(Func<Object> build) {
      BuildMode saved = Mode;
      Mode = BuildMode.Asset;
      try {
        return build();
      } catch (Exception e) {
        Debug.LogException(e);
        return null;
      } finally {
        Mode = saved;
      }
    }

    /// <summary>Start, once, to enabled scripts of active objects that have not had it.</summary>
    static void StartPass() {
      for (int i = 0; i < Behaviours.Count; i++) {
        MonoBehaviour b = Behaviours[i];
        if (!b._destroyed && b._enableSent && !b._started) {
          b._started = true;
          Messages.Invoke(b, "Start", null, true);
        }
      }
    }

    static void SendAll(string message) {
      foreach (MonoBehaviour b in Behaviours.ToArray()) {
        if (!b._destroyed && b._started && b._enableSent && b._enabled && b._gameObject.activeInHierarchy) {
          Messages.Invoke(b, message, null, false);
        }
      }
    }

    internal static void Frame() {
      InFrame = true;
      try {
        Input.NextFrame();
        Time.Advance();
        ProcessDestroys();
        Phase = FramePhase.FixedUpdate;
        StartPass();
        // FixedUpdate and one physics step run once a frame with that frame's whole deltaTime,
        // unlike Unity, which runs them at the fixed timestep, zero or more times a frame.
        if (Time.deltaTime > 0) {
          SendAll("FixedUpdate");
          Phase = FramePhase.Physics;
          Physics2D.Step(Time.deltaTime);
        }
        Phase = FramePhase.Coroutines;
        Scheduler.RunInvokes();
        // Coroutines waiting on null or WaitForSeconds resume here, before Update; Unity resumes
        // them after all Update calls and before LateUpdate.
        Scheduler.RunCoroutines(false);
        Phase = FramePhase.Update;
        StartPass();
        SendAll("Update");
        Phase = FramePhase.LateUpdate;
        SendAll("LateUpdate");
        ProcessDestroys();
        Phase = FramePhase.Render;
        Camera.RenderAll();
        Phase = FramePhase.EndOfFrame;
        Scheduler.RunCoroutines(true);
        ProcessDestroys();
        Phase = FramePhase.Load;
        LoadPendingScene();
        Behaviours.RemoveAll(b => b._destroyed);
      } finally {
        InFrame = false;
        Phase = FramePhase.None;
      }
    }

    internal static void Quit() {
      foreach (MonoBehaviour b in Behaviours.ToArray()) {
        if (!b._destroyed) { Messages.Invoke(b, "OnApplicationPause", new object[] { true }, false); }
      }
      foreach (MonoBehaviour b in Behaviours.ToArray()) {
        if (!b._destroyed) { Messages.Invoke(b, "OnApplicationQuit", null, false); }
      }
    }

    internal static void Reset() {
      Mode = BuildMode.Normal;
      Suppress = 0;
      foreach (GameObject go in AllObjects.ToArray()) {
        if (!go._destroyed && go._transform._parent == null) { DestroyNow(go); }
      }
      foreach (GameObject go in AllObjects.ToArray()) { DestroyNow(go); }
      foreach (GameObject go in AssetObjects.ToArray()) { DestroyNow(go); }
      AllObjects.Clear();
      AssetObjects.Clear();
      Behaviours.Clear();
      Scheduler.Clear();
      Resources.Cache.Clear();
      _destroyQueue.Clear();
      _pendingScene = null;
      SceneName = "";
      Time.Reset();
      Input.Clear();
      Random.Reseed(Engine.Seed);
      PlayerPrefs.Load();
    }
  }
}
