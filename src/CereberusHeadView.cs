/*
 * Plays one head's run, jump, laser-jump or fall animation. The clip is Normal or Damaged,
 * depending on which head this is and how many stomps the boss has taken.
 */
using UnityEngine;

public class CereberusHeadView : MonoBehaviour
{
    private Animator _animator;

    private SpriteRenderer _renderer;

    public RuntimeAnimatorController run;

    public RuntimeAnimatorController jump;

    public RuntimeAnimatorController fall;

    public RuntimeAnimatorController laserJump;

    private void Awake()
    {
        this._animator = base.GetComponent<Animator>();
        this._renderer = base.GetComponent<SpriteRenderer>();
    }

    public void Disable(bool val)
    {
        this._animator.speed = val ? 0f : 1f;
    }

    public void OnChangeState(Cereberus.STATE newState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState, int headNum)
    {
        string stateName = "Normal";
        // Since && binds tighter than ||, the last clause stands alone. At DAMAGED_3 every head,
        // head 3 included, gets Damaged, while below that only head 1 (from one hit) and head 2
        // (from two) do.
        if (headNum == 1 && (damageState == Cereberus.DAMAGE_STATES.DAMAGED_1 || damageState == Cereberus.DAMAGE_STATES.DAMAGED_2 || damageState == Cereberus.DAMAGE_STATES.DAMAGED_3) || (headNum == 2 && damageState == Cereberus.DAMAGE_STATES.DAMAGED_2 || damageState == Cereberus.DAMAGE_STATES.DAMAGED_3))
        {
            stateName = "Damaged";
        }

        if (newState == Cereberus.STATE.HIDDEN || newState == Cereberus.STATE.RUN || newState == Cereberus.STATE.COLOR_SWITCH_RUN)
        {
            this._animator.runtimeAnimatorController = this.run;
            // Passing layer 0 and time 0 restarts the clip from its start.
            this._animator.Play(stateName, 0, 0f);
        }
        else if (newState == Cereberus.STATE.JUMP)
        {
            this._animator.runtimeAnimatorController = this.jump;
            this._animator.Play(stateName);
        }
        else if (newState == Cereberus.STATE.LASER_JUMP)
        {
            this._animator.runtimeAnimatorController = this.laserJump;
            this._animator.Play(stateName);
        }
        else if (newState == Cereberus.STATE.FALL_DOWN || newState == Cereberus.STATE.DEATH)
        {
            this._animator.runtimeAnimatorController = this.fall;
            this._animator.Play(stateName);
        }
    }

    /// <summary>
    /// Unlike OnChangeState, head 3 never gets Damaged here. The &gt;= tests rely on DAMAGE_STATES
    /// being declared in order of increasing damage.
    /// </summary>
    public void OnChangeSubState(Cereberus.SUB_STATE newSubState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState, int headNum)
    {
        string stateName = "Normal";
        // Head 1 is damaged from the first hit and head 2 from the second.
        if (headNum == 1 && damageState >= Cereberus.DAMAGE_STATES.DAMAGED_1)
        {
            stateName = "Damaged";
        }
        else if (headNum == 2 && damageState >= Cereberus.DAMAGE_STATES.DAMAGED_2)
        {
            stateName = "Damaged";
        }

        if (newSubState == Cereberus.SUB_STATE.LASER_RUN_ATTACK)
        {
            this._animator.runtimeAnimatorController = this.run;
            this._animator.Play(stateName, 0, 0f);
        }
    }
}
