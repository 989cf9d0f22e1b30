/*
 * Runs one level scene. Awake makes this the static instance, creates the registration lists and
 * spawns a GameManager from Resources when none exists. Start pools effects and schedules Init for
 * the next frame, so helpers that register before then take part in the Init loops. Init spawns
 * the hero, hands it to the camera, kill zone, optional generator and every registered helper,
 * loads level data and music, raises OnInitialized, then schedules the boss and sets up coins.
 * Update collects checkpoints in scripted levels, and a player death either shows the end screen
 * or runs RestartLevel, which repositions, resets helpers, raises OnReset and revives after a
 * delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set by the latest Awake and cleared in OnDestroy, so Instance is null outside a loaded
	/// level.
	/// </summary>
	private static LevelManager _instance;

	/// <summary>
	/// NONE means no boss is spawned and level music plays instead of boss music.
	/// </summary>
	public enum BOSS_TYPE
	{
		NONE = 0,
		CEREBERUS,
		POSEIDON,
	}

	/// <summary>
	/// Picks the hero prefab in Init; when coming from the title scene the saved player's choice
	/// replaces the inspector value.
	/// </summary>
	public enum PLAYER_TYPE
	{
		ORION,
		RAVEN,
	}

	/// <summary>
	/// Raised once Init has created the player; Platform subscribes here when it starts before
	/// Init.
	/// </summary>
	public event System.Action OnInitialized;
	/// <summary>
	/// Raised by RestartLevel after positions and helpers are reset but before the delayed revive.
	/// </summary>
	public event System.Action OnReset;
	public event System.Action OnLevelCompleted;

	public Transform platformParent;
	public Transform characterParent;
	public Vector3 startPos;

	public LevelData levelData { get { return _levelData; } }
	
	/// <summary>
	/// Filled through the Register methods; only enemies can be removed again.
	/// </summary>
	List<BackgroundParallaxer> _listOfBgParallaxers;
	List<BackgroundScroller> _listOfBgScrollers;
	List<AIInstance> _listOfEnemies;
	List<CameraZone> _listOfCameraZones;
	List<Tutorial> _listOfTutorials;

	[HideInInspector]
	public PlayerInstance playerInstance;

	public string levelDataId;
	public bool isScriptedLevel;
	public bool isEndless;
	/// <summary>
	/// Ordered; respawning after passing n checkpoints uses checkPoints[n-1], and collecting the
	/// last one ends a scripted level.
	/// </summary>
	public Animator[] checkPoints;
	/// <summary>
	/// 0 starts at startPos; k above 0 starts at checkPoints[k-1], so 2 starts at checkPoints[1].
	/// </summary>
	public int startCheckpoint;

	/// <summary>
	/// Number of checkpoints passed and index of the next one Update tests; it starts at 0 whatever
	/// startCheckpoint is.
	/// </summary>
	int _currentCheckPointNum;

	[HideInInspector]
	public bool isInitialized;

	LevelData _levelData;
	bool _isPaused;

	public BOSS_TYPE bossType;
	public Vector3 bossPos;
	Boss _boss;

	public Coin.TYPE currentCoinType;
	public SpecialCoinHolder specialCoinHolder;
	public PLAYER_TYPE playerType;

	public static LevelManager Instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;

		_listOfBgParallaxers = new List<BackgroundParallaxer>();
		_listOfBgScrollers = new List<BackgroundScroller>();
		_listOfEnemies = new List<AIInstance>();
		_listOfCameraZones = new List<CameraZone>();
		_listOfTutorials = new List<Tutorial>();

		// Opening the scene directly creates a GameManager with isFromTitleScene false, so Init
		// keeps the inspector playerType and skips saved progress.
		if (GameManager.Instance == null)
		{
			GameObject gmGO = Instantiate(Resources.Load("Generic/GameManager")) as GameObject;
			GameManager gm = gmGO.GetComponent<GameManager>();
			gm.isFromTitleScene = false;
		}
	}

	void OnDestroy()
	{
		_instance = null;
	}

	// Use this for initialization
	void Start()
	{
		PoolEffects();

		if (ScreenFader.Instance != null)
		{
			// Init is scheduled for the next frame with or without a fader; the fade callback does
			// nothing.
			CallbackManager.Instance.playOnNextFrame(Init);
			ScreenFader.Instance.FadeOut(OnFadeOut);
		}
		else
		{
			CallbackManager.Instance.playOnNextFrame(Init);
		}
	}

	void OnFadeOut()
	{
		
	}

	void Init()
	{
		if(GameManager.Instance.isFromTitleScene)
		{
			playerType = GameManager.Instance.Player.GetPlayerType();
		}
		string resName = string.Empty;
		if(playerType == PLAYER_TYPE.ORION)
		{
			resName = "Characters/Heroes/Orion";
		}
		else if(playerType == PLAYER_TYPE.RAVEN)
		{
			resName = "Characters/Heroes/Raven";
		}

		CreatePlayer(resName);

		if (isEndless)
		{
			InitEndless();
		}

		isInitialized = true;
		_isCompleted = false;

		if (!string.IsNullOrEmpty(levelDataId))
		{
			_levelData = GameManager.Instance.dictOfLevelData[levelDataId];
			PersistantDataManager.Instance.SetLastLevelPlayed(_levelData.levelNumber);

			if (AudioManager.Instance != null)
			{
				// Music priority: endless level first, then boss, then the numbered level track.
				if(_levelData.isEndlessLevel)
				{
					AudioManager.Instance.PlayEndlessMusic();
				}
				else if (Instance.bossType != BOSS_TYPE.NONE)
				{
					AudioManager.Instance.PlayBossMusic(_levelData.levelNumber);
				}
				else
				{
					AudioManager.Instance.PlayLevelMusic(_levelData.levelNumber);
				}
			}
		}

		// _levelData is only assigned when levelDataId is set; without it there is no progress to read.
		if (GameManager.Instance.isFromTitleScene && _levelData != null)
		{
			if (GameManager.Instance.Player.HasLevelProgress(_levelData.levelId))
			{
				// Saved completion decides the coin type; in scripted levels any saved type other
				// than NONE hides only the first checkpoint object.
				currentCoinType = GameManager.Instance.Player.GetLevelCompletion(_levelData.levelId);
				if (isScriptedLevel && currentCoinType != Coin.TYPE.NONE)
				{
					for (int i = 0; i < checkPoints.Length; i++)
					{
						if (i == 0)
						{
							checkPoints[i].gameObject.SetActive(false);
						}
					}

				}
			}
			else
			{
				// No saved progress means YELLOW; outside the title flow the inspector value is
				// kept.
				currentCoinType = Coin.TYPE.YELLOW;
			}
		}

		if (this.OnInitialized != null)
			this.OnInitialized();

		// OnInitialized has already fired, but a scripted level without data gets no boss and no
		// coin setup.
		if (isScriptedLevel && _levelData == null)
		{
			Debug.Log("Level Id Not Defined");
			return;
		}

		if (bossType != BOSS_TYPE.NONE)
		{
			CallbackManager.Instance.doLater(() =>
				{
				CreateBoss(bossType);
				}, 0.5f, false);
		}

		SetupCoins();
	}

	void CreatePlayer(string resName)
	{
		GameObject playerGO = Instantiate(Resources.Load(resName)) as GameObject;
		playerInstance = playerGO.GetComponent<PlayerInstance>();
		playerInstance.CharTransform.SetParent(characterParent);
		// Same rule as startCheckpoint: 0 gives startPos, otherwise the checkpoint one below it.
		playerInstance.SetStartPosition(startCheckpoint == 0 ? startPos : checkPoints[startCheckpoint - 1].transform.position);
		playerInstance.CharTransform.localScale = Vector3.one;
		playerInstance.OnDeath += OnPlayerDeath;

		// The hero stays inactive for one second before Init runs on it, while the camera, kill
		// zone and helpers receive it at once.
		playerGO.SetActive(false);

		CallbackManager.Instance.doLater(() => {
			playerGO.SetActive(true);
			playerInstance.Init();
		}, 1.0f, false);

		GameCamera.Instance.Init(playerInstance, false);
		KillZone.Instance.Init(playerInstance);

		if (PlatformGenerator.Instance != null)
		{
			PlatformGenerator.Instance.Init(playerInstance);
		}

		// Only helpers registered before this point get the player; later registrations are not
		// initialized here.
		for (int i = 0; i < _listOfBgParallaxers.Count; i++)
		{
			_listOfBgParallaxers[i].Init(playerInstance);
		}

		for (int i = 0; i < _listOfBgScrollers.Count; i++)
		{
			_listOfBgScrollers[i].Init(playerInstance);
		}

		for (int i = 0; i < _listOfCameraZones.Count; i++)
		{
			_listOfCameraZones[i].Init(playerInstance);
		}

		for (int i = 0; i < _listOfTutorials.Count; i++)
		{
			_listOfTutorials[i].Init(playerInstance);
		}

		GameCamera.Instance.Reset(false);
	}

	void CreateBoss(BOSS_TYPE bossType)
	{
		if (bossType == BOSS_TYPE.CEREBERUS)
		{
			GameObject bossGO = Instantiate(Resources.Load("Characters/Bosses/Cereberus")) as GameObject;
			bossGO.transform.SetParent(characterParent);
			bossGO.transform.position = bossPos;
			bossGO.transform.localScale = Vector3.one;

			_boss = bossGO.GetComponent<Boss>();

			// Cereberus is dropped onto the first Platform-layer collider within 10 units below
			// bossPos, or stays at bossPos when none is hit; Poseidon is never snapped.
			RaycastHit2D hit = Physics2D.Raycast(bossPos, Vector2.down, 10f, LayerMask.GetMask(new string[] { "Platform" }));
			if (hit.collider != null)
			{
				bossGO.transform.position = hit.point; 
			}
		}
		else if (bossType == BOSS_TYPE.POSEIDON)
		{
			GameObject bossGO = Instantiate(Resources.Load("Characters/Bosses/Poseidon")) as GameObject;
			bossGO.transform.SetParent(characterParent);
			bossGO.transform.position = bossPos;
			bossGO.transform.localScale = Vector3.one;

			_boss = bossGO.GetComponent<Boss>();
		}

	}

	public void RestartLevel()
	{
		// Unpausing first re-enables the player, enemies and boss before they are moved and reset.
		PauseGame(false);
		playerInstance.PrepareForRevive();

		// Checkpoint respawn applies only to scripted levels whose coin type is NONE; with 3
		// checkpoints passed the player goes to checkPoints[2], and every other case uses
		// startPos.
		if (isScriptedLevel && currentCoinType == Coin.TYPE.NONE)
		{
			playerInstance.CharTransform.position = _currentCheckPointNum == 0 ? startPos : checkPoints[_currentCheckPointNum - 1].transform.position;
		}
		else
		{
			playerInstance.CharTransform.position = startPos;
		}
		
		// The camera and zones are reset, the generator restarted, and only then are camera and
		// zones initialized again with the player.
		GameCamera.Instance.Reset(true);

		for (int i = 0; i < _listOfCameraZones.Count; i++)
		{
			_listOfCameraZones[i].Reset();
		}

		if (PlatformGenerator.Instance != null)
		{
			PlatformGenerator.Instance.Restart();
		}

		GameCamera.Instance.Init(playerInstance, false);

		for (int i = 0; i < _listOfCameraZones.Count; i++)
		{
			_listOfCameraZones[i].Init(playerInstance);
		}

		for (int i = 0; i < _listOfTutorials.Count; i++)
		{
			_listOfTutorials[i].Init(playerInstance);
		}

		if (specialCoinHolder != null)
		{
			specialCoinHolder.Reset();
		}

		if (this.OnReset != null)
			this.OnReset();

		// Revive waits for the fade-out to finish when a fader exists.
		if (ScreenFader.Instance != null)
		{
			ScreenFader.Instance.FadeOut(() => {
				RevivePlayer();
			});
		}
		else
		{
			RevivePlayer();
		}
	}

	void RevivePlayer()
	{
		// One second after the fade the camera speed is restored, the player revived, endless
		// speed reset and the boss sent back to bossPos.
		CallbackManager.Instance.doLater(() =>
		{
			GameCamera.Instance.ResetLerpSpeed();
			playerInstance.Revive();

			if (isEndless)
			{
				ResetEndless();
			}

			if (_boss != null)
			{
				_boss.Reset(bossPos);
			}

		}, 1.0f, false);
	}

	public void PauseGame(bool val)
	{
		// Does nothing before Init, when playerInstance does not exist yet.
		if (!isInitialized)
		{
			return;
		}

		_isPaused = val;

		playerInstance.Disable(val);

		for (int i = 0; i < _listOfEnemies.Count; i++)
		{
			_listOfEnemies[i].Disable(val);
		}

		if (_boss != null)
		{
			_boss.Disable(val);
		}

	}

	public bool IsPaused()
	{
		return _isPaused;
	}

	/// <summary>
	/// True for any living, vulnerable enemy ahead of the player (larger x) within the radius; an
	/// offset of (1, 0.5) has length about 1.12, under 1.5, so it counts, while (-1, 0) is behind
	/// and does not.
	/// </summary>
	public bool IsEnemyNearPlayer(float detectionRadius = 1.5f)
	{
		if (!isInitialized)
		{
			return false;
		}

		Vector3 playerPos = playerInstance.CharTransform.position;

		Vector3 dist;
		for (int i = 0; i < _listOfEnemies.Count; i++)
		{
			if (_listOfEnemies[i].isInvulnerable || _listOfEnemies[i].IsDead())
			{
				continue;
			}

			dist = _listOfEnemies[i].CharTransform.position - playerPos;

			if (dist.x > 0 && dist.magnitude < detectionRadius)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Tests one given enemy without checking its own state, and is false whenever the player
	/// cannot be attacked.
	/// </summary>
	public bool IsEnemyNearPlayer(AIInstance aiInstance, float detectionRadius = 3.5f)
	{
		if (!isInitialized || !playerInstance.IsVulnerableToAttack())
		{
			return false;
		}

		Vector3 playerPos = playerInstance.CharTransform.position;

		Vector3 dist = aiInstance.CharTransform.position - playerPos;

		if (dist.x > 0 && dist.magnitude < detectionRadius)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// With level data a death ends the level on the end screen; without it the level restarts
	/// after 3 seconds.
	/// </summary>
	void OnPlayerDeath()
	{
		if (_levelData != null)
		{
			EndLevelOnPlayerDeath();
		}
		else
		{
			CallbackManager.Instance.doLater(RestartLevel, 3.0f, false);
		}
	}

	public void EndLevelOnPlayerDeath()
	{
		if (_levelData != null)
		{
			GameUI.Instance.ShowEndGameUI(this._levelData, false);
		}
		GameCamera.Instance.End();
	}

	void Update()
	{
		if (!isScriptedLevel || !isInitialized)
		{
			return;
		}

		if (_currentCheckPointNum < checkPoints.Length)
		{
			Vector3 heroPos = playerInstance.CharTransform.position;
			Vector3 nextChkPt = checkPoints[_currentCheckPointNum].transform.position;

			// Collected once the hero is no more than 2 units short of the checkpoint's x and less
			// than 5 units below it; for a checkpoint at (20, 3), a hero at (18.5, 0) passes since
			// 18.5 > 18 and 3 < 5.
			if (heroPos.x > nextChkPt.x - 2 && nextChkPt.y - heroPos.y < 5f)
			{
				// The increment comes after the call, so inside it the counter still equals the
				// index being collected; at most one checkpoint is taken per frame.
				OnCheckPointCollected(_currentCheckPointNum);
				_currentCheckPointNum++;
			}

		}
	}

	void OnCheckPointCollected(int checkPointNum)
	{
		checkPoints[checkPointNum].Play("RollDown");
		// With 3 checkpoints, collecting index 2 ends the level.
		if(_currentCheckPointNum == checkPoints.Length - 1)
		{
			OnScriptedLevelEnd();
		}
		AudioManager.Instance.PlaySound(AudioHooks.LEVEL_EVENT.CHECKPOINT);
	}

	/// <summary>
	/// Guards OnScriptedLevelEnd so repeated calls do nothing; only Init clears it.
	/// </summary>
	bool _isCompleted;
	public void OnScriptedLevelEnd()
	{
		if (_isCompleted)
		{
			return;
		}

		// A death after completion no longer ends or restarts the level.
		playerInstance.OnDeath -= OnPlayerDeath;

		_isCompleted = true;
		GameCamera.Instance.End();
		GameUI.Instance.ShowEndGameUI(this._levelData, true);
		if(this.OnLevelCompleted != null)
		{
			this.OnLevelCompleted();
		}

		// Player, enemies and boss are paused two seconds after completion.
		CallbackManager.Instance.doLater(() => {
			PauseGame(true);	
		}, 2.0f, false);
	}

	CameraZone _currentCamZone;
	/// <summary>
	/// Compared by reference in IsCurrentCamZone.
	/// </summary>
	public void SetCurrentCamZone(CameraZone camZone)
	{
		_currentCamZone = camZone;
	}

	public bool IsCurrentCamZone(CameraZone camZone)
	{
		return _currentCamZone == camZone;
	}

	public void RegisterBackgroundParallaxer(BackgroundParallaxer bgParallaxer)
	{
		_listOfBgParallaxers.Add(bgParallaxer);
	}

	public void RegisterBackgroundScroller(BackgroundScroller bgScroller)
	{
		_listOfBgScrollers.Add(bgScroller);
	}

	public void RegisterEnemy(AIInstance aiInstance)
	{
		_listOfEnemies.Add(aiInstance);
	}

	public void UnRegisterEnemy(AIInstance aiInstance)
	{
		_listOfEnemies.Remove(aiInstance);
	}

	public void RegisterCameraZone(CameraZone camZone)
	{
		_listOfCameraZones.Add(camZone);
	}

	public void RegisterTutorial(Tutorial tutorial)
	{
		_listOfTutorials.Add(tutorial);
	}

	public bool IsCompleted()
	{
		return _isCompleted;
	}

	/// <summary>
	/// Pooled objects come from PoolingManager by id, others are loaded from Resources and
	/// instantiated; the position is set either way.
	/// </summary>
	public static GameObject SpawnGameObject(string resId, Vector3 pos, bool usePooling = false)
	{
		GameObject go = null;
		if (usePooling)
		{
			go = PoolingManager.Instance.GetFromPool(resId);
		}
		else
		{
			go = Instantiate(Resources.Load(resId)) as GameObject;
		}

		go.transform.position = pos;

		return go;
	}

	/// <summary>
	/// Always instantiates without pooling after the delay, then passes the new object to OnLoaded
	/// when given.
	/// </summary>
	public static void SpawnGameObjectDelayed(string resId, Vector3 pos, float delay, Action<GameObject> OnLoaded = null)
	{
		CallbackManager.Instance.doLater(() =>
			{
				GameObject go = Instantiate(Resources.Load(resId)) as GameObject;
				go.transform.position = pos;
				if(OnLoaded != null)
				{
					OnLoaded(go);
				}
			}, delay, false);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawCube(startPos, new Vector3(1, 1, .1f));
	}

	/// <summary>
	/// Pools hold 2 landing effects and 10 coin collect effects.
	/// </summary>
	void PoolEffects()
	{
		PoolingManager.Instance.CreatePool(PlayerInstance.LAND_EFFECT, 2);
		PoolingManager.Instance.CreatePool(Coin.COIN_COLLECT_EFFECT, 10);
	}

	void SetupCoins()
	{
		if (specialCoinHolder != null)
		{
			// Receives the coin type chosen in Init from saved progress or the inspector.
			specialCoinHolder.Init(currentCoinType);
		}
		else
		{
			Debug.Log("ERROR: SETUP new Coin Designs for this level");
		}
	}

	void InitEndless()
	{
	}

	void SpeedUp()
	{
		// Each call raises the run speed by 0.5.
		playerInstance.runSpeed += 0.5f;
		Debug.Log("speed up:"+playerInstance.runSpeed);
	}

	void ResetEndless()
	{
		// Cancels every pending Invoke on this component before restoring the base run speed.
		CancelInvoke();
		playerInstance.ResetRunSpeed();
		InitEndless();
	}
}
