/*
 * Switches the arm sprite between its run and grab animations as the boss changes state and
 * sub-state, and freezes it when the boss is disabled.
 */
using UnityEngine;

public class CereberusArmView : MonoBehaviour
{
    private Animator _animator;

    private SpriteRenderer _renderer;

    public RuntimeAnimatorController run;

    public RuntimeAnimatorController grab;

    private void Awake()
    {
        this._animator = base.GetComponent<Animator>();
        this._renderer = base.GetComponent<SpriteRenderer>();
    }

    public void Disable(bool val)
    {
        // Animator speed 0 freezes the current frame; 1 resumes normal playback.
        this._animator.speed = val ? 0f : 1f;
    }

    /// <summary>
    /// The arm is hidden on JUMP. States not listed keep the arm as it was, so it stays hidden
    /// through LASER_JUMP and FALL_DOWN until a run state shows it again. GRAB picks the Red or
    /// Blue clip from the boss color.
    /// </summary>
    public void OnChangeState(Cereberus.STATE newState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState)
    {
        if (newState == Cereberus.STATE.HIDDEN || newState == Cereberus.STATE.RUN || newState == Cereberus.STATE.COLOR_SWITCH_RUN)
        {
            this._animator.runtimeAnimatorController = this.run;
            this._animator.Play("Normal", 0, 0f);

            this._renderer.enabled = true;
        }
        else if (newState == Cereberus.STATE.JUMP)
        {
            this._renderer.enabled = false;
        }
        else if (newState == Cereberus.STATE.GRAB)
        {
            this._renderer.enabled = true;

            this._animator.runtimeAnimatorController = this.grab;
            this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue");
        }
        else if (newState == Cereberus.STATE.DEATH)
        {
        }
    }

    /// <summary>
    /// After a grab the boss re-enters RUN without an OnChangeState event, so this END_GRAB branch
    /// is what restores the run arm, 0.15 s later.
    /// </summary>
    public void OnChangeSubState(Cereberus.SUB_STATE newSubState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState)
    {
        if (newSubState == Cereberus.SUB_STATE.LASER_RUN_ATTACK)
        {
            this._animator.runtimeAnimatorController = this.run;
            this._animator.Play("Normal", 0, 0f);
        }
        else if (newSubState == Cereberus.SUB_STATE.END_GRAB)
        {
            CallbackManager.Instance.doLater(() =>
            {
                this._animator.runtimeAnimatorController = this.run;
                this._animator.Play("Normal", 0, 0f);

                this._renderer.enabled = true;
            }, 0.15f, false);
        }
    }
}
