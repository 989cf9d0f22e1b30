/*
 * Plays a named animation on an optional animator, then after endTimer seconds either releases the
 * object to the pooling manager under poolValue or just deactivates it; with playOnStart set,
 * enabling the object starts this.
 */
using UnityEngine;

public class Effect2D : MonoBehaviour
{
    public Animator animator;
    public SpriteRenderer spriteRenderer;

    public string animName;
    public bool playOnStart;

    public bool usePooling;
    public string poolValue;


    public float endTimer = 2;

    private void OnEnable()
    {
        if (playOnStart)
        {
            Init(animName);
        }        
    }

    public void Init(string animName)
    {
        if (animator != null)
        {
            animator.Play(animName);
        }

        Invoke("End", endTimer);
    }

    private void End()
    {
        if (usePooling)
        {
            PoolingManager.Instance.ReleaseToPool(poolValue, gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

}
