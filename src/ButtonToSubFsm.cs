/*
 * Sends the configured event to the sub-game FSM on a button press, and does nothing when no
 * sub-game instance exists.
 */
using UnityEngine;

public class ButtonToSubFsm : DCButtonToAction
{
    public string eventName;
    public override void ButtonAct()
    {
        if (SubGameControl.Instance != null)
            SubGameControl.Instance.fsm.SendEvent(eventName);
    }
}
