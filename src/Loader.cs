/*
 * Creates the game and audio manager prefabs on wake unless each singleton already exists, so
 * every scene can carry a Loader safely.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameController;
    public GameObject audioController;

    void Awake()
    {
        if (GameController.instance == null)
        {
            Instantiate(gameController);
        }
        if (AudioController.instance == null)
        {
            Instantiate(audioController);
        }
    }
}
