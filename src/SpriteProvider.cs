/*
 * Loads sprites by path under a Resources folder; a missing path gives null.
 */
using UnityEngine;

public class SpriteProvider : MonoBehaviour
{
    public static SpriteProvider Instance;

    void Awake()
    {
        Instance = this;
    }

    public Sprite GetSprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
