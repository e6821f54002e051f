using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toast with an image and a text. ToasterMessage sends PopSound when it comes on screen.
/// </summary>
public class ImgMsgText : MonoBehaviour {

    public Text msgText;
    public Image msgImage;

    string _soundName;

    public void Init(Sprite spr, string msg, string soundName) {
        msgImage.sprite = spr;
        msgText.text = msg;
        _soundName = soundName;
    }

    public void PopSound() {
        if (!string.IsNullOrEmpty(_soundName))
            DCUtility.soundPopAtOrigin(_soundName, false);
    }
}
