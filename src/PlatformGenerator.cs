/*
 * Builds an endless row of pooled sections. Init reads the section prefab names from
 * PoolingManager, hooks the player's death and spawns numPlatformsToSpawn sections. Once the
 * player's x passes the newest section's left edge, Update appends one section on the right and
 * releases the oldest, so the count stays constant. _currentPlatforms and _currentPlatformTypes
 * are parallel lists that must stay in step, because a section is released under its recorded
 * type. Separately, each Platform passed to Register has its collisions refreshed every frame with
 * the player's color.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlatformGenerator: MonoBehaviour 
{
	public List<string>	_platformTypes;
	public Vector3 	startPos;
	public int 		numPlatformsToSpawn;
	public float 	platformDisplacement;
	public float	platformHeight;

	List<Transform> 	_currentPlatforms;
	List<Platform>		_currentPlatformsInGame;
	List<string>	_currentPlatformTypes;
	PlayerInstance		_player;
	Transform 			_playerT;
	Transform			_lastPlatformT;
	/// <summary>
	/// World x of the newest section's left pivot; crossing it triggers the next spawn.
	/// </summary>
	float				_lastPlatformStartX;
	bool				_isInitialized;
	string				_lastPlatformType;
	/// <summary>
	/// Vertical step count added to the next section's y, kept between 0 and 3 by SpawnPlatform.
	/// </summary>
	int 				_lastPlatformHeight;

	static PlatformGenerator _instance;
	public static PlatformGenerator Instance { get { return _instance; } }

	Transform	_transform;

	public bool isDebugging;

	void Awake()
	{
		_instance = this;
		_transform = transform;
		_currentPlatformsInGame = new List<Platform>();
	}
	
	void OnDestroy()
	{
		_instance = null;
	}

	public void Init(PlayerInstance playerInstance) 
	{
		var numTypes = PoolingManager.Instance.platforms.Length;
		_platformTypes = new List<string>();
		for (int i = 0; i < numTypes; ++i)
		{
			_platformTypes.Add( PoolingManager.Instance.platforms[i].name);
		}

		_player = playerInstance;
		_playerT = playerInstance.CharTransform;
		_player.OnDeath += OnPlayerDeath;

		//start the platforms
		if (!isDebugging)
		{
			SpawnPlatforms();
		}
		_isInitialized	= true;
	}

	void OnPlayerDeath()
	{
		_player.OnDeath -= OnPlayerDeath;
		End();
	}

	public void End()
	{
		_isInitialized = false;
	}

	void SpawnPlatforms()
	{
		// Fresh lists must exist before SpawnPlatform, which reads _currentPlatforms.Count to
		// choose between startPos and the previous section.
		_currentPlatforms	= new List<Transform>();
		_currentPlatformTypes	= new List<string>();
		_lastPlatformHeight	= 0;

		// algorithm to determine types of platforms
		ZUtils.RandomizeList(ref _platformTypes);

		for (int i = 0; i < numPlatformsToSpawn; ++i)
			SpawnPlatform(true);

	}

	/// <summary>
	/// Returns every live section to the pool under its recorded type before clearing, then spawns
	/// a fresh set from startPos and listens for the next death.
	/// </summary>
	public void Restart()
	{
		// Removing before adding leaves exactly one subscription, whether or not OnPlayerDeath
		// already unsubscribed.
		_player.OnDeath -= OnPlayerDeath;
		_player.OnDeath += OnPlayerDeath;
		// reset the platforms
		for (int i = 0; i < _currentPlatforms.Count; ++i)
		{
			PoolingManager.Instance.ReleaseToPool( _currentPlatformTypes[i], _currentPlatforms[i].gameObject );
		}
		_isInitialized		= true;
		_lastPlatformStartX	= 0;
		_lastPlatformT		= null;
		_lastPlatformType	= string.Empty;
		_lastPlatformHeight	= 0;
		_currentPlatformTypes.Clear();
		_currentPlatforms.Clear();
		SpawnPlatforms();
	}

	void SpawnPlatform(bool isFirstTime = false)
	{
		ZUtils.RandomizeList(ref _platformTypes);

		var pos = startPos;
		// calculate next position
		if (_currentPlatforms.Count > 0)
		{
			// Places the new left edge platformDisplacement to the right of the previous section's
			// right pivot, at y 0; for example, a pivot at x 20 with a displacement of 3 gives x
			// 23.
			var pivot	= _lastPlatformT.GetComponent<PlatformGroup>().rightPivot;
			pos			= new Vector3(pivot.position.x, 0, 0);
			pos			+= Vector3.right * platformDisplacement;

			// platformHeight only switches height steps on; each step moves the section by one
			// world unit.
			if (platformHeight > 0)
			{
				// Range(0,10) with ints returns 0 to 9, so each direction has an even chance.
				var val = UnityEngine.Random.Range(0,10);
				if (val < 5)
					++_lastPlatformHeight;
				else
					--_lastPlatformHeight;
				
				// Walking below 0 bounces to 1, and walking above 3 (to 4) bounces to 2, so
				// heights stay in 0..3.
				if (_lastPlatformHeight < 0)
					_lastPlatformHeight = 1;
				else if (_lastPlatformHeight > 3)
					_lastPlatformHeight = 2;

				pos += (Vector3.up * _lastPlatformHeight);
			}
		}

		// spawn platform
		int i = 0;
		// Takes the first shuffled type and, when more than one type exists, advances through the
		// list until the name differs from the previous section's, so no type repeats back to
		// back.
		var randomId 	= _platformTypes[i];

		if (_platformTypes.Count > 1)
		{
			while(randomId == _lastPlatformType)
				randomId = _platformTypes[i++];
		}

		var go			= PoolingManager.Instance.GetFromPool(randomId);
		var tf			= go.transform;
		var pg			= go.GetComponent<PlatformGroup>();
		var leftPivot	= pg.leftPivot;
		
		tf.SetParent( _transform );
		// Subtracts the left pivot's local x so the left pivot, not the root, lands on pos. For
		// example, pos x 23 with a pivot local x of -5 puts the root at x 28.
		tf.position 	= pos - Vector3.right * leftPivot.localPosition.x;
		tf.localRotation= Quaternion.identity;
		tf.localScale	= Vector3.one;


		// Pooled sections can be reused, so Init resets their coins, AI and platforms before play.
		pg.Init();

		// register the platform
		_currentPlatforms.Add(tf);
		_currentPlatformTypes.Add(randomId);
		_lastPlatformT		= tf;
		// With unit scale and identity rotation, this equals pos.x.
		_lastPlatformStartX	= _lastPlatformT.position.x + leftPivot.localPosition.x;
		_lastPlatformType	= randomId;

		// update killzone based on platform height
		var minHeight = _currentPlatforms[0].position.y;
		for(i = 1 ; i < _currentPlatforms.Count ; ++i)
		{
			if (minHeight > _currentPlatforms[i].position.y)
			{
				minHeight = _currentPlatforms[i].position.y;
			}
		}
		KillZone.Instance.SetCurrentPlatformHeight(minHeight);
	}

	/// <summary>
	/// The oldest section sits at index 0; both lists drop it together to stay aligned.
	/// </summary>
	void DespawnPlatform()
	{
		//remove platform
		PoolingManager.Instance.ReleaseToPool( _currentPlatformTypes[0], _currentPlatforms[0].gameObject);

		_currentPlatforms.RemoveAt(0);
		_currentPlatformTypes.RemoveAt(0);
	}

	void Update()
	{
		if (!_isInitialized || isDebugging || LevelManager.Instance.isScriptedLevel || LevelManager.Instance.IsCompleted())
			return;
		
		// the player passed the last platform
		if (_playerT.position.x > _lastPlatformStartX)
		{
			// Spawning first keeps the list non-empty, so with a single section the next one is
			// still placed from the last section instead of from startPos.
			SpawnPlatform();
			DespawnPlatform();
		}
		UpdatePlatformCollisions();
	}

	// algorithm to set platforms, global platform spawner
	#region PlatformAlgorithm
	public void Register(Platform platform)
	{
		// Duplicates are ignored, so each platform is updated at most once per frame.
		if ( !_currentPlatformsInGame.Contains(platform) )
		{
			_currentPlatformsInGame.Add(platform);
		}
	}

	public void UnRegister(Platform platform)
	{
		if ( _currentPlatformsInGame.Contains(platform) )
		{
			_currentPlatformsInGame.Remove(platform);
		}
	}

	void UpdatePlatformCollisions()
	{
		for (int i = 0; i < _currentPlatformsInGame.Count; ++i)
		{
			_currentPlatformsInGame[i].UpdateCollisions(_player.color);
		}
	}

	/// <summary>
	/// Marks startPos in the editor.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(startPos, 0.5f);
	}

	#endregion
}
