/*
 * A level platform that computes its collider edges once the level is initialized, then each frame
 * makes its collider a trigger when the player is inside those edges or, for colored horizontal
 * platforms, when the player's color does not match. Enabling registers it with PlatformGenerator
 * when present and may randomly flip it between blue and red, swapping sprite, collider offset and
 * effect objects. PlayEffect plays the color's effect and sound once per enable.
 */
using System;
using UnityEngine;

public class Platform : MonoBehaviour
{

	/// <summary>
	/// NORMAL platforms stay solid for any player color.
	/// </summary>
	public enum COLOR_TYPE
	{
		NORMAL = 0,
		BLUE,
		RED,
	}

	public enum DIRN_TYPE
	{
		HORIZONTAL = 0,
		VERTICAL,
	}

	public enum LENGTH_TYPE
	{
		SMALL = 0,
		MEDIUM,
		LONG,
	}

	public COLOR_TYPE color;
	public DIRN_TYPE dirn;
	public LENGTH_TYPE lengthType;
	public Vector3 upDirn;
	BoxCollider2D _collider;

	public bool useColorSwitching;
	public Sprite alternatePlatform;
	public float alternatePlatformYAdjustment;
	Vector2 _originalOffset;
	Sprite _originalPlatform;
	COLOR_TYPE _originalColor;
	SpriteRenderer _spriteRenderer;
	bool _playEffect = false;
	public GameObject blueEffect;
	public GameObject redEffect;

	public Vector3 blueEffectOffset;
	public Vector3 redEffectOffset;

	Transform _transform;
	public Transform PlatformTransform
	{
		get
		{
			return _transform;
		}
	}

	/// <summary>
	/// Filled by Init and read by IsWithin.
	/// </summary>
	public float _leftMostX;
	public float _rightMostX;
	public float _topY;
	public float _botY;
	public bool isPlayerWithin;

	void Awake()
	{
		_collider = GetComponent<BoxCollider2D>();
		_originalOffset = _collider.offset;
		_transform = transform;
		_originalColor = color;
		_spriteRenderer = GetComponent<SpriteRenderer>();
		if (_spriteRenderer != null)
		{
			_originalPlatform = _spriteRenderer.sprite;
			_spriteRenderer.sortingLayerName = "Platforms";
		}
	}

	void Start()
	{
		// Init runs now or once the level raises OnInitialized.
		if (LevelManager.Instance.isInitialized)
		{
			Init();
		}
		else
		{
			LevelManager.Instance.OnInitialized += Init;
		}
	}

	public void Init()
	{
		// Horizontal edges are centered on the transform's x, vertical ones on the collider bounds
		// center.
		_leftMostX = _transform.position.x - _collider.bounds.size.x / 2;
		_rightMostX = _transform.position.x + _collider.bounds.size.x / 2;
		_topY = (_collider.bounds.center.y + _collider.bounds.size.y / 2);
		_botY = (_collider.bounds.center.y - _collider.bounds.size.y / 2);
	}

	// Update is called once per frame
	void Update()
	{
		if (!LevelManager.Instance.isInitialized)
		{
			return;
		}

		Vector3 playerPos = LevelManager.Instance.playerInstance.CharTransform.position;
		isPlayerWithin = IsWithin(playerPos);

		if (IsHorizontal() && color != COLOR_TYPE.NORMAL)
		{
			// A red player on a blue platform gets a trigger and falls through; a blue player is
			// blocked unless already inside the bounds.
			_collider.isTrigger = !IsColorValid(LevelManager.Instance.playerInstance.color) || isPlayerWithin;
		}
	}

	void RandomSwitchType()
	{
		if (!this.useColorSwitching)
		{
			return;
		}

		// Range over ints excludes 10, so only 6 to 9 flip the color, four chances in ten.
		bool switchColor = UnityEngine.Random.Range(0, 10) > 5;
		if(switchColor)
		{
			if(color == COLOR_TYPE.BLUE)
			{
				color = COLOR_TYPE.RED;
			}
			else
			{
				// Any color other than BLUE, NORMAL included, becomes BLUE when flipped.
				color = COLOR_TYPE.BLUE;
			}
		}

		// The original sprite is used only while the color equals the one held at Awake.
		bool useOriginal = _originalColor == color;

		_spriteRenderer.sprite = useOriginal ? _originalPlatform : alternatePlatform;
		// The collider offset is shifted for the alternate sprite and restored for the original.
		_collider.offset = useOriginal ? _originalOffset : new Vector2(_originalOffset.x, _originalOffset.y + alternatePlatformYAdjustment);
		if(blueEffect != null)
		{
			blueEffect.SetActive(color == Platform.COLOR_TYPE.BLUE);
		}
		if (redEffect != null)
		{
			redEffect.SetActive(color == Platform.COLOR_TYPE.RED);
		}
	}

	public void OnEnable()
	{
		if (PlatformGenerator.Instance != null)
		{
			PlatformGenerator.Instance.Register(this);
		}

		RandomSwitchType();
		// Cleared so the effect can play again after the platform is re-enabled.
		_playEffect = false;
	}

	public void OnDisable()
	{
		if (PlatformGenerator.Instance != null)
		{
			PlatformGenerator.Instance.UnRegister(this);
		}
	}

	public bool IsColorValid(COLOR_TYPE matchColor)
	{
		return color == matchColor || color == COLOR_TYPE.NORMAL;
	}

	public void UpdateCollisions(COLOR_TYPE playerColor)
	{
		// Same rule as in Update but without the player-inside override.
		if (IsHorizontal() && color != COLOR_TYPE.NORMAL)
		{
			_collider.isTrigger = !IsColorValid(playerColor);
		}
	}

	public bool IsHorizontal()
	{
		return dirn == DIRN_TYPE.HORIZONTAL;
	}

	public bool IsVertical()
	{
		return dirn == DIRN_TYPE.VERTICAL;
	}

	public void PlayEffect()
	{
		if (VFXManager.Instance == null)
		{
			return;
		}

		// Plays at most once per enable; an uncolored horizontal platform only sets the flag.
		if (IsHorizontal() && !_playEffect)
		{
			if (color == Platform.COLOR_TYPE.RED)
			{
				VFXManager.Instance.PlayEffect("Effects/Fire", redEffectOffset, _transform, null);	
				if(AudioManager.Instance != null)
				{
					AudioManager.Instance.PlaySound(AudioHooks.LEVEL_EVENT.PLATFORM_RED);
				}
			}
			else if (color == Platform.COLOR_TYPE.BLUE)
			{
				if(lengthType == LENGTH_TYPE.SMALL)
				{
					VFXManager.Instance.PlayEffect("Effects/Lightning_Small", blueEffectOffset, _transform, null);		
				}
				else if(lengthType == LENGTH_TYPE.MEDIUM)
				{
					VFXManager.Instance.PlayEffect("Effects/Lightning_Medium", blueEffectOffset, _transform, null);		
				}
				else if(lengthType == LENGTH_TYPE.LONG)
				{
					VFXManager.Instance.PlayEffect("Effects/Lightning_Long", blueEffectOffset, _transform, null);		
				}
				if (AudioManager.Instance != null)
				{
					AudioManager.Instance.PlaySound(AudioHooks.LEVEL_EVENT.PLATFORM_BLUE);
				}
			}
			_playEffect = true;
		}
	}

	bool IsWithin(Vector3 point)
	{
		// The player counts as inside from 0.9 below _botY up to 0.2 below _topY, x strictly
		// between the edges; with _botY 0 and _topY 1, y of -0.5 passes while 0.9 fails.
		if (point.y + 0.9f < _botY)
		{
			return false;
		}
		if (point.y + 0.2f > _topY)
		{
			return false;
		}

		return point.x < _rightMostX && point.x > _leftMostX;
	}

	public bool IsUp()
	{
		// Exact vector equality, so a slightly rotated upDirn matches none of these.
		return upDirn == Vector3.up;
	}

	public bool IsRight()
	{
		return upDirn == Vector3.right;
	}

	public bool IsLeft()
	{
		return upDirn == Vector3.left;
	}

	public float GetYBottomPos()
	{
		// 1.25 units below the collider's bottom edge.
		return _collider.bounds.center.y - _collider.bounds.extents.y - 1.25f;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;

		BoxCollider2D box = GetComponent<BoxCollider2D>();
		// Draws upDirn as a 2-unit line ending in a sphere.
		Gizmos.DrawLine(box.bounds.center, box.bounds.center + upDirn * 2);

		Gizmos.color = Color.green;
		Gizmos.DrawSphere(box.bounds.center + upDirn * 2, 0.2f);
	}
}
