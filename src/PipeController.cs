using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts a wave every repeatEndDelay seconds; each wave fires child animators in order, paired by
/// index with child TriggerTimeController colliders, with gaps that shrink each step.
/// </summary>
public class PipeController : MonoBehaviour
{
    public float delay;
    public float repeatEndDelay;
    public float minusDelay;
    public bool reverse;

    List<Animator> animators;
    List<TriggerTimeController> cols;
    void Start()
    {
        animators = new List<Animator>(GetComponentsInChildren<Animator>());
        // Indexed alongside animators, so there must be at least as many of these as animators.
        cols = new List<TriggerTimeController>(GetComponentsInChildren<TriggerTimeController>());
        if (reverse)
        {
            animators.Reverse();
            cols.Reverse();
        }

        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        while (true)
        {
            StartCoroutine(DoAnimation());
            yield return new WaitForSeconds(repeatEndDelay);
        }
    }

    IEnumerator DoAnimation()
    {
        var tempDelay = 0f;
        tempDelay = delay;
        int i = 0;
        foreach (var animator in animators)
        {
            cols[i++].StartTrigger();
            animator.SetTrigger("Start");
            // Example: delay 1 and minusDelay 0.1 give waits of 0.9, 0.8, 0.7.
            tempDelay -= minusDelay;
            yield return new WaitForSeconds(tempDelay);
        }
    }

}
