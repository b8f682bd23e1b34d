/*
 * When the player enters, waits delay seconds and then starts the linked rotator; each entry
 * schedules another start, which sets the same target again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerrianTrigger : MonoBehaviour
{
    public TerrianTriggerRotate ttr;
    public float delay;
    IEnumerator TriggerOn()
    {
        yield return new WaitForSeconds(delay);
        ttr.TriggerStart();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            StartCoroutine(TriggerOn());
        }
    }
}
