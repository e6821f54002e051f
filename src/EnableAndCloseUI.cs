/*
 * Closes the named objects through GameObjectProvider whenever this object is enabled. With
 * forcedDisable they are disabled; otherwise they are quit.
 */
using UnityEngine;

public class EnableAndCloseUI : MonoBehaviour {
    public string[] targetName;
    public bool forcedDisable;
	
	void OnEnable() {
        if (targetName == null) return;

        for (int i = 0; i < targetName.Length; ++i) {
            if (forcedDisable) {
                GameObjectProvider.Instance.DisableObject(targetName[i]);
            }
            else {
                GameObjectProvider.Instance.QuitObject(targetName[i]);
            }
        }
    }
}
