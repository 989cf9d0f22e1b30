/*
 * Runs a boss enemy as a state machine. Update dispatches on currentState to a per-state movement
 * method, and timed CallbackManager.doLater callbacks move it from one attack step to the next.
 * The boss chases the player and pins itself 3 units behind. It then makes a random run of grab
 * and running-laser attacks, falls back, dives and resurfaces ahead. Next it hovers for a laser
 * jump, during which the player can stomp its head. Every state and sub-state change is raised as
 * an event for the view components, and the third stomp kills the boss.
 */
using System;
using UnityEngine;

public class Cereberus : Boss
{
    /// <summary>
    /// Written through ChangeState, except in ChaseAtHeroSpeed and SlowDown. Those assign RUN
    /// directly, so no OnChangeState event fires and prevState keeps its old value.
    /// </summary>
    public Cereberus.STATE currentState;
    public Cereberus.STATE prevState;
    public Cereberus.SUB_STATE currentSubState;

    /// <summary>
    /// Vertical speed used only by UpdateJumpingState; Jump sets it to 16.2 and WaitInAir sets it
    /// to 0 so the boss hangs in the air.
    /// </summary>
    public float jumpSpeed = 6.2f;

    /// <summary>
    /// Horizontal speed in units per second. Each step sets its own value: 10 when catching up, 6.2
    /// when pacing, 10.75 for the grab lunge, 12 underwater and 2 during the laser jump.
    /// </summary>
    public float runSpeed;

    /// <summary>
    /// Compared with the player's color to decide grab and laser kills; the views read it at the
    /// moment each event fires.
    /// </summary>
    public Platform.COLOR_TYPE color = Platform.COLOR_TYPE.BLUE;

    /// <summary>
    /// Height above the boss pivot that separates a stomp from a fatal touch during LASER_JUMP;
    /// OnDrawGizmos draws it.
    /// </summary>
    public float headCollisionOffset = 0.8f;

    protected Transform _transform;

    protected bool _isDisabled;

    /// <summary>
    /// Stomps taken so far; GetDamagedState turns this into the damage level the views display.
    /// </summary>
    private int _numHits;

    private const int NUM_HITS_TO_DIE = 3;

    /// <summary>
    /// _didAttack and _numAttacks count attacks since the last SlowDown; ChooseFrontAttack uses
    /// them to force a slow-down after the third.
    /// </summary>
    private bool _didAttack;

    private int _numAttacks;

    private PlayerInstance _playerInstance;

    /// <summary>
    /// Ground-level y that the boss is snapped back to whenever it is pinned behind the player.
    /// </summary>
    private float _originalY;

    /// <summary>
    /// Time.time at which the current laser started; 0 means no laser, and Grab and LaserRun set it
    /// to 0 so the laser checks stay off.
    /// </summary>
    private float _laserAttackTimer;

    public Transform CharTransform
    {
        get
        {
            return this._transform;
        }
    }

    public event Action<Cereberus.STATE> OnChangeState;

    public event Action<Cereberus.SUB_STATE> OnChangeSubState;

    public event Action<bool> OnDisabled;

    private void Awake()
    {
        this._transform = base.GetComponent<Transform>();
    }

    private void Start()
    {
        this.Init();
    }

    /// <summary>
    /// Init first places the boss at the level's bossPos, and these two lines then override that
    /// with the given position.
    /// </summary>
    public override void Reset(Vector3 bossPos)
    {
        this.Init();
        this._originalY = bossPos.y;
        this._transform.position = bossPos;
    }

    private void SetBossPos()
    {
        this._originalY = LevelManager.Instance.bossPos.y;
        this._transform.position = LevelManager.Instance.bossPos;
    }

    /// <summary>
    /// Starts the boss hidden and inactive, then after 1.75 s activates it in RUN, which starts the
    /// chase. The player is cached inside that callback, and Update cannot run before it because
    /// the object is inactive until then.
    /// </summary>
    protected virtual void Init()
    {
        this.SetBossPos();
        this._numHits = 0;
        this.color = Platform.COLOR_TYPE.BLUE;
        this._didAttack = false;
        this._numAttacks = 0;
        // When currentState is already HIDDEN, ChangeState returns early and no event fires.
        this.ChangeState(Cereberus.STATE.HIDDEN, true);
        base.gameObject.SetActive(false);

        CallbackManager.Instance.doLater(delegate
        {
            this.ChangeState(Cereberus.STATE.RUN, true);
            base.gameObject.SetActive(true);
            this._playerInstance = LevelManager.Instance.playerInstance;
        }, 1.75f, false);
    }

    /// <summary>
    /// Returns without doing anything when the state is unchanged. OnChangeState is raised before
    /// OnStartState, so listeners see the new state but the runSpeed and sub-state from before. RUN
    /// is the only state with a start function (Chase).
    /// </summary>
    protected void ChangeState(Cereberus.STATE newState, bool doStartStateFunc = true)
    {
        if (this.currentState == newState)
        {
            return;
        }

        this.prevState = this.currentState;
        this.currentState = newState;

        if (this.OnChangeState != null)
        {
            this.OnChangeState(newState);
        }

        if (doStartStateFunc)
        {
            this.OnStartState(newState);
        }
    }

    /// <summary>
    /// Like ChangeState, repeats are ignored and no event fires; no previous sub-state is kept.
    /// </summary>
    private void ChangeSubState(Cereberus.SUB_STATE newSubState)
    {
        if (this.currentSubState == newSubState)
        {
            return;
        }

        this.currentSubState = newSubState;

        if (this.OnChangeSubState != null)
        {
            this.OnChangeSubState(newSubState);
        }
    }

    public bool IsInState(Cereberus.STATE state)
    {
        return this.currentState == state;
    }

    public bool IsInSubState(Cereberus.SUB_STATE state)
    {
        return this.currentSubState == state;
    }

    public bool WasPrevState(Cereberus.STATE state)
    {
        return this.prevState == state;
    }

    /// <summary>
    /// HIDDEN, THROW_ARM, FALL_DOWN, DEATH and STOP have no branch, so in those states the boss
    /// does not move.
    /// </summary>
    private void Update()
    {
        if (this._isDisabled)
        {
            return;
        }

        if (this.currentState == Cereberus.STATE.RUN)
        {
            this.UpdateRunState();
        }
        else if (this.currentState == Cereberus.STATE.GO_BELOW)
        {
            this.UpdateGoBelowState();
        }
        else if (this.currentState == Cereberus.STATE.JUMP)
        {
            this.UpdateJumpingState();
        }
        else if (this.currentState == Cereberus.STATE.GRAB)
        {
            this.UpdateGrabState();
        }
        else if (this.currentState == Cereberus.STATE.LASER_JUMP)
        {
            this.UpdateLaserJumpState();
        }
        else if (this.currentState == Cereberus.STATE.COLOR_SWITCH_RUN)
        {
            this.UpdateColorSwitchState();
        }
    }

    private void OnStartState(Cereberus.STATE newState)
    {
        if (newState == Cereberus.STATE.RUN)
        {
            this.StartRunState();
        }
    }

    private void StartRunState()
    {
        this.Chase();
    }

    /// <summary>
    /// 10 units per second lets the boss close in on the player from behind.
    /// </summary>
    private void Chase()
    {
        this.runSpeed = 10f;
        this.ChangeSubState(Cereberus.SUB_STATE.CHASE);
    }

    /// <summary>
    /// Assigns RUN without ChangeState, so Chase is not re-run. It restores normal time after the
    /// slow-motion steps and chooses the next attack 1 s later.
    /// </summary>
    private void ChaseAtHeroSpeed()
    {
        this.currentState = Cereberus.STATE.RUN;
        this.ChangeSubState(Cereberus.SUB_STATE.CHASE_AT_HERO_SPEED);

        this.runSpeed = 6.2f;
        Time.timeScale = 1f;
        CallbackManager.Instance.doLater(this.ChooseFrontAttack, 1f, false);
    }

    /// <summary>
    /// Random.Range(0, 10) on ints gives 0 to 9, so "&gt; 5" (6 to 9) is a 40% chance. After any
    /// attack the boss slows down 40% of the time, and always once three attacks are done.
    /// Otherwise it runs the laser 40% of the time and grabs 60%. The very first call skips the
    /// slow-down check.
    /// </summary>
    private void ChooseFrontAttack()
    {
        if (this._didAttack)
        {
            if (UnityEngine.Random.Range(0, 10) > 5 || this._numAttacks >= 3)
            {
                this.SlowDown();
                return;
            }
        }

        if (UnityEngine.Random.Range(0, 10) > 5)
        {
            this.LaserRun();
        }
        else
        {
            this.Grab();
        }
    }

    /// <summary>
    /// Telegraphs for 2 s in COLOR_SWITCH_RUN, pinned behind the player, before GrabAttack.
    /// </summary>
    private void Grab()
    {
        this.ChangeState(Cereberus.STATE.COLOR_SWITCH_RUN, true);
        this.runSpeed = 6.2f;

        this._didAttack = true;
        this._numAttacks++;
        this._laserAttackTimer = 0f;

        CallbackManager.Instance.doLater(this.GrabAttack, 2f, false);
    }

    /// <summary>
    /// Same telegraph as Grab but only 1.5 s long, followed by LaserRunAttack.
    /// </summary>
    private void LaserRun()
    {
        this.ChangeState(Cereberus.STATE.COLOR_SWITCH_RUN, true);
        this.runSpeed = 6.2f;

        this._didAttack = true;
        this._numAttacks++;
        this._laserAttackTimer = 0f;

        CallbackManager.Instance.doLater(this.LaserRunAttack, 1.5f, false);
    }

    /// <summary>
    /// Clearing the counters lets the next chase cycle attack again before another slow-down.
    /// </summary>
    private void SlowDown()
    {
        this.currentState = Cereberus.STATE.RUN;
        this.ChangeSubState(Cereberus.SUB_STATE.SLOW_DOWN);
        this._didAttack = false;
        this._numAttacks = 0;
    }

    /// <summary>
    /// In CHASE, a distance of -2.75 or more means the boss is at most 2.75 units behind. In
    /// CHASE_AT_HERO_SPEED the step above is overwritten by the pin. In SLOW_DOWN, at 60 fps each
    /// frame closes about 8% of the gap to 4 (6.2 becomes about 6.02). Once 10 units behind, the
    /// boss dives.
    /// </summary>
    private void UpdateRunState()
    {
        this._transform.position += Vector3.right * this.runSpeed * Time.deltaTime;

        if (this.IsInSubState(Cereberus.SUB_STATE.CHASE))
        {
            if (this.DistanceFromHero() >= -2.75f)
            {
                this.ChaseAtHeroSpeed();
            }
        }
        else if (this.IsInSubState(Cereberus.SUB_STATE.CHASE_AT_HERO_SPEED))
        {
            this._transform.position = new Vector3(this._playerInstance.CharTransform.position.x - 3f, this._originalY, 0f);
        }
        else if (this.IsInSubState(Cereberus.SUB_STATE.SLOW_DOWN))
        {
            this.runSpeed = Mathf.Lerp(this.runSpeed, 4f, Time.deltaTime * 5f);

            if (this.DistanceFromHero() < -10f)
            {
                this.GoBelow();
            }
        }
    }

    /// <summary>
    /// The boss lunges until it is within 0.75 units behind the player, then END_GRAB drops it to 4
    /// so it falls back. At 3 units behind it returns to the pinned chase.
    /// </summary>
    private void UpdateGrabState()
    {
        this._transform.position += Vector3.right * this.runSpeed * Time.deltaTime;
        if (this.IsInSubState(Cereberus.SUB_STATE.END_GRAB))
        {
            if (this.DistanceFromHero() < -3f)
            {
                this.ChaseAtHeroSpeed();
            }
        }
        else if (this.DistanceFromHero() > -0.75f)
        {
            this.EndGrab();
        }
    }

    private void EndGrab()
    {
        this.ChangeSubState(Cereberus.SUB_STATE.END_GRAB);
        this.runSpeed = 4f;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The color is picked before ChangeState so the views draw the new color. Entering RUN runs
    /// Chase (speed 10, sub-state CHASE), which the next line at once overrides. The wind-up then
    /// lasts 0.35 s at 0.85 time scale before the GRAB lunge.
    /// </summary>
    private void GrabAttack()
    {
        this.RandomColorSwitch();

        this.ChangeState(Cereberus.STATE.RUN, true);

        this.ChangeSubState(Cereberus.SUB_STATE.CHASE_AT_HERO_SPEED);
        Time.timeScale = 0.85f;

        CallbackManager.Instance.doLater(() =>
        {
            this.runSpeed = 10.75f;
            Time.timeScale = 1f;

            this.ChangeState(Cereberus.STATE.GRAB, true);

            if (color == Platform.COLOR_TYPE.RED)
            {
                AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.MELEE_FIRE);
            }
            else
            {
                AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.MELEE_ELECTRIC);
            }
        }, 0.35f, false);
    }

    /// <summary>
    /// The kill check starts only after the laser sub-state has lasted 0.5 s. It is made every
    /// frame until 1.5 s, when the boss goes back to the pinned chase.
    /// </summary>
    private void UpdateColorSwitchState()
    {
        this._transform.position = new Vector3(this._playerInstance.CharTransform.position.x - 3f, this._originalY, 0f);
        if (this._laserAttackTimer > 0f && Time.time - this._laserAttackTimer > 0.5f && this.currentSubState == Cereberus.SUB_STATE.LASER_RUN_ATTACK)
        {
            if (this.HasLaserHitPlayer())
            {
                // Returns so the 1.5 second check below cannot switch the boss back to tracking.
                this._playerInstance.Die(this.color);
                this.ChangeState(Cereberus.STATE.STOP, true);
                return;
            }

            if (Time.time - this._laserAttackTimer > 1.5f)
            {
                this.ChaseAtHeroSpeed();
            }
        }
    }

    /// <summary>
    /// The player survives the laser by double jumping or by having the same color as the boss.
    /// </summary>
    private bool HasLaserHitPlayer()
    {
        return this._playerInstance.currentState != CharacterInstance.STATE.DOUBLE_JUMP && this._playerInstance.color != this.color;
    }

    /// <summary>
    /// Going through RUN first matters because ChangeState ignores the same state, so
    /// COLOR_SWITCH_RUN would otherwise raise no new event. The timer set in the callback starts
    /// the 0.5 s grace period in UpdateColorSwitchState.
    /// </summary>
    private void LaserRunAttack()
    {
        this.RandomColorSwitch();
        this.ChangeState(Cereberus.STATE.RUN, true);
        this.ChangeSubState(Cereberus.SUB_STATE.CHASE_AT_HERO_SPEED);
        Time.timeScale = 0.9f;

        CallbackManager.Instance.doLater(() =>
        {
            this.ChangeState(Cereberus.STATE.COLOR_SWITCH_RUN, true);
            this._laserAttackTimer = Time.time;
            this.ChangeSubState(Cereberus.SUB_STATE.LASER_RUN_ATTACK);
            Time.timeScale = 1f;

            AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.LASER);
        }, 0.5f, false);
    }

    /// <summary>
    /// Values 6 to 9 give BLUE (40%) and 0 to 5 give RED (60%).
    /// </summary>
    private void RandomColorSwitch()
    {
        this.color = ((UnityEngine.Random.Range(0, 10) > 5) ? Platform.COLOR_TYPE.BLUE : Platform.COLOR_TYPE.RED);
    }

    /// <summary>
    /// Drops 4 units, swims ahead at 12 units per second and zooms the camera out by 0.5 over 0.5
    /// s.
    /// </summary>
    private void GoBelow()
    {
        this._transform.position += Vector3.down * 4f;
        this.runSpeed = 12f;

        ZTweenFloat tweenFloat = new ZTweenFloat(GameCamera.Instance.OriginalOrthoSize, GameCamera.Instance.OriginalOrthoSize + 0.5f, 0.5f, EasingEquations.Ease.Linear, 0f, false);

        tweenFloat.onUpdateFunc = delegate(float val)
        {
            Camera.main.orthographicSize = val;
        };
        ZTweenManager.Instance.AddTween(tweenFloat);

        this.ChangeState(Cereberus.STATE.GO_BELOW, true);

        AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.DIVE_DOWN);
        AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.SWIM);
    }

    private void UpdateGoBelowState()
    {
        this._transform.position += Vector3.right * this.runSpeed * Time.deltaTime;

        // Resurfaces once 6.5 units ahead of the player.
        if (this.DistanceFromHero() > 6.5f)
        {
            this.Jump();
        }
    }

    /// <summary>
    /// The color is chosen before the JUMP event so the views use it. The camera tween undoes
    /// GoBelow's zoom. The boss climbs at 16.2 for 0.25 s, until WaitInAir stops the rise.
    /// </summary>
    private void Jump()
    {
        this.RandomColorSwitch();

        this.runSpeed = 6.2f;
        this.jumpSpeed = 16.2f;
        this.ChangeState(Cereberus.STATE.JUMP, true);

        AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.RESURFACE);

        ZTweenFloat tweenFloat = new ZTweenFloat(GameCamera.Instance.OriginalOrthoSize + 0.5f, GameCamera.Instance.OriginalOrthoSize, 0.5f, EasingEquations.Ease.Linear, 0f, false);
        tweenFloat.onUpdateFunc = delegate(float val)
        {
            Camera.main.orthographicSize = val;
        };
        ZTweenManager.Instance.AddTween(tweenFloat);

        CallbackManager.Instance.doLater(this.WaitInAir, 0.25f, false);
    }

    /// <summary>
    /// Hovers for 0.75 s in slow motion before firing.
    /// </summary>
    private void WaitInAir()
    {
        Time.timeScale = 0.75f;
        this.jumpSpeed = 0f;
        CallbackManager.Instance.doLater(this.LaserJump, 0.75f, false);
    }

    private void UpdateJumpingState()
    {
        this._transform.position += Vector3.right * this.runSpeed * Time.deltaTime;
        this._transform.position += Vector3.up * this.jumpSpeed * Time.deltaTime;
    }

    /// <summary>
    /// Drifts at 2 units per second. FinishedLaserJump returns the boss to RUN 4.5 s later, unless
    /// Die's clearAll cancels it, and that callback also ends FALL_DOWN after a stomp.
    /// </summary>
    private void LaserJump()
    {
        Time.timeScale = 1f;
        this.runSpeed = 2f;
        this.ChangeState(Cereberus.STATE.LASER_JUMP, true);
        CallbackManager.Instance.doLater(this.FinishedLaserJump, 4.5f, false);
        this._laserAttackTimer = Time.time;

        AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.LAND);
        AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.LASER);
    }

    private void UpdateLaserJumpState()
    {
        this._transform.position += Vector3.right * this.runSpeed * Time.deltaTime;
        // Same 0.5 s grace period as the running laser, but with no time limit here; the state
        // ends through the scheduled callback.
        if (this._laserAttackTimer > 0f && Time.time - this._laserAttackTimer > 0.5f)
        {
            if (this.HasLaserHitPlayer())
            {
                this._playerInstance.Die(this.color);
                this.ChangeState(Cereberus.STATE.STOP, true);
            }
        }
    }

    private void FinishedLaserJump()
    {
        this.ChangeState(Cereberus.STATE.RUN, true);
    }

    /// <summary>
    /// clearAll comes before the level-end callback is scheduled, so that callback survives while
    /// pending attack callbacks are dropped. Explosions are spawned at 0, 0.25, 0.5 and 0.75 s
    /// around the body.
    /// </summary>
    public virtual void Die()
    {
        this.ChangeState(Cereberus.STATE.DEATH, true);

        CallbackManager.Instance.clearAll();
        PlatformGenerator.Instance.End();
        GameCamera.Instance.End();
        CallbackManager.Instance.doLater(LevelManager.Instance.OnScriptedLevelEnd, 2f, false);

        LevelManager.SpawnGameObject("Effects/CerberusExplosionEffect", this._transform.position + Vector3.up * 0.5f, false);
        LevelManager.SpawnGameObjectDelayed("Effects/CerberusExplosionEffect", this._transform.position + new Vector3(0.25f, 0.75f, 0f), 0.25f, null);
        LevelManager.SpawnGameObjectDelayed("Effects/CerberusExplosionEffect", this._transform.position + new Vector3(-0.25f, 0.25f, 0f), 0.5f, null);
        LevelManager.SpawnGameObjectDelayed("Effects/CerberusExplosionEffect", this._transform.position + new Vector3(0.25f, 0.5f, 0f), 0.75f, null);

        AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.DEATH);
    }

    public bool IsDead()
    {
        return this.currentState == Cereberus.STATE.DEATH;
    }

    /// <summary>
    /// Stops Update from moving the boss and tells the views to freeze their animators.
    /// </summary>
    public override void Disable(bool val)
    {
        this._isDisabled = val;
        if (this.OnDisabled != null)
        {
            this.OnDisabled(val);
        }
    }

    /// <summary>
    /// Only a living player counts. GRAB kills on a color mismatch. In LASER_JUMP, with the boss at
    /// y 1.0 and an offset of 0.8, a player at 1.7 dies while one at 1.9 stomps. Other states
    /// ignore contact, so FALL_DOWN prevents a second stomp in the same jump.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        CharacterInstance character = coll.GetComponent<CharacterInstance>();
        if (character == null)
        {
            return;
        }

        PlayerInstance player = character as PlayerInstance;
        if (player == null)
        {
            return;
        }

        if (player.IsDead())
        {
            return;
        }

        if (this.currentState == Cereberus.STATE.GRAB)
        {
            if (player.color != this.color)
            {
                player.Die(this.color);
                this.ChangeState(Cereberus.STATE.STOP, true);
            }
        }
        else if (this.currentState == Cereberus.STATE.LASER_JUMP)
        {
            if (player.CharTransform.position.y < this._transform.position.y + this.headCollisionOffset)
            {
                player.Die(this.color);
                this.ChangeState(Cereberus.STATE.STOP, true);
            }
            else
            {
                LevelManager.SpawnGameObject("Effects/CerberusExplosionEffect", this._transform.position + Vector3.up * 0.5f, false);

                AudioManager.Instance.PlaySound(AudioHooks.CEREBERUS_EVENT.TAKE_DAMAGE);

                player.Jump(true);
                this._numHits++;
                // The counter is raised before Die, so the DEATH event reaches the views with
                // DAMAGED_3.
                if (this._numHits == NUM_HITS_TO_DIE)
                {
                    this.Die();
                }
                else
                {
                    this.ChangeState(Cereberus.STATE.FALL_DOWN, true);
                }
            }
        }
    }

    /// <summary>
    /// Negative when the boss is behind the player: boss x 7 and player x 10 give -3.
    /// </summary>
    private float DistanceFromHero()
    {
        return this._transform.position.x - LevelManager.Instance.playerInstance.CharTransform.position.x;
    }

    /// <summary>
    /// Zero hits, or any count other than 1 to 3, maps to NONE.
    /// </summary>
    public Cereberus.DAMAGE_STATES GetDamagedState()
    {
        if (this._numHits == 1)
        {
            return Cereberus.DAMAGE_STATES.DAMAGED_1;
        }
        if (this._numHits == 2)
        {
            return Cereberus.DAMAGE_STATES.DAMAGED_2;
        }
        if (this._numHits == 3)
        {
            return Cereberus.DAMAGE_STATES.DAMAGED_3;
        }
        return Cereberus.DAMAGE_STATES.NONE;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Marks the headCollisionOffset height used to tell a stomp from a fatal touch.
        Gizmos.DrawSphere(base.transform.position + Vector3.up * this.headCollisionOffset, 0.2f);
    }

    public enum STATE
    {
        HIDDEN,
        RUN,
        COLOR_SWITCH_RUN,
        GRAB,
        THROW_ARM,
        LASER_JUMP,
        GO_BELOW,
        JUMP,
        FALL_DOWN,
        DEATH,
        STOP
    }

    public enum SUB_STATE
    {
        NONE,
        CHASE,
        CHASE_AT_HERO_SPEED,
        SLOW_DOWN,
        END_GRAB,
        LASER_RUN_ATTACK
    }

    public enum DAMAGE_STATES
    {
        NONE,
        DAMAGED_1,
        DAMAGED_2,
        DAMAGED_3
    }
}
