/*
 * Draws a ball's level, experience gauge and three stat gauges. It reads the player's upgrade
 * record if one exists and falls back to the item's base stats otherwise. Initialize and Refresh
 * redraw the values at once. The sprite and material load one frame later, in Update, through
 * _loadedFlag, and load again whenever the object is disabled or redrawn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BallStatDisplay : MonoBehaviour {
    public Image ballImage;
    public Renderer ballRenderer;
    public Text levelText;
    public Image expGauge;
    public Image expGaugeBg;
    public Sprite[] expSprite;
    public Image [] statGauge;

    [HideInInspector] public string _ballId;

    ItemStatic _itemStatic;
    ItemUpgradeInfo _itemUpgradeInfo;

    /// <summary>
    /// False means the ball sprite and material still need loading on the next Update.
    /// </summary>
    bool _loadedFlag;

    public void Initialize(string ballId) {
        _loadedFlag = false;

        _ballId = ballId;

        _itemStatic = ItemStatic.dict[ballId];
        UserData ud = DataClass.Instance.userData;
        // A null record means a ball that has not been upgraded yet: level and exp read as 0 and
        // the stats come from ItemStatic.
        _itemUpgradeInfo = ud.upgradeDict.ContainsKey(_ballId) ? ud.upgradeDict[_ballId] : null;

        UpdateUI();
    }

    public void Refresh() {
        UpdateUI();
    }

    void OnDisable() {
        if (ballImage != null && ballImage.sprite != null) {
            ballImage.sprite = null;
        }
        // The sprite cleared here loads again on the first Update after re-enabling.
        _loadedFlag = false;
    }

    void Update() {
        if (!_loadedFlag) {
            _loadedFlag = true;
            if (ballImage != null) {
                ballImage.sprite = Resources.Load<Sprite>(_itemStatic.sprPath);
            }
            if (ballRenderer != null) {
                ballRenderer.sharedMaterial = Resources.Load(_itemStatic.matPath) as Material;
            }

        }
    }

    void UpdateUI() {
        _loadedFlag = false;

        int level = _itemUpgradeInfo == null ? 0 : _itemUpgradeInfo._level;
        int exp = _itemUpgradeInfo == null ? 0 : _itemUpgradeInfo._exp;
        int power = _itemUpgradeInfo == null ? _itemStatic.power : _itemUpgradeInfo._power;
        int spin = _itemUpgradeInfo == null ? _itemStatic.spin : _itemUpgradeInfo._spin;
        int accuracy = _itemUpgradeInfo == null ? _itemStatic.accuracy : _itemUpgradeInfo._accuracy;

        int reqExp = ItemUpgradeInfo.GetRequireExpForLevel(level);

        levelText.text = (level + 1).ToString();

        // Level 5 and above shows a full green gauge. Below that, the sprite is picked by the
        // required exp, so a reqExp of 3 uses expSprite[2], and the fill is exp/reqExp. For
        // example, 1 of 3 gives 0.33.
        if (level >= 5) {
            expGauge.sprite =  expGaugeBg.sprite = expGauge.sprite = expSprite[0];
            expGauge.fillAmount = 1f;
            expGauge.color = new Color(0f, 1f, 0.33f, 1f);
        }
        else {
            expGauge.sprite =  expGaugeBg.sprite = expGauge.sprite = expSprite[reqExp -1];
            expGauge.fillAmount = (float)exp / (float)reqExp;
            expGauge.color = new Color(0.95f, 1f, 0f, 1f);
        }

        // Each stat fills in fifths (3 gives 0.6), and each gauge is set only if the array is long
        // enough.
        if (statGauge != null && statGauge.Length > 0) statGauge[0].fillAmount = power / 5f;
        if (statGauge != null && statGauge.Length > 1) statGauge[1].fillAmount = spin / 5f;
        if (statGauge != null && statGauge.Length > 2) statGauge[2].fillAmount = accuracy / 5f;


    }
}
