/*
 * Scrolls two UI pattern strips sideways by speed each frame, and sends a strip back to x -1373
 * once it passes 1373, so the two leapfrog into an endless loop.
 */
using UnityEngine;

public class SlidePattern : MonoBehaviour {
    public RectTransform pattern1;
    public RectTransform pattern2;
    public float speed;

    private void Update(){
        pattern1.Translate(speed, 0, 0);
        pattern2.Translate(speed, 0, 0);

        if (pattern1.anchoredPosition.x > 1373f) {
            pattern1.anchoredPosition = new Vector3(-1373, 0);
        }
        else if(pattern2.anchoredPosition.x > 1373f) {
            pattern2.anchoredPosition = new Vector3(-1373, 0);
        }
    }
}
