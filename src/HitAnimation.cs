using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the Start animation when the player hits this object, and can destroy delObject after
/// delTime.
/// </summary>
public class HitAnimation : MonoBehaviour
{
    public Animator animator;

    public bool delete;
    public float delTime;
    public GameObject delObject;

    /// <summary>
    /// 충돌 시 Animator 트리거 실행 및 delete 활성화에 따라 게임 오브젝트 파괴
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            animator.SetTrigger("Start");
            if(delete)
            StartCoroutine(deleteObject());
        }
    }

    /// <summary>
    /// delTime에 따라 delObject 파괴
    /// </summary>
    public IEnumerator deleteObject()
    {
        yield return new WaitForSeconds(delTime);
        Destroy(delObject);
    }
}
