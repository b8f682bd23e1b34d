/*
 * When anything enters its trigger, pushes any player collider within 3 units away from this point
 * with force 10, weakened by distance.
 */
using UnityEngine;

public class Explode : MonoBehaviour
{

    public float power;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 3.0f);
        foreach (Collider2D col in cols)
        {
            if (col.CompareTag("Player"))
            {
                AddExplosionForce(col.GetComponent<Rigidbody2D>(), 10, transform.position, 4);
            }
        }
    }

    public static void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition, float expRadius)
    {

        var dist = body.transform.position - expPosition;
        // Linear falloff over radius 4: distance 2 gives 0.5, so force 5; beyond 4 it clamps to
        // zero.
        var calc = 1 - (dist.magnitude / expRadius);
        if (calc <= 0) calc = 0;

        body.AddForce(dist.normalized * expForce * calc);
    }
}
