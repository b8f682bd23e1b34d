/*
 * Speeds up the player on contact, either adding plusPower to the current speed or setting the
 * speed to exactly plusPower, with direction kept from the motion or fixed by angle. Both paths
 * cap the result at maxPower.
 */
using UnityEngine;

public class BoostBrick : MonoBehaviour
{
    public bool plusBooster;
    public bool fixedBooster;
    public float plusPower;
    public float maxPower;

    private float sqrMaxPower;
    public bool setAngle;
    public int angle;
    private Vector3 calAngle;

    void Start()
    {
        // Squared once so the cap check can compare against sqrMagnitude without a square root.
        sqrMaxPower = maxPower * maxPower;

        // Rotating up by angle gives a unit direction: 0 points up, 90 points left.
        calAngle=(Quaternion.Euler(0, 0, angle) * Vector2.up);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            if (plusBooster)
            {
                AddExplosionForce(Player.instance.rgbd2D, plusPower, transform.position);
            }
            if (fixedBooster)
            {
                AddExplosionForce(Player.instance.rgbd2D, plusPower);
            }

        }
    }

    public void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition)
    {
        var dir = body.velocity;

        if (setAngle)
        {
            // Example: speed 6 and plusPower 4 give speed 10 along calAngle.
            body.velocity = (dir.magnitude + expForce) * calAngle;
            Debug.Log("ㅇㅇ");
        }
        else
        {
            body.velocity = ((dir.magnitude + expForce) * dir.normalized);
        }
        
        // With maxPower 8, that speed 10 has sqrMagnitude 100, above 64, so it is rescaled to
        // length 8 in its current direction.
        if (body.velocity.sqrMagnitude > sqrMaxPower)
        {
            if (setAngle)
            {
                body.velocity = (maxPower * calAngle);
            }
            body.velocity = (maxPower * body.velocity.normalized);
        }
    }

    public void AddExplosionForce(Rigidbody2D body, float expForce)
    {
        var dir = body.velocity;



        if (setAngle)
        {
            body.velocity = expForce * calAngle.normalized;
        }
        else
        {
            body.velocity = (expForce * dir.normalized);
        }

        if (body.velocity.sqrMagnitude > sqrMaxPower)
        {
            if (setAngle)
            {
                body.velocity = (maxPower * calAngle.normalized);
            }
            else
            {
                body.velocity =(maxPower * body.velocity.normalized);
            }
        }
    }

}
