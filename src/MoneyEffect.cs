/*
 * Plays a coin burst whose particles are pulled toward an attractor and counted into the money
 * total. StartEffect plays the particle system and takes the saved money as a running total. After
 * 2 seconds it sets move_Money, so LateUpdate drags the live particles toward the attractor. After
 * 2 more seconds it clears the flag and saves the total. Each particle collision adds 2 to the
 * total, updates the text and plays a coin sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MoneyEffect : MonoBehaviour {

    public Text money_Text;
    int money;

    [SerializeField]
    private Transform _attractorTransform;

    private ParticleSystem _particleSystem;

    /// <summary>
    /// A reusable buffer: GetParticles fills at most its length, so only the first 1000 live
    /// particles are read and moved.
    /// </summary>
    private ParticleSystem.Particle[] _particles = new ParticleSystem.Particle[1000];

    public bool move_Money;

    public void Start()
    {

        money_Text.text = PlayerPrefs.GetInt("Money").ToString("#,###,##0");
        _particleSystem = GetComponent<ParticleSystem>();
    }

    public void StartMoneyEffect() {
        StartCoroutine(StartEffect());
    }

    public IEnumerator StartEffect() {
        // This does nothing while move_Money is set, that is, during the attraction phase of a run
        // already in progress.
        if (!move_Money) {
            money = 0;
            // The count starts from the saved amount so collision gains add onto it. It is written
            // back only after the second wait.
            money = PlayerPrefs.GetInt("Money");
            _particleSystem.Play();
            yield return new WaitForSeconds(2);

            move_Money = true;

            yield return new WaitForSeconds(2);

            move_Money = false;
            
            PlayerPrefs.SetInt("Money", money);
            PlayerPrefs.Save();
        }

    }
    public void LateUpdate()
    {
        if (move_Money) {
            if (_particleSystem.isPlaying) {
                int amountInParticles = _particleSystem.GetParticles(_particles);
                Vector3 attractorPosition = _attractorTransform.position;

                for (int i = 0; i < amountInParticles; i++) {
                    // MoveTowards steps each particle at most 10 units per second toward the
                    // attractor and never overshoots it.
                    _particles[i].position = Vector3.MoveTowards(
                        _particles[i].position,
                        attractorPosition,
                        Time.deltaTime * 10
                    );

                    _particleSystem.SetParticles(_particles, amountInParticles);
                }
            }
        }
    }
    private void OnParticleCollision(GameObject other)
    {
        // Each hit is worth 2. The 2,000th hit on top of 0 would show "4,000".
        money += 2;
        money_Text.text = money.ToString("###,##0");
        AudioController.instance.SFXCoinUp();
    }

}
