/*
 * A hazard that stays at its starting height while following the player's x position every frame
 * once Init is called. It stops following when the level reports completion. Any collision calls
 * the player's death routine. Instance holds the most recently awakened one.
 */
using UnityEngine;

public class KillZone : MonoBehaviour {

  static KillZone _instance;
  public static KillZone Instance {
    get { return _instance; }
  }

  Transform _playerTransform;
  Transform _transform;
  float _currentPlatformHeight;
  PlayerInstance _playerInstance;
  bool _isInitialized;
  float _originalHeight;

  public bool isWater = true;

  void Awake() {
    _instance = this;
    _transform = transform;
    _originalHeight = _transform.position.y;
  }

  void OnDestroy() {
    _instance = null;
  }

  public void Init(PlayerInstance playerInstance) {
    _playerTransform = playerInstance.CharTransform;
    _playerInstance = playerInstance;
    // Removed again in OnLevelComplete, so each Init is paired with exactly one completion.
    LevelManager.Instance.OnLevelCompleted += OnLevelComplete;
    _isInitialized = true;
  }

  void OnLevelComplete() {
    LevelManager.Instance.OnLevelCompleted -= OnLevelComplete;
    _isInitialized = false;
  }

  public void SetCurrentPlatformHeight(float val) {
    _currentPlatformHeight = val;
  }

  public float CurrentHeight { get { return _transform.position.y; } }

  void Update() {
    if(!_isInitialized) { return; }
    // Only x follows the player; y is reset to the Awake height every frame.
    _transform.position = Vector3.right * _playerTransform.position.x + Vector3.up * _originalHeight;
  }

  void OnCollisionEnter2D(Collision2D coll) {
    // Any collider triggers this; isWater is passed through to DieEndzone.
    _playerInstance.DieEndzone(isWater);
  }
}
