/*
 * A physics ball that a trigger pushes rightward and that, after hitting an object tagged Trigger,
 * spins clockwise each physics step until its z angle reads above 340, then freezes its rotation.
 */
using UnityEngine;

public class BigBall : MonoBehaviour
{
    Rigidbody2D rgbd2D;

    public bool rotate=false;

    void Start()
    {
        rgbd2D = GetComponent<Rigidbody2D>();
    }
    void FixedUpdate()
    {
        if (rotate)
        {
            // Turns 250 degrees per second clockwise.
            rgbd2D.MoveRotation(rgbd2D.rotation - 250 * Time.fixedDeltaTime);
            if(transform.eulerAngles.z>340)
            {
                rgbd2D.freezeRotation = true;
                rotate = false;
            }
        }
    }

    public void PlayerInBigBall(int power)
    {
        rgbd2D.AddForce(power * Vector2.right);
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.CompareTag("Trigger"))
        {
            rotate = true;
        }
    }
}
