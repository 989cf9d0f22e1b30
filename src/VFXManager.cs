/*
 * Singleton that spawns a named effect prefab from Resources and places it, optionally under a
 * parent. It puts the effect's sprite on the Platforms layer, optionally plays a colour animation,
 * and schedules the effect's destruction. A second instance destroys its whole GameObject, and
 * only the live instance clears Instance when destroyed.
 */
using UnityEngine;
using static Platform;
using UnityEngine.SceneManagement;

public class VFXManager : MonoBehaviour {

  static VFXManager _instance;
  public static VFXManager Instance {
    get { return _instance; }
  }
  
	void Awake () {
    if (Instance != null) {
      Destroy(gameObject);
      return;
    }
    _instance = this;
	}

  void OnDestroy() {
    if (_instance == this) {
      _instance = null;
    }
  }

  public void PlayEffect(string resName, Vector3 pos, Transform parent = null, COLOR_TYPE? color = null) {
    GameObject effectGO = Instantiate(Resources.Load(resName)) as GameObject;
    Transform effect = effectGO.transform;
    if(parent != null) { effect.SetParent(parent); }
    // pos is relative to parent when one is given; otherwise it is a world position.
    effect.localPosition = pos;
    SpriteRenderer sRenderer = effectGO.GetComponent<SpriteRenderer>();
    if(sRenderer != null) {
      sRenderer.sortingLayerName = "Platforms"; 
    }
    if(color != null) {
      // An Animator is required whenever a color is passed; any color other than BLUE plays the
      // Red state.
      effectGO.GetComponent<Animator>().Play((color == COLOR_TYPE.BLUE) ? "Blue" : "Red");
    }
    // The effect is destroyed after 4 seconds.
    CallbackManager.Instance.doLater(() => {
      Destroy(effectGO);
    }, 4f, false);
  }
}
