/*
 * Spawns floating text labels under the scene's Canvas from a prefab that is loaded once.
 * Initalize, which GameController.Start calls, must run before CreateFloatingText.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingTextController : MonoBehaviour {

    static FloatingText popupText;
    static GameObject canvas;

    public static void Initalize()
    {
        canvas = GameObject.Find("Canvas");
        if (!popupText)
        {
            popupText = Resources.Load<FloatingText>("Prefabs/FloatingText");    
        }
    }

    public static void CreateFloatingText(string text, Vector2 position)
    {
        FloatingText instance = Instantiate(popupText);
        instance.transform.SetParent(canvas.transform, false);
        instance.SetLocation(position);
        // Making it the first sibling draws it behind the canvas's other children.
        instance.transform.SetAsFirstSibling();
        instance.SetText(text);
    }
}
