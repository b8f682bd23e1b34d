/*
 * Shows the saved money balance and marks bought shop items from PlayerPrefs; Purchaser calls
 * RefreshText through the static instance, which Start sets, after each reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;
    public Text moneyText;
    public GameObject completeGet;
    public GameObject completeGet2;
    public GameObject completeGet3;

    void Start()
    {
        instance = this;
        RefreshText();
    }

    public void RefreshText()
    {
        // The format adds thousands separators and keeps at least one digit, e.g. 12345 shows as
        // 12,345 and 0 as 0.
        moneyText.text = PlayerPrefs.GetInt("Money").ToString("###,##0");
        // Markers are only switched on here, never off.
        if (PlayerPrefs.GetInt("Noads+money", 0) == 1)
        {
            completeGet.SetActive(true);
            completeGet2.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Noads", 0) == 1)
        {
            completeGet2.SetActive(true);
        }
        if (PlayerPrefs.GetInt("double_money", 0) == 1)
        {
            completeGet3.SetActive(true);
        }
    }
}
