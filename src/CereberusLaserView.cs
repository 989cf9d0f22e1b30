/*
 * Shows or hides one head's laser beam during the jump laser and the running laser, and hides it
 * in every other state, with beams of damaged heads staying off.
 */
using UnityEngine;

public class CereberusLaserView : MonoBehaviour
{
    private Animator _animator;

    private SpriteRenderer _renderer;

    public RuntimeAnimatorController laserJump;

    public RuntimeAnimatorController laserRun;

    private void Awake()
    {
        this._animator = base.GetComponent<Animator>();
        this._renderer = base.GetComponent<SpriteRenderer>();
    }

    public void Disable(bool val)
    {
        this._animator.speed = val ? 0f : 1f;
    }

    /// <summary>
    /// Head 1's beam is hidden after one or two hits and head 2's after two, while head 3's always
    /// shows. After one stomp, only lasers 2 and 3 fire. Every other state hides the beam.
    /// </summary>
    public void OnChangeState(Cereberus.STATE newState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState, int headNum)
    {
        if (newState == Cereberus.STATE.LASER_JUMP)
        {
            if (headNum == 1 && (damageState == Cereberus.DAMAGE_STATES.DAMAGED_1 || damageState == Cereberus.DAMAGE_STATES.DAMAGED_2) || (headNum == 2 && damageState == Cereberus.DAMAGE_STATES.DAMAGED_2))
            {
                this._renderer.enabled = false;
            }
            else
            {
                this._renderer.enabled = true;
                this._animator.runtimeAnimatorController = this.laserJump;
                this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue", 0, 0f);
            }
        }
        else
        {
            this._renderer.enabled = false;
        }
    }

    /// <summary>
    /// Any sub-state other than LASER_RUN_ATTACK hides the beam, so it goes off when the boss
    /// returns to CHASE_AT_HERO_SPEED.
    /// </summary>
    public void OnChangeSubState(Cereberus.SUB_STATE newSubState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState, int headNum)
    {
        if (newSubState == Cereberus.SUB_STATE.LASER_RUN_ATTACK)
        {
            if (headNum == 1 && (damageState == Cereberus.DAMAGE_STATES.DAMAGED_1 || damageState == Cereberus.DAMAGE_STATES.DAMAGED_2) || (headNum == 2 && damageState == Cereberus.DAMAGE_STATES.DAMAGED_2))
            {
                this._renderer.enabled = false;
            }
            else
            {
                this._renderer.enabled = true;
                this._animator.runtimeAnimatorController = this.laserRun;
                this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue", 0, 0f);
            }
        }
        else
        {
            this._renderer.enabled = false;
        }
    }
}
