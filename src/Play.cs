/*
 * Calling playgame switches synchronously to the scene named loading.
 */
using UnityEngine;

public class Play : MonoBehaviour {
  public void playgame() {
  	Application.LoadLevel ("loading");
  }
}
