/*
 * Runner-style player controller: each physics step it casts platform feelers, then drives a state
 * machine that runs at a fixed horizontal speed, jumps and double jumps on input, falls, bounces
 * off walls, pulls itself up blockers and attacks nearby enemies. A vertical wall whose colour
 * check fails kills the player, and ground only counts as a landing when its colour check passes.
 * Distance score, yellow coins, special coins and kills are tallied here and pushed out through
 * events. Init must run before FixedUpdate does anything, and PrepareForRevive followed by Revive
 * resets a run.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using din.e_utilities.TweenUtility.Scripts;

public class PlayerInstance : CharacterInstance
{
    /// <summary>
    /// Resource path handed to LevelManager.SpawnGameObject when landing from a fall.
    /// </summary>
    public static string LAND_EFFECT = "Effects/LandEffect";

    /// <summary>
    /// Set when the player is stopped against a wall; while set, ProcessStates stops driving
    /// horizontal movement and the score until the flag is cleared.
    /// </summary>
    private bool _hitWall;

    /// <summary>
    /// Jump budget for one airborne stretch: one jump, which may also be taken from a fall, plus
    /// one double jump; Run and PrepareForRevive clear both.
    /// </summary>
    private bool _usedJump;
    private bool _usedDoubleJump;

    /// <summary>
    /// Tutorial gates set by DisableInputs; the matching events still fire while the action itself
    /// is blocked.
    /// </summary>
    private bool _disableJump;
    private bool _disableDoubleJump;
    private bool _disableSwitchColor;

    private Vector2 _prevVelocity;

    /// <summary>
    /// Score as a count of free-moving physics steps, not of world units travelled.
    /// </summary>
    private int _distanceRun;

    /// <summary>
    /// Per special coin colour, four slots that are set to 1 when the coin with that index is
    /// collected.
    /// </summary>
    private Dictionary<Coin.TYPE, int[]> _totalSpecialCoinCollectedDict;

    private int _coinsEarned;
    private int _enemiesKilled;

    /// <summary>
    /// Saved by Disable(true) and written back by Disable(false).
    /// </summary>
    private Vector2 _velocityBeforePause;
    private bool _initialized;

    /// <summary>
    /// True for 0.25 s after a bounce launch; while set, OnCollisionExit2D ignores contacts.
    /// </summary>
    private bool _ignoreCollision;

    private AudioSource _runSound;

    /// <summary>
    /// Horizontal direction, 1 for right and -1 for left; it multiplies runSpeed in Move and each
    /// bounce flips it.
    /// </summary>
    private int _dirn = 1;

    #region Manually Set In-Editor
    [Space]
    public float heightOffset;
    public Vector3 pullOffset;
    public Transform art;

    /// <summary>
    /// Radius passed to LevelManager.IsEnemyNearPlayer to decide whether to attack.
    /// </summary>
    private const float DISTANCE_FROM_ENEMY = 3.25f;
    /// <summary>
    /// Delay before Run is called back after an ORION attack starts.
    /// </summary>
    private const float TIME_TO_RETURN_TO_NAVIGATION = 0.8f;

    // User after how many seconds should camera shake when attack animation occurs?
    private const float ATTACK_SHAKE_1_DELAY = 0.34f;
    /// <summary>
    /// Non-ORION run attacks return to Run after 0.42 + 0.355 = 0.775 s.
    /// </summary>
    private const float ATTACK_SHAKE_2_DELAY = 0.42f;

    /// <summary>
    /// Read by ProcessStates to release _hitWall once the player has dropped to this platform's
    /// bottom edge; Run clears it.
    /// </summary>
    private Platform _currentWallHitPlatform;
    /// <summary>
    /// Ground platform of the last landing; cleared when a Platform-layer contact ends.
    /// </summary>
    private Platform _currentPlatform;
    #endregion

    public event Action<int> OnScoreUpdated;
    public event Action<int> OnCoinEarned;
    public event Action<int> OnSpecialCoinEarned;
    public event Action OnJump;
    public event Action OnDoubleJump;
    public event Action OnSwitchColor;
    public event Action OnDeath;
    public event Action OnAnyInput;

    #region UNITY CALLS
    /// <summary>
    /// Each of the three special colours gets four zeroed slots. _initialized gates FixedUpdate,
    /// and InitFeelers must run before the first UpdateFeelers because it allocates _collisions.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _totalSpecialCoinCollectedDict = new Dictionary<Coin.TYPE, int[]>();
        _totalSpecialCoinCollectedDict.Add(Coin.TYPE.BLUE, new int[4]);
        _totalSpecialCoinCollectedDict.Add(Coin.TYPE.PURPLE, new int[4]);
        _totalSpecialCoinCollectedDict.Add(Coin.TYPE.WHITE, new int[4]);

        _initialized = true;
        ChangeState(STATE.RUN);

        InitFeelers();
    }

    public void SetStartPosition(Vector3 pos)
    {
        // The character root is placed heightOffset above the given spawn point.
        CharTransform.position = pos + Vector3.up * heightOffset;
    }

    private void Start()
    {
        ChangeState(STATE.RUN);
    }

    private void FixedUpdate()
    {
        // Nothing runs while dead, while disabled or before Init.
        if (IsDead() || _isDisabled || !_initialized)
            return;

        // Feelers run first, so landing, bouncing, pulling or dying found this step changes the
        // state before ProcessStates acts on it.
        UpdateFeelers();

        // Updates /////////////////////////////////////////////
        _prevVelocity = _rigidbody.velocity;

        // States /////////////////////////////////////////////
        ProcessStates();
    }

    private void LateUpdate()
    {
        // If player isn't jumping and isnt moving for some reason
        if (currentState == STATE.RUN)
        {
            // Only a RUN entered straight from a jump or double jump, with a velocity of exactly
            // zero, counts as stuck on a wall; the player is then switched to FALL.
            if (previousState == STATE.JUMP || previousState == STATE.DOUBLE_JUMP)
            {
                if (_rigidbody.velocity.magnitude == 0)
                {
                    _hitWall = true;
                    ChangeState(STATE.FALL);
                }
            }
        }
    }

    private void ProcessStates()
    {
        // If we are running, jumping, or doublejumping, we need to do the following
        if (currentState == STATE.RUN || currentState == STATE.JUMP || currentState == STATE.DOUBLE_JUMP || currentState == STATE.BOUNCE_LEFT || currentState == STATE.BOUNCE_RIGHT)
        {
            // Fall thresholds: every state listed above falls below -1 vertical speed, but jumps
            // fall earlier, at -0.25; for example a jump at -0.5 becomes FALL while a run at -0.5
            // stays RUN.
            if (_rigidbody.velocity.y < -1f || ((_rigidbody.velocity.y < -0.25f && (currentState == STATE.JUMP || currentState == STATE.DOUBLE_JUMP))))
                Fall();

            // The view can also force a fall when its animation does not match the state.
            if (_characterView.IsInWrongState(currentState))
                Fall();

            // If we haven't hit wall, then we should move
            if (!_hitWall)
            {
                Move();
                UpdateScore();
            }
            // otherwise we've hit a wall
            else
            {
                // A left- or right-facing wall keeps movement blocked until the body slides down
                // to the wall's bottom Y; an upward-facing platform keeps the block in place.
                if (_currentWallHitPlatform != null)
                {
                    if (_currentWallHitPlatform.IsUp())
                    {
                        // do nothing - we are on top of a platform, no need to continue "hit wall" logic
                    }
                    else if (_currentWallHitPlatform.IsRight())
                    {
                        if (_rigidbody.position.y <= _currentWallHitPlatform.GetYBottomPos())
                        {
                            _hitWall = false;
                        }
                    }
                    else if (_currentWallHitPlatform.IsLeft())
                    {
                        if (_rigidbody.position.y <= _currentWallHitPlatform.GetYBottomPos())
                        {
                            _hitWall = false;
                        }
                    }
                }
            }
            // Should we be attacking?
            CheckForAttack();
        }
        // If we are attacking we should just run forward
        else if (currentState == STATE.RUN_ATTACK || currentState == STATE.JUMP_ATTACK)
        {
            // Attack states keep the horizontal speed but skip the fall checks, wall logic,
            // scoring and further attack checks.
            Move();
        }
    }

    protected void Move()
    {
        // Only x is set and y is left to gravity and jump impulses; for example runSpeed 6 with
        // _dirn -1 gives an x velocity of -6.
        _rigidbody.velocity = new Vector2(runSpeed * _dirn, _rigidbody.velocity.y);
    }

    protected void HitWall(Vector2 diff)
    {
        _hitWall = true;

        // The body is shifted by diff, which the feelers pass as a quarter unit to the left, so it
        // stops overlapping the wall.
        _rigidbody.position += diff;
    }

    public float GetVelocity()
    {
        // Reports zero while kinematic, as during a pull or while disabled; otherwise it returns
        // the horizontal velocity.
        return _rigidbody.isKinematic ? 0 : _rigidbody.velocity.x;
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (IsDead() || _ignoreCollision)
            return;

        // The layer index is looked up by name on each call.
        bool isPlatform = (coll.gameObject.layer == LayerMask.NameToLayer("Platform"));

        if (isPlatform)
        {
            _currentPlatform = null;
        }
    }

    private void Land()
    {
        // Landing is ignored while spawning or dead. Only a landing from FALL spawns the dust
        // effect and plays the sound, but every accepted call goes on to Run.
        if (currentState == STATE.SPAWN || currentState == STATE.DEATH)
            return;

        if (currentState == STATE.FALL)
        {
            LevelManager.SpawnGameObject(LAND_EFFECT, _transform.position, true);
            AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.LAND);
        }

        Run();
    }

    protected override void ChangeState(STATE newState)
    {
        base.ChangeState(newState);

        // The run loop stops whenever RUN is left for another state.
        if (previousState == STATE.RUN && newState != STATE.RUN)
        {
            if (_runSound != null)
            {
                _runSound.Stop();
            }
        }
    }
    #endregion

    #region STATES
    public void Run()
    {
        if (IsDead())
            return;

        if (currentState != STATE.RUN)
            ChangeState(STATE.RUN);

        // Touching ground clears the wall block, refills both jumps and drops the wall reference.
        _hitWall = false;

        _usedDoubleJump = false;
        _usedJump = false;

        _currentWallHitPlatform = null;
        // Direction is forced back to right on every Run, so a leftward bounce lasts only until
        // the next landing.
        _dirn = 1;
        SetRotation();
    }
    #endregion STATES

    #region MECHANICS
    private void Bounce()
    {
        // instant stop
        runSpeed = 0;
        // A static body holds position during the 0.1 s pause in BouncePause, and a zero runSpeed
        // keeps Move from adding speed meanwhile.
        _rigidbody.bodyType = RigidbodyType2D.Static;

        AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.WALL_JUMP);
        StartCoroutine(BouncePause());
    }

    private IEnumerator BouncePause()
    {
        // The direction flips first so that both the bounce state and the launch face away from
        // the wall.
        _dirn *= -1;

        // flip
        if (_dirn == 1)
            ChangeState(STATE.BOUNCE_RIGHT);
        else
            ChangeState(STATE.BOUNCE_LEFT);

        // pause
        yield return new WaitForSeconds(0.1f);

        // add force
        runSpeed = _originalRunSpeed;
        // Launch trace: velocity cleared, then a single impulse of runSpeed sideways plus 1.5 ×
        // jumpForce upward; for example runSpeed 6, jumpForce 10 and _dirn -1 give (-6, 15).
        _rigidbody.bodyType = RigidbodyType2D.Dynamic;
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.AddForce((Vector3.right * _dirn * runSpeed) + (Vector3.up * jumpForce * 1.5f), ForceMode2D.Impulse);

        // For 0.25 s after launch, ending contacts are ignored so that leaving the wall does not
        // clear _currentPlatform.
        _ignoreCollision = true;
        yield return new WaitForSeconds(0.25f);
        _ignoreCollision = false;
    }

    private void SetRotation()
    {
        // The whole object is mirrored on x while travelling left.
        if (_dirn == 1)
            _transform.localScale = Vector3.one;
        else
            _transform.localScale = new Vector3(-1, 1, 1);
    }

    public void Jump(bool force = false)
    {
        // OnAnyInput fires on every call, even when no jump is allowed.
        if (OnAnyInput != null)
            OnAnyInput();

        // If able to jump after normal jump - adjust states
        if (force || currentState == STATE.RUN || currentState == STATE.RUN_ATTACK || currentState == STATE.ATTACK || (currentState == STATE.FALL && !_usedJump))
        {
            // A first jump is allowed from the run and attack states, from a fall before any jump
            // was used, or when forced. OnJump fires before the pause and tutorial gates, so
            // listeners see the attempt even when it is blocked.
            if (OnJump != null)
                OnJump();

            if (LevelManager.Instance.IsPaused() || _disableJump)
                return;

            ChangeState(STATE.JUMP);
            // Vertical velocity is zeroed so each jump gets the same impulse height whatever the
            // current fall speed.
            _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, 0);
            _rigidbody.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
            _usedJump = true;

            AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.JUMP);
        }
        // Double Jump
        else if (currentState == STATE.JUMP || currentState == STATE.FALL)
        {
            // A FALL reaching this branch always has _usedJump set, so falling after a jump still
            // allows the one double jump.
            if (_usedJump && !_usedDoubleJump)
            {
                if (OnDoubleJump != null)
                    OnDoubleJump();

                if (LevelManager.Instance.IsPaused() || _disableDoubleJump)
                    return;

                ChangeState(STATE.DOUBLE_JUMP);
                _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, 0);
                _rigidbody.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
                _usedDoubleJump = true;

                AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.JUMP);
            }
        }
    }

    private void Fall()
    {
        // The guard enters FALL once instead of on every step that the fall test passes.
        if (currentState != STATE.FALL)
        {
            ChangeState(STATE.FALL);
        }
    }

    private void Pull(float xPos, float yPos)
    {
        // The pull snaps into a kinematic hold just left of and below the ledge top, then
        // PullMotion steps the body up; for example a ledge at (10, 2) with heightOffset 0.5 puts
        // the body at (9.95, 1.74).
        ChangeState(STATE.PULL);
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = 0f;
        _rigidbody.isKinematic = true;

        _rigidbody.position = new Vector2(xPos - 0.05f, yPos - 0.76f + heightOffset);

        StartCoroutine(PullMotion());

        // The camera follow speed is set to 3 for the pull and reset when it ends.
        GameCamera.Instance.SetLerpSpeed(3f);
        AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.PULL);
    }

    private IEnumerator PullMotion()
    {
        // Step timing by player type: RAVEN waits 0.15, 0.135 and 0.15 s, other types 0.15, 0.17
        // and 0.1 s. The total rise is 0.63 up and 0.15 forward.
        LevelManager.PLAYER_TYPE playerType = GameManager.Instance.Player.GetPlayerType();
        if (playerType == LevelManager.PLAYER_TYPE.RAVEN)
        {
            yield return new WaitForSeconds(0.15f);
        }
        else
        {
            yield return new WaitForSeconds(0.15f);
        }

        // Step UP a little
        _rigidbody.position += Vector2.up * 0.25f;

        // Step FORWARD and all the way up the platform
        if (playerType == LevelManager.PLAYER_TYPE.RAVEN)
        {
            yield return new WaitForSeconds(0.135f);
        }
        else
        {
            yield return new WaitForSeconds(0.17f);
        }


        _rigidbody.position += Vector2.up * 0.38f + Vector2.right * 0.15f;

        // Final step out
        if (playerType == LevelManager.PLAYER_TYPE.RAVEN)
        {
            yield return new WaitForSeconds(0.15f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Physics is restored with zero velocity before Run, and Move sets the horizontal speed
        // again on the next step.
        _rigidbody.isKinematic = false;
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = 0f;

        GameCamera.Instance.ResetLerpSpeed();
        Run();
    }

    private void CheckForAttack()
    {
        // no attacking while pulling!
        if (currentState == STATE.PULL)
            return;

        // This runs every step while in a movement state. Entering an attack state leaves that
        // branch, so one approach triggers one attack until Run is called back.
        bool enemyClose = LevelManager.Instance.IsEnemyNearPlayer(DISTANCE_FROM_ENEMY);

        if (enemyClose)
        {
            // Any movement state other than RUN, such as jump, double jump or bounce, becomes
            // JUMP_ATTACK.
            if (currentState == STATE.RUN)
                ChangeState(STATE.RUN_ATTACK);
            else
                ChangeState(STATE.JUMP_ATTACK);

            // Shift back to run if no attack animation / attack too close after player animation started / swords in the air
            LevelManager.PLAYER_TYPE type = GameManager.Instance.Player.GetPlayerType();
            // Return-to-run delays: 0.8 s for ORION; for other types 0.55 s from a jump attack and
            // 0.775 s from a run attack.
            if (type == LevelManager.PLAYER_TYPE.ORION)
            {
                CallbackManager.Instance.doLater(Run, TIME_TO_RETURN_TO_NAVIGATION);
            }
            else
            {
                if (currentState == STATE.JUMP_ATTACK)
                    CallbackManager.Instance.doLater(() =>
                    {
                        Run();
                    }, 0.2f + 0.35f);
                else
                    CallbackManager.Instance.doLater(Run, ATTACK_SHAKE_2_DELAY + 0.355f);
            }
        }
    }

    public void KilledEnemy()
    {
        _enemiesKilled++;
    }

    public void DieEndzone(bool isWater)
    {
        // Plays the endzone-specific death sound, then runs the shared death path.
        if(isWater)
            AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.DEATH_BY_WATER);
        else
            AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.DEATH_BY_AIR);

        Die();
    }

    public void Die(Platform.COLOR_TYPE color)
    {
        // Blue walls play the electricity sound and any other colour plays the fire sound.
        if (color == Platform.COLOR_TYPE.BLUE)
            AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.DEATH_BY_ELECTRICITY);
        else
            AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.DEATH_BY_FIRE);

        Die();
    }

    public override void Die()
    {
        // Dying is ignored when the player is already dead or the level is completed.
        if (IsDead() || LevelManager.Instance.IsCompleted())
            return;

        base.Die();

        // The body is made dynamic again so that a death during a bounce pause or a pull still
        // falls.
        _rigidbody.bodyType = RigidbodyType2D.Dynamic;
        _rigidbody.isKinematic = false;

        GameCamera.Instance.ShakeCamera(GameCamera.SHAKE_TYPE.SMALL);

        if (OnDeath != null)
            OnDeath();
    }

    public void PrepareForRevive()
    {
        // Full run reset: spawn state, blue colour, jumps, physics, counters and special coins.
        // Listeners get the zeroed coin and score values, and the object stays inactive until
        // Revive.
        ChangeState(STATE.SPAWN);
        SetColor(Platform.COLOR_TYPE.BLUE);

        _usedJump = false;
        _usedDoubleJump = false;

        _rigidbody.bodyType = RigidbodyType2D.Dynamic;
        _rigidbody.isKinematic = false;
        _rigidbody.velocity = Vector3.zero;

        _coinsEarned = 0;
        _enemiesKilled = 0;

        _dirn = 1;

        // reset special coin
        _totalSpecialCoinCollectedDict[Coin.TYPE.BLUE] = new int[4];
        _totalSpecialCoinCollectedDict[Coin.TYPE.PURPLE] = new int[4];
        _totalSpecialCoinCollectedDict[Coin.TYPE.WHITE] = new int[4];

        _distanceRun = 0;

        if (OnCoinEarned != null)
            OnCoinEarned(_coinsEarned);
        if (OnScoreUpdated != null)
            OnScoreUpdated(_distanceRun);

        GameUI.Instance.Reset();
        _characterView.Revive();
        _hitWall = false;
        gameObject.SetActive(false);
    }

    public void Revive()
    {
        // Meant to follow PrepareForRevive, since it only reactivates the object, restarts running
        // and sets blue.
        gameObject.SetActive(true);
        ChangeState(STATE.RUN);
        SetColor(Platform.COLOR_TYPE.BLUE);
    }
    #endregion

    #region COLLECTIBLES
    public void AddCoin(Coin.TYPE type, int idx)
    {
        // Yellow coins always count; a special coin counts only if it matches the level's current
        // coin type, and it marks slot idx, which must be 0 to 3.
        if (type == Coin.TYPE.YELLOW)
        {
            _coinsEarned++;

            if (OnCoinEarned != null)
                OnCoinEarned(_coinsEarned);
        }
        else
        {
            if (type == LevelManager.Instance.currentCoinType)
            {
                _totalSpecialCoinCollectedDict[type][idx] = 1;

                if (OnSpecialCoinEarned != null)
                    OnSpecialCoinEarned(idx);
            }
        }
    }
    #endregion

    #region SCORE COUNTER
    public void UpdateScore()
    {
        // One point per call; it is called on each free-moving physics step, so at the default
        // 0.02 s fixed timestep that is about 50 points per second.
        _distanceRun += 1;

        if (OnScoreUpdated != null)
            OnScoreUpdated(_distanceRun);
    }

    public int GetScore()
    {
        return _distanceRun;
    }
    #endregion

    #region MISC
    public void FlipColor()
    {
        // first call feedback callsbacks to get checklist items - then prevent action (eg certain tutorials not allow)
        if (OnAnyInput != null)
            OnAnyInput();

        if (OnSwitchColor != null)
            OnSwitchColor();

        // A blocked switch has still raised both events above.
        if (LevelManager.Instance.IsPaused() || _disableSwitchColor)
            return;

        // Only blue and red toggle; any other colour stays as it is and plays the blue switch
        // sound below.
        if (color == Platform.COLOR_TYPE.BLUE)
            SetColor(Platform.COLOR_TYPE.RED);
        else if (color == Platform.COLOR_TYPE.RED)
            SetColor(Platform.COLOR_TYPE.BLUE);

        if (AudioManager.Instance != null)
        {
            // The sound follows the new colour, so switching to red plays SWITCH_RED.
            if (color == Platform.COLOR_TYPE.RED)
                AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.SWITCH_RED);
            else
                AudioManager.Instance.PlaySound(AudioHooks.PLAYER_EVENT.SWITCH_BLUE);
        }

    }

    public bool IsVulnerableToAttack()
    {
        return currentState != STATE.PULL && currentState != STATE.DEATH;
    }

    public int GetYellowCoins()
    {
        return _coinsEarned;
    }

    public int GetEnemiesKilled()
    {
        return _enemiesKilled;
    }

    public int[] GetLevelCoinsEarned()
    {
        // Returns the live array for the current coin type, so later pickups show in it until
        // PrepareForRevive replaces it.
        return _totalSpecialCoinCollectedDict[LevelManager.Instance.currentCoinType];
    }
    #endregion

    #region HELPER

    private bool IsAboveCurrentPlatform()
    {
        // False without a platform or when at least half a unit below its transform; for a
        // platform at y 2, a player at 1.5 is not above and one at 1.6 is.
        if (_currentPlatform == null)
            return false;
        if (_transform.position.y <= _currentPlatform.PlatformTransform.position.y - 0.5f)
            return false;
        return true;
    }
    #endregion HELPER

    public override void Disable(bool val)
    {
        base.Disable(val);

        // base.Disable has already run; without a rigidbody only that part applies.
        if (_rigidbody == null)
            return;

        if (_isDisabled)
        {
            // Disabling stores the velocity and freezes the body as kinematic; re-enabling
            // restores it, so a pause mid-jump resumes the same arc.
            _velocityBeforePause = _rigidbody.velocity;
            _rigidbody.velocity = Vector2.zero;
            _rigidbody.isKinematic = true;
        }
        else
        {
            _rigidbody.isKinematic = false;
            _rigidbody.velocity = _velocityBeforePause;
        }
    }

    public void DisableInputs(GameUI.TUTORIAL_TYPE type, bool val)
    {
        // Each tutorial type gates one action and other types are ignored.
        if (type == GameUI.TUTORIAL_TYPE.JUMP)
            _disableJump = val;
        else if (type == GameUI.TUTORIAL_TYPE.DOUBLE_JUMP)
            _disableDoubleJump = val;
        else if (type == GameUI.TUTORIAL_TYPE.SWITCH_COLOR)
            _disableSwitchColor = val;
    }

    #region FEELERS
    /// <summary>
    /// Four slots reset on every feeler pass; slot 1 marks a pull and slot 3 a landing.
    /// </summary>
    private int[] _collisions;

    private void InitFeelers()
    {
        _collisions = new int[4];
    }

    private void UpdateFeelers()
    {
        // The origin is half a unit above the pivot. Five rays per side sample offsets 0, +0.3,
        // +0.7, -0.25 and -0.45 from it, each 0.5 long, against the Platform layer only.
        Vector3 playerPos = _transform.position + Vector3.up * 0.5f;

        LayerMask mask = new LayerMask();
        mask.value = LayerMask.GetMask("Platform");

        ContactFilter2D contactFilter = new ContactFilter2D();
        contactFilter.SetLayerMask(mask);

        // Only hit[0] of this buffer is read.
        RaycastHit2D[] hit = new RaycastHit2D[3];

        // reset current cols
        for(int i=0; i < _collisions.Length; i++)
        {
            _collisions[i] = 0;
        }

        // 1. left/right -> walls -----------------------------------
        if (currentState == STATE.BOUNCE_LEFT)
        {
            // The leftward check runs only while bouncing left. Later rays overwrite earlier ones,
            // so the last hitting ray in the order above supplies the platform.
            Platform wallPlatform = null;

            if (Physics2D.Raycast(playerPos, Vector2.left, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos + Vector3.up * 0.3f, Vector2.left, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos + Vector3.up * 0.7f, Vector2.left, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos - Vector3.up * 0.25f, Vector2.left, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos - Vector3.up * 0.45f, Vector2.left, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }

            // perform bounce
            if (wallPlatform != null && wallPlatform.IsVertical())
            {
                // A valid colour bounces and a wrong colour kills; either way the return skips the
                // remaining checks for this step.
                if (wallPlatform.IsColorValid(color))
                    Bounce();
                else
                    Die(wallPlatform.color);
                return;
            }
        }

        // The rightward check covers every moving state except BOUNCE_LEFT.
        if (currentState == STATE.RUN || currentState == STATE.JUMP || currentState == STATE.DOUBLE_JUMP || currentState == STATE.FALL
            || currentState == STATE.RUN_ATTACK || currentState == STATE.JUMP_ATTACK || currentState == STATE.BOUNCE_RIGHT)
        {
            Platform wallPlatform = null;

            if (Physics2D.Raycast(playerPos, Vector2.right, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos + Vector3.up * 0.3f, Vector2.right, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos + Vector3.up * 0.7f, Vector2.right, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos - Vector3.up * 0.25f, Vector2.right, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }
            if (Physics2D.Raycast(playerPos - Vector3.up * 0.45f, Vector2.right, contactFilter, hit, 0.5f) > 0)
            {
                wallPlatform = hit[0].transform.GetComponent<Platform>();
            }

            if (wallPlatform != null)
            {
                if (wallPlatform.IsVertical())
                {
                    // When the wall's upDirn.x equals the travel direction, the player is stopped
                    // and nudged 0.25 to the left; otherwise the wall is a bounce surface.
                    if((wallPlatform.upDirn.x == 1 && _dirn == 1) || (wallPlatform.upDirn.x == -1 && _dirn == -1))
                        HitWall(Vector2.left * 0.25f);
                    else
                    {
                        if (wallPlatform.IsColorValid(color))
                            Bounce();
                        else
                            Die(wallPlatform.color);
                    }

                    return;
                }
                // BLOCKER
                else
                {
                    // A blocker starts a pull only when its left edge is ahead of the player and
                    // the previous state was not PULL, which stops a pull from restarting just
                    // after it returns to RUN.
                    if (previousState != STATE.PULL)
                    {
                        if (wallPlatform._leftMostX > _transform.position.x)
                        {
                            _collisions[1] = 1;
                            Pull(wallPlatform._leftMostX, wallPlatform._topY);
                        }
                    }
                }
            }
        }

        // 3. down -> ground -----------------------------------
        if (currentState == STATE.FALL || currentState == STATE.JUMP_ATTACK)
        {
            // The ground ray is cast only while falling or jump-attacking; a floor that fails the
            // colour check gives no landing.
            if (Physics2D.Raycast(playerPos, Vector2.down, contactFilter, hit, 0.5f) > 0)
            {
                Platform groundPlatform = hit[0].transform.GetComponent<Platform>();

                if (groundPlatform.IsColorValid(color))
                {
                    _collisions[3] = 1;
                    _currentPlatform = groundPlatform;
                    groundPlatform.PlayEffect();

                    Land();
                }
            }
        }
    }
    #endregion
}
