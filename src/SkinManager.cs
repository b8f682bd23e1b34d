/*
 * Runs the skin collection screen and a gacha machine whose results are saved in PlayerPrefs
 * strings keyed by rating and number. skinDatas is filled from skinPanelParent's children in
 * hierarchy order, and the index arithmetic in GetSkin assumes they are grouped by rarity in the
 * counts of skinNumbers. BuySkin takes 300 money and sets slotRank in one of two ways: through the
 * hidden branch once HiddenTouch has armed hiddenOn, or otherwise through GetRandomSkin and
 * GetSkin. BuySkin then starts BuySkinAnimation, which reads slotRank for its rarity effect, so
 * the rank must be chosen before the coroutine starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    public static SkinManager instance;
    public bool allSkin;
    public string currentSkin;
    public RectTransform rectTransform;
    public GameObject skinPanelParent;
    public SkinData[] skinDatas;
    public UnityEngine.UI.Extensions.HorizontalScrollSnap scrollData;
    public GameObject selectButton;
    public GameObject rulletButton;
    public PanelInfo slotMachinePanel;
    public Animator ovenAnimator;
    public GameObject rulletTurnButton;
    public GameObject backButton;
    public GameObject moneyPanel;
    public float rulletSpeed;
    public string slotRank;
    public int slotRankNum;
    public float rulletPosition;
    public GameObject slotResultPanel;
    public GameObject resultButton;
    public Text resultName;
    public Image resultImage;
    public Image resultNewImage;

    public bool stoppedRullet = true;
    public Text skinName;
    public Text skinRank;
    public Text moneyText;

    public AudioSource gatcha_handle;
    public AudioSource gatcha_grow;
    public AudioSource gatcha_result;
    public AudioSource gatcha_result2;

    private int[] skinNumbers = new int[] { 13, 8, 6, 2, 2 }; //희귀도별 스킨 개수
    /// <summary>
    /// Order matches skinNumbers and SkinRank, so an index into one names the same rarity in the
    /// others.
    /// </summary>
    private string[] ratingString = new string[] { "Common", "Epic", "Unique", "Legend", "Hidden"};

    private enum SkinRank { Common, Epic, Unique, Legend, Hidden};
    public int AllskinNum = 29; //전체 스킨 개수
    public int hiddenNum = 2;

    public GameObject touchCommon;
    public GameObject touchEpic;
    public GameObject touchUnique;
    public GameObject touchLegend;
    public GameObject touchHidden;
	public int hidden_touch_count;
	public bool hiddenOn;
    void Start()
    {
        instance = this;
        skinDatas = skinPanelParent.GetComponentsInChildren<SkinData>();
        currentSkin = PlayerPrefs.GetString("CurrentSkin");
        RefreshSkin();
        if (AllSkinCheck())
		{
            rulletButton.SetActive(false);
        }
    }
    /// <summary>
    /// Runs every frame, so the shown name and rank follow the scroll snap and the current skin's
    /// New marker is cleared as soon as it is shown.
    /// </summary>
    void Update()
    {
        RefreshNameRank(scrollData.CurrentScreen());
    }
    public void RefreshNameRank(int num)
    {
        skinName.text = skinDatas[num].skinTextName;
        skinRank.text = skinDatas[num].rating;
        skinRank.color = skinDatas[num].rankColor;
        skinDatas[num].HideNewImage();
    }

    /// <summary>
    /// Counts owned skins not rated Hidden among the first AllskinNum entries; allSkin is only ever
    /// set to true here, never back to false.
    /// </summary>
    public bool AllSkinCheck()
    {
        int count = 0;
        for(int i = 0; i < AllskinNum; i++)
        {
            if (skinDatas[i].haveSkin && !skinDatas[i].rating.Equals("Hidden"))
            {
                count++;
            }
        }
        if(count == AllskinNum)
        {
            allSkin = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only an owned skin can be selected; the choice is saved under "CurrentSkin" and the select
    /// button hidden because the shown skin is now current.
    /// </summary>
    public void SelectCharacter()
    {
        if (skinDatas[scrollData.CurrentScreen()].haveSkin)
        {
            var newSkin = skinDatas[scrollData.CurrentScreen()].skinName;
            currentSkin = newSkin;
            PlayerPrefs.SetString("CurrentSkin", newSkin);
            PlayerPrefs.Save();
            selectButton.SetActive(false);
        }
    }

    /// <summary>
    /// The float index is truncated by the cast, so 2.7 reads entry 2; the button shows only for an
    /// owned skin that is not already current.
    /// </summary>
    public void ShowSelectButton(float num)
    {
        if (skinDatas[(int)num] != null)
        {
            if (skinDatas[(int)num].haveSkin)
            {
                if (currentSkin.Equals(skinDatas[(int)num].skinName))
                {
                    selectButton.SetActive(false);
                }
                else
                {
                    selectButton.SetActive(true);
                }
            }
            else
            {
                selectButton.SetActive(false);
            }
        }
    }

    public void RefreshSkin()
    {
        foreach(SkinData skin in skinDatas)
        {
            skin.RefreshPanel();
        }

        moneyText.text = PlayerPrefs.GetInt("Money").ToString("###,##0");
    }

    public void BuySkin()
    {
        // With less than 300 money nothing happens; otherwise the cost is saved before the result
        // is drawn.
        if(PlayerPrefs.GetInt("Money") >= 300)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 300);
            PlayerPrefs.Save();
            // The hidden branch skips the random draw, records "HiddenSkin2" as "true" and disarms
            // hiddenOn, so each arming gives the hidden reward once.
            if (hiddenOn)
            {
                slotRank = ratingString[4];
                PlayerPrefs.SetString("HiddenSkin2", "true");
                PlayerPrefs.Save();
                hiddenOn = false;
				SkinData skinData = skinDatas[30];
                if (GameController.instance.korean)
                {
                    resultName.text = skinData.koreanName;
                }
                else
                {
                    resultName.text = skinData.name;
                }
                resultImage.sprite = skinData.image.sprite;
                scrollData.CurrentScreen();
            }
            else
            {
				GetRandomSkin();
            }

			// Resetting the tap count means HiddenTouch needs more than 10 new taps after every
			// purchase.
			hidden_touch_count = 0;
			StartCoroutine(BuySkinAnimation());
		}
    }

    /// <summary>
    /// Hides navigation for the reveal. It plays 1 second of handle and glow sounds, then 1.5
    /// seconds of the rarity effect picked by slotRank, then the result sounds and the result
    /// panel, and after 0.2 seconds more the result button, about 2.8 seconds in all.
    /// </summary>
    IEnumerator BuySkinAnimation()
    {
		ovenAnimator.SetTrigger("Start");
		rulletTurnButton.SetActive(false);
		backButton.SetActive(false);
		moneyPanel.SetActive(false);
		resultButton.SetActive(false);

		gatcha_handle.Play();
		yield return new WaitForSeconds(0.33f);
		gatcha_handle.Stop();
		yield return new WaitForSeconds(0.17f);
		gatcha_grow.Play();
		yield return new WaitForSeconds(0.5f);
		if (slotRank.Equals("Common"))
		{
			touchCommon.SetActive(true);
		}
		else if (slotRank.Equals("Epic"))
		{
			touchEpic.SetActive(true);
		}
		else if (slotRank.Equals("Unique"))
		{
			touchUnique.SetActive(true);
		}
		else if (slotRank.Equals("Legend"))
		{
			touchLegend.SetActive(true);
		}
		else if (slotRank.Equals("Hidden"))
		{
			touchHidden.SetActive(true);
		}
		yield return new WaitForSeconds(1.5f);
		gatcha_grow.Stop();
		gatcha_result.Play();
		yield return new WaitForSeconds(0.1f);
		gatcha_result2.Play();

		// The spin button returns only while some skin is still missing.
		rulletTurnButton.SetActive(!allSkin);
		backButton.SetActive(true);
		moneyPanel.SetActive(true);

		touchCommon.SetActive(false);
		touchEpic.SetActive(false);
		touchUnique.SetActive(false);
		touchLegend.SetActive(false);
		touchHidden.SetActive(false);

		slotMachinePanel.FadeOut();
		slotResultPanel.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		resultButton.SetActive(true);
		RefreshSkin();
	}

    public void DisableNewImage()
    {
        resultNewImage.enabled = false;
    }

    public void GetSkin(string rating, int rank, int number)
    {
        int realNum = number;
        for (int i = 0; i < rank; i++)
        {
            realNum += skinNumbers[i];
        }
        if(PlayerPrefs.GetString(rating + "Skin" + number).Equals("False"))
        {
            PlayerPrefs.SetString(rating + "Skin" + number, "true");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Picks a number within the rarity, 2 to 13 for Common and 1 to its count otherwise, since the
    /// upper bound of Random.Range is exclusive. It turns that number into a list index by adding
    /// the counts of lower rarities; e.g. Epic number 3 gives 13 + 3 = 16, so skinDatas[15].
    /// </summary>
    public void GetSkin(string rating, int rank)
    {
        SkinData skinData;
        int number = Random.Range(1, skinNumbers[rank]+1);
        if (rank == 0)
        {
            number = Random.Range(2, skinNumbers[rank]+1);
        }
        int realNum = 0;
        for(int i = 0; i < rank; i++)
        {
            realNum += skinNumbers[i];
        }
        realNum += number;
        skinData = skinDatas[realNum - 1];
        

        // Only a stored value of exactly "False" counts as not owned; it is switched to "true" and
        // the New markers shown, while a repeat draw leaves the save unchanged.
        if (PlayerPrefs.GetString(rating + "Skin" + number).Equals("False"))
        {
            PlayerPrefs.SetString(rating + "Skin" + number, "true");
            PlayerPrefs.Save();
            skinData.ShowNewImage();
            resultNewImage.enabled = true;
        }

        RefreshSkin();
        if (AllSkinCheck())
        {
            rulletButton.SetActive(false);
            rulletTurnButton.SetActive(false);
        }
        if (GameController.instance.korean)
        {
            resultName.text = skinData.koreanName;
        }
        else
        {
            resultName.text = skinData.name;
        }
        resultImage.sprite = skinData.image.sprite;
        scrollData.CurrentScreen();
    }

	public void GetRandomSkin()
	{
		// Random.Range(0, 100) yields 0 to 99, so Common 50%, Epic 25%, Unique 15% and Legend 10%;
		// Hidden is never drawn here.
		int randomGatcha = Random.Range(0, 100);

		if (randomGatcha < 50)
		{
			slotRank = ratingString[0];
			slotRankNum = 0;
		}
		else if (randomGatcha < 75)
		{
			slotRank = ratingString[1];
			slotRankNum = 1;
		}
		else if (randomGatcha < 90)
		{
			slotRank = ratingString[2];
			slotRankNum = 2;
		}
		else if (randomGatcha < 100)
		{
			slotRank = ratingString[3];
			slotRankNum = 3;
		}

		GetSkin(slotRank, slotRankNum);
	}

	public void HiddenTouch()
	{
		hidden_touch_count++;
		// More than 10 taps arm the hidden reward, but only while "HiddenSkin2" is stored as
		// exactly "False".
		if (hidden_touch_count > 10 && PlayerPrefs.GetString("HiddenSkin2").Equals("False"))
		{
			hiddenOn = true;
		}
	}
}
