/*
 * Marks a section's left and right edge pivots, hiding their objects, and caches its child coins,
 * AI and platforms. Init resets them whenever the generator places the section and on every level
 * reset.
 */
using UnityEngine;

public class PlatformGroup : MonoBehaviour
{
	public Transform 	leftPivot;
	public Transform 	rightPivot;

	Coin[]				_coins;
	AIInstance[]		_aiInstances;
	Platform[]			_platforms;


	void Awake()
	{
		leftPivot.gameObject.SetActive(false);
		rightPivot.gameObject.SetActive(false);
		_coins 			= gameObject.GetComponentsInChildren<Coin>();
		_aiInstances 	= gameObject.GetComponentsInChildren<AIInstance>();
		_platforms		= gameObject.GetComponentsInChildren<Platform>();
	}

	void Start()
	{
		LevelManager.Instance.OnReset += Init;
	}

	public void Init()
	{
		for (int i = 0; i < _coins.Length; ++i)
		{
			_coins[i].Disable(false);
		}

		for (int i = 0; i < _aiInstances.Length; ++i)
		{
			_aiInstances[i].Reset();
		}

		for (int i = 0; i < _platforms.Length; ++i)
		{
			_platforms[i].Init();
		}
	}
}
