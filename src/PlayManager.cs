/*
 * Runs one play session. Start spawns the player prefab named by the saved "CurrentSkin", points
 * the follow camera at it and creates a stage generator if none exists. Each unpaused frame raises
 * the score to the player's x position and refills the skill cooldown. On death PlayerDie pauses
 * play and may offer a revive, which a heartbeat coroutine gives up on after about four seconds.
 * Otherwise EndGame saves the best score and adds the run's coins to the stored money;
 * CheckPointRecord keeps the score and camera scale that GameRevive restores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using UnityEngine.Advertisements;

public class PlayManager : MonoBehaviour
{
    public bool tests;
    /// <summary>
    /// Assigned in Start, so other scripts can use it only after this object's Start has run.
    /// </summary>
    public static PlayManager instance;
    //stageGenerator
    public GameObject stageGenerator;

    public Text scoreText;
    public int score = 0;
    public int saveScore = 0;
    //checkpoint
    public float saveCameraScale = 0;

    //camera that follows the player
    public CinemachineVirtualCamera followCam;

    public bool pause;
    //GameOverPanel
    public GameObject DiePanel;
    public GameObject revivePanel;

    //bestScore
    public Text bestScoreText;

    //endScore
    public Text endScoreText;
    //EarnMoneyText
    public Text earnMoneyText;
    //EarnMoneyText(Live)
    public Text earnMoneyLiveText;
    public Text totalMoneyText;
    //New!Image
    public GameObject newImage;
    public GameObject scoreImage;
    //money
    public int gotMoney = 0;
    //revive
    public Text reviveScoreText;
    private IEnumerator revive_coroutine;
    private bool revive;

    public bool skill_Enable;
    public float skill_Cool;
    public Image skill_Image;
    private const float skill_Cooling = 2f;

    private bool double_money;

    private void Start()
    {
        instance = this;

        string currentSkinString = PlayerPrefs.GetString("CurrentSkin");

        // If no prefab exists at this path, Resources.Load returns null and the Instantiate below
        // throws.
        GameObject skinResource = Resources.Load("Prefabs/Players/" + currentSkinString) as GameObject;
        GameObject player = Instantiate(skinResource, new Vector3(0, 0, 0), Quaternion.identity);
        followCam.Follow = player.transform;

        if (StageGenerator.instance == null)
        {
            Instantiate(stageGenerator);
        }

        if (PlayerPrefs.GetInt("double_money", 0) == 1)
        {
            double_money = true;
        }
    }

    private void Update()
    {
        if (!pause)
        {
            //Equation to determine the score
            //x(player position) equals score
            if (score < (int)Player.instance.transform.position.x)
            {
                score = (int)Player.instance.transform.position.x;
                // With "#,###", 1234 shows as 1,234 and 0 shows as an empty string.
                scoreText.text = score.ToString("#,###");
            }

            if (!skill_Enable)
            {
                // fillAmount rises from 0 to 1 over skill_Cooling seconds. Once skill_Cool passes
                // 2, the counter resets and the skill is ready again.
                skill_Cool += Time.deltaTime;
                skill_Image.fillAmount = skill_Cool / skill_Cooling;
                if (skill_Cool > 2)
                {
                    skill_Cool = 0;
                    skill_Enable = true;
                }
            }
        }
    }

    public void Skill_Break()
    {
        // Fires only when the cooldown has finished and play is running; clearing skill_Enable
        // restarts the fill in Update.
        if (skill_Enable && !pause)
        {
            StartCoroutine(Player.instance.Skill_Break());
            skill_Enable = false;
        }
    }


    public void CheckPointRecord()
    {
        saveScore = score;
        saveCameraScale = CameraManager.instance.camera_scale;
    }

    public void EndGame()
    {
        AudioController.instance.SFXIngameResult();
        //DiePanel ON(End Score, Best Score, Earn Money)
        DiePanel.SetActive(true);

        // The new best is stored before bestScoreText reads it back, so the panel shows this run's
        // score as the best.
        if (score > PlayerPrefs.GetInt("BestScore", 0))
        {
            PlayerPrefs.SetInt("BestScore", score);

            newImage.SetActive(true);
            scoreImage.SetActive(false);

        }

        //EndScore equal score
        endScoreText.text = score.ToString("##,###");
        //BestScore write and Save
        bestScoreText.text = PlayerPrefs.GetInt("BestScore", 0).ToString("##,###");

        //MyMoney earnMoney
        earnMoneyText.text = gotMoney.ToString("###,##0");

        // The coins from this run are added to the saved total.
        int totalMoney = gotMoney + PlayerPrefs.GetInt("Money");

        PlayerPrefs.SetInt("Money", totalMoney);

        totalMoneyText.text = totalMoney.ToString("###,##0");

        PlayerPrefs.Save();
    }

    public void GameDiePlayer()
    {
        StartCoroutine(PlayerDie());
    }

    IEnumerator PlayerDie()
    {
        pause = true;
        AudioController.instance.SFXPlayerDie();
        CameraManager.instance.SetCameraScale(0.8f);
        yield return new WaitForSeconds(1.5f);

        // Example with best score 1000: after at least 5 plays, a score above 850 earns a revive.
        // With 120 plays the margin grows to 150+120, so a score above 730 qualifies. Otherwise
        // the chance is a roll of 0..100 against difficult times the clamped value, e.g. 30 plays
        // gives 3, clamped to 10. revive stays true afterwards, so it is offered at most once per
        // session.
        int playerCount = PlayerPrefs.GetInt("PlayCount");
        if (score < PlayerPrefs.GetInt("BestScore", 0) && !revive && playerCount >= 5)
        {
            if (score > PlayerPrefs.GetInt("BestScore", 0) - 150)
            {
                revive = true;
            }
            else if (playerCount > 50 && score > PlayerPrefs.GetInt("BestScore", 0) - (150 + Mathf.Clamp(playerCount, 50, 200)))
            {
                revive = true;
            }
            else
            {
                int num = UnityEngine.Random.Range(0, 101);
                if (num <= StageGenerator.instance.difficult * Mathf.Clamp(playerCount / 10, 10, 20))
                {
                    revive = true;
                }
            }

            if (revive)
            {
                revivePanel.SetActive(true);
                reviveScoreText.text = score.ToString("##,##0");
                reviveScoreText.text += " / " + PlayerPrefs.GetInt("BestScore", 0).ToString("##,##0");
                AudioController.instance.BGM_AudioScource.Stop();
                revive_coroutine = HeartBeat();
                StartCoroutine(revive_coroutine);
            }
        }

        // With no revive offered the run ends here; otherwise GameRevive or GiveUpRevive ends it
        // later.
        if (!revivePanel.activeSelf)
        {
            EndGame();
        }
    }

    /// <summary>
    /// Four beats about a second apart, then GiveUpRevive runs about 4.1 seconds after the panel
    /// opens.
    /// </summary>
    IEnumerator HeartBeat()
    {
        yield return new WaitForSeconds(0.1f);
        AudioController.instance.SFXHeartBeat();
        yield return new WaitForSeconds(1f);
        AudioController.instance.SFXHeartBeat();
        yield return new WaitForSeconds(1f);
        AudioController.instance.SFXHeartBeat();
        yield return new WaitForSeconds(1f);
        AudioController.instance.SFXHeartBeat();
        yield return new WaitForSeconds(1f);
        GiveUpRevive();
    }

    public void EatMoney()
    {
        // With double_money each pickup adds 6 instead of 3.
        if (double_money)
        {
            gotMoney += 3;
        }

        gotMoney += 3;
        earnMoneyLiveText.text = gotMoney.ToString("##,##0");

    }

    public void GamePause()
    {
        pause = true;
        // A timeScale of 0 also halts the WaitForSeconds delays in this class's coroutines.
        Time.timeScale = 0;
    }

    public void GameContinue()
    {
        pause = false;
        Time.timeScale = 1;
    }

    public void GameRevive()
    {
        // Stops the heartbeat so it cannot call GiveUpRevive after the player has already revived.
        StopCoroutine(revive_coroutine);
        score = saveScore;
        pause = false;
        revivePanel.SetActive(false);

        var stageGene = StageGenerator.instance;

        // Converts playerIndex into a position in stageList. For example, currentIndex 12,
        // MaxStage 5 and playerIndex 9 give 9 - 7 = 2.
        Player.instance.transform.position = stageGene.stageList[stageGene.playerIndex - (stageGene.currentIndex - stageGene.MaxStage)].GetComponent<MapInfo>().spawnPoint.position;
        Player.instance.Revive();
        AudioController.instance.BGM_AudioScource.Play();
        CameraManager.instance.SetCameraScale(saveCameraScale);
    }

    public void GiveUpRevive()
    {
        StopCoroutine(revive_coroutine);
        revivePanel.SetActive(false);
        EndGame();
    }

    public void HealConsumePower()
    {
        if (!Player.instance.overheating)
        {
            // While not overheating, lowers the player's power by consumePower.
            Player.instance.power -= Player.instance.consumePower;
        }
    }
}
