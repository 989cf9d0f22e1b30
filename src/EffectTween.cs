/*
 * Moves the object linearly in world space from its position at Start to the world point under
 * endScreenPos on the main camera, waiting startDelay and taking tweenTime seconds, then
 * deactivates it when the tween completes.
 */
using UnityEngine;
using din.e_utilities.TweenUtility.Scripts;

public class EffectTween : MonoBehaviour
{
    public Vector3 endScreenPos;

    public float startDelay;
    public float tweenTime;

    private Transform _transform;

    private void Awake()
    {
        _transform = transform;    
    }

    private void Start()
    {
        ZTweenVector3 tween = new ZTweenVector3(_transform.position, Camera.main.ScreenToWorldPoint(endScreenPos), tweenTime, EasingEquations.Ease.Linear, startDelay);
        tween.OnUpdateFunc = (val) =>
         {
             _transform.position = val;
         };
        tween.OnCompleteFunc = OnTweenCompleted;
        tween.Start();
    }

    private void OnTweenCompleted()
    {
        gameObject.SetActive(false);
    }
}
