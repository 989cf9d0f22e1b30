/*
 * On entering its animator state, tweens the animated object's world position by displacement over
 * timeToAnimate seconds, handing the tween to ZTweenManager.
 */
using UnityEngine;

public class SimpleMove : StateMachineBehaviour {

	public Vector3 displacement;
	private Transform _transform;
	
	public float timeToAnimate = 0.5f;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		_transform = animator.transform;

		ZTweenVector3 tween = new ZTweenVector3(_transform.position, _transform.position + displacement, timeToAnimate); 	
		tween.OnUpdateFunc = delegate(Vector3 val) {
			_transform.position = val;
		};

		ZTweenManager.Instance.AddTween(tween);
	}
}
