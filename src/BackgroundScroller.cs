/*
 * Keeps a row of background tiles under the player for an endless scroll. Init lays the tiles edge
 * to edge, each frame shifts the whole layer against the player's direction of motion, and
 * whenever the player passes _swapX the next tile in index order is moved to the end of the row.
 * It registers with LevelManager in Start, and Init subscribes to OnReset so a level reset
 * rebuilds the row.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour
{
    public Sprite[] scrollingSprites;
    public SpriteRenderer[] backgrounds;

    public float parallaxSpeed;

    private Transform _playerT;
    private Transform _transform;
    private bool _isInitialized;

    private int _numBackgrounds;
    private int _numScrollingSprites;
    /// <summary>
    /// The x the player must pass to trigger the next recycle; it grows with each moved tile and
    /// with the layer's own shift.
    /// </summary>
    private float _swapX;
    private float _lastX;

    private int _recycleBgCounter;
    private int _recycleSpriteCounter;

    private Transform[] _backgroundTList;
    private Vector3 _originalPos;

    private PlayerInstance _playerInstance;
    
    void Start()
    {
        LevelManager.Instance.RegisterBackgroundScroller(this);

        for(int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].sortingLayerName = "Background";
        }
    }

    public void Init(PlayerInstance playerInstance)
    {
        _playerInstance = playerInstance;
        _playerT = playerInstance.CharTransform;
        _isInitialized = true;
        _transform = transform;
        _originalPos = _transform.localPosition;

        _numBackgrounds = backgrounds.Length;
        _numScrollingSprites = scrollingSprites.Length;

        SetBackgroundPositions();
        LevelManager.Instance.OnReset += SetBackgroundPositions;
    }

    /// <summary>
    /// Lays the tiles edge to edge starting at 0. It runs again on level reset to restore the layer's
    /// place, the row and the counters.
    /// </summary>
    private void SetBackgroundPositions()
    {
        _transform.localPosition = _originalPos;
        _backgroundTList = new Transform[_numBackgrounds];

        for(int i = 0; i < _numBackgrounds; i++)
        {
            _backgroundTList[i] = backgrounds[i].transform;

            if(i > 0)
            {
                // Neighbours are spaced by the sum of their half-widths: two 10-unit-wide tiles
                // sit at x 0 and 10.
                _backgroundTList[i].localPosition = _backgroundTList[i - 1].localPosition + Vector3.right * (backgrounds[i - 1].bounds.extents.x + backgrounds[i].bounds.extents.x);
            }
            else
            {
                _backgroundTList[i].localPosition = Vector3.zero;
            }
        }

        // The first recycle fires at the right edge of the middle tile: four 10-wide tiles at 0,
        // 10, 20, 30 give index 2 and _swapX 25.
        _swapX = _backgroundTList[_numBackgrounds / 2].localPosition.x + backgrounds[_numBackgrounds / 2].bounds.extents.x;
        _lastX = _backgroundTList[_numBackgrounds - 1].localPosition.x;

        _recycleBgCounter = 0;
        _recycleSpriteCounter = 0;
    }

    private void RecycleNewBackground()
    {
        // The previous index wraps, so while the counter is 0 tile 0 is placed after the last
        // tile. In the four-tile example tile 0 moves from 0 to 40 and _swapX rises by 10 to 35.
        SpriteRenderer previousBgSource = backgrounds[_recycleBgCounter - 1 >= 0 ? _recycleBgCounter - 1 : _numBackgrounds - 1];
        Transform previousBgSourceT = _backgroundTList[_recycleBgCounter - 1 >= 0 ? _recycleBgCounter - 1 : _numBackgrounds - 1];
        float difference = previousBgSource.bounds.extents.x + backgrounds[_recycleBgCounter].bounds.extents.x;
        _backgroundTList[_recycleBgCounter].localPosition = previousBgSourceT.localPosition + Vector3.right * difference;

        _lastX = _backgroundTList[_recycleBgCounter].localPosition.x;

        _recycleBgCounter++;

        _recycleSpriteCounter++;

        if(_recycleBgCounter == _numBackgrounds)
        {
            _recycleBgCounter = 0;
        }

        if(_recycleSpriteCounter == _numScrollingSprites)
        {
            _recycleSpriteCounter = 0;
        }

        _swapX += difference;
    }

    void Update()
    {
        if(!_isInitialized || LevelManager.Instance.IsCompleted())
        {
            return;
        }

        if(_playerT.position.x > _swapX)
        {
            RecycleNewBackground();
        }

        float velocity = 0.0f;

        // Moving right makes velocity negative, which with Vector3.left shifts the layer right, so
        // it scrolls slower than the foreground; moving left does the opposite, and zero velocity
        // holds it still.
        if (_playerInstance.GetVelocity() > 0.0f)
        {
            velocity = -parallaxSpeed;
        }
        else if (_playerInstance.GetVelocity() < 0.0f)
        {
            velocity = parallaxSpeed;
        }

        _transform.localPosition += Vector3.left * velocity * Time.deltaTime;
        // The threshold moves by the same amount as the layer so the recycle point stays fixed
        // relative to the tiles.
        _swapX -= velocity * Time.deltaTime;
    }
}
