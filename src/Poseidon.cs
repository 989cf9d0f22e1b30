/*
 * Boss that waits for the level manager, moves to the boss position, shrinks in with a scale
 * tween, then fires explosions from pivots 0 to 3: a fixed alternating-color pattern first, then a
 * random-color pattern every seven seconds. Each explosion spawns a colored projectile near the
 * player two seconds later, and each projectile's death lowers health. At zero health it stops its
 * timers and queued callbacks, ends the level after two seconds and plays a cluster of explosion
 * effects. It tracks the player horizontally each frame and stops its patterns when the player
 * dies.
 */
using UnityEngine;

public class Poseidon : Boss
{
	public int maxHealth = 300;
	public int healthReductionPerProjectile = 10;
	public float xOffsetFromPlayer = 2.5f;
	public RuntimeAnimatorController blueExplosion;
	public RuntimeAnimatorController redExplosion;
	public GameObject[] pivots;
	public Animator[] pivotAnimators;

	private Transform _transform;
	private PlayerInstance _playerInstance;

	private float _originalY;
	private bool _isInitialized;

	private int _currentHealth;
	private bool _isDisabled;

	void Awake()
	{
		// All pivots start hidden and the boss sits far to the left until Init places it.
		for(int i=0; i<pivots.Length; i++)
		{
			Show(i, false);
		}

		_transform = GetComponent<Transform >();
		_transform.position = Vector3.left * 10000;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Init runs immediately if the level is ready, otherwise on OnInitialized; Init
		// unsubscribes itself.
		if(LevelManager.Instance.isInitialized)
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
		LevelManager.Instance.OnInitialized -= Init;

		_playerInstance = LevelManager.Instance.playerInstance;

		_originalY = LevelManager.Instance.bossPos.y;
		_transform.position = LevelManager.Instance.bossPos;
		// Starts at 1.75 scale and eases to 1.25 over 1.75 seconds; ReadyToAttack runs on
		// completion and the first pattern fires two seconds after that.
		_transform.localScale = Vector3.one * 1.75f;

		_playerInstance.OnDeath += OnPlayerDeath;

		_currentHealth = maxHealth;

		_isInitialized = true;

		ZTweenVector3 scaler = new ZTweenVector3(_transform.localScale, Vector3.one * 1.25f, 1.75f, 
		                                         EasingEquations.Ease.EaseInExpo, 1.05f);
		scaler.OnUpdateFunc = (Vector3 val) => {
			_transform.localScale = val;
		};
		scaler.OnCompleteFunc = ReadyToAttack;
		scaler.Start();

		CallbackManager.Instance.doLater(GameUI.Instance.ShowBossUI, 1f);
	}

	protected void ReadyToAttack()
	{
		Invoke("FirePatternInitial", 2f);
	}

	protected void OnPlayerDeath()
	{
		_playerInstance.OnDeath -= OnPlayerDeath;
		CancelInvoke();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!_isInitialized) return;
		// X follows the player at a fixed offset while Y stays at the boss position's height.
		_transform.position = new Vector3(_playerInstance.CharTransform.position.x + xOffsetFromPlayer, _originalY, 0f);
	}

	public override void Disable(bool val)
	{
		_isDisabled = val;
	}

	void FirePatternInitial()
	{
		FirePiston(0, Platform.COLOR_TYPE.BLUE, 0f);
		FirePiston(1, Platform.COLOR_TYPE.RED, 0.75f);
		FirePiston(2, Platform.COLOR_TYPE.BLUE, 1.5f);
		FirePiston(3, Platform.COLOR_TYPE.RED, 2.25f);

		// The four blasts are staggered 0.75 s apart; the randomized pattern first fires 7 s after
		// this and then every 7 s.
		InvokeRepeating("FirePatternRandomized", 7f, 7f);
	}

	void FirePatternRandomized()
	{
		FirePiston(0, GetRandomColor(), 0f);
		FirePiston(1, GetRandomColor(), 0.4f);
		FirePiston(2, GetRandomColor(), 0.8f);
		FirePiston(3, GetRandomColor(), 1.1f);
	}

	Platform.COLOR_TYPE GetRandomColor()
	{
		return ZUtils.EvaluateChance(50f) ? Platform.COLOR_TYPE.BLUE : Platform.COLOR_TYPE.RED;
	}

	void FirePiston(int pivot, Platform.COLOR_TYPE color, float delay = 0f)
	{
		CallbackManager.Instance.doLater(()=>{
			FireExplosion(pivot, color);
		}, delay);
	}

	void Show(int pivot, bool show)
	{
		pivots[pivot].SetActive(show);
	}

	void FireExplosion(int pivot, Platform.COLOR_TYPE colorType)
	{
		// While disabled, blasts that come due are dropped, but their timers keep running.
		if(_isDisabled) return;
		Show(pivot, true);
		RuntimeAnimatorController controller = (colorType == Platform.COLOR_TYPE.BLUE) ? blueExplosion : redExplosion;
		pivotAnimators[pivot].runtimeAnimatorController = controller;
		pivotAnimators[pivot].Play("Play");

		AudioManager.Instance.PlaySound( AudioHooks.POSEIDON_EVENT.FIRE_CANON );

		CallbackManager.Instance.doLater(()=>{ 
			Show(pivot, false); 
		}, 1f);

		CallbackManager.Instance.doLater(()=>{ 
			// Spawned 2 s after the blast, 7.5 right and 5 up from where the player is at spawn
			// time, not at firing time.
			GameObject proj = (GameObject) GameObject.Instantiate(Resources.Load((colorType == Platform.COLOR_TYPE.BLUE) ? "Projectiles/PoseidonBlueProjectile" : "Projectiles/PoseidonRedProjectile"));
			proj.transform.position = _playerInstance.CharTransform.position + Vector3.right * 7.5f + Vector3.up * 5f;
			// This subscription links projectile deaths to boss damage; OnProjectileDeath removes
			// it.
			proj.GetComponent<Projectile>().OnDeathEvent += OnProjectileDeath;
			
		}, 2f);
	}

	void OnProjectileDeath(Projectile projectile)
	{
		projectile.OnDeathEvent -= OnProjectileDeath;

		ReduceHealth();
	}

	void ReduceHealth()
	{
		// Don't do anything if player's dead, or once the boss is
		if(_playerInstance.IsDead() || _currentHealth == 0) return;

		// Clamping keeps the UI ratio within 0 to 1; with 300 max and 10 per projectile, the 30th
		// projectile reaches 0 and calls Die once, as the zero guard blocks later reductions.
		_currentHealth -= healthReductionPerProjectile;
		if(_currentHealth < 0) _currentHealth = 0;

		GameUI.Instance.UpdateBossHealth((float)_currentHealth / maxHealth);

		if(_currentHealth == 0)
		{
			Die();
		}
	}

	void Die()
	{
		// Stops the firing patterns and clears pending callbacks, including queued blasts and
		// projectile spawns, before scheduling the level end and death effects.
		CancelInvoke();
		CallbackManager.Instance.clearAll();
		PlatformGenerator.Instance.End();
		GameCamera.Instance.End();

		// Scheduled after clearAll so the level end isn't cleared with the other pending
		// callbacks.
		CallbackManager.Instance.doLater(LevelManager.Instance.OnScriptedLevelEnd, 2f);

		// Five bursts around a point half a unit below the player, each spawning four effects
		// spread over 0.25 s, twenty effects in all.
		Vector3 playerPos = LevelManager.Instance.playerInstance.CharTransform.position + Vector3.down * 0.5f;
		PlayDeathEffect(playerPos, 0f);
		PlayDeathEffect(playerPos + Vector3.right * 1.5f + Vector3.up * 0.15f, 0.5f);
		PlayDeathEffect(playerPos + Vector3.left * 2f, 0.35f);
		PlayDeathEffect(playerPos + Vector3.right * 1.5f + Vector3.up * 0.35f, 0.45f);
		PlayDeathEffect(playerPos + Vector3.left * 1f + Vector3.down * 0.25f, 0.65f);

		AudioManager.Instance.PlaySound( AudioHooks.POSEIDON_EVENT.DEATH );
	}

	void PlayDeathEffect(Vector3 playerPos, float startDelay)
	{
		PlayDelayedEffect("Effects/CerberusExplosionEffect", playerPos, startDelay);

		PlayDelayedEffect("Effects/CerberusExplosionEffect", playerPos + Vector3.right * 1f, startDelay + 0.1f);
		PlayDelayedEffect("Effects/CerberusExplosionEffect", playerPos + Vector3.left * 1f, startDelay + 0.15f);
		PlayDelayedEffect("Effects/CerberusExplosionEffect", playerPos + Vector3.right * 2f, startDelay + 0.25f);
	}

	void PlayDelayedEffect(string effectId, Vector3 pos, float startDelay)
	{
		CallbackManager.Instance.doLater(()=>{
			LevelManager.SpawnGameObject(effectId, pos, false);
		}, startDelay);
	}
}
