// Stand-in for the Cinemachine package: a virtual camera that puts the main camera on its Follow
// target every frame.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;

        void LateUpdate()
        {
            Camera cam = Camera.main;
            if (Follow != null && cam != null)
            {
                Vector3 target = Follow.position;
                cam.transform.position = new Vector3(target.x, target.y, cam.transform.position.z);
            }
        }
    }
}
