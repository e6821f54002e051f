/*
 * Shows a floating "Time+" label for a bonus-time pickup. It expects the startup argument to be a
 * string; any other argument gives null, which formats as empty text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusTimePop : DCObject {
    public Text timeText;

    public override void Startup(object arg) {
        string text = arg as string;
        timeText.text = string.Format("Time+{0}", text);

        base.Startup(arg);
    }
}
