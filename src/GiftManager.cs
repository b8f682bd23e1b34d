/*
 * Runs a timed gift chest. Opening it stores the current tick count in PlayerPrefs, plays a
 * two-stage animation with sound and a money effect, and then locks the button until msToWait
 * milliseconds have passed. While the button is locked, Update shows the remaining minutes and
 * seconds and unlocks the button once IsChestReady reports the wait is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/*
*********************
*
*   Chest Animation and timer here
*
***********************
*/
public class GiftManager : MonoBehaviour
{
    public Animator animator;
    public MoneyEffect mf;

    public ParticleSystem _particleSystem;

    public Text chestTimer;

    public Toggle giftButton;

	private ulong lastChestOpen;
    private bool isDoing;

    public GameObject backButton;

    public float msToWait = 100000f;
    // 3600000 == 1 시간
    // 7200000 == 2 시간
    // 14400000 == 4시간

    void Start()
    {
        // A missing key reads as 0, so on a first run the elapsed time is huge and the chest
        // starts ready.
        lastChestOpen = ulong.Parse(PlayerPrefs.GetString("LastGiftOpen","0"));

        if (!IsChestReady())
		{
			giftButton.interactable = false;
		}
	}

	void Update()
	{
		if (!giftButton.IsInteractable())
		{
			if (IsChestReady())
			{
				giftButton.interactable = true;
			}
			else
			{
				long diff = (DateTime.Now.Ticks - (long)lastChestOpen);
				long m = diff / TimeSpan.TicksPerMillisecond;
				float secondsLeft = (float)(msToWait - m) / 1000.0f;

				string r = "";
				// Whole hours are dropped before formatting. With the default 100000 ms and 40 s
				// elapsed, 60 s remain and show as 1m 0s, and 9400 s would show as 36m 40s.
				secondsLeft -= ((int)secondsLeft / 3600) * 3600;

                if (GameController.instance.korean == true)
                {
                    r += ((int)secondsLeft / 60).ToString("#0") + "분 ";
                    r += ((int)secondsLeft % 60).ToString("#0") + "초";
                }
                else
                {
                    r += ((int)secondsLeft / 60).ToString("#0") + "m ";
                    r += ((int)secondsLeft % 60).ToString("#0") + "s";
                }

				chestTimer.text = r;
			}
		}
	}
    public void GetGift()
    {
        if(!isDoing)
        {
            isDoing = true;
            // The time is saved before the animation, so the wait holds even if the app closes
            // partway through. isDoing blocks repeat presses until GiftStart resets it.
            lastChestOpen = (ulong)DateTime.Now.Ticks;
            PlayerPrefs.SetString("LastGiftOpen",lastChestOpen.ToString());
            PlayerPrefs.Save();

            StartCoroutine(GiftStart());
            backButton.SetActive(false);
        }

        
    }

    public bool IsChestReady()
	{
		long diff = (DateTime.Now.Ticks - (long)lastChestOpen);
		long m = diff / TimeSpan.TicksPerMillisecond;

		float secondsLeft = (float)(msToWait - m) / 1000.0f;

		if (secondsLeft < 0)
		{
			chestTimer.text = string.Empty;
			return true;
		}
		return false;
	}

    public IEnumerator GiftStart ()
    {
        // 박스 흔들림
        animator.SetTrigger("Start");
        _particleSystem.Play();
        AudioController.instance.SFXGiftRise();
        yield return new WaitForSeconds(2f);
        // 박스 파괴
        giftButton.interactable = false;
        mf.StartMoneyEffect();
        isDoing = false;
            // Stopping the source cuts off the rise sound and any other one-shots before the
            // result sound plays.
            AudioController.instance.SFX_AudioScource.Stop();
        AudioController.instance.SFXGiftResult();
        yield return new WaitForSeconds(4f);
        backButton.SetActive(true);
    }
}
