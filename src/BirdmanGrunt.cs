using UnityEngine;

/// <summary>
/// Birdman grunt is responsible for all birdman grunts.
/// While attacking it moves left and shoots a single projectile
/// once the fire delay after the start of its attack has passed.
/// </summary>

public class BirdmanGrunt : AIInstance {

    public Vector3 displacement;

    public float timeDelayToFire;
    private float _timer;

    private Vector3 _originalPos;

    private bool _hasFired;

    public override void Init () {
        base.Init();
        // Called from Awake, so the spawn spot is the position in the scene; Reset puts the grunt
        // back there.
        _originalPos = _transform.localPosition;
        Reset();
    }

    public override void Reset () {
        base.Reset();
        _hasFired = false;
        _timer = 0f;
        _transform.localPosition = _originalPos;
    }

    protected override void Update () {
        base.Update();
        if (currentState == STATE.ATTACK) {
            // Moves in local space at runSpeed units per second for as long as it is attacking.
            _transform.localPosition += Vector3.left * runSpeed * Time.deltaTime;
            // Fires once per attack, after timeDelayToFire seconds from Attack; the flag is
            // cleared only by Reset.
            if (!_hasFired && Time.time - _timer > timeDelayToFire) {
                ShootProjectile();
            }
        }
    }

    protected override void Attack () {
        base.Attack();
        _timer = Time.time;
    }

    protected override void PlayAttackSound() {
        if (AudioManager.Instance != null) {
            AudioManager.Instance.PlaySound(AudioHooks.ENEMY_EVENT.BIRDMAN_ATTACK);
        }
    }

    private void ShootProjectile() {
        // The prefab is chosen by colour; any colour other than blue gets the red one.
        GameObject projectile = Instantiate(Resources.Load("Projectiles/" + (color == Platform.COLOR_TYPE.BLUE ? "BlueProjectile" : "RedProjectile"))) as GameObject;
        projectile.transform.position = transform.position + displacement;
        _hasFired = true;
    }
}
