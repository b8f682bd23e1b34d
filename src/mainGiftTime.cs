/*
 * Shows the countdown to the next gift. Start parses the last open time, stored as DateTime ticks
 * under "LastGiftOpen" and defaulting to 0. Update subtracts the elapsed milliseconds from
 * msToWait and shows the remaining minutes and seconds, or a ready label once the remainder is
 * negative.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class MainGiftTime : MonoBehaviour {

    public float msToWait;
    private UInt64 lastChestOpen;

    public Text chestTimer;

    void Start() {
        // NumberStyles.None accepts digits only, with no sign, spaces or separators.
        lastChestOpen = (UInt64.Parse(PlayerPrefs.GetString("LastGiftOpen", "0"), System.Globalization.NumberStyles.None));
    }
    void Update() {

        Int64 diff = (DateTime.Now.Ticks - (Int64)lastChestOpen);

        Int64 m = diff / TimeSpan.TicksPerMillisecond;
        float secondsLeft = (float)((msToWait - (float)m) / 1000.0f);

        string dd = string.Empty;
        // This removes whole hours so only the part under an hour is shown: 4000 seconds becomes
        // 400, which displays as "6m 40s". A negative remainder truncates to 0 hours and stays
        // negative.
        secondsLeft -= ((int)secondsLeft / 3600) * 3600;
        if (secondsLeft < 0) {
            if (GameController.instance.korean) {
                chestTimer.text = "선물받아랑";
            }
            else {
                chestTimer.text = "Money!";
            }
        }
        else {

            if (GameController.instance.korean) {
                dd += ((int)(secondsLeft / 60)).ToString("#0") + "분 ";
                dd += ((int)(secondsLeft % 60)).ToString("#0") + "초";
            }
            else {
                dd += ((int)(secondsLeft / 60)).ToString("#0") + "m ";
                dd += ((int)(secondsLeft % 60)).ToString("#0") + "s";
            }
            chestTimer.text = dd;
        }
    }

}
