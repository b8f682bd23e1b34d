using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour
{
    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";

    private const string video_id = "video";
    private const string rewarded_video_id = "rewardedVideo";
    private const string giftRewarded_video_id = "giftRewardVideo";

    public const int giftMoney = 300;

    private int ads_num;
    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
#if UNITY_IOS
        Advertisement.Initialize(ios_game_id);
#else
        Advertisement.Initialize(android_game_id);
#endif
    }

    public void ShowDefaultAd()
    {
        // Players who bought ad removal have "Noads" set to non-zero and never see this ad.
        if (PlayerPrefs.GetInt("Noads") == 0)
            if(Random.Range(4, 10) < ads_num++)
            {
                ads_num = 0;
                if(Advertisement.IsReady(video_id))
                    Advertisement.Show(video_id);
            }
    }

    public void AdsCountUp()
    {
        ads_num++;
    }

    public void ShowSpawnAd()
    {
        // When no rewarded ad is ready, nothing is shown and the player is not revived.
        if(Advertisement.IsReady(rewarded_video_id))
        {
            var options = new ShowOptions { resultCallback = SpawnResult };
            Advertisement.Show(rewarded_video_id, options);
        }
    }

    private void SpawnResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                Debug.LogError("실패");
                break;
            case ShowResult.Finished:
                Debug.Log("성공");
                // Revival happens only when the ad is watched to the end. Failed or skipped ads
                // give nothing.
                PlayManager.instance.GameRevive();
                break;
            case ShowResult.Skipped:
                Debug.Log("스킵");
                break;

            default:
                break;
        }
    }


    public void MoneyGiftAd()
    {
        if (Advertisement.IsReady(giftRewarded_video_id))
        {
            var options = new ShowOptions { resultCallback = MoneyGiftResult };
            Advertisement.Show(giftRewarded_video_id, options);
        }
    }

    private void MoneyGiftResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                Debug.LogError("실패");
                break;
            case ShowResult.Finished:
                Debug.Log("성공");
                // Coins are added to the stored total, and skins are refreshed so the new balance
                // shows.
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + giftMoney);
                SkinManager.instance.RefreshSkin();
                break;
            case ShowResult.Skipped:
                Debug.Log("스킵");
                break;

            default:
                break;
        }
    }
}
