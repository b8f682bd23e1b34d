/*
 * Controls the player ball: collisions decide hit, skill and death states, power rises with each
 * touch explosion and drains back while recovering, and a polling coroutine swaps the sprite by
 * speed. Other scripts reach it through the static instance set in Awake, which must run before
 * their calls. Die and Revive toggle simulation and restart the sprite polling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player instance;

    #region Player_Property
    public SpriteRenderer playerSprite;
    public Sprite defaultSprite;
    public Sprite hitSprite;
    public Sprite flySprite;
    public Sprite deadSprite;

    public Rigidbody2D rgbd2D;
    public bool die;

    public bool hit;
    public float hitTimer;
    public Animator animator;

    public float power;
    public float maxPower;
    public float powerRecovery;
    public float consumePower;
    public bool recovering;

    public bool overheating;
    public int currentSkin;

    public GameObject radiusLine;

    public float rotateSpeed;
    public bool skillDuring;
    public AudioSource skill_Source;
    public AudioSource hit_Source;
    #endregion

    /// <summary>
    /// Player.instance에 할당 및 Player의 Rigidbody2D 컴포넌트 할당
    /// </summary>
    private void Awake()
    {
        // Assigned in Awake so scripts reading instance in their Start find it.
        instance = this;
        rgbd2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Die가 아닐때 hit 및 powerRecovery 계산 및 회전 연산 실행
    /// </summary>
    void FixedUpdate()
    {
        if(!die)
        {

        // Here power is the spent amount: it climbs with use and falls back toward zero at
        // powerRecovery per second, as Time.deltaTime inside FixedUpdate equals the fixed step.
        if (recovering && power > 0)
            {
                power -= powerRecovery * Time.deltaTime;
            }
            // hit stays true for 0.5 seconds after the last terrain contact, since each contact
            // resets hitTimer to zero.
            if (hitTimer < 0.5f)
            {
                hitTimer += Time.fixedDeltaTime;
            }
            else if (hitTimer >= 0.5f)
            {
                hit = false;
                // Leaves the flying sprite alone so the speed poll controls it.
                if (playerSprite.sprite != flySprite)
                    playerSprite.sprite = defaultSprite;
            }

            if(!skillDuring)
            {
                // Rolling follows horizontal speed: moving right at 5 turns the ball 5 degrees
                // clockwise per step; during the skill, the skill's spin is used instead.
                rotateSpeed = -rgbd2D.velocity.x;
            }
            gameObject.transform.Rotate(0, 0, rotateSpeed);

        }
    }

    /// <summary>
    /// sprite의 실시간 갱신
    /// </summary>
    private IEnumerator SpeedChecking()
    {
        while (!die)
        {
            // Squared speeds: above 80 means faster than about 8.9, below 2 slower than about 1.4;
            // between those the sprite is left as is.
            if (rgbd2D.velocity.sqrMagnitude > 80)
            {
                playerSprite.sprite = flySprite;
            }
            else if(rgbd2D.velocity.sqrMagnitude <2 && !skillDuring)
            {
                playerSprite.sprite = defaultSprite;
            }

            // Polled every 0.2 seconds; the loop ends on death, which is why Revive starts it
            // again.
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// 충돌 해제에 따라 skillDuring 해제
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if(skillDuring)
        {
            skillDuring = false;
        }
    }

    /// <summary>
    /// 충돌 감지에 따라 hit 이벤트 및 die 실행
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Terrian"))
        {
            // Landing during the skill ends it and stops the ball; otherwise an impact faster than
            // 4 units per second plays the hit sound.
            if(skillDuring)
            {
                skillDuring = false;
                skill_Source.Stop();
                AudioController.instance.SFXFallDown();
                rgbd2D.velocity = Vector2.zero;
            }
            else if (rgbd2D.velocity.sqrMagnitude > 16)
                hit_Source.Play();
            if (!hit)
            {
                hit = true;
                // The hit sprite appears only below speed 8.9, so it doesn't replace the flying
                // sprite.
                if (rgbd2D.velocity.sqrMagnitude < 80)
                    playerSprite.sprite = hitSprite;
            }
            hitTimer = 0f;
        }
        if (collision.transform.CompareTag("Thorn"))
        {
            Die();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.CompareTag("Item"))
        {
            PlayManager.instance.EatMoney();
        }
        else if(collision.transform.CompareTag("Terrian"))
        {
            if (!hit)
            {
                hit = true;
                if (rgbd2D.velocity.sqrMagnitude < 80)
                    playerSprite.sprite = hitSprite;
            }
            hitTimer = 0f;
        }
        else if (collision.transform.CompareTag("Thorn"))
        {
            Die();
        }
    }

    /// <summary>
    /// 수명이 남은 RadiusLine 확인 및 사운드 Source 할당
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("RadiusLineActive") == 1)
        {
            // Any non-zero count, including negative, spends a use through GameController; the
            // flag is turned off once the count reads zero.
            if (PlayerPrefs.GetInt("RadiusLineCount") > 0 || PlayerPrefs.GetInt("RadiusLineCount") < 0)
            {
                GameController.instance.UseRadiusLine();
                if (PlayerPrefs.GetInt("RadiusLineCount") == 0)
                {
                    PlayerPrefs.SetInt("RadiusLineActive", 0);
                    PlayerPrefs.Save();
                }
            }
            else if (PlayerPrefs.GetInt("RadiusLineCount") == 0)
            {
                PlayerPrefs.SetInt("RadiusLineActive", 0);
                PlayerPrefs.Save();
            }
        }

        AudioSource[] sources = GetComponents<AudioSource>();
        // Requires at least two AudioSources on this object, in this order.
        skill_Source = sources[0];
        hit_Source = sources[1];

        StartCoroutine(SpeedChecking());
    }

    /// <summary>
    /// rotateSpeed 조절에 따른 스킬 연출 효과 발생
    /// </summary>
    public IEnumerator Skill_Break()
    {
        // Ignored while a skill is already running.
        if(!skillDuring)
        {
            skill_Source.Play();
        skillDuring = true;
        rgbd2D.velocity = Vector2.zero;
        // Height is locked for the 0.5 second fast spin, after dropping the ball 0.15 units.
        rgbd2D.constraints = RigidbodyConstraints2D.FreezePositionY;
        transform.position = new Vector2(transform.position.x, transform.position.y - 0.15f);

        rotateSpeed = -40;

        yield return new WaitForSeconds(0.5f);

        rotateSpeed = -20;

        rgbd2D.constraints = RigidbodyConstraints2D.None;
        // rotateSpeed is now -20, so the ball is launched straight down at speed 20.
        rgbd2D.velocity = Vector2.up * rotateSpeed;
        }
    }

    /// <summary>
    /// sprite와 충돌 활성화 비활성화  및  PlayManager.GameDiePlayer() 실행
    /// </summary>
    public void Die()
    {
        die = true;
        playerSprite.sprite = deadSprite;
        // Stopping simulation takes the body out of physics, so no collisions reach it until
        // Revive.
        rgbd2D.simulated = false;

        PlayManager.instance.GameDiePlayer();
    }
    /// <summary>
    /// sprite와 충돌 활성화 및 Player 수치 초기화
    /// </summary>
    public void Revive()
    {
        die = false;
        rgbd2D.simulated = true;
        // Power returns to zero so the player restarts with full headroom.
        power = 0;
        rgbd2D.velocity = new Vector2(0, 0);
        playerSprite.sprite = defaultSprite;
        StartCoroutine(SpeedChecking());
    }

    /// <summary>
    /// 최대 힘 공용에 할당되는지 확인
    /// </summary>
    public bool CheckPower()
    {
        // Example: maxPower 100 and consumePower 20: power 80 passes, 81 fails.
        if (power + consumePower <= maxPower)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// power에 consumePower만큼 더하기 및 과부하 여부와 최대 힘 공용 체크
    /// </summary>
    public bool UsePowerOnce()
    {
        // Refused while paused, overheating, or when one more use would pass maxPower.
        if (!PlayManager.instance.pause && !overheating && CheckPower())
        {
            power += consumePower;
            return true;
        }
        return false;
    }

    /// <summary>
    /// powerRecovery 할당
    /// </summary>
    public void SetPowerRecovery(float powerRecovery)
    {
        this.powerRecovery = powerRecovery;
    }
    public void SetMaxPower(float maxPower)
    {
        this.maxPower = maxPower;
    }

    /// <summary>
    /// 현재 charge 값 power 만큼 빼기
    /// </summary>
    public void DecreasePower(float power)
    {
        // Clamped at zero: power 5 minus 10 gives 0.
        if((this.power - power) > 0)
        {
            this.power -= power;
        }
        else
        {
            this.power = 0;
        }
    }

    public void SetPower(float power)
    {
        this.power = power;
    }

    public void SetPowerFull()
    {
        power = maxPower;
    }


    public void SetRadiusLine(bool toggle)
    {
        radiusLine.SetActive(toggle);
    }
}
