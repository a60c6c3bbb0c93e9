/*
 * Shows path info while this button is held down and hides it on release.
 */
using UnityEngine;

public class GameInfoButton : MonoBehaviour
{

    void OnPress(bool isDown)
    {
        if(isDown)
        {
            GameManager.instance.showPathInfos();
        }
        else
        {
            GameManager.instance.hidePathInfos();
        }
    }

}
