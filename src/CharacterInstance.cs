/*
 * Holds a character's state, colour and physics handles, and raises events on each state or colour
 * change so an attached view can follow along. Awake caches components and the rigidbody's
 * starting kinematic flag before calling Init, and Start then enters SPAWN. Die switches to DEATH
 * at once and freezes the body a moment later through CallbackManager.
 */
using UnityEngine;

public class CharacterInstance : MonoBehaviour {

    public enum STATE { SPAWN = 0, IDLE, ATTACK, RUN, JUMP, DOUBLE_JUMP, FALL, LAND, PULL, DEATH, BOUNCE_LEFT, BOUNCE_RIGHT, RUN_ATTACK, JUMP_ATTACK };
    public STATE previousState = STATE.SPAWN;
    public STATE currentState = STATE.SPAWN;
    public Platform.COLOR_TYPE color;

    public float runSpeed;
    public float jumpForce;

    protected Transform _transform;
    protected Rigidbody2D _rigidbody;
    protected bool _isDisabled = false;
    protected CharacterView _characterView;

    private bool _wasKinematic;
    protected float _originalRunSpeed;

    public event System.Action<STATE> OnChangeState;
    public event System.Action<Platform.COLOR_TYPE> OnChangeColor;

    public Transform CharTransform { get {
            return _transform;
        }
    }

    void Awake() {
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _characterView = GetComponent<CharacterView>();
        // Recorded so Disable only toggles kinematic on bodies that were not kinematic to begin
        // with; a body that started kinematic stays that way.
        _wasKinematic = _rigidbody.isKinematic;
        Init();
    }

    void Start() {
        ChangeState(STATE.SPAWN);
    }

    public virtual void Init() {
        // Stores the configured run speed so ResetRunSpeed can restore it after later changes.
        _originalRunSpeed = runSpeed;
    }

    protected virtual void ChangeState(STATE newState) {
        // Setting the same state twice in a row leaves previousState and currentState equal.
        previousState = currentState;
        currentState = newState;
        if (OnChangeState != null) {
            OnChangeState(newState);
        }
    }

    public bool IsInState(STATE state) {
        return currentState == state;
    }

    public void ResetRunSpeed() {
        runSpeed = _originalRunSpeed;
    }

    public void SetColor(Platform.COLOR_TYPE newColor) {
        color = newColor;
        if (OnChangeColor != null) {
            OnChangeColor(newColor);
        }
    }

    public virtual void Die() {
        ChangeState(STATE.DEATH);
        CallbackManager.Instance.doLater(() => {
            _rigidbody.isKinematic = true;
            _rigidbody.velocity = Vector3.zero;
        }, 0.35f);
    }

    public bool IsDead() {
        return currentState == STATE.DEATH;
    }

    public virtual void Disable(bool val) {
        _isDisabled = val;
        if (!_wasKinematic && _rigidbody != null) {
            _rigidbody.isKinematic = val;
        }
        // Passes the flag on so the view pauses or resumes its animator too.
        _characterView.Disable(val);
    }
}
