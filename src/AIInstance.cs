using UnityEngine;

/// <summary>
/// AI instance is responsible for all ai instances.
/// It has an invulnerable flag, a detection radius, and sets the animator controller matching the A.I. character's color.
/// When touching the player, the player dies if the colors differ; otherwise the A.I. character dies.
/// </summary>
public class AIInstance : CharacterInstance {

    public bool randomizeCharacters = false;

    public RuntimeAnimatorController redController;
    public RuntimeAnimatorController blueController;

    public bool isInvulnerable = false;

    public float detectionRadius = 3.5f;

    void OnEnable() {
        currentState = STATE.SPAWN;
        if(randomizeCharacters) {
            // Range(0, 10) gives 0 to 9, so 6 to 9 gives blue: 40% blue, 60% red.
            color = Random.Range(0, 10) > 5 ? Platform.COLOR_TYPE.BLUE : Platform.COLOR_TYPE.RED;
        }

        Animator anim = GetComponent<Animator>();
        // given the color set controller, note: this was added because some characters run both colors.
        // we can have two characters, one that is only used for red and the other that is only used for blue
        if (color == Platform.COLOR_TYPE.RED) {
            anim.runtimeAnimatorController = redController;
        } else {
            anim.runtimeAnimatorController = blueController;
        }
    }

    public virtual void Reset() {
        ChangeState(STATE.SPAWN);
    }

    void OnDisable() {
        if (LevelManager.Instance != null) {
            LevelManager.Instance.UnRegisterEnemy(this);
        }
        // Returning to SPAWN lets a re-enabled enemy register again on its next Update.
        Reset();
    }

    protected virtual void Update() {
        ProcessStates();
    }

    private void ProcessStates() {
        if (IsDead()) {
            return;
        }
        // Registration happens on the first Update after spawning, not in OnEnable, so a disabled
        // enemy is unregistered and a re-enabled one registers again.
        if (currentState == STATE.SPAWN) {
            ChangeState(STATE.IDLE);
            LevelManager.Instance.RegisterEnemy(this);
        } else if (currentState != STATE.ATTACK && LevelManager.Instance.IsEnemyNearPlayer(this, detectionRadius)) {
            Attack();
        }
    }

    void OnTriggerEnter2D(Collider2D coll) {
        PlayerInstance charInstance = coll.GetComponent<PlayerInstance>();
        if (charInstance == null || charInstance.IsDead()) {
            return;
        }

        // Different colours kill the player; the same colour kills this enemy unless it is invulnerable.
        if (charInstance.color != color) {
            charInstance.Die(color);
        } else if (!isInvulnerable) {
            // Must run before the state change, since it returns early once the state is already
            // DEATH; this keeps repeat triggers from scoring twice.
            OnEnemyDeath();
            ChangeState(STATE.DEATH);
        }
    }

    protected virtual void Attack() {
        ChangeState(STATE.ATTACK);
        PlayAttackSound();
    }

    protected virtual void PlayAttackSound() {
        if (AudioManager.Instance != null) {
            if (color == Platform.COLOR_TYPE.RED) {
                AudioManager.Instance.PlaySound(AudioHooks.ENEMY_EVENT.GRUNT_FIRE);
            } else {
                AudioManager.Instance.PlaySound(AudioHooks.ENEMY_EVENT.GRUNT_ELECTRICITY);
            }
        }
    }

    private void OnEnemyDeath() {
        if (IsInState(STATE.DEATH)) {
            return;
        }

        if (AudioManager.Instance != null) {
            AudioManager.Instance.PlaySound(AudioHooks.ENEMY_EVENT.DEATH);
        }
        LevelManager.Instance.playerInstance.KilledEnemy();
    }
}
