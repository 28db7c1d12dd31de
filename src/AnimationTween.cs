using System;
using UnityEngine;

/// <summary>
/// Scrubs an animator state to a normalized time.
/// </summary>
[Serializable]
public class AnimationTween
{
    private Animator animator;
    private string state;

    public void Setup(Animator animator, string state)
    {
        this.animator = animator;
        this.state = state;
        animator.speed = 0;
    }

    public void PlayAnimationTween(float normalizedTime)
    {
        animator.Play(state, 0, Mathf.Clamp01(normalizedTime));
    }
}
