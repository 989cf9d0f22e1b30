/*
 * Drifts a background layer left at a constant speed and snaps it back to its starting local
 * position once it has moved more than xThreshold, giving a repeating scroll. It registers with
 * LevelManager in Start and does nothing until Init supplies the player; motion starts one second
 * after Init, pauses while the player spawns or is pulled or the level is paused, and stops for
 * good when the level completes.
 */
using UnityEngine;

public class BackgroundParallaxer : MonoBehaviour
{
    private Transform _playerT;
    private Transform _transform;
    private bool _isInitialized;

    public float currentParallaxSpeed;

    public float xThreshold;
    
    private PlayerInstance _playerInstance;
    private Vector3 _originalLocalPos;

    void Start()
    {
        _transform = transform;
        LevelManager.Instance.RegisterBackgroundParallaxer(this);

        _originalLocalPos = _transform.localPosition;
    }

    public void Init(PlayerInstance playerInstance)
    {
        _playerInstance = playerInstance;
        _playerT = playerInstance.CharTransform;
        LevelManager.Instance.OnLevelCompleted += OnLevelComplete;
        CallbackManager.Instance.doLater(() =>
        {
            _isInitialized = true;
        }, 1.0f);
    }

    private void OnLevelComplete()
    {
        LevelManager.Instance.OnLevelCompleted -= OnLevelComplete;
        _isInitialized = false;
    }

    void Update()
    {
        if (!_isInitialized)
        {
            return;
        }

        if (_playerInstance.IsInState(CharacterInstance.STATE.SPAWN) ||
            _playerInstance.IsInState(CharacterInstance.STATE.PULL))
        {
            return;
        }

        if (LevelManager.Instance.IsPaused())
        {
            return;
        }

        _transform.localPosition += Vector3.left * currentParallaxSpeed * Time.deltaTime;

        // With xThreshold 10 and a start x of 0, the layer moves left until x drops below -10,
        // then jumps back to 0.
        if (_originalLocalPos.x - _transform.localPosition.x > xThreshold)
        {
            _transform.localPosition = _originalLocalPos;            
        }
    }
}
