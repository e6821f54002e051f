/*
 * Forwards a button press to the main game FSM as the configured event name.
 */
using UnityEngine;

public class ButtonToMainFsm : DCButtonToAction
{
    public string msgName;
    public override void ButtonAct()
    {
        GameControl.Instance.fsm.SendEvent(msgName);
    }
}
