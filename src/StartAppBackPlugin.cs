/*
 * Loads a StartApp ad at start; exit quits the application.
 */
using UnityEngine;

public class StartAppBackPlugin:MonoBehaviour {

	void Start(){
		StartApp.StartAppWrapper.loadAd ();
	}
	void Update () {
		
	}
	void exit()
	{
		Application.Quit ();
	}

}
