/*
 * Sets an Image's sprite from Resources by the current Localization.language, falling back to
 * defaultSprPath. It reloads on enable and OnLocalize, unloads on disable, and can resize once in
 * LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImage : MonoBehaviour
{
    [System.Serializable]
    public class Pair {
        public string lanCode;
        public Sprite sprite;
        public string spritePath;
    }

    public Image targetImg;
    public Sprite defaultSpr;
    public string defaultSprPath;
	
	public Pair[] pairs;
    public bool makeNativsSize;

    /// <summary>
    /// Cleared on each reload so LateUpdate applies SetNativeSize once for the new sprite.
    /// </summary>
    bool _setNativeFlag;

    void OnEnable() {
        _setNativeFlag = false;
        if (targetImg == null) {
            targetImg = GetComponent<Image>();
        }
        UpdateUI();
    }

    void OnDisable() {
        if (targetImg != null && targetImg.sprite != null) {
            // Unloads the loaded sprite asset while disabled; the next OnEnable loads it again.
            Resources.UnloadAsset(targetImg.sprite);
            targetImg.sprite = null;
        }
    }

    void OnLocalize() {
        _setNativeFlag = false;

        UpdateUI();
    }

    void UpdateUI()
    {
        if (targetImg == null) {
            return;
        }

        bool hit = false;

        if( SettingData.Instance != null )
        {
            // No break, so if several pairs share a language code the last one wins.
            for (int i = 0; i < pairs.Length;++i ) {
                if ( pairs[i].lanCode == Localization.language ) {
                    hit = true;
                    targetImg.sprite = Resources.Load<Sprite>( pairs[i].spritePath );
                }
            }
        }

        // Also taken when SettingData.Instance is null, which skips the pairs entirely.
        if (!hit) {
            targetImg.sprite = Resources.Load<Sprite>(defaultSprPath);
        }
    }

    void LateUpdate() {
        if (_setNativeFlag) {
            return;
        }

        if (makeNativsSize) {
            targetImg.SetNativeSize();
        }
        _setNativeFlag = true;
    }
}
