/*
 * Keeps one persistent audio object across scene loads and plays music and effects by fixed slot
 * number. The first copy to wake becomes the shared instance and survives scene changes, and later
 * copies destroy themselves. Every play method goes through that instance, so calls from any scene
 * reach the same two sources. One source swaps and restarts the music clip, and the other layers
 * short effects with PlayOneShot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    public AudioSource SFX_AudioScource;
    public AudioSource BGM_AudioScource;

    public AudioClip[] SFX_AudioClip;
    public AudioClip[] BGM_AudioClip;

    void Awake ()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != null)
        {
            DestroyImmediate(gameObject);
        }

        // This also runs on a duplicate after its object is gone. Because it acts on the kept
        // instance, the main track then restarts from the beginning.
        ChangeMainBGM();
    }

    public void ChangeMainBGM ()
    {
        // ChangeMainBGM uses slot 0 and ChangeInGameBGM uses slot 1. Assigning a clip and calling
        // Play restarts the source from its start.
        instance.BGM_AudioScource.clip = instance.BGM_AudioClip[0];
        instance.BGM_AudioScource.Play();
    }

    public void ChangeInGameBGM ()
    {
        instance.BGM_AudioScource.clip = instance.BGM_AudioClip[1];
        instance.BGM_AudioScource.Play();
    }

    public void SFXSceneMove ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[0]); // 일반 누름 소리
    }

    public void SFXButtonClick ()
    {   
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[1]); // 버튼 누름 소리
    }

    public void SFXOutButtonClick ()
    {   
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[2]); // 오른쪽으로 넘어가는 효과음
    }

    public void SFXShopButtonClick ()
    {   
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[3]);
    }


    public void LogoAnimationSoundWrapper ()
    {
        StartCoroutine(LogoAnimationSound());
    }

    IEnumerator LogoAnimationSound ()
    {
        // The second clip plays 0.3 s after the first in scaled time, so a changed Time.timeScale
        // stretches the gap. The coroutine runs on this component.
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[4]);
        yield return new WaitForSeconds(0.3f);
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[5]);
    }

    public void SFXFallDown ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[6]);
    }
    public void SFXCoinUp ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[7]);
    }
    public void SFXExplodeTouch ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[8]);
    }
    public void SFXGiftResult ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[9]);
    }
    public void SFXGiftRise ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[10]);
    }
    public void SFXHeartBeat ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[11]);
    }
    public void SFXIngameResult ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[12]);
    }
    public void SFXPlayerDie ()
    {
        instance.SFX_AudioScource.PlayOneShot(instance.SFX_AudioClip[13]);
    }

}
