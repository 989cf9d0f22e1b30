/*
 * Chooses the boss body animation for each state, mostly picking a Red or Blue clip from the boss
 * color, and freezes it when the boss is disabled.
 */
using UnityEngine;

public class CereberusBodyView : MonoBehaviour
{
    private Animator _animator;

    private SpriteRenderer _renderer;

    public RuntimeAnimatorController run;

    public RuntimeAnimatorController jump;

    public RuntimeAnimatorController fall;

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
    /// GO_BELOW and STOP are not listed, so the body keeps its previous animation. COLOR_SWITCH_RUN
    /// plays ColorCycle whatever the color, because in the attack flow the new color is chosen only
    /// after this telegraph.
    /// </summary>
    public void OnChangeState(Cereberus.STATE newState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState)
    {
        if (newState == Cereberus.STATE.HIDDEN || newState == Cereberus.STATE.RUN || newState == Cereberus.STATE.GRAB)
        {
            this._animator.runtimeAnimatorController = this.run;
            this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue");
        }
        else if (newState == Cereberus.STATE.JUMP)
        {
            this._animator.runtimeAnimatorController = this.jump;
            this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue");
        }
        else if (newState == Cereberus.STATE.LASER_JUMP)
        {
            this._animator.runtimeAnimatorController = this.laserJump;
            this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue");
        }
        else if (newState == Cereberus.STATE.FALL_DOWN || newState == Cereberus.STATE.DEATH)
        {
            this._animator.runtimeAnimatorController = this.fall;
            this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue");
        }
        else if (newState == Cereberus.STATE.COLOR_SWITCH_RUN)
        {
            this._animator.runtimeAnimatorController = this.laserRun;
            this._animator.Play("ColorCycle");
        }
    }

    /// <summary>
    /// When the running laser fires, the color cycle is swapped for the run clip in the newly
    /// chosen color, while the boss stays in COLOR_SWITCH_RUN.
    /// </summary>
    public void OnChangeSubState(Cereberus.SUB_STATE newSubState, Platform.COLOR_TYPE color, Cereberus.DAMAGE_STATES damageState)
    {
        if (newSubState == Cereberus.SUB_STATE.LASER_RUN_ATTACK)
        {
            this._renderer.enabled = true;
            this._animator.runtimeAnimatorController = this.run;
            this._animator.Play((color == Platform.COLOR_TYPE.RED) ? "Red" : "Blue");
        }
    }
}
