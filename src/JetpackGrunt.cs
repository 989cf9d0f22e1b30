/*
 * Enemy that, on attack, shows its parts sprite, plays an Attack animation with the controller
 * matching its color, and tweens itself upward; Reset puts it back at the local position captured
 * in Init and hides the sprite.
 */
using UnityEngine;

public class JetpackGrunt : AIInstance
{
	public Animator partsAnimator;
	public RuntimeAnimatorController redPartsController;
	public RuntimeAnimatorController bluePartsController;
	public SpriteRenderer spriteRenderer;

	public float yPos = 1.43f;

	float _timeToRise = 0.15f;

	Vector3 _startPos;

	public override void Init ()
	{
		base.Init ();

		// Captured once so Reset can undo the upward rise that each Attack applies.
		_startPos = _transform.localPosition;
	}

	public override void Reset ()
	{
		base.Reset ();

		_transform.localPosition = _startPos;

		spriteRenderer.enabled = false;
		spriteRenderer.sprite = null;
	}
	
	protected override void Attack()
	{
		base.Attack();

		spriteRenderer.enabled = true;

		if(partsAnimator != null)
		{
			if(color == Platform.COLOR_TYPE.BLUE)
			{
				partsAnimator.runtimeAnimatorController = bluePartsController;
			}
			else
			{
				partsAnimator.runtimeAnimatorController = redPartsController;
			}

			partsAnimator.Play("Attack");
		}

		// Rises from the current world position to yPos units above it, e.g. 1.43 up over 0.15
		// seconds.
		ZTweenVector3 raiser = new ZTweenVector3(transform.position, transform.position + Vector3.up * yPos, _timeToRise, 
		                                     EasingEquations.Ease.Linear, 0.5f);
		raiser.OnUpdateFunc = (Vector3 val) => { _transform.position = val; };
		raiser.Start();
	}

	protected override void PlayAttackSound ()
	{
		if(AudioManager.Instance != null)
			AudioManager.Instance.PlaySound( AudioHooks.ENEMY_EVENT.JETPACK_ATTACK );
	}

}
