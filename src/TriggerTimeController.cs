using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enables its collider waitTime seconds after StartTrigger, then disables it again after during
/// seconds; PipeController calls it once per pipe each wave.
/// </summary>
public class TriggerTimeController : MonoBehaviour
{
    public float waitTime;
    public BoxCollider2D col;
    public float during;


    public void StartTrigger()
    {
        StartCoroutine(OnTrigger());
    }

    public IEnumerator OnTrigger()
    {
        yield return new WaitForSeconds(waitTime);
        col.enabled = true;
        yield return new WaitForSeconds(during);
        col.enabled = false;
    }
}
