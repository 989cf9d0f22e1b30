/*
 * Turns keyboard and touch input into jump or color-flip calls on the sibling PlayerInstance each
 * frame, ignoring input once the player is dead; the player starts blue.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour 
{
	private PlayerInstance _playerInstance;
	private Touch _touch;

	void Awake()
	{
		_playerInstance = GetComponent<PlayerInstance>();
		_playerInstance.SetColor(Platform.COLOR_TYPE.BLUE);
	}

	// Update is called once per frame
	void Update () 
	{
		if(_playerInstance.IsDead()) return;

		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.J))
		{
			_playerInstance.Jump(false);
		}
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.K))
		{
			_playerInstance.FlipColor();
		}

		// Only the Began phase acts, so a held finger triggers one action.
		if (Input.touchCount > 0)
		{
			for(var i = 0; i < Input.touches.Length; i++)
			{
				_touch = Input.GetTouch (i);

				switch (_touch.phase)
				{
				case TouchPhase.Began:
					OnTouchBegin(_touch);
					break;
				}	
			}
		}
	}

	void OnTouchBegin(Touch touch)
	{
		// Right half flips color and the left half, including the exact middle, jumps; on a
		// 1080-wide screen x=600 flips and x=540 jumps.
		if (touch.position.x > Screen.width / 2)
		{
			_playerInstance.FlipColor();
		}
		else
		{
			_playerInstance.Jump(false);
		}
	}
}
