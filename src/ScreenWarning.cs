/*
 * Flashes a full-screen image while Player reports no power. Each frame, Update calls OnWarning or
 * OffImage. OnWarning shows a fresh flash only when no warning is active and more than flashTime
 * seconds have passed since the last flash, and the colour then fades toward clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenWarning : MonoBehaviour
{
	public static ScreenWarning instance;
	public float flashSpeed;
	public Image damageImage;
	public Color flashColour;
	public float flashTime;

	public float flashDelay;
	public bool warning;


	private void Start()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != null)
		{
			DestroyImmediate(gameObject);
		}

		damageImage.enabled = false;
	}

	void Update()
	{
		if (!Player.instance.CheckPower())
		{
		
			OnWarning();
		}
		else
		{
			OffImage();
		}


		// flashDelay counts seconds since the last flash; the fade runs only during the first 2
		// seconds after it.
		if (flashDelay < 2)
		{
			damageImage.color = Color.Lerp(damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
		}

		flashDelay += Time.deltaTime;
	}

	public void OnWarning()
	{
		if (!warning)
		{
			if (flashDelay > flashTime)
			{
				damageImage.color = flashColour;
				flashDelay = 0;
				warning = true;
				OnImage();
			}
		}
	}

	public void OnImage()
	{
		damageImage.enabled = true;
	}

	/// <summary>
	/// Clearing warning re-arms OnWarning so the next loss of power can flash again.
	/// </summary>
	public void OffImage()
	{
		damageImage.enabled = false;
		warning = false;
	}

}
