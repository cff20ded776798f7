/*
 * Runs one of three actions when clicked, chosen by the type set in the inspector: load the "game"
 * scene, open a store page, or quit.
 */
using UnityEngine;

public class LogoSceneButton : MonoBehaviour {

    public enum buttonType
    {
        startButton,
        moreGameButton,
        ExitButton
    }

    public buttonType type;

    public void Clicked()
    {
        switch(type)
        {
            case buttonType.startButton:
                Application.LoadLevel("game");
                break;

            case buttonType.moreGameButton:
                Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
                break;

            case buttonType.ExitButton:
                // Quit has no effect when running inside the Unity editor.
                Application.Quit();
                break;
        }
    }
}
