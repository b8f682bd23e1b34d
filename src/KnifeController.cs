/*
 * Fires the Start trigger on child animators one after another, delay seconds apart; with repeat
 * it loops forever in bursts of repeatCount waves, each started repeatDelay after the last, then
 * pauses repeatEndDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnifeController : MonoBehaviour
{
    public float delay;

    public bool repeat;
    public int repeatCount;
    public float repeatDelay;
    public float repeatEndDelay;
    public bool reverse;

    List<Animator> animators;
    void Start()
    {
        // Child order sets firing order; reverse flips it.
        animators = new List<Animator>(GetComponentsInChildren<Animator>());
        Debug.Log(animators);
        if (reverse)
        {
            animators.Reverse();
        }
        
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        if (repeat)
        {
            while(true)
            {
                for (int i = 0;i<repeatCount;i++)
                {
                    yield return new WaitForSeconds(repeatDelay);
                    // Waves run as separate coroutines, so a new wave can begin before the
                    // previous one ends: 3 knives at delay 0.2 take 0.6 seconds.
                    StartCoroutine(DoAnimation());
                }
                yield return new WaitForSeconds(repeatEndDelay);

            }
        }
        else
        {
            StartCoroutine(DoAnimation());
        }
    }

    IEnumerator DoAnimation()
    {
        foreach(var animator in animators)
        {
            animator.SetTrigger("Start");
            yield return new WaitForSeconds(delay);
        }
        yield return null;
    }

}
