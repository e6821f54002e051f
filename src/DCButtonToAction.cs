/*
 * Wires a Button on the same object, if any, to ButtonAct.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class DCButtonToAction : MonoBehaviour
{
    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button != null)
            button.onClick.AddListener(ButtonAct);
    }

    public abstract void ButtonAct();
}
