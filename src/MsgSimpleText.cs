using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text toast. ToasterMessage sends PopSound when the toast comes on screen.
/// </summary>
public class MsgSimpleText : MonoBehaviour {

    public Text msgText;

    string _soundName;

    public void Init(string msg, string soundName) {
        msgText.text = msg;
        _soundName = soundName;
    }

    public void PopSound() {
        if (!string.IsNullOrEmpty(_soundName))
            DCUtility.soundPopAtOrigin(_soundName, false);
    }
}
