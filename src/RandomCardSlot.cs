/*
 * Shows one slot of the daily random-ball shop, using slotNum as the index into the user's daily
 * random card data. Refresh reloads the slot's entry and redraws it. Buying spends currency,
 * lowers the remaining count, records first ownership, and opens a card popup whose callback saves
 * the data.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomCardSlot : MonoBehaviour
{
    public int slotNum;

    public Renderer ballRenderer;
    public Text remainNum;
    public DCTab stateTab;
    public DCCostControl ballCost;

    private bool _hasDetailWindow = false;
    private GameObject _detailWindow;
    public EquipSlotBall detail;
    private DailyRandomCardData.CardEntity _cardEntity;

    void OnEnable()
    {
        if (!StartFlag.isStart) { return; }

        Refresh();
    }

    public void Refresh()
    {
        _cardEntity = DataClass.Instance.userData.dailyRandomCardData.randomCard[slotNum];
        detail.Initialize(_cardEntity._cardId, null);
        UpdateUI();
    }

    void OnDisable()
    {
        if (_hasDetailWindow)
        {
            GameObjectProvider.Instance.KillObject(_detailWindow);
        }

        if (ballRenderer != null && ballRenderer.sharedMaterial != null)
        {
            // UpdateUI loaded this material through Resources.Load, so it is unloaded and cleared
            // each time the slot is disabled.
            Resources.UnloadAsset(ballRenderer.sharedMaterial);
            ballRenderer.sharedMaterial = null;
        }
    }

    void UpdateUI()
    {
        ballCost.Cost = AppData.Instance.randomDailyCardCost;
        remainNum.text = _cardEntity._remainCount.ToString();
        // Tab 1 is the sold-out state, shown once the remaining count reaches 0.
        stateTab.TabSelect(_cardEntity._remainCount == 0 ? 1 : 0);

        ballRenderer.sharedMaterial = Resources.Load(ItemStatic.dict[_cardEntity._cardId].matPath) as Material;
    }

    // 1개 구입
    public void ButtonAct_BuyCard()
    {
        UserData userData = DataClass.Instance.userData;
        if (userData.upgradeDict.ContainsKey(_cardEntity._cardId))
        {
            // A ball already at upgrade level 5 or higher cannot be bought from this slot.
            if (userData.upgradeDict[_cardEntity._cardId]._level >= 5)
                return;
        }

        if (userData.ConsumeCost(AppData.Instance.randomDailyCardCost))
        {
            DCUtility.soundPopAtOrigin("statUp");
            _cardEntity._remainCount--;

            ItemStatic info = ItemStatic.dict[_cardEntity._cardId];

            bool isNew = false;
            // The first purchase records ownership and creates the ball's upgrade entry from its
            // base stats.
            if (!userData.purchasedItemList.Contains(_cardEntity._cardId))
            {
                isNew = true;
                userData.purchasedItemList.Add(_cardEntity._cardId);
                userData.upgradeDict.Add(_cardEntity._cardId, new ItemUpgradeInfo(info.power, info.spin, info.accuracy, info.goalKeeping));
            }

            RandomBallCardOpen cardOpenObj = PrefabProvider.Instance.InstancePrefab("cardOpenRandBall", null, "UIAnchor").GetComponent<RandomBallCardOpen>();
            cardOpenObj.Initialize(_cardEntity._cardId, isNew, BuyCardComplete);

            UpdateUI();
        }
        else
        {
            NotEnoughCredit.PopNotEnoughDig(AppData.Instance.randomDailyCardCost);
        }
    }

    void BuyCardComplete()
    {
        // Saving happens when the popup finishes, not at the moment of purchase.
        DataClass.Instance.SaveUserData();
        detail.Refresh();
    }
}
