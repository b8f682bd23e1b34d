/*
 * Block that takes 10 from the player's power on contact, then stays inactive for regenTime
 * seconds before it can do so again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountUpBlock : MonoBehaviour
{
    public float regenTime;
    public bool charge;
    public int upCount;
    private void Start()
    {
        charge = true;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player")&&charge)
        {
            Player.instance.DecreasePower(10);
            // Cleared before the wait so repeated contacts during recharge are ignored.
            charge = false;
            StartCoroutine(ChargingBlock());
        }
    }

    public IEnumerator ChargingBlock()
    {
        yield return new WaitForSeconds(regenTime);
        charge = true;
    }
}
