/*
 * Loads a StartApp ad on start. On Escape, the SDK may consume the back press, and otherwise the
 * app quits.
 */
using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour  {

	void Start () {
		StartAppWrapper.loadAd ();
	}
	
	
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if(!StartAppWrapper.onBackPressed(gameObject.name))
			{
				exit();
			}
		}
	}

	private void exit(){
		Application.Quit();
	}

}
