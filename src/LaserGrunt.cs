/*
 * Enemy whose attack shows its parts sprite, plays a color-matched Attack animation and, seven
 * frames later, arms a laser collider. A player of a different color touching that laser dies 0.25
 * seconds later. Reset disarms the laser and re-subscribes the hit handler, so each reset allows
 * one hit.
 */
using UnityEngine;
using System;

public class LaserGrunt : AIInstance
{
    public Animator partsAnimator;
    public RuntimeAnimatorController redPartsController;
    public RuntimeAnimatorController bluePartsController;
    public SpriteRenderer spriteRenderer;
	public OnPieceCollision laserCollisionScript;

	static Action bt;

	public override void Init ()
	{
				base.Init ();

				Reset ();
	}

	void OnLaserHit()
	{
		// A player whose color matches this grunt passes through the laser unharmed.
		if(LevelManager.Instance.playerInstance.color != color)
		{
			CallbackManager.Instance.doLater(()=>{
				LevelManager.Instance.playerInstance.Die(color);
			}, 0.25f);
		}

		// Unsubscribing means the handler acts once per Reset instead of on every stay
		// notification.
		laserCollisionScript.OnCollisionStayWithCharacter -= OnLaserHit;
	}

	public override void Reset ()
	{
				base.Reset ();

				spriteRenderer.enabled = false;
				spriteRenderer.sprite = null;

				laserCollisionScript.Init (false);

				// Removing before adding keeps a single subscription even though Reset runs from
				// Init and again later.
				laserCollisionScript.OnCollisionStayWithCharacter -= OnLaserHit;
				laserCollisionScript.OnCollisionStayWithCharacter += OnLaserHit;
		}

		protected override void Attack ()
		{
				base.Attack ();

				spriteRenderer.enabled = true;

				// Seven frames matches the delay in PlayAttackSound, so the laser and its sound
				// start together.
				CallbackManager.Instance.playAfterNthFrame (() => {
						laserCollisionScript.Init (true);
				}, 7);

				if (partsAnimator != null)
		{
						if (color == Platform.COLOR_TYPE.BLUE) {
								partsAnimator.runtimeAnimatorController = bluePartsController;
						} else {
								partsAnimator.runtimeAnimatorController = redPartsController;
						}

						// Layer 0 and time 0 restart the clip from the beginning even if it is
						// already playing.
						partsAnimator.Play ("Attack", 0, 0);
				}
		}

		protected override void PlayAttackSound ()
		{
				CallbackManager.Instance.playAfterNthFrame (() => {
						if (AudioManager.Instance != null)
								AudioManager.Instance.PlaySound (AudioHooks.ENEMY_EVENT.LASER_ATTACK);
				}, 7);
		}
}
