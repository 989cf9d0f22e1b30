/*
 * A falling bomb that whistles when it spawns and kills any live player whose color differs from
 * its own on contact. On first touching a Platform-layer collider, it fires OnDeathEvent, hides
 * its sprite, freezes its body, plays an explosion and the landing sound, then deactivates after
 * one second.
 */
using UnityEngine;

public class Projectile: MonoBehaviour
{
	public Platform.COLOR_TYPE	color;
	public event System.Action<Projectile> OnDeathEvent;

	public Vector3 hitEffectDisplacement;

	bool _hasHitGround;

	void Start()
	{
		AudioManager.Instance.PlaySound(AudioHooks.ENEMY_EVENT.BOMB_WHISTLE);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (!_hasHitGround && coll.transform.gameObject.layer == LayerMask.NameToLayer("Platform"))
		{
			Die();
		} 

		var playerInstance = coll.GetComponent<PlayerInstance>();

		if (playerInstance == null || playerInstance.IsDead())
			return;
		
		if (playerInstance.color != color)
		{
			playerInstance.Die(color);
		}
	}

	void Die()
	{
		if (OnDeathEvent != null)
		{
			OnDeathEvent(this);
		}

		_hasHitGround = true;
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

		// Colliders stay enabled during that second, so a differently colored player touching the
		// blast still dies.
		CallbackManager.Instance.doLater(DisableCollisions, 1, false);
		VFXManager.Instance.PlayEffect("Effects/AtomicExplosionEffect", transform.position + hitEffectDisplacement, null, color);

		AudioManager.Instance.PlaySound(AudioHooks.ENEMY_EVENT.BOMB_LAND);
	}

	void DisableCollisions()
	{
		gameObject.SetActive(false);
	}
}
