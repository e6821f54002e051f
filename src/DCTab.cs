using UnityEngine;

/// <summary>
/// Shows one of its tabs and hides the others; -1 hides them all.
/// </summary>
public class DCTab : MonoBehaviour
{
    public GameObject[] tabs;

    public int tabLength
    {
        get { return tabs.Length; }
    }

    public void TabSelect(int num)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i] != null)
                tabs[i].SetActive(i == num);
        }
    }
}
