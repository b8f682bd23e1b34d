using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Volumes are stored as the slider values and sent to the mixer as they are, so each slider's
/// range must be in the mixer parameter's units; -80 is the mute level.
/// </summary>
public class OptionManager : MonoBehaviour
{
    //Inspector 창에서 수치 조정 가능
    public AudioMixer mixer;

    //슬라이더 bar
    public Slider BgmSlider;
    public Slider SfxSlider;

    //버튼
    public Button bgmButton;
    public Button sfxButton;

    //이미지 스프라이트
    public Sprite bgm_activeImage;
    public Sprite bgm_inActiveImage;
    public Sprite sfx_activeImage;
    public Sprite sfx_inActiveImage;

    //볼륨 임시 저장
    private float volume;

    //문자 상수화 예방 및 밑에서 오타 방지
    private string BgmParameterName = "BGM";
    private string SfxParameterName = "SFX";

    private void Start()
    {
        //bgm 볼륨 : 저장된 값이 없으면 1로 초기화
        BgmSlider.value = PlayerPrefs.GetFloat("bgm_volume", 1f);
        //SFX 볼륨 1
        SfxSlider.value = PlayerPrefs.GetFloat("sfx_volume", 1f);

        // Sliders are restored from the saved values first, and then the mixer and button sprites
        // follow each saved on/off toggle.
        LoadingSound();
    }

    public void LoadingSound()
    {
        //bgm 선택값에 따라 볼륨 설정
        if (PlayerPrefs.GetInt("bgm_volume_toggle", 1).Equals(1))
        {
            // With no saved volume this reads 0, not the slider's default of 1.
            mixer.SetFloat(BgmParameterName, PlayerPrefs.GetFloat("bgm_volume"));

            bgmButton.image.sprite = bgm_activeImage;
        }
        else
        {
            // 오류로 인한 BGM 볼륨 변경 0에서 -80으로 변경
            mixer.SetFloat(BgmParameterName, -80f);
            bgmButton.image.sprite = bgm_inActiveImage;
        }

        if (PlayerPrefs.GetInt("sfx_volume_toggle", 1).Equals(1))
        {
            mixer.SetFloat(SfxParameterName, PlayerPrefs.GetFloat("sfx_volume"));

            sfxButton.image.sprite = sfx_activeImage;

        }
        else
        {
            // 오류로 인한 SFX 볼륨 변경 0에서 -80으로 변경
            mixer.SetFloat(SfxParameterName, -80f);
            sfxButton.image.sprite = sfx_inActiveImage;
        }
    }

    public void ToggleBgmSound()
    {
        // The toggle is stored as an int where 1 means on, and a missing key counts as on.
        if (PlayerPrefs.GetInt("bgm_volume_toggle", 1).Equals(0))
        {
            mixer.SetFloat(BgmParameterName, PlayerPrefs.GetFloat("bgm_volume"));
            //volume 토글 true, false 불리언 값을 int로 저장
            PlayerPrefs.SetInt("bgm_volume_toggle", 1);
            bgmButton.image.sprite = bgm_activeImage;
        }
        else
        {
            // Only the toggle changes here; the saved volume is kept so turning sound back on
            // restores it.
            PlayerPrefs.SetInt("bgm_volume_toggle", 0);
            // 오류로 인한 BGM 볼륨 변경 0에서 -80으로 변경
            mixer.SetFloat(BgmParameterName, -80f);
            bgmButton.image.sprite = bgm_inActiveImage;
        }
        //bgm 볼륨 설정 쏴주기
        PlayerPrefs.Save();
    }

    public void ToggleSfxSound()
    {
        if (PlayerPrefs.GetInt("sfx_volume_toggle", 1).Equals(0))
        {
            mixer.SetFloat(SfxParameterName, PlayerPrefs.GetFloat("sfx_volume"));
            PlayerPrefs.SetInt("sfx_volume_toggle", 1);
            sfxButton.image.sprite = sfx_activeImage;

        }
        else 
        {
            PlayerPrefs.SetInt("sfx_volume_toggle", 0);
            // 오류로 인한 SFX 볼륨 변경 0에서 -80으로 변경
            mixer.SetFloat(SfxParameterName, -80f);
            sfxButton.image.sprite = sfx_inActiveImage;
        }

        PlayerPrefs.Save();
    }

    public void BgmChange()
    {
        volume = BgmSlider.value;
        PlayerPrefs.SetFloat("bgm_volume", volume);
        mixer.SetFloat(BgmParameterName, volume);
        PlayerPrefs.Save();
    }

    public void SfxChange()
    {
        volume = SfxSlider.value;
        PlayerPrefs.SetFloat("sfx_volume", volume);
        mixer.SetFloat(SfxParameterName, volume);
        PlayerPrefs.Save();
    }
}
