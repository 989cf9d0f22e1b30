/*
 * Marks an x position; the first time the player crosses it, the main camera's orthographic size
 * and GameCamera offset are eased to this zone's values over lerpTime. It registers with
 * LevelManager in Start, does nothing until Init supplies the player, and Reset re-arms it.
 */
using UnityEngine;

public class CameraZone : MonoBehaviour
{
    public float orthoSize = 3.0f;
    public Vector3 offset;

    public float lerpTime = 0.5f;
    public EasingEquations.Ease easeType;

    private Camera _camera;
    private GameCamera _gameCameraScript;
    private Transform _playerTransform;
    private float _currentX;
    private bool _hasBeenSet;
    private bool _isInitialized;
    private bool _isNewSizeLower;

    private ZTweenBase _currentTween;

    void Awake()
    {
        _currentX = transform.position.x;

        // orthoSize is shifted by the gap between the size the default aspect needs on this screen
        // and the original size. On a screen whose height-to-width ratio matches the default, the
        // gap is 0; a taller screen gives a positive gap and a larger zone size.
        float newOrthoSize = (GameCamera.ORIGINAL_ORTHOSIZE / GameCamera.HEIGHT_DEFAULT) * GameCamera.WIDTH_DEFAULT;
        float adjustedOrthoSize = (newOrthoSize / Screen.width) * Screen.height;
        float diff = adjustedOrthoSize - GameCamera.ORIGINAL_ORTHOSIZE;

        orthoSize += diff;
    }

    void Start()
    {
        LevelManager.Instance.RegisterCameraZone(this);
    }

    public void Init(PlayerInstance playerInstance)
    {
        _camera = Camera.main;
        _gameCameraScript = _camera.GetComponent<GameCamera>();
        _playerTransform = playerInstance.CharTransform;

        _isInitialized = true;
    }

    void Update()
    {
        if (!_isInitialized)
        {
            return;
        }

        // _hasBeenSet makes the zone fire once until Reset clears it.
        if (_playerTransform.position.x > _currentX && !_hasBeenSet)
        {
            LevelManager.Instance.SetCurrentCamZone(this);
            _hasBeenSet = true;
            ZTweenFloat tweenF = new ZTweenFloat(0, 1.0f, lerpTime, easeType);
            // The start values are read when the player crosses, so the ease begins from wherever
            // an earlier zone left the camera.
            float originalOrthoSize = _camera.orthographicSize;
            Vector3 originalOffset = _gameCameraScript.offset;

            tweenF.onUpdateFunc = (float val) =>
            {
                // The camera may be gone before the tween ends, so updates are skipped then.
                if(_camera != null)
                {
                    _camera.orthographicSize = Mathf.Lerp(originalOrthoSize, orthoSize, val);
                    _gameCameraScript.offset = Vector3.Lerp(originalOffset, offset, val);
                }
            };
            tweenF.OnCompleteFunc = () =>
            {          
            };
            ZTweenManager.Instance.AddTween(tweenF);

            _currentTween = tweenF;
        }
    }

    /// <summary>
    /// Also clears _isInitialized, so the zone stays idle until Init is called again; the last
    /// tween it started is ended.
    /// </summary>
    public void Reset()
    {
        _hasBeenSet = false;
        _isInitialized = false;
        
        if(_currentTween != null)
        {
            _currentTween.End();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0.5f, 0.25f, 0.5f);
        Gizmos.DrawCube(transform.position, new Vector3(1, 30, 0));
    }
}
