/*
 * Runs the touch tutorial as paged panels over a frozen scene. A touch converts the screen point
 * to world space and, when the player has power and no skill is running, pushes the player's
 * rigidbody away from that point and spawns an explosion. When onDoing has set doing, the next
 * touch also advances the tutorial, or closes the panel on pages 6 and 12. NextTutorial hides the
 * current page and unfreezes time. It then waits and sets skill or power state for specific pages,
 * and finally shows the next page and freezes again, or loads the main scene after the last page.
 * isStop blocks touch handling during those waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TutorialTouchExplode : MonoBehaviour
{
    public static TouchExplode instance;
    Touch tempTouchs;
    Vector3 touchedPos;
    Vector3 mousePos;
    public GameObject Explosion;
    public float power;
    public Image powerImage;

    public GameObject tetest;

    public bool doing;

    public static float radius = 6;

    private static float calc = 1.0f;

    public static float maxPowerArea = 3f;

    public GameObject[] tutorials;

    public int currentPage;

    public bool isStop;


    public GameObject skillButton;


    void Start() {
        // The first page appears over a paused scene. Touch input still works because Update does
        // not depend on time scale.
        Time.timeScale = 0;
    }

    void Update() {
        if (!isStop) {
            if (Input.touchCount > 0) {
                // In doing mode the touch is taken even over UI elements. Otherwise touches over
                // UI, pointer id 0, are ignored so button taps do not also trigger explosions.
                if (doing) {
                    if (Input.GetTouch(0).phase == TouchPhase.Began) {
                        Vector3 temmmm = (Vector3)Input.GetTouch(0).position;
                        // z sets the depth in front of the camera at which the screen point is
                        // converted to world space.
                        temmmm.z = 10;
                        touchedPos = (Camera.main).ScreenToWorldPoint(temmmm);

                        SpawnExplosion();
                        doing = false;
                        // On these pages the touch closes the panel and resumes play without
                        // advancing, leaving currentPage where it was.
                        if (currentPage == 6 || currentPage == 12) {
                            ClosePanel();
                        }
                        else {
                            StartCoroutine(NextTutorial());
                        }

                    }
                }
                else if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0)) {
                    if (Input.GetTouch(0).phase == TouchPhase.Began) {
                        Vector3 temmmm = (Vector3)Input.GetTouch(0).position;
                        temmmm.z = 10;
                        touchedPos = (Camera.main).ScreenToWorldPoint(temmmm);

                        SpawnExplosion();
                    }
                }
            }

        }



        // This runs every frame, paused or not. For example, power 3 of maxPower 6 fills half the
        // gauge.
        powerImage.fillAmount = Player.instance.power / Player.instance.maxPower;
    }

    public IEnumerator NextTutorial() {
         
        // Time is unfrozen first because WaitForSeconds counts scaled time and would never finish
        // at time scale 0.
        Time.timeScale = 1;
        // The post-increment hides the page just shown; every check below then tests the index of
        // the page about to be shown.
        tutorials[currentPage++].SetActive(false);
        if (currentPage == 1) {
            isStop = true;
            yield return new WaitForSeconds(0.8f);
        }
        if (currentPage == 3) {
            isStop = true;
            yield return new WaitForSeconds(1.2f);
        }
        if(currentPage == 4) {
            // Page 4 readies the skill immediately without a wait. Page 5 does the same after its
            // wait starts.
            PlayManager.instance.skill_Enable = true;
            PlayManager.instance.skill_Cool = 0;
                
        }
        if (currentPage == 5) {
            isStop = true;
            PlayManager.instance.skill_Enable = true;
            PlayManager.instance.skill_Cool = 0;
            yield return new WaitForSeconds(2f);
        }
        if (currentPage == 6) {
            isStop = true;
            yield return new WaitForSeconds(1f);
            skillButton.SetActive(true);
        }
        if (currentPage == 7) {
            isStop = true;
            yield return new WaitForSeconds(1f);
            Player.instance.power = 0;
        }
        if (currentPage == 8) {
            Player.instance.power = 0;
            isStop = true;
            yield return new WaitForSeconds(0.2f);
        }
        if (currentPage == 10) {
            PlayManager.instance.skill_Enable = true;
            PlayManager.instance.skill_Cool = 0;
            isStop = true;
            yield return new WaitForSeconds(1.2f);
        }
        if (currentPage == 11) {
            isStop = true;
            yield return new WaitForSeconds(0.1f);
        }
        if (currentPage == 12) {
            isStop = true;
            yield return new WaitForSeconds(0.1f);
        }
        Debug.Log(currentPage);
        // After the last page time stays running and the main scene loads. Otherwise the next page
        // shows over a refrozen scene and touch handling resumes.
        if (tutorials.Length == currentPage) {
            Time.timeScale = 1;
            Debug.Log("엔딩");
            GameController.instance.MainScene();
        }
        else {
            tutorials[currentPage].SetActive(true);
            Time.timeScale = 0;
            isStop = false;
        }

    }

    public void ClosePanel() {
        Time.timeScale = 1;
        isStop = false;
        tutorials[currentPage].SetActive(false);
    }



    void OnDrawGizmos() {

    }
    public void nextTuto() {
        StartCoroutine(NextTutorial());
    }
    public void onDoing() {
        doing = true;
    }
    public void SpawnExplosion() {
        if (!Player.instance.skillDuring) {
            if (Player.instance.CheckPower()) {
                if (Player.instance.rgbd2D != null) {
                    // The force is power times 100, so power 5 gives 500. Because
                    // AddExplosionForce always returns true, power is spent whenever the checks
                    // above pass.
                    if (AddExplosionForce(Player.instance.rgbd2D, power * 100, touchedPos)) {
                        Player.instance.UsePowerOnce();
                        GameObject go = Instantiate(Explosion);
                        go.transform.position = touchedPos;

                        AudioController.instance.SFXExplodeTouch();
                    }
                }
            }
        }
    }
    public static bool AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition) {
        // The force is direction-only: the body gets the full force along the unit vector from the
        // touch point to itself, however far away the touch was.
        var dir = (body.transform.position - expPosition);
        body.AddForce(dir.normalized * expForce);
        return true;
    }

    public Vector2 SetLocation(Vector2 position) {
        // Converts a world position to screen pixels through the main camera.
        return RectTransformUtility.WorldToScreenPoint(Camera.main, position);
    }

}
