/*
 * Sets a ball renderer's shared material from an item's material path and moves the renderer onto
 * a named layer. The vs-player ball takes the opponent's equipped ball once their equipped list
 * has more than 6 entries; every other case uses the local user's equipped ball. Enabling the
 * component refreshes the outfit only after StartFlag.isStart is set, and destroying it clears the
 * shared material.
 */
using UnityEngine;

public class BallOutfit : MonoBehaviour
{

    int _layerNum;

    public string layerName = "Default";

    public Renderer ballRenderer;

    public bool isVSPlayer;
    // Use this for initialization
    void Awake()
    {
        // The layer number is looked up once here and reused by each UpdateOutfit call.
        _layerNum = LayerMask.NameToLayer(layerName);
    }

    void OnEnable()
    {
        if (!StartFlag.isStart)
        {
            return;
        }
        UpdateOutfit();
    }

    void OnDestroy()
    {
        if (ballRenderer != null && ballRenderer.sharedMaterial != null)
        {
            ballRenderer.sharedMaterial = null;
        }
    }



    public void UpdateOutfit(string ballId)
    {
        // The indexer throws when ballId is not in ItemStatic.dict.
        var ball = ItemStatic.dict[ballId];
        ballRenderer.sharedMaterial = Resources.Load(ball.matPath) as Material;
        ballRenderer.gameObject.layer = _layerNum;

        Debug.Log("power:" + ball.power);
    }


    public void UpdateOutfit()
    {
        // With 6 or fewer equipped items the vs-player ball falls back to the local user's ball.
        if (isVSPlayer && FireBaseDBManager.Instance.vsPlayer.equippedItemList.Count > 6)
        {
            var ball = FireBaseDBManager.Instance.vsPlayer.GetItemStaticOf(ItemType.Ball);
            ballRenderer.sharedMaterial = Resources.Load(ball.matPath) as Material;
            ballRenderer.gameObject.layer = _layerNum;
            return;
        }
        
        var userBall = DataClass.Instance.userData.GetEquippedItemStaticOf(ItemType.Ball);
        ballRenderer.sharedMaterial = Resources.Load(userBall.matPath) as Material;
        ballRenderer.gameObject.layer = _layerNum;
    }
}
