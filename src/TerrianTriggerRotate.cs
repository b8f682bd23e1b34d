/*
 * Once started, turns this object's local rotation toward z angle rotation at 60 degrees per
 * second; 90 degrees takes 1.5 seconds.
 */
using UnityEngine;

public class TerrianTriggerRotate : MonoBehaviour
{

    public float rotation;
    Quaternion rotate;

    bool go;


    private void FixedUpdate()
    {
        if(go)
        transform.localRotation = Quaternion.RotateTowards(transform.localRotation,rotate,Time.deltaTime*60);
    }


    public void TriggerStart()
    {
        go = true;
        rotate = Quaternion.Euler(0, 0, rotation);
    }
}
