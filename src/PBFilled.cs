/*
 * Each frame compares the progress bar's currentPercent with transitionAfter and plays either the
 * filled or the empty animation state. At exactly transitionAfter both checks pass, and the empty
 * state wins because it is played last.
 */
using UnityEngine;

public class PBFilled : MonoBehaviour {

	public ProgressBar proggresBar;

	[Header("SETTINGS")]
	public Animator barAnimatior;
	[Range(0,100)]
	public int transitionAfter = 50;

	string animText = "Radial PB Filled";
	string emptyAnimText = "Radial PB Empty";

	void Update () {
		if (proggresBar.currentPercent >= transitionAfter) {
			barAnimatior.Play (animText);
		}
		if (proggresBar.currentPercent <= transitionAfter) {
			barAnimatior.Play (emptyAnimText);
		}
	}
}
