/*
 * Quits the application when ExitBut is invoked, for example from a button.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
	
	public void ExitBut(){
		Application.Quit();
	}

}
