/*
 * Advances the tutorial the first time the player enters, then destroys itself so it fires once.
 */
using UnityEngine;

public class TriggerBlock : MonoBehaviour
{
    public TutorialTouchExplode tt;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            tt.nextTuto();
            Destroy(this.gameObject);
        }
    }
}
