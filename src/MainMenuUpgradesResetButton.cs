/*
 * Asks for confirmation before resetting upgrades. A click shows an OK/Cancel popup built from
 * localized "General Strings" entries, passes upgradesMenu.reset to the popup as its action, and
 * plays a confirm sound.
 */
using UnityEngine;

public class MainMenuUpgradesResetButton : MonoBehaviour {

    public MainMenuUpgradesMenu upgradesMenu;

    void OnClick()
    {
        string title = Language.Get("resetStars?", "General Strings");
        string description = Language.Get("resetStarsDescription", "General Strings");
        string yes = Language.Get("yes", "General Strings");
        string reset = Language.Get("resetStars", "General Strings");
        string no = Language.Get("no", "General Strings");
        string noReset = Language.Get("dontResetStars", "General Strings");
        MainMenuPopup.Show(title, description, PopupStyle.OKCancel, upgradesMenu.reset, yes, reset, null, no, noReset);
        JalvazoAudio.PlayAndForget("HUDConfirm");
    }

}
