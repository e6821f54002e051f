/*
 * Pointer-down handler that sends START to SubGameControl's state machine.
 */
using UnityEngine;

public class HandStrokeTimeUI : MonoBehaviour 
{
    public void Trigger_PointDown()
    {
        SubGameControl.Instance.fsm.SendEvent ("START");
    }
}
