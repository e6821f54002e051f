/*
 * On each enable after start, fills a versus profile slot with placeholders: the sample-profile
 * sprite and the literal text "playerName". Either field may be left unset.
 */
using UnityEngine;

public class VSPlayerProfileUI : MonoBehaviour 
{
    public UnityEngine.UI.Text nameText = null;
    public UnityEngine.UI.Image profileImage = null;
    public DCTab expStat;

    void OnEnable()
    {
        if (!StartFlag.isStart) return;

        UpdateProfile ();
    }
    void OnDisable()
    {
        if (!StartFlag.isStart) return;
    }

    void UpdateProfile()
    {
        if (profileImage != null) 
        {
            profileImage.sprite = SpriteProvider.Instance.GetSprite ("sample-profile");
        }
        if (nameText != null)
        {
            nameText.text = "playerName";
        }
    }
}
