/*
 * Fades a panel and every Image and Text under it in or out by stepping one alpha value across all
 * of them. FadeIn activates the object first, because Unity cannot start a coroutine on an
 * inactive object, and then fades from 0 to 1. FadeOut clears panelActive at once while the fade
 * runs, and deactivates the object when the fade finishes. Every colour is written as white with
 * the current alpha, so any tint set on these components is replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelInfo : MonoBehaviour {

    public bool panelActive;
    public Image[] panelImages;
    public Text[] panelTexts;


    void Awake()
    {


        // Captured once in Awake. The arrays include components on this object itself, and by
        // default leave out any child that is inactive at this moment.
        panelImages = GetComponentsInChildren<Image>();
        panelTexts = GetComponentsInChildren<Text>();

    }


    public void FadeIn()
    {
        panelActive = true;
        gameObject.SetActive(true);
        StartCoroutine(FadeImage(true));
    }
    public void FadeOut()
    {
        StartCoroutine(FadeImage(false));
        panelActive = false;

    }

    IEnumerator FadeImage(bool fadeAway)
    {
        // fade from transparent to opaque
        if (fadeAway)
        {
            // true fades in: everything first starts fully transparent so the ramp begins from 0
            // whatever the earlier state was.
            foreach (Image image in panelImages)
            {
                image.color = new Color(1, 1, 1, 0);
            }
            foreach (Text txt in panelTexts)
            {
                txt.color = new Color(1, 1, 1, 0);
            }
            // Alpha rises by three times the frame time, so the fade takes about a third of a
            // second. At 60 fps that is about 0.05 per frame, roughly 20 frames.
            for (float i = 0; i <= 1; i += Time.deltaTime * 3)
            {
                // set color with i as alpha
                foreach (Image image in panelImages)
                {
                    image.color = new Color(1, 1, 1, i);
                }
                foreach (Text txt in panelTexts)
                {
                    txt.color = new Color(1, 1, 1, i);
                }
                yield return null;
            }
            // The loop exits below 1 by up to one step, so full opacity is set explicitly
            // afterwards.
            foreach (Image image in panelImages)
            {
                image.color = new Color(1, 1, 1, 1);
            }
            foreach (Text txt in panelTexts)
            {
                txt.color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            // false fades out from 1 at the same rate. The last alpha written can be slightly
            // above 0, but the object is then hidden anyway.
            for (float i = 1; i >= 0; i -= Time.deltaTime * 3)
            {
                // set color with i as alpha
                foreach (Image image in panelImages)
                {
                    image.color = new Color(1, 1, 1, i);
                }
                foreach (Text txt in panelTexts)
                {
                    txt.color = new Color(1, 1, 1, i);
                }
                yield return null;
            }
            this.gameObject.SetActive(false);

        }
    }

}
