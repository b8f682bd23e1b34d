using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moving obstacle that resets its velocity every physics step, optionally spins, and destroys
/// itself after deleteTime seconds when that is non-zero.
/// </summary>
public class MoveTerrian : MonoBehaviour 
{
    public float speed;
    public float deleteTime;
    Rigidbody2D rgbd2D;

    public bool noEngine;
    public bool haveAngle;
    public float angle;
    Vector3 calAngle;

    public bool rotation;
    public float rotate_speed;
    void Start()
    {
        rgbd2D = GetComponent<Rigidbody2D>();

        if (deleteTime!=0)
        {
            StartCoroutine(CleanBall());
        }
        calAngle = (Quaternion.Euler(0, 0, angle) * Vector2.up);
    }

    

    private void FixedUpdate()
    {
        if (!noEngine)
        {
            if (haveAngle)
            {
                // Fixed direction from angle: 0 moves up, 90 moves left.
                rgbd2D.velocity = calAngle * speed;
            }
            else
            {
                // Keeps the current direction at constant speed; a body at rest stays at rest,
                // since its normalized velocity is zero.
                rgbd2D.velocity = (rgbd2D.velocity.normalized * speed);
            }
        }

        if(rotation)
        {
            gameObject.transform.Rotate(0,0,rotate_speed);
        }
    }

    IEnumerator CleanBall()
    {
        yield return new WaitForSeconds(deleteTime);
        Destroy(gameObject);
    }

}
