using UnityEngine;

/// <summary>
/// Camera that follows the player.
/// It will not follow the player until the delay timer is over.
/// It can be set to not follow the player's Y value at all.
/// Slight changes in player Y value are causing camera to shake, and so they are not used.
/// 
/// The agreed solution: 
/// (1) camera is following player, but the values with small changes are omitted
/// (2) after time specified in the delay timer, the camera moves from its initial position towards the player,
///     then continues to follow.
/// </summary>

public class GameCamera : MonoBehaviour {

    public static float WIDTH_DEFAULT = 1920f;
    public static float HEIGHT_DEFAULT = 1080f;
    public static float ORIGINAL_ORTHOSIZE = 4f;

    public float lerpSpeed = 6f;

    private static GameCamera _instance;
    private CharacterInstance _charInstance;
    private Transform _transform;
    public Vector3 offset;
    private bool _endLevel = false;
    private Vector3 _prevPos;
    public float delayTimer;
    private float _timer;

    private float _originalLerpSpeed;

    private float _originalOrthoSize;

    public bool dontFollowPlayerY = false;

    public bool startWithScreenShake = false;
    public float startScreenShakeDelay = 0f;
    public enum SHAKE_TYPE {SMALL = 0, MEDIUM, LARGE};

    private Vector3 _startPos;
    private float _endLevelX;

    public static GameCamera Instance { get { return _instance; } }
    public float OriginalOrthoSize { get { return _originalOrthoSize; } }

    void Awake() {
        _transform = GetComponent<Transform>();
        _instance = this;
        _startPos = _transform.position;
        _originalLerpSpeed = lerpSpeed;

        _originalOrthoSize = ORIGINAL_ORTHOSIZE;
        // 4 / 1080 * 1920 is about 7.11, the half-width in units at 16:9; dividing by the current
        // aspect keeps that half-width, e.g. a 4:3 screen gives a size of about 5.33.
        float ratio = ORIGINAL_ORTHOSIZE / HEIGHT_DEFAULT * WIDTH_DEFAULT;

        _originalOrthoSize = ratio / Screen.width * Screen.height;
        Camera.main.orthographicSize = _originalOrthoSize;
    }

    void OnDestroy() {
        _instance = null;
    }

    public void Init(CharacterInstance charInstance, bool isRetry) {
        _charInstance = charInstance;
        _endLevel = false;

        if (!isRetry) {
            _timer = Time.time;
        }

        _prevPos = _transform.position;

        if (startWithScreenShake) {
            CallbackManager.Instance.doLater(() => {
                ShakeCamera(SHAKE_TYPE.SMALL);
            }, startScreenShakeDelay);
        }
    }

    public void End() {
        _endLevel = true;
        _endLevelX = _transform.position.x;
    }

    void Update() {
        if (_charInstance == null) {
            return;
        }
        // A timer of zero means Init was never run without retry, so the delay is skipped; a retry
        // keeps the old start time and so does not wait again.
        if (_timer > 0 && Time.time - _timer < delayTimer) {
            return;
        }

        // Once the runner drops 2.35 below the kill zone height the camera stops following and
        // holds its position.
        if (_charInstance.CharTransform.position.y < KillZone.Instance.CurrentHeight - 2.35f) {
            return;
        }

        /*
         * Checking changes in Y. Slight changes are causing screen shake so those should be ignored.
         */
        var newY = _charInstance.CharTransform.position.y + offset.y;
        var diff = Mathf.Abs(newY - _prevPos.y);
        // Moves of 0.25 or less are ignored so small height changes do not make the view jitter; a
        // 0.3 jump is followed, a 0.2 bump is not.
        var y = diff > 0.25f ? newY : _prevPos.y;
        var x = _charInstance.CharTransform.position.x + offset.x;
        // After End the camera holds the x it had then and only follows vertically.
        if (_endLevel) {
            x = _endLevelX;
        }

        if (dontFollowPlayerY) {
            y = _prevPos.y;
        }


        Vector3 newPos = new Vector3(x, y, 0f);

        // The camera never scrolls left of where it began; the frame is skipped entirely, shake
        // included.
        if (newPos.x < _startPos.x) {
            return;
        }

        // SCREEN SHAKE BEGIN
        if (_isShaking) {
            // Each frame adds a random offset in [-amount, +amount] on each axis before the lerp
            // smooths it.
            newPos += Vector3.right * (Random.value * _shakeAmountX * 2 - _shakeAmountX) + Vector3.up * (Random.value * _shakeAmountY * 2 - _shakeAmountY);
            // Uses real time so the shake ends on schedule even if the game time scale is changed.
            if (Time.realtimeSinceStartup - _shakeTimer > _totalShakeTime) {
                EndShake();
            }
        }
        // SCREEN SHAKE END

        _transform.position = Vector3.Lerp(_transform.position, newPos, lerpSpeed * Time.deltaTime);

        // Stores the smoothed position, not the target, so the 0.25 threshold is measured against
        // where the camera actually is.
        _prevPos = _transform.position;
    }

    public void Reset(bool force = false) {
        _isShaking = false;
        Camera.main.orthographicSize = _originalOrthoSize;
        if (!force) {
            // Without force, no snap happens while the target is still left of the start; shake
            // and zoom are reset either way.
            if (_charInstance.CharTransform.position.x + offset.x < _startPos.x) {
                return;
            }
        }

        // Lands 3 units behind the runner, clamped to the start x.
        var newX = _charInstance.CharTransform.position.x + offset.x - 3;
        if (newX < _startPos.x) {
            newX = _startPos.x;
        }

        // For this boss type the camera keeps its height and only moves along x.
        if (LevelManager.Instance.bossType == LevelManager.BOSS_TYPE.CEREBERUS) {
            _transform.position = new Vector3(newX, _transform.position.y, 0f);
        }
        else {
            _transform.position = new Vector3(newX, _charInstance.CharTransform.position.y + offset.y, 0f);
        }
        _prevPos = _transform.position;
    }

    public void SetLerpSpeed(float val) {
        lerpSpeed = val;
    }

    public void ResetLerpSpeed() {
        lerpSpeed = _originalLerpSpeed;
    }

    /*
     * SCREEN SHAKE BEGIN
     */

    private bool _isShaking = false;
    private Vector3 _originalPosition;
    private float _shakeAmountX;
    private float _shakeAmountY;
    private float _shakeTimer;
    private float _totalShakeTime;

    public void ShakeCamera(SHAKE_TYPE shakeType) {
        _isShaking = true;
        _originalPosition = _transform.position;
        _shakeTimer = Time.realtimeSinceStartup;

        switch (shakeType) {
            case SHAKE_TYPE.SMALL:
                _totalShakeTime = 0.025f;
                _shakeAmountX = 0;
                _shakeAmountY = 0.025f;
                // Doubles lerp speed for the brief shake; EndShake restores the original speed. A
                // second shake before the first ends doubles it again, and the restore brings back
                // the speed from Awake, not the earlier one.
                lerpSpeed *= 2;
                break;
            case SHAKE_TYPE.MEDIUM:
                _totalShakeTime = 0.2f;
                _shakeAmountX = 0.2f;
                _shakeAmountY = 0.2f;
                break;
            case SHAKE_TYPE.LARGE:
                _totalShakeTime = 0.2f;
                _shakeAmountX = 0.3f;
                _shakeAmountY = 0.3f;
                break;
        }
    }

    private void EndShake() {
        _isShaking = false;
        // Snaps back to where the camera was when the shake began, dropping any following done
        // during it.
        _transform.position = _originalPosition;
        ResetLerpSpeed();
    }

    /*
     * SCREEN SHAKE END
     */
}
