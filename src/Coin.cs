/*
 * A collectible that builds its own looping effect on creation and disappears when something
 * carrying a PlayerInstance touches it. On Awake it attaches a coin effect as a child and puts
 * every sprite and particle renderer on the Platforms sorting layer. On pickup it calls Disable,
 * which spawns a collect effect chosen by type at the coin's position and deactivates the coin. It
 * then credits the player with the coin's type and index and plays one of two sounds. Disable is
 * public, so other code can hide a coin the same way and also get the collect effect.
 */
using static Platform;
using UnityEngine;

public class Coin : MonoBehaviour {

  public static string COIN_EFFECT = "Effects/CoinEffect";
  public static string COIN_COLLECT_EFFECT = "Effects/Coin_Collect";
  public static string COIN_COLLECT_EFFECT_BLUE = "Effects/Coin_Collect_Blue";
  public static string COIN_COLLECT_EFFECT_PURPLE = "Effects/Coin_Collect_Purple";
  public static string COIN_COLLECT_EFFECT_WHITE = "Effects/Coin_Collect_White";
  public static Color TINT_YELLOW = Color.yellow;
  public static Color TINT_BLUE = new Color(1f,0f,0f);
  public static Color TINT_PURPLE = new Color(1f,1f,0f);
  public static Color TINT_WHITE = Color.white;

  public enum TYPE {
    YELLOW, BLUE, PURPLE, WHITE, ALL,
    /// <summary>
    /// NONE and EMPTY share YELLOW's value, so a coin set to either is treated as yellow
    /// everywhere, including the sound choice and the collect effect path.
    /// </summary>
    NONE = YELLOW, EMPTY = YELLOW
  }

  public TYPE type;
  public int index;

  void Awake() {
    SpriteRenderer sRenderer = GetComponent<SpriteRenderer>();
    sRenderer.sortingLayerName = "Platforms";
    // The effect is spawned at the origin, then reparented with local position zero and scale one,
    // so it stays centered on the coin and takes on the coin's scale.
    GameObject effectGO = LevelManager.SpawnGameObject(COIN_EFFECT, Vector3.zero, false);
    effectGO.transform.SetParent(transform);
    effectGO.transform.localPosition = Vector3.zero;
    effectGO.transform.localScale = Vector3.one;
    ParticleSystem[] pSystems = effectGO.GetComponentsInChildren<ParticleSystem>();
    for(int j = 0; j < pSystems.Length; j++) {
      pSystems[j].GetComponent<Renderer>().sortingLayerName = "Platforms";
    }
  }

  void OnTriggerEnter2D(Collider2D coll) {
    if(coll.gameObject.GetComponent<PlayerInstance>()) {
      Disable(true);
      LevelManager.Instance.playerInstance.AddCoin(type, index);
			if(type == TYPE.YELLOW)
			{
				AudioManager.Instance.PlaySound(AudioHooks.LEVEL_EVENT.COIN_COLLECT);
			}
			else
			{
				AudioManager.Instance.PlaySound(AudioHooks.LEVEL_EVENT.SPECIAL_COIN);
			}
    }
  }

  public void Disable(bool val) {
    GameObject effectGO = LevelManager.SpawnGameObject(GetCoinCollectPath(), transform.position, (type == TYPE.YELLOW));
    // Each particle renderer in the burst is moved to the Platforms layer, the same layer the coin
    // uses.
    ParticleSystem[] pSystems = effectGO.GetComponentsInChildren<ParticleSystem>();
    for(int j = 0; j < pSystems.Length; j++) {
      pSystems[j].GetComponent<Renderer>().sortingLayerName = "Platforms";
    }
    // Only Disable(true) hides the coin; Disable(false) still spawns the collect effect but leaves
    // the coin active.
    gameObject.SetActive(!val);
  }

  string GetCoinCollectPath() {
    if(type == TYPE.BLUE) {
      return COIN_COLLECT_EFFECT_BLUE;
    } else if(type == TYPE.PURPLE) {
      return COIN_COLLECT_EFFECT_PURPLE;
    } else if(type == TYPE.WHITE) {
      return COIN_COLLECT_EFFECT_WHITE;
    }
    // YELLOW, and therefore NONE, EMPTY and ALL, fall through to the default collect effect.
    return COIN_COLLECT_EFFECT;
  }
}
