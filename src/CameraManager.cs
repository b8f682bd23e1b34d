/*
 * Eases this object's scale toward a target scale each frame with SmoothDamp, so zone triggers can
 * zoom by changing the target; velocity carries the damping state between frames.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    const float DefaultCamera = 1.333333f;

    public static CameraManager instance;

    Vector3 cameraScale;
    public float camera_scale;
    public float smoothTime = 0.3f;
    Vector3 velocity = Vector3.zero;

    void Start()
    {
        cameraScale = new Vector3(DefaultCamera, DefaultCamera,1);
        camera_scale = DefaultCamera;
        // Other scripts reach this through instance, which exists only after Start has run.
        instance = this;
    }

    private void Update()
    {
        instance.transform.localScale =Vector3.SmoothDamp(instance.transform.localScale,instance.cameraScale,ref velocity,smoothTime);
    }

    public void SetCameraScale(float scale)
    {
        instance.cameraScale = new Vector3(scale, scale, 1);
        camera_scale = scale;
    }
    public void SetCameraDefaultScale()
    {
        instance.cameraScale = new Vector3(DefaultCamera, DefaultCamera, 1);
        camera_scale = DefaultCamera;
    }
    }
