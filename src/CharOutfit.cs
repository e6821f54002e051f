/*
 * Dresses a character model from equipped item data: it swaps the head mesh, loads a material per
 * body part from Resources, places or clears a hair prefab under hairAnchor, and moves the parts
 * onto one rendering layer. The layer index is resolved from layerName in Awake, so the outfit
 * methods rely on Awake having run first. OnEnable re-dresses the model and resets the face only
 * once StartFlag.isStart is set and setOutfitWithEnable is true. The parameterless UpdateOutfit
 * reads either the opponent's or the local user's equipment, while the overload takes item ids
 * directly.
 */
using UnityEngine;

public class CharOutfit : MonoBehaviour {
    public string layerName;
    /// <summary>
    /// Layer index looked up from layerName in Awake and applied to every part by SetLayerMask and
    /// to new hair objects.
    /// </summary>
    private int _layerNum;
    public Transform hairAnchor;
    public SkinnedMeshRenderer head;
    public SkinnedMeshRenderer body;
    public SkinnedMeshRenderer upper;
    public SkinnedMeshRenderer down;
    public SkinnedMeshRenderer socks;
    public SkinnedMeshRenderer shoes;

    public bool isVSPlayer;

    /// <summary>
    /// When false, enabling the object leaves the current outfit and face weights alone, so some
    /// other caller has to apply them.
    /// </summary>
    public bool setOutfitWithEnable = true;

    private void Awake() {
        _layerNum = LayerMask.NameToLayer(layerName);
    }

    private void OnEnable() {
        // Before the start flag is set, enabling the object does nothing, so the outfit is not
        // applied at that point.
        if (!StartFlag.isStart) return;

        if (setOutfitWithEnable) {
            UpdateOutfit();
            SetFaceBlend(0);
        }
    }

    private void OnDestroy() {
        // Drops the shared material reference on the head and clothing renderers that still have
        // one.
        if (head != null && head.sharedMaterial != null) { head.sharedMaterial = null; }
        if (upper != null && upper.sharedMaterial != null) { upper.sharedMaterial = null; }
        if (down != null && down.sharedMaterial != null) { down.sharedMaterial = null; }
        if (socks != null && socks.sharedMaterial != null) { socks.sharedMaterial = null; }
        if (shoes != null && shoes.sharedMaterial != null) { shoes.sharedMaterial = null; }
    }

    /// <summary>
    /// Maps typeNum to blend shape weights: 0 sets both shapes to 0, 1 sets shape 0 to 100, and 2
    /// sets shape 1 to 100. Any other value leaves the weights as they are, and a head mesh with
    /// fewer than two blend shapes is never touched.
    /// </summary>
    public void SetFaceBlend(int typeNum) {
        //https://docs.unity3d.com/ScriptReference/SkinnedMeshRenderer.SetBlendShapeWeight.html
        if(head.sharedMesh.blendShapeCount < 2) { return; }
        switch (typeNum) {
            //default = normal
            case 0: {
                head.SetBlendShapeWeight(0, 0);
                head.SetBlendShapeWeight(1, 0);
            }
            break;
            //Cool
            case 1: {
                head.SetBlendShapeWeight(0, 100);
                head.SetBlendShapeWeight(1, 0);
            }
            break;
            //Cute
            case 2: {
                head.SetBlendShapeWeight(0, 0);
                head.SetBlendShapeWeight(1, 100);
            }
            break;
        }
    }

    void SetLayerMask() {
        head.gameObject.layer = _layerNum;
        body.gameObject.layer = _layerNum;
        upper.gameObject.layer = _layerNum;
        down.gameObject.layer = _layerNum;
        socks.gameObject.layer = _layerNum;
        shoes.gameObject.layer = _layerNum;
        // Only the first child of hairAnchor gets the layer; setting gameObject.layer does not
        // carry down to that child's own children.
        if (hairAnchor.childCount > 0) {
            hairAnchor.GetChild(0).gameObject.layer = _layerNum;
        }
    }

    /// <summary>
    /// Expects at least six ids in the order character, upper, lower, socks, shoes, hair. An
    /// unknown id makes the dictionary throw, and if the first item is not an ItemStaticChar, the
    /// as cast gives null and reading headMesh throws.
    /// </summary>
    public void UpdateOutfit(string[] equippedId) {
        ItemStaticChar charItem = ItemStatic.dict[equippedId[0]] as ItemStaticChar;
        ItemStatic uniformUp = ItemStatic.dict[equippedId[1]];
        ItemStatic uniformDown = ItemStatic.dict[equippedId[2]];
        ItemStatic socks = ItemStatic.dict[equippedId[3]];
        ItemStatic shoes = ItemStatic.dict[equippedId[4]];
        ItemStatic hair = ItemStatic.dict[equippedId[5]];

        //Mesh 확인 후 모델 아이템 착용
        this.head.sharedMesh = charItem.headMesh;
        // Head and body both load the material at the character's matPath, so the two renderers
        // share one skin material.
        this.head.sharedMaterial = Resources.Load(charItem.matPath) as Material;
        this.body.sharedMaterial = Resources.Load(charItem.matPath) as Material;
        this.upper.sharedMaterial = Resources.Load(uniformUp.matPath) as Material;
        this.down.sharedMaterial = Resources.Load(uniformDown.matPath) as Material;
        this.socks.sharedMaterial = Resources.Load(socks.matPath) as Material;
        this.shoes.sharedMaterial = Resources.Load(shoes.matPath) as Material;
        if (hair.playablePrefab != null) {
            hairAnchor.FillObject(hair.playablePrefab, false).gameObject.layer = _layerNum;
        }
        else {
            hairAnchor.Clear();
        }

        // Runs after the hair is placed so that the newly filled hair child also ends up on the
        // layer.
        SetLayerMask();
    }

    public void UpdateOutfit() {
        ItemStaticChar charItem;
        ItemStatic uniformUp, uniformDown, socks, shoes, hair;

        // Opponent equipment is used only when isVSPlayer is set and their list holds more than
        // six entries, for example seven. With six or fewer, even a VS player is dressed in the
        // local user's items.
        if (isVSPlayer && FireBaseDBManager.Instance.vsPlayer.equippedItemList.Count > 6) {
            charItem = FireBaseDBManager.Instance.vsPlayer.GetItemStaticOf(ItemType.Character) as ItemStaticChar;
            uniformUp = FireBaseDBManager.Instance.vsPlayer.GetItemStaticOf(ItemType.UniformUp);
            uniformDown = FireBaseDBManager.Instance.vsPlayer.GetItemStaticOf(ItemType.UniformDown);
            socks = FireBaseDBManager.Instance.vsPlayer.GetItemStaticOf(ItemType.Socks);
            shoes = FireBaseDBManager.Instance.vsPlayer.GetItemStaticOf(ItemType.Shoes);
            hair = FireBaseDBManager.Instance.vsPlayer.GetItemStaticOf(ItemType.Hair);
        }
        else {
            #region OFFLINE_MODE
            var ud = DataClass.Instance.userData;
            charItem = ud.GetEquippedItemStaticOf(ItemType.Character) as ItemStaticChar;
            uniformUp = ud.GetEquippedItemStaticOf(ItemType.UniformUp);
            uniformDown = ud.GetEquippedItemStaticOf(ItemType.UniformDown);
            socks = ud.GetEquippedItemStaticOf(ItemType.Socks);
            shoes = ud.GetEquippedItemStaticOf(ItemType.Shoes);
            hair = ud.GetEquippedItemStaticOf(ItemType.Hair);
            #endregion
        }

        //Mesh 확인 후 모델 아이템 착용
        this.head.sharedMesh = charItem.headMesh;
        this.head.sharedMaterial = Resources.Load(charItem.matPath) as Material;
        this.body.sharedMaterial = Resources.Load(charItem.matPath) as Material;
        this.upper.sharedMaterial = Resources.Load(uniformUp.matPath) as Material;
        this.down.sharedMaterial = Resources.Load(uniformDown.matPath) as Material;
        this.socks.sharedMaterial = Resources.Load(socks.matPath) as Material;
        this.shoes.sharedMaterial = Resources.Load(shoes.matPath) as Material;
        if (hair.playablePrefab != null) {
            hairAnchor.FillObject(hair.playablePrefab, false).gameObject.layer = _layerNum;
        }
        else {
            hairAnchor.Clear();
        }

        SetLayerMask();
    }
}
