/*
 * Each time it is enabled, shows the Google image and hides the iOS one.
 */
using UnityEngine;

public class PlatformSelectImg : MonoBehaviour
{
    public GameObject googleImg;
    public GameObject iOSImg;
    void OnEnable()
    {
        googleImg.SetActive(true);
        iOSImg.SetActive(false);
    }
}
