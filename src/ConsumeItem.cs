/*
 * Collectible that, on player contact, removes itself and plays the coin sound through the shared
 * AudioController.
 */
using UnityEngine;

public class ConsumeItem : MonoBehaviour
{
    /// <summary>
    /// 아이템을 파괴시키고 코인 재생
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Destroy(gameObject);
            AudioController.instance.SFXCoinUp();
        }
    }
}
