/*
 * Zone that, when the player enters, sets the camera zoom target, advances the stage index unless
 * pass_Through is set, and then destroys itself so it fires once.
 */
using UnityEngine;

public class EnterZone : MonoBehaviour
{
    public bool pass_Through = false;
    public bool defaultScale = false;
    public float cameraScale;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            if(defaultScale)
            {
                CameraManager.instance.SetCameraDefaultScale();
            }else
            {
                CameraManager.instance.SetCameraScale(cameraScale);
            }
            if(!pass_Through)
            {
            StageGenerator.instance.IndexUp();
            }
            Destroy(gameObject);
        }
    }
}
