/*
 * Shows a text label that rises from just above a world point and removes itself after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour {

    public Text damageText;

    private Vector2 position;
    private float speed;
    
    public void SetLocation(Vector2 position)
    {
        transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, position) + new Vector2(0f, 25f);
    }

    void Update()
    {
        gameObject.transform.Translate(position * speed * Time.deltaTime);
    }

    void Start()
    {
        speed = 5f;
        Destroy(gameObject, 1f);

        // position is still zero here, so it becomes (0, 10). At speed 5 that moves the label 50
        // units a second.
        position = new Vector2(position.x, position.y + 10f);
    }

    public void SetText(string text)
    {
        damageText.text = text;
    }
}
