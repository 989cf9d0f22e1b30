using UnityEngine;

/// <summary>
/// Character view sets and handles all animations.
/// It can tell whether the last played animation matches a given character state.
/// </summary>

public class CharacterView : MonoBehaviour {

	public bool dontTint;
	protected string _currentAnim;

	protected Animator _animator;

	protected CharacterInstance _characterInstance;
	
	private Material _material;
	private bool _isDisabled;
	protected CharacterInstance.STATE _currentState;
	
	private Color COLOR_RED = new Color(239/255f, 91/255f, 48/255f);
	private Color COLOR_BLUE = new Color(0, 255/255f, 255/255f);// Color.cyan;
	
	// Use this for initialization
	void Start () {
		// Subscribes in Start, so a state or colour change before Start is not seen by the view.
		_animator = GetComponentInChildren<Animator>();
		_animator.enabled = !_isDisabled;
		
		_characterInstance = GetComponent<CharacterInstance>();
		_characterInstance.OnChangeState += OnChangeState;
		_characterInstance.OnChangeColor += OnChangeColor;

		SpriteRenderer renderer = GetComponentInChildren<SpriteRenderer>();
		_material = renderer.material;
		renderer.sortingLayerName = "Character";
		
		// Applies the starting tint at once rather than waiting for a colour change.
		OnChangeColor(_characterInstance.color);
	}
	
	protected virtual void OnChangeState(CharacterInstance.STATE newState) {
        // SPAWN and IDLE share the same animation.
        if (newState == CharacterInstance.STATE.IDLE || newState == CharacterInstance.STATE.SPAWN) {
			_currentAnim =  "Idle";
		}
		else if (newState == CharacterInstance.STATE.RUN) {
			_currentAnim =  "Run";
		}
		else if (newState == CharacterInstance.STATE.JUMP) {
			_currentAnim =  "Jump";
		}
		else if (newState == CharacterInstance.STATE.DOUBLE_JUMP) {
			_currentAnim =  "DoubleJump";
		}
		else if (newState == CharacterInstance.STATE.FALL) {
			_currentAnim =  "Fall";
		}
		else if (newState == CharacterInstance.STATE.LAND) {
			_currentAnim =  "Land";
		}
		else if (newState == CharacterInstance.STATE.PULL) {
			_currentAnim =  "Pull";
		}
		else if (newState == CharacterInstance.STATE.ATTACK) {
			_currentAnim =  "Attack";
		}
        else if (newState == CharacterInstance.STATE.BOUNCE_LEFT) {
			_currentAnim =  "Bounce_FaceLeft";
		}
        else if (newState == CharacterInstance.STATE.BOUNCE_RIGHT) {
			_currentAnim =  "Bounce_FaceRight";
		}
		else if (newState == CharacterInstance.STATE.RUN_ATTACK) {
			// Attack animations are picked by colour; any colour other than blue uses the red one.
			_currentAnim = _characterInstance.color == Platform.COLOR_TYPE.BLUE ? "Run_Attack_Blue" : "Run_Attack_Red";
		}
        else if (newState == CharacterInstance.STATE.JUMP_ATTACK) {
			_currentAnim = _characterInstance.color == Platform.COLOR_TYPE.BLUE ? "Jump_Attack_Blue" : "Jump_Attack_Red";
		}
		else if (newState == CharacterInstance.STATE.DEATH) {
			// Death clears the tint to white even when dontTint is set.
			_material.SetColor("_Color", Color.white);
			_currentAnim = "Death";
		}
		
		_animator.Play(_currentAnim);
		_currentState = newState;
	}
	
	protected virtual void OnChangeColor(Platform.COLOR_TYPE newColor) {
		if (dontTint) {
			return;
		}
		_material.SetColor("_Color", GetColorForColorType(newColor)); 
	}
	
	private Color GetColorForColorType(Platform.COLOR_TYPE color) {
		if (color == Platform.COLOR_TYPE.RED) {
			return COLOR_RED;
		} else if (color == Platform.COLOR_TYPE.BLUE) {
			return COLOR_BLUE;
		}
		// Colours other than red and blue tint black.
		return Color.black;
	}
	
	public void Disable(bool val) {
		_isDisabled = val;
		if (_animator != null) {
			// A null animator, before Start, means the disable flag is stored and applied in Start.
			_animator.enabled = !_isDisabled;
		}
	}
	
	public virtual void Revive() {

	}
	
	/// <summary>
	/// Wrong state is when the animation played does not match with the player instance state.
	/// In either case the animation for the given state is played,
	/// so the view is set to the valid state.
	/// </summary>
	/// <returns><c>true</c> if is in wrong state; otherwise, <c>false</c>.</returns>
	/// <param name="state">character state.</param>
	public bool IsInWrongState(CharacterInstance.STATE state) {
		// Compares before replaying, since OnChangeState overwrites _currentState.
		bool isInWrongState = _currentState != state;
		OnChangeState(state);
		return isInWrongState;
	}
}
