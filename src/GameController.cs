using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// 게임 시작시 생성되어 싱글톤으로 꾸준히 존재하면서 게임의 상태를 조정하는 게임 매니저

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public Animator animator;       // 장면 전환 애니메이터
    

    public bool korean;            // 설정 패널의 한글 언어 토글

    public GameObject papapanel; // 화면 전환시 화면 가려서 위치 바뀌는 것 숨기기
    public GraphicRaycaster canvasRaycaster;    // 화면 전환시 누르는 것을 방지하기 위한 캔버스 레이캐스터

    public bool sceneMove1; // 화면전환 코루틴 호출 방지

    public int hidden_touch_count; // 히든 스킨을 위한 메인화면 카운트

    /// <summary>
    /// Settings are seeded before the duplicate check, so even a copy that is about to be destroyed
    /// writes defaults on a first run.
    /// </summary>
    void Awake ()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The key is only written in Start, so on a first launch FirstLogin runs here and Start
        // still sees the key missing, which opens the tutorial.
        if (!PlayerPrefs.HasKey("FirstLogin"))
        {
            FirstLogin();
        }

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != null)
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start ()
    {
        // Start runs only on the surviving instance, because duplicates are destroyed in Awake.
        instance.papapanel.SetActive(false);
        sceneMove1 = false;

    // 돈 날라감 준비
        FloatingTextController.Initalize();

    // 최초 접속시
        if (!PlayerPrefs.HasKey("FirstLogin"))
        {
            PlayerPrefs.SetInt("FirstLogin", 0);
            PlayerPrefs.Save();
            TutorialZone();
        }
    }

    public void FirstLogin ()
    {
        PlayerPrefs.SetString("CommonSkin1", "true");
        PlayerPrefs.SetString("CurrentSkin", "Rat");
        PlayerPrefs.SetInt("RadiusLineActive", 0);
        PlayerPrefs.SetInt("RadiusLineCount", 5);
        PlayerPrefs.SetInt("Money", 0);
        // Stored as an int because PlayerPrefs has no bool.
        PlayerPrefs.SetInt("Noads", 0); // 0 (false) ads on, 1 (true) ads off
        PlayerPrefs.SetInt("PlayCount", 0);
        PlayerPrefs.Save();
    }

    // 인게임 레디우스 선 설정
    public void RadiusLineToggle ()
    {
        // 온 상태이면 그냥 끄기
        if (PlayerPrefs.GetInt("RadiusLineActive") == 1)
        {
            PlayerPrefs.SetInt("RadiusLineActive", 0);
        }
        // 오프 상태이면 선 갯수가 있을때만 키기
        else if (PlayerPrefs.GetInt("RadiusLineCount") > 0 || PlayerPrefs.GetInt("RadiusLineCount") < 0)
        {
            PlayerPrefs.SetInt("RadiusLineActive", 1);
        }

        PlayerPrefs.Save();
    }

    public void UseRadiusLine ()
    {
        if (PlayerPrefs.GetInt("RadiusLineCount") > 0)
        {
            PlayerPrefs.SetInt("RadiusLineCount", PlayerPrefs.GetInt("RadiusLineCount")-1);
            Player.instance.SetRadiusLine(true);
            PlayerPrefs.Save();
        }    
        else if (PlayerPrefs.GetInt("RadiusLineCount") < 0)
        {
            Player.instance.SetRadiusLine(true);
        }
    }

    public void SaveData ()
    {
        PlayerPrefs.Save();
    }

    // 선 개수 주기
    public void GiveRadiusLineCount (int num)
    {
        PlayerPrefs.SetInt("RadiusLineCount", PlayerPrefs.GetInt("RadiusLineCount") + num);
        PlayerPrefs.Save();
    }


// 버튼 배치
    public void MainScene ()
    {
        instance.StartCoroutine(SceneAnimation(0));
    }
    public void GameStart ()
    {
        // The controller is moved off origin for the in-game scene; SceneAnimation puts it back at
        // (0,0) when the transition ends.
        instance.transform.position = new Vector2(5,1.5f);
        instance.StartCoroutine(SceneAnimation(1));

        // PlayCount is not saved here; it is written only on a later PlayerPrefs.Save call.
        PlayerPrefs.SetInt("PlayCount", PlayerPrefs.GetInt("PlayCount") + 1);
        AudioController.instance.ChangeInGameBGM();
    }
    public void SkinScene ()
    {
        instance.StartCoroutine(SceneAnimation(2));
    }
    public void ShopScene ()
    {
        instance.StartCoroutine(SceneAnimation(3));
    }
    public void TutorialScene ()
    {
        instance.StartCoroutine(SceneAnimation(4));
    }
    public void GiftScene ()
    {
        instance.StartCoroutine(SceneAnimation(5));
    }

    // 튜토리얼 판으로 가기
    public void TutorialZone ()
    {
        SceneManager.LoadScene(4);
    }
    

// 코루틴
    IEnumerator SceneAnimation (int i)
    {
        // The flag ignores new transition requests while one is running, so double taps load only
        // one scene.
        if (!sceneMove1)
        {
            sceneMove1 = true;

            // 화면 가리기 이미지
            instance.papapanel.SetActive(true);
            instance.canvasRaycaster.enabled = true;

            AudioController.instance.SFXSceneMove();
            // 애니메이터
            instance.animator.SetTrigger("Start"); // 애니메이션 시작
            // Half a second lets the cover animation finish before the scene loads under the
            // panel.
            yield return new WaitForSeconds(0.5f);
            SceneManager.LoadScene(i);
            instance.animator.SetTrigger("Start2"); // 애니메이션 시작
            yield return new WaitForSecondsRealtime(0.5f);

            instance.canvasRaycaster.enabled = false;
            // The cover panel stays up 0.3 seconds after input returns to the canvas.
            yield return new WaitForSecondsRealtime(0.3f);
            // 원위치
            instance.papapanel.SetActive(false);
            instance.transform.position = new Vector2(0,0);

            sceneMove1 = false;
        }
    }
    // 활성화/비활성화 바꾸기
    public void ToggleVisible (GameObject panel)
    {
        // 게임오브젝트 활성화/비활성화
        if (panel.activeSelf == true )
        {
            panel.SetActive(false);
        }
        // false 일 때
        else
        {
            panel.SetActive(true);
        }
    }

    public void ToggleVisibleFadeIn (PanelInfo p_info)
    {
        if(p_info.panelActive == true)
        {
            p_info.FadeOut();
        }
        // false 일 때
        else
        {
            p_info.FadeIn();
        }
    }

    // 히든 스킨을 위한 메인화면 터치 횟수
    public void HiddenTouch ()
    {
        hidden_touch_count ++;
        if (hidden_touch_count > 10)
        {
            // This unlocks only when the stored value is exactly "False"; a missing key reads as
            // an empty string and does not match.
            if (PlayerPrefs.GetString("HiddenSkin1").Equals("False"))
            {
                PlayerPrefs.SetString("HiddenSkin1", "true");
                PlayerPrefs.Save();
            }
        }
    }

    // 모든 데이터 초기화
    public void ClearData()
    {
        // This is not saved explicitly, and the FirstLogin defaults are only rewritten on the next
        // launch.
        PlayerPrefs.DeleteAll();
    }
}
