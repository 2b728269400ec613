/*
 * Opens the configured URL string with Application.OpenURL whenever urlLinkOrWeb is called.
 */
using UnityEngine;

public class LaunchURL : MonoBehaviour {
	public string URL;

	public void urlLinkOrWeb () {
		Application.OpenURL (URL);
	}
}
