/*
 * Runs the deck shop tab and the daily random-ball shop tab. UpdateUI syncs both tab controls,
 * shows prices from AppData, and enables the rewarded-ad button of the visible tab only if an ad
 * is ready and that ad reward has not been used today. Buying a deck, a deck ad reward and opening
 * a stored deck all start a deck opener with the "select" argument. A refresh resets the daily
 * random cards and redraws every active RandomCardSlot. Ad usage times are stored in SettingData
 * as strings and compared by calendar date.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DeckShopUI : MonoBehaviour
{
    public DCTab shopTab;
    public DCTab tabSelect;

    private int _currentTab;

    public DCCostControl randBallRefreshCost;
    public GameObject randomShuffleEffect;

    public DCCostControl deckNormlCost;
    public DCCostControl deckPremiumCost;
    public Button rewardAdsButton;
    public GameObject rewardAdsBadgeObj;

    public Button rewardAdsRefreshButton;
    public GameObject rewardAdsRefreshBadgeObj;

    void OnEnable()
    {
        // Does nothing until StartFlag.isStart is set, leaving the effect and the tabs as they
        // were.
        if (!StartFlag.isStart) { return; }

        // Hides the shuffle effect left on by an earlier refresh before the current tab is
        // redrawn.
        randomShuffleEffect.SetActive(false);
        TabSelect(_currentTab);
    }

    public void ButtonAct_TabSelect(int num)
    {
        // Selecting the tab that is already open is ignored, so the UI is not rebuilt when nothing
        // changed.
        if (_currentTab == num)
        {
            return;
        }
        TabSelect(num);
    }

    void TabSelect(int num)
    {
        _currentTab = num;

        UpdateUI();
    }

    void UpdateUI()
    {
        shopTab.TabSelect(_currentTab);
        tabSelect.TabSelect(_currentTab);

        randBallRefreshCost.Cost = AppData.Instance.randomDailyCardRefreshCost;

        deckNormlCost.Cost = AppData.Instance.deckNormalCost;
        deckPremiumCost.Cost = AppData.Instance.deckPremiumCost;

        bool adsReady = false;
        // Only the ad controls of the visible tab are updated. Tab 0 has the free deck ad and tab
        // 1 has the free refresh ad.
        switch (_currentTab)
        {
            case 0:
                adsReady = ADSController.IsVideoReady() && IsRewardAdsDeckNorAvailable();
                rewardAdsBadgeObj.SetActive(adsReady);
                rewardAdsButton.interactable = adsReady;

                break;
            case 1:
                adsReady = ADSController.IsVideoReady() && IsRewardAdsRefreshAvailable();
                rewardAdsRefreshBadgeObj.SetActive(adsReady);
                rewardAdsRefreshButton.interactable = adsReady;
                break;
        }
    }

    // Deck
    public void ButtonAct_BuyDeckPremium()
    {
        UserData userData = DataClass.Instance.userData;

        // 조건에 따라서 덱 열기
        if (userData.ConsumeCost(AppData.Instance.deckPremiumCost))
        {
            GameServiceManager.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID", null);
            // The "select" argument makes the deck opener start in just-buy mode.
            GameObjectProvider.Instance.StartupObject("deckOpenPremium", "select");
            DCUtility.soundPopAtOrigin("statUp");
        }
        else
        {
            NotEnoughCredit.PopNotEnoughDig(AppData.Instance.deckPremiumCost);
        }
    }

    public void ButtonAct_BuyDeckNormal()
    {
        UserData userData = DataClass.Instance.userData;

        // 조건에 따라서 덱 열기
        if (userData.ConsumeCost(AppData.Instance.deckNormalCost))
        {
            GameObjectProvider.Instance.StartupObject("deckOpenNormal", "select");
            DCUtility.soundPopAtOrigin("statUp");
        }
        else
        {
            NotEnoughCredit.PopNotEnoughDig(AppData.Instance.deckNormalCost);
        }
    }

    public void ButtonAct_GetRewardAdsDeck()
    {
        // This handler does not check the daily limit itself. The button is usable only when
        // UpdateUI found the ad available.
        ADSController.PriorityShowUnity((bool success) =>
            {
                if (success)
                {
                    CallbackRewardAds(0);
                }
            });
    }

    void CallbackRewardAds(int result)
    {
        if (result == 0)
        {
            // Stores the current local time, so IsRewardAdsDeckNorAvailable returns false until
            // the next calendar day.
            SettingData.Instance.lastRewardsAdsDeckNorTime = DateTime.Now.ToString();
            SettingData.Instance.SaveSetting();

            rewardAdsBadgeObj.SetActive(false);
            rewardAdsButton.interactable = false;

            GameObjectProvider.Instance.StartupObject("deckOpenNormal", "select");
        }
    }

    public void ButtonAct_StoredDeckNormal()
    {
        // A stored deck is taken only when at least one remains, and the count is lowered before
        // the opener starts.
        if (DataClass.Instance.userData.DeckNor > 0)
        {
            DataClass.Instance.userData.DeckNor--;
            GameObjectProvider.Instance.StartupObject("deckOpenNormal", "select");
        }
    }

    public void ButtonAct_StoredDeckPremium()
    {
        if (DataClass.Instance.userData.DeckPrm > 0)
        {
            DataClass.Instance.userData.DeckPrm--;
            GameObjectProvider.Instance.StartupObject("deckOpenPremium", "select");
        }
    }

    public void ButtonAct_StoredJoker()
    {
        UserData userData = DataClass.Instance.userData;
        if (userData.Joker > 0)
        {
            SelectBall selectBall = GameObjectProvider.Instance.GetObject("selectBall").GetComponent<SelectBall>();
            GameObjectProvider.Instance.StartupObject(selectBall.gameObject, null);
            // Passes in the current joker count. The selection screen reports how many were used,
            // and Action_SelectBallDone subtracts that number.
            selectBall.Initialize(userData.Joker, Action_SelectBallDone, true);
        }
    }

    void Action_SelectBallDone(int useCount)
    {
        DataClass.Instance.userData.Joker -= useCount;
    }

    // Random Shop
    public void ButtonAct_RandomBallRefresh()
    {
        Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
        dlg.Init(Localization.Get("refreshBall"), null,
            Localization.Get("refreshBallDesc"),
            Localization.Get("yes"), Localization.Get("no"), Act_RandomBallRefresh);
    }

    public void ButtonAct_GetRewardAdsRefresh()
    {
        Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
        dlg.Init(Localization.Get("refreshBall"), SpriteProvider.Instance.GetSprite("icon-rewardAd-big"),
            Localization.Get("refreshBallDesc"),
            Localization.Get("yes"), Localization.Get("no"), CallbackRewardRefresh);
    }

    void CallbackRewardRefresh(int result)
    {
        if (result == 0)
        {
            ADSController.PriorityShowUnity((bool success) =>
                {
                    if (success)
                    {
                        // After a watched ad the refresh is free. It records the time, disables
                        // the ad button, and then does the same reset and slot redraw as a paid
                        // refresh.
                        SettingData.Instance.lastRewardsAdsRefreshTime = DateTime.Now.ToString();
                        SettingData.Instance.SaveSetting();

                        rewardAdsRefreshBadgeObj.SetActive(false);
                        rewardAdsRefreshButton.interactable = false;

                        DataClass.Instance.userData.dailyRandomCardData.ResetData();

                        // FindObjectsOfType returns only active slots. Inactive slots pick up the
                        // new cards in their own OnEnable.
                        RandomCardSlot[] randCardSlots = FindObjectsOfType<RandomCardSlot>();
                        if (randCardSlots != null && randCardSlots.Length > 0)
                        {
                            for (int i = 0; i < randCardSlots.Length; i++)
                            {
                                randCardSlots[i].Refresh();
                            }
                        }

                        randomShuffleEffect.SetActive(true);
                        DCUtility.soundPopAtOrigin("levelUp");

                        ToasterMessage.Instance.SetSimpleMessage(Localization.Get("refresh"), 1f);
                    }
                });
        }
    }

    public void Act_RandomBallRefresh(int selectNum)
    {
        // Any dialog result other than 0 cancels the refresh.
        if (selectNum != 0)
            return;

        UserData userData = DataClass.Instance.userData;

        if (userData.ConsumeCost(AppData.Instance.randomDailyCardRefreshCost))
        {
            userData.dailyRandomCardData.ResetData();

            RandomCardSlot[] randCardSlots = FindObjectsOfType<RandomCardSlot>();
            if (randCardSlots != null && randCardSlots.Length > 0)
            {
                for (int i = 0; i < randCardSlots.Length; i++)
                {
                    randCardSlots[i].Refresh();
                }
            }

            randomShuffleEffect.SetActive(true);
            DCUtility.soundPopAtOrigin("levelUp");
        }
        else
        {
            NotEnoughCredit.PopNotEnoughDig(AppData.Instance.randomDailyCardRefreshCost);
        }
    }

    bool IsRewardAdsDeckNorAvailable()
    {
        var saveDate = DateTime.Parse(SettingData.Instance.lastRewardsAdsDeckNorTime);
        var currentTime = DateTime.Now;

        // Compares calendar dates only. An ad used at 23:50 becomes available again at midnight,
        // while one used earlier the same day stays unavailable.
        if (currentTime.Date > saveDate.Date)
        {
            return true;
        }
        return false;
    }

    bool IsRewardAdsRefreshAvailable()
    {
        var saveDate = DateTime.Parse(SettingData.Instance.lastRewardsAdsRefreshTime);
        var currentTime = DateTime.Now;

        if (currentTime.Date > saveDate.Date)
        {
            return true;
        }
        return false;
    }
}
