/*
 * getMoreGames opens the Android store listing of more games in the system browser.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour
{
	
	private void loadAndroidGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=samplestudio");
	}
	
	private void loadiOSGames()
	{
		Application.OpenURL("https://itunes.apple.com/us/artist/sample-studio/id000000000");
	}
	
	public void getMoreGames(){
		loadAndroidGames ();
	}
}
