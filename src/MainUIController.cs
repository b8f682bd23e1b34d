/*
 * Drives the main menu display. Start claims the static instance slot, or destroys its own object
 * if one is already set, then fills the labels from PlayerPrefs in Korean or English and applies
 * the current toggle look. ToggleChange reads "RadiusLineActive" and sets the text, font size and
 * sprite, and switches imagePulse on or off. Update reads imagePulse to animate radiusImage.
 * RefreshScene re-reads only the money value, so it can be called again whenever that preference
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIController : MonoBehaviour {

    public static MainUIController instance;

    public Text numberText;

    public Text useText;
    public Image useImage;

    public Image radiusImage;
    public Sprite inactiveImage;
    public Sprite activeImage;

    public bool imagePulse;
    public Gradient gradient;

    public Text moneyText;

    int duration = 1;

    // Use this for initialization
    void Start () {
        if (instance == null) {
            instance = this;
        }
        else
            DestroyImmediate(this.gameObject);
        

        if (GameController.instance.korean) {

            numberText.text = "개수:" + PlayerPrefs.GetInt("RadiusLineCount").ToString("##0");
        }
        else {

            numberText.text = "Number:" + PlayerPrefs.GetInt("RadiusLineCount").ToString("##0");
        }
        AudioController.instance.LogoAnimationSoundWrapper();
        ToggleChange();

        RefreshScene();

    }

    void Update(){
        if(imagePulse){
            // Mathf.Repeat wraps time into [0, duration), so with duration 1 and Time.time 3.25
            // the value t is 0.25. The colour sweeps the whole gradient once per second and then
            // jumps back to its start.
            float t = Mathf.Repeat(Time.time, duration) / duration;
            radiusImage.color = gradient.Evaluate(t);
        }

    }

    public void RefreshScene(){
        // The "###,##0" format always shows at least one digit and adds group separators: 1234567
        // becomes "1,234,567" and 0 becomes "0".
        moneyText.text = PlayerPrefs.GetInt("Money").ToString("###,##0");
    }

    public void ToggleChange(){
        if(PlayerPrefs.GetInt("RadiusLineActive") == 1){
            if(GameController.instance.korean){
                useText.text = "사용중";
                useText.fontSize = 50;
            }
            else{
                useText.text = "ACTIVE";
                useText.fontSize = 45;
            }
            
            useImage.sprite = activeImage;
            imagePulse = true;
        }
        else{
            if (GameController.instance.korean) {
                useText.text = "사용하기";
                useText.fontSize = 45;
            }
            else{
                useText.text = "INACTIVE";
                useText.fontSize = 40;
            }
            // The image is cleared here because Update stops writing its colour once imagePulse is
            // false; without this the last pulse colour would stay on screen.
            radiusImage.color = new Color(0, 0, 0, 0);
            useImage.sprite = inactiveImage;
            imagePulse = false;
        }

    }
}
