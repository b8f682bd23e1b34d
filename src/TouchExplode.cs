using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns a screen touch into a push on the player: the touch point is converted to world space, and
/// if the player can spend power and is not in its skill, the ball is pushed away from that point,
/// an explosion effect spawns there and power is spent. It also shows spent power as a fill ratio
/// each frame.
/// </summary>
public class TouchExplode : MonoBehaviour
{

    public static TouchExplode instance;

    Touch tempTouchs;
    Vector3 touchedPos;
    Vector3 mousePos;

    public GameObject Explosion;

    public static float radius = 6;
    private static float calc = 1;

    public float power;

    public List<GameObject> maxCountObjects = new List<GameObject>();
    public List<GameObject> countObjects = new List<GameObject>();

    public static float maxPowerArea = 3;

    public GameObject countImage;
    public GameObject maxCountImage;

    public GameObject countPanel;

    public Image powerImage;

    public GameObject tetest;
    /// <summary>
    /// TouchExplode 인스턴스 할당
    /// </summary>
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second copy removes itself at once, so instance keeps the first one.
            DestroyImmediate(gameObject);
        }
    }
    void Update()
    {

        // Touches over UI elements are ignored so buttons don't trigger explosions.
        if (Input.touchCount > 0 && !EventSystem.current.IsPointerOverGameObject(0))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                mousePos = Input.GetTouch(0).position;
                // Depth 10 places the world point 10 units in front of the camera.
                mousePos.z = 10;
                touchedPos = Camera.main.ScreenToWorldPoint(mousePos);
                SpawnExplosion();
            }


        }

        // Example: power 30 of maxPower 100 fills the image to 0.3.
        powerImage.fillAmount = Player.instance.power / Player.instance.maxPower;

    }

    private void OnDrawGizmos()
    {
    }

    /// <summary>
    /// 터치 위치에 SpawnExplosion 프리팹 생성
    /// </summary>
    public void SpawnExplosion()
    {
        if (!Player.instance.skillDuring)
        {
            if (Player.instance.CheckPower())
            if (Player.instance.rgbd2D != null)
            {
                if (AddExplosionForce(Player.instance.rgbd2D, power * 100, touchedPos))
                {
                    Player.instance.UsePowerOnce();
                    GameObject explodeTemp = Instantiate(Explosion);
                    explodeTemp.transform.position = touchedPos;
                    AudioController.instance.SFXExplodeTouch();
                }
            }
        }

    }

    /// <summary>
    /// power만큼 body를 dist.normalized로 폭발
    /// </summary>
    public static bool AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition)
    {

        var dist = body.transform.position - expPosition;

        // Force is the same at any distance: only the direction from touch to ball matters.
        body.AddForce(dist.normalized * expForce);
        return true;
    }

    public Vector2 SetLocation(Vector2 position)
    {
        return RectTransformUtility.WorldToScreenPoint(Camera.main, position);
    }
}
