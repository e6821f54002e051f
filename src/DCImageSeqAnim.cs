using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the frames on the image, animSpeed frames a second.
/// </summary>
public class DCImageSeqAnim : MonoBehaviour
{
    public Image targetImage;
    public Sprite[] frames;
    public float animSpeed = 10f;

    float _frame;

    void Update()
    {
        if (frames == null || frames.Length == 0)
            return;

        _frame = (_frame + Time.deltaTime * animSpeed) % frames.Length;
        targetImage.sprite = frames[(int)_frame];
    }
}
