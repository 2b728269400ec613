/*
 * Shows how much of a freeze is left as a bar. While isFrozen is set, each frame takes the frame
 * time off timeLeft, stops it at zero and scales the bar image's width to timeLeft over
 * freezeDuration. The first enabled copy holds Instance, and any later copy destroys its own
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreezeBar: MonoBehaviour
{
	public Image currentHealthBar;
	public Text bonusTime;
	[HideInInspector]
	public float freezeDuration;
	[HideInInspector]
	public float timeLeft;
	[HideInInspector]
	public bool isFrozen;


	public static FreezeBar Instance{ get; set; }

	private void OnEnable()
	{ 
		if (Instance == null || Instance == this) { 
			Instance = this;
		}else{ 
			Destroy(gameObject); 
			return; 
		}
		timeLeft = freezeDuration = 5f; 
	}

	private void Update()
	{
		if (isFrozen) { 
			Freezing ();
		}
	}

	private void Freezing()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft < 0f) { 
			timeLeft = 0f;
		}
		UpdateDurationBar ();
	}

	private void UpdateDurationBar()
	{
		// OnEnable sets both values to 5, so the bar starts full; with 2.5 seconds left it is
		// drawn at 0.5 of its width.
		float valueToshow = timeLeft / freezeDuration; 
		currentHealthBar.rectTransform.localScale = new Vector3 (valueToshow, 1f, 1f);
	}
} 
