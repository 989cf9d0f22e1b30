/*
 * Connects the boss to its sprite parts. It subscribes to the Cereberus component on the same
 * object and forwards each state change, sub-state change and disable to the body, three heads,
 * arm and three lasers. Each part receives the boss's current color and damage state, and heads
 * and lasers also get their index 1 to 3. State changes also move the laser holder to the side the
 * active laser fires from.
 */
using UnityEngine;

public class CereberusView : MonoBehaviour
{
    public bool dontTint;

    private Cereberus _cereberus;

    public CereberusBodyView body;

    public CereberusHeadView head1;

    public CereberusHeadView head2;

    public CereberusHeadView head3;

    public CereberusArmView arm;

    public CereberusLaserView laser1;

    public CereberusLaserView laser2;

    public CereberusLaserView laser3;

    public Transform laserHolder;

    private void Start()
    {
        // GetComponent looks only on this GameObject, so the Cereberus component must be on the
        // same object.
        this._cereberus = base.GetComponent<Cereberus>();
        this._cereberus.OnChangeState += this.OnChangeState;
        this._cereberus.OnChangeSubState += this.OnChangeSubState;
        this._cereberus.OnDisabled += this.OnDisabled;
    }

    /// <summary>
    /// Passes the freeze or unfreeze to every animated part.
    /// </summary>
    private void OnDisabled(bool val)
    {
        this.body.Disable(val);
        this.head1.Disable(val);
        this.head2.Disable(val);
        this.head3.Disable(val);
        this.arm.Disable(val);
        this.laser1.Disable(val);
        this.laser2.Disable(val);
        this.laser3.Disable(val);
    }

    private void OnChangeState(Cereberus.STATE newState)
    {
        // Color and damage are read when the event fires, so they reflect whatever the boss set
        // before calling ChangeState.
        this.body.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState());
        this.head1.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState(), 1);
        this.head2.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState(), 2);
        this.head3.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState(), 3);
        this.arm.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState());
        this.laser1.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState(), 1);
        this.laser2.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState(), 2);
        this.laser3.OnChangeState(newState, this._cereberus.color, this._cereberus.GetDamagedState(), 3);
        // The running laser sits 4.5 units to the right in local space and the jump laser 4.42 to
        // the left; other states leave the holder where it was.
        if (newState == Cereberus.STATE.COLOR_SWITCH_RUN)
        {
            this.laserHolder.localPosition = Vector3.right * 4.5f;
        }
        else if (newState == Cereberus.STATE.LASER_JUMP)
        {
            this.laserHolder.localPosition = -Vector3.right * 4.42f;
        }
    }

    /// <summary>
    /// Sub-state changes go to the same parts with the same arguments.
    /// </summary>
    private void OnChangeSubState(Cereberus.SUB_STATE newSubState)
    {
        this.body.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState());
        this.head1.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState(), 1);
        this.head2.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState(), 2);
        this.head3.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState(), 3);
        this.arm.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState());
        this.laser1.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState(), 1);
        this.laser2.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState(), 2);
        this.laser3.OnChangeSubState(newSubState, this._cereberus.color, this._cereberus.GetDamagedState(), 3);
    }
}
