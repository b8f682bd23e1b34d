/*
 * Gives the linked BigBall one rightward push of power the first time the player enters; playerIn
 * then blocks every later entry.
 */
using UnityEngine;

public class BigBallTrigger : MonoBehaviour
{
    public BigBall bigBall;
    public int power;
    public bool playerIn = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!playerIn&&collision.transform.CompareTag("Player"))
        {
            playerIn = true;
            bigBall.PlayerInBigBall(power);
        }
    }
}
