using System;

/// <summary>
/// A dialog of numbered choice buttons: each button's onClick calls ButtonActSelect with its
/// number, which reports it to the handler given in Init and closes the dialog.
/// </summary>
public class DlgButtonUI : DCAnimateClose {

    Action<int> selectAction;

    public void Init(Action<int> handler) {
        selectAction = handler;
    }

    public void ButtonActSelect(int selectOption) {
        // Presses are ignored once the dialog is closing.
        if (isQuit || isKill)
            return;

        DCUtility.soundPopAtOrigin("click", false);

        if (selectAction != null) selectAction(selectOption);

        Kill();
    }
}
