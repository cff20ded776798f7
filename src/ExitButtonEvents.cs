/*
 * Loads the scene named "logo" when ExitBut is invoked.
 */
using UnityEngine;

public class ExitButtonEvents : MonoBehaviour {

	public void ExitBut(){
		Application.LoadLevel ("logo");
	}
}
