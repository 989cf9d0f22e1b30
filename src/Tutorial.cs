/*
 * Acts as a trigger line: registered with LevelManager and given the player through Init, it
 * pauses the game and shows a message the first frame the player crosses its x from left to right.
 * The text depends on whether the device is mobile. After a 0.25 s delay, the player's next input
 * ends the tutorial and unpauses the game.
 */
using UnityEngine;


public class Tutorial : MonoBehaviour {

	public GameUI.TUTORIAL_TYPE		tutorialType;
	public string					pcString;
	public string					mobileString;
	bool							_isInitialized;
	bool							_hasStarted;
	PlayerInstance					_playerInstance;
	Transform						_playerTransform;
	
	public bool						showLeftHalfSprite;
	public bool						showRightHalfSprite;
	public bool						debugAsMobilePlatform;

	float							_currentX;
	float							_previousPlayerX;

	void Awake()
	{
		_currentX = transform.position.x;
	}

	void Start()
	{
		LevelManager.Instance.RegisterTutorial(this);
	}

	public void Init(PlayerInstance playerInstance) 
	{
		_playerInstance 	= playerInstance;
		_playerTransform	= playerInstance.CharTransform;
		_hasStarted			= false;
		_isInitialized		= true;
		BlockInputs(true);

		_previousPlayerX = _playerInstance.CharTransform.position.x;
	}

	void Update()
	{
		if (!_isInitialized || _hasStarted || _playerInstance.IsDead() || _playerInstance.IsInState(CharacterInstance.STATE.SPAWN))
			return;
		
		// _previousPlayerX is only set in Init, so a line lying left of the player at Init never
		// fires.
		if (_previousPlayerX < _currentX)
		{
			if (_playerTransform.position.x > _currentX)
			{
				StartTutorial();
			}
		}
	}

	void StartTutorial()
	{
		_hasStarted = true;
		LevelManager.Instance.PauseGame(true);

		string tutorialString;
		if (debugAsMobilePlatform || Application.isMobilePlatform)
		{
			tutorialString = mobileString;
		}
		else
		{
			tutorialString = pcString;
			// The PC path overwrites the inspector flags on this component, so both half sprites
			// show from then on.
			showLeftHalfSprite = true;
			showRightHalfSprite = true;
		}

		GameUI.Instance.ShowTutorial(tutorialString, showLeftHalfSprite, showRightHalfSprite);

		// Delaying the subscription means input in the first quarter second after the message
		// appears does not dismiss it.
		CallbackManager.Instance.doLater(() => {
			LevelManager.Instance.playerInstance.OnAnyInput += EndTutorial;
		}, 0.25f, false);
	}

	void EndJumpTutorial()
	{
		EndTutorial();
		_playerInstance.Jump();
	}

	void EndDoubleJumpTutorial()
	{
		EndTutorial();
		_playerInstance.Jump();
	}

	void EndSwitchColorTutorial()
	{
		EndTutorial();
	}

	/// <summary>
	/// Removes all four handlers; removing a handler that was never added is a no-op for C# events.
	/// </summary>
	void EndTutorial()
	{
		LevelManager.Instance.playerInstance.OnAnyInput -= EndTutorial;
		LevelManager.Instance.playerInstance.OnJump -= EndJumpTutorial;
		LevelManager.Instance.playerInstance.OnDoubleJump -= EndDoubleJumpTutorial;
		LevelManager.Instance.playerInstance.OnSwitchColor -= EndSwitchColorTutorial;
		GameUI.Instance.EndTutorial();
		LevelManager.Instance.PauseGame(false);
		BlockInputs(false);
	}

	void BlockInputs(bool val)
	{
	}

	#region DEBUG
	void OnDrawGizmos()
	{
		// Draws a translucent 1 by 30 bar at the trigger's position in the editor.
		Gizmos.color = new Color(0.75f, 0.5f, 0.25f, 0.5f);
		Gizmos.DrawCube(transform.position, new Vector3(1, 30, 0));
	}
	#endregion
}
