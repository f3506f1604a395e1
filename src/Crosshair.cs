/*
 * Draws the crosshair texture near the screen centre on every GUI pass.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {
	public Texture2D crosshair;

	void OnGUI(){
		GUI.Label (new Rect (Screen.width/2-2,Screen.height/2-2,50,50), crosshair);
	}

}
