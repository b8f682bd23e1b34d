/*
 * Represents one skin tile whose owned state lives in PlayerPrefs as the string "True" or "False"
 * under rating + "Skin" + skinNumber. Start loads and shows that state if the key exists;
 * otherwise it stores the Inspector's haveSkin value and leaves the display as the scene set it.
 * HaveSkin, also reached through RefreshPanel, shows an owned skin in full colour with its
 * localized name, and hides an unowned one behind the white cover with "?". Start also picks the
 * rank colour from the rating.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinData : MonoBehaviour {
    public string rating;
    public int skinNumber;
    public bool haveSkin;

    public RectTransform skinImageObject;
    public GameObject whiteImage;
    public Image image;
    public GameObject newImage;
    public string skinTextName;
    public string skinName;
    public string koreanName;

    public Color rankColor;
    void Start(){
        if (PlayerPrefs.HasKey(rating + "Skin" + skinNumber)) {
            HaveSkin();
        }
        else {
            // bool.ToString writes "True" or "False", the form Convert.ToBoolean in HaveSkin
            // parses back.
            PlayerPrefs.SetString(rating + "Skin" + skinNumber.ToString(), haveSkin.ToString());


        }
        if (rating.Equals("Common")) {
            rankColor = Color.green;
        }
        else  if (rating.Equals("Epic")) {
            rankColor = Color.cyan;
        }
        else if (rating.Equals("Unique")) {
            rankColor = Color.yellow;
        }
        else if(rating.Equals("Legend")) {
            rankColor = Color.red;
        }
        else if (rating.Equals("Hidden")) {
            // A rating outside these five keeps whatever rankColor the Inspector set.
            rankColor = new Color32(224, 54, 255, 255);
        }
        
    }

    public void RefreshPanel(){
        HaveSkin();
    }
    public void HaveSkin(){

        haveSkin = System.Convert.ToBoolean(PlayerPrefs.GetString(rating + "Skin" + skinNumber.ToString()));

        if (haveSkin) {
            if (GameController.instance.korean) {
                skinTextName = koreanName;
            }
            else {
                skinTextName = skinName;
            }
            
            image.color = new Color(1, 1, 1, 1);
            whiteImage.SetActive(false);
        }
        else {
            // The near-zero alpha leaves the image almost invisible behind the white cover.
            image.color = new Color(0, 0, 0, 0.01f);
            whiteImage.SetActive(true);
            skinTextName = "?";
        }
    }

    public void ShowNewImage(){
        newImage.SetActive(true);
    }
    public void HideNewImage(){
        newImage.SetActive(false);
    }
}
