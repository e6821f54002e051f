/*
 * Serializable player save data. Currency counts are kept in ObscuredInt fields, and each one is
 * exposed through a property that floors the value at zero and raises a change event. It also
 * tracks level and experience with carry-over, cost checks and payments, a keyed flag table, and
 * equipment lists. After loading, DataInit must run before equip or cost calls, because it creates
 * missing collections and sub-objects and grants default items.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class UserData
{
    // 버전
    public int version = 0;

    // 자원
    [SerializeField]
    private ObscuredInt bucks;
    /// <summary>
    /// The change events are excluded from serialization, so listeners must be attached again after
    /// each load.
    /// </summary>
    [NonSerialized]
    public DCAction<int> OnBucksChange;
    [SerializeField]
    private ObscuredInt coin = 0;
    [NonSerialized]
    public DCAction<int> OnCoinChange;
    [SerializeField]
    private ObscuredInt deckNor = 0;
    [NonSerialized]
    public DCAction<int> OnDeckNorChange;
    [SerializeField]
    private ObscuredInt deckPrm = 0;
    [NonSerialized]
    public DCAction<int> OnDeckPrmChange;
    [SerializeField]
    private ObscuredInt joker = 0;
    [NonSerialized]
    public DCAction<int> OnJokerChange;
    [SerializeField]
    private ObscuredInt vsFree = 0;
    [NonSerialized]
    public DCAction<int> OnVsFreeChange;

    // 경험치
    [SerializeField]
    private ObscuredInt level = 0;
    /// <summary>
    /// Receives the stored level and the requested change measured before clamping.
    /// </summary>
    [NonSerialized]
    public DCAction<int, int> OnLevelChange;
    [SerializeField]
    private ObscuredInt exp = 0;
    [NonSerialized]
    public DCAction<int> OnExpChange;

    // 경기기록
    public PlayerStat playerStat;

    // 일일 미션 정보
    public MissionDailyData missionDailyData;

    // 다음 일반 덱 랜덤 시드
    public int deckNormalRandomSeed = 0;
    // 다음 프리미엄 덱 랜덤 시드
    public int deckPremiumRandomSeed = 0;
    // 다음 랜덤 볼 카드 랜덤 시드
    public int randomBallCardRandomSeed = 0;
    // 3시간에 1회 버튼 활성화 체크
    private double lastRewardAdBucksTime;
    [NonSerialized]
    public DCAction<double> OnLastRewardAdBucksTimeChange;
    // 일일 랜덤 카드 정보
    public DailyRandomCardData dailyRandomCardData;
    // 프리킥 경기기록
    public GameRecordData freekickRecord;
    // 드리블 경기기록
    public GameRecordData dribbleRecord;
    // 총 플레이 시간
    public float totalPlayTime;

    // 현재 장착 아이템 목록
    public List<string>  equippedItemList;
    // 구매된 슈트 목록
    public List<string>  purchasedItemList;
    // 업그레이드된 아이템 목록
    public Dictionary<string, ItemUpgradeInfo> upgradeDict;

    // 튜토리얼 완료 여부
    public Dictionary<string, ObscuredInt> flag;

    // 생성자
    public UserData() { }

    /// <summary>
    /// Every set raises OnBucksChange, even if the value did not change. Negative results are
    /// floored, so Bucks -= 50 at a balance of 30 stores 0.
    /// </summary>
    public int Bucks
    {
        get
        {
            return (int)bucks;
        }
        set
        {
            bucks = Mathf.Max(value, 0);
            OnBucksChange.doAction((int)bucks);
        }
    }
    public int Coin
    {
        get
        {
            return (int)coin;
        }
        set
        {
            coin = Mathf.Max(value, 0);
            OnCoinChange.doAction((int)coin);
        }
    }
    public int DeckNor
    {
        get
        {
            return (int)deckNor;
        }
        set
        {
            deckNor = Mathf.Max(value, 0);
            OnDeckNorChange.doAction((int)deckNor);
        }
    }
    public int DeckPrm
    {
        get
        {
            return (int)deckPrm;
        }
        set
        {
            deckPrm = Mathf.Max(value, 0);
            OnDeckPrmChange.doAction((int)deckPrm);
        }
    }
    public int Joker
    {
        get
        {
            return (int)joker;
        }
        set
        {
            joker = Mathf.Max(value, 0);
            OnJokerChange.doAction((int)joker);
        }
    }

    public int VsFree
    {
        get
        {
            return (int)vsFree;
        }
        set
        {
            vsFree = Mathf.Max(value, 0);
            OnVsFreeChange.doAction((int)vsFree);
        }
    }

    // 레벨
    public int Level
    {
        get
        {
            return (int)level;
        }
        set
        {
            int diffLevel = value - (int)level;
            // diffLevel uses the unclamped request. Setting 17 from level 14 stores 15 but reports
            // a difference of 3.
            level = Mathf.Clamp(value, 0, 15);
            OnLevelChange.doAction((int)level, diffLevel);
        }
    }
    public int Exp
    {
        get
        {
            return (int)exp;
        }
        set
        {
            // At level 15 or above, experience is always stored as 0.
            exp  = ((int)level >= 15) ? 0 : Mathf.Max(value, 0);
            // Carries surplus experience into level-ups. For example, at level 2 with requirements
            // 100, 150 and 200 for levels 2, 3 and 4, setting 300 leaves 200 at level 3, then 50
            // at level 4, which is below 200, so the loop stops.
            if ((int)exp >= AppData.Instance.GetRequireExpForLevel((int)level))
            {
                int lv = ((int)level);
                int vexp = (int)exp;
                while (true)
                {
                    vexp -= AppData.Instance.GetRequireExpForLevel(lv);
                    lv ++;
                    if (vexp < AppData.Instance.GetRequireExpForLevel(lv))
                    {
                        break;
                    }
                }
                
                exp = (lv >= 15) ? 0 : vexp;
                // Goes through the Level property, so OnLevelChange fires with the total gain, and
                // it fires before OnExpChange.
                Level = Mathf.Clamp(lv, 0, 15);
            }
            OnExpChange.doAction((int)exp);
        }
    }

    public double LastRewardAdBucksTime
    {
        get
        {
            return lastRewardAdBucksTime;
        }
        set
        {
            lastRewardAdBucksTime = value;
            OnLastRewardAdBucksTimeChange.doAction(lastRewardAdBucksTime);
        }
    }

    // 게임모드에 따른 경기기록 반환
    public GameRecordData GetGameRecordData(DCGameMode gameMode)
    {
        // Modes other than Freekick and Dribble have no record and return null.
        switch (gameMode)
        {
            case DCGameMode.Freekick:
                return freekickRecord;
            case DCGameMode.Dribble:
                return dribbleRecord;
        }
        return null;
    }

    // 아이템 타입에 따른 장착 아이템 이름 확인
    public string GetEquippedItemOf(ItemType itemType)
    {
        // Returns the first equipped name whose ItemStatic has the given type. Every name in the
        // list must be a key of ItemStatic.dict.
        if (equippedItemList == null) return null;

        for (int i = 0; i < equippedItemList.Count; ++i)
        {
            if (ItemStatic.dict[equippedItemList[i]].itemType == itemType)
            {
                return equippedItemList[i];
            }
        }
        return null;
    }

    // 아이템 타입에 따른 장착 아이템 데이터 확인
    public ItemStatic GetEquippedItemStaticOf(ItemType itemType)
    {
        if (equippedItemList == null) return null;

        for (int i = 0; i < equippedItemList.Count; ++i)
        {
            if (ItemStatic.dict[equippedItemList[i]].itemType == itemType)
            {
                return ItemStatic.dict[equippedItemList[i]];
            }
        }
        return null;
    }

    // 아이템 장착
    public void EquipItem(ItemStatic itemData)
    {
        // Keeps at most one equipped item per type by removing the old one first. The item is
        // stored under its gameObject name, and equippedItemList must already exist, as DataInit
        // ensures.
        string itemName = GetEquippedItemOf(itemData.itemType);
        // 아이템타입이 이미 존재 하면
        if (!string.IsNullOrEmpty(itemName))
        {
            // 기존에 끼고 있던 장비는 삭제
            equippedItemList.Remove(itemName);
        }

        // 신규 장비 추가
        equippedItemList.Add(itemData.gameObject.name);
    }

    // Flag 정보 가저오기( 없으면 -1 반환 )
    public int GetFlag(string id)
    {
        // Keys are stored after passing through ObscuredString.EncryptDecrypt, so GetFlag and
        // SetFlag must both transform the id the same way. A result of -1 means the flag was never
        // set, which keeps it distinct from a stored 0.
        if (flag == null)
        {
            flag = new Dictionary<string, ObscuredInt>();
        }

        if (flag.ContainsKey(ObscuredString.EncryptDecrypt(id)))
        {
            return flag[ObscuredString.EncryptDecrypt(id)];
        }
        else
        {                
            return -1;
        }
    }

    // flag 셋팅
    public void SetFlag(string id, int num = 1)
    {
        if (flag == null)
        {
            flag = new Dictionary<string, ObscuredInt>();
        }

        // Overwrites any earlier value. num defaults to 1.
        flag[ObscuredString.EncryptDecrypt(id)] = num;
    }

    // 비용을 낼 수 있는가?
    public bool IsExistCost(DCCost cost)
    {
        // 종류에 따라 처리
        switch (cost.type)
        {
            // 사용 불가
            case DCCostType.notAvailable:
                // Only checks the balance. ConsumeCost repeats the same comparisons before
                // deducting, so callers do not have to call both. A balance equal to the amount is
                // enough.
                return false;  // 리턴 처리
            // 공짜
            case DCCostType.free:
                return true;   // 리턴 처리
            // 다이아몬드
            case DCCostType.bucks:
                if ((int)bucks >= cost.amount)
                {
                    return true;
                }
                break;
            // 골드
            case DCCostType.coin:
                if ((int)coin >= cost.amount)
                {
                    return true;
                }
                break;
            // 일반 팩
            case DCCostType.deckNor:
                if ((int)deckNor >= cost.amount)
                {
                    return true;
                }
                break;
            // 프리미엄 팩
            case DCCostType.deckPrm:
                if ((int)deckPrm >= cost.amount)
                {
                    return true;
                }
                break;
            // 조커
            case DCCostType.joker:
                if ((int)joker >= cost.amount)
                {
                    return true;
                }
                break;
            // 버스 프리 티켓
            case DCCostType.vsFree:
                if ((int)vsFree >= cost.amount)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    // 아이템 소비 처리
    public bool ConsumeCost(DCCost cost)
    {
        // 비용 지불
        switch (cost.type)
        {
            // 다이아몬드
            case DCCostType.bucks:
                // Deducts through the property so the change event fires. Because the check
                // passed, the floor at zero does not alter the result for a non-negative amount.
                if ((int)bucks >= cost.amount)
                {
                    Bucks -= cost.amount;
                    return true;
                }
                break;
            // 골드
            case DCCostType.coin:
                if ((int)coin >= cost.amount)
                {
                    Coin -= cost.amount;
                    return true;
                }
                break;
            // 일반 팩
            case DCCostType.deckNor:
                if ((int)deckNor >= cost.amount)
                {
                    DeckNor -= cost.amount;
                    return true;
                }
                break;
            // 프리미엄 팩
            case DCCostType.deckPrm:
                if ((int)deckPrm >= cost.amount)
                {
                    DeckPrm -= cost.amount;
                    return true;
                }
                break;
            // 조커
            case DCCostType.joker:
                if ((int)joker >= cost.amount)
                {
                    Joker -= cost.amount;
                    return true;
                }
                break;
            // 버스 프리 티켓
            case DCCostType.vsFree:
                if ((int)vsFree >= cost.amount)
                {
                    VsFree -= cost.amount;
                    return true;
                }
                break;
            // 공짜
            case DCCostType.free:
                return true;
            // 사용 불가
            case DCCostType.notAvailable:
                return false;
        }
        // Any type without a case pays nothing and reports failure.
        return false;
    }

    // 재화 획득
    public void AddCost(DCCost cost)
    {
        // 재화
        if (cost == null)
            return;

        // free and notAvailable leave every balance unchanged. The other types add through the
        // properties, so a negative amount that would drop below zero floors at 0.
        switch (cost.type)
        {
            case DCCostType.free:       // 공짜
            case DCCostType.notAvailable:
                break;
            // 다이아몬드
            case DCCostType.bucks:
                Bucks += cost.amount;
                break;
            // 골드
            case DCCostType.coin:
                Coin += cost.amount;
                break;
            // 일반 팩
            case DCCostType.deckNor:
                DeckNor += cost.amount;
                break;
            // 프리미엄 팩
            case DCCostType.deckPrm:
                DeckPrm += cost.amount;
                break;
            // 조커
            case DCCostType.joker:
                Joker += cost.amount;
                break;
            // 버스 프리 티켓
            case DCCostType.vsFree:
                VsFree += cost.amount;
                break;
        }
    }

    /// <summary>
    /// Same mapping as the DCCost overload, taking the type and amount separately.
    /// </summary>
    public void AddCost(DCCostType type, int amount)
    {
        switch (type)
        {
            case DCCostType.free:       // 공짜
            case DCCostType.notAvailable:
                break;
            // 다이아몬드
            case DCCostType.bucks:
                Bucks += amount;
                break;
            // 골드
            case DCCostType.coin:
                Coin += amount;
                break;
            // 일반 팩
            case DCCostType.deckNor:
                DeckNor += amount;
                break;
            // 프리미엄 팩
            case DCCostType.deckPrm:
                DeckPrm += amount;
                break;
            // 조커
            case DCCostType.joker:
                Joker += amount;
                break;
            // 버스 프리 티켓
            case DCCostType.vsFree:
                VsFree += amount;
                break;
        }
    }

    // 데이터 초기화
    public void DataInit()
    {
        // Fills in collections that are missing from older or empty saves, and leaves existing
        // contents alone.
        if (equippedItemList == null)
        {
            equippedItemList = new List<string>();
        }

        if (purchasedItemList == null)
        {
            purchasedItemList = new List<string>();
        }

        if (upgradeDict == null)
        {
            upgradeDict = new Dictionary<string, ItemUpgradeInfo>();
        }

        // All three seeds are generated together, only when the normal seed is 0. Range with int
        // bounds excludes the upper bound, so seeds fall in 1 to 999999 and are never 0, and this
        // runs once per save.
        if (deckNormalRandomSeed == 0)
        {
            deckNormalRandomSeed = UnityEngine.Random.Range(1, 1000000);
            deckPremiumRandomSeed = UnityEngine.Random.Range(1, 1000000);
            randomBallCardRandomSeed = UnityEngine.Random.Range(1, 1000000);
        }

        // 기본 지급 아이템
        string[] defaultItemIdList = new string[] { "char01", "char02", "char03", "char04", "char05", "char06", "char07", "char08", "char09", "char10", 
                                                    "uUp01", "uDn01", "sc01", "sh01", "ball01", "ha01" };
        // Each default item is added to the purchased list at most once. It is equipped only when
        // no item of its type is equipped, so the player's own choices survive repeated calls.
        for (int i = 0; i < defaultItemIdList.Length; ++i)
        {
            if (!purchasedItemList.Contains(defaultItemIdList[i]))
            {
                purchasedItemList.Add(defaultItemIdList[i]);
            }

            ItemStatic defaultItem = ItemStatic.dict[defaultItemIdList[i]];
            ItemStatic equippedItem = GetEquippedItemStaticOf(defaultItem.itemType);
            if (equippedItem == null)
            {
                EquipItem(defaultItem);
            }
        }

        // upgradeDict 업데이트
        for (int i = 0; i < purchasedItemList.Count; ++i)
        {
            // Each purchased item with stats and no upgrade entry gets one seeded from its base
            // stats, keyed by gameObject name. Existing entries keep their upgrades.
            ItemStatic itemData = ItemStatic.dict[purchasedItemList[i]];
            if (itemData.hasStat && !upgradeDict.ContainsKey(itemData.gameObject.name))
            {
                upgradeDict.Add(itemData.gameObject.name, new ItemUpgradeInfo(itemData.power, itemData.spin,
                                                                              itemData.accuracy, itemData.goalKeeping));
            }
        }

        // Creates the missing object, then always calls DataInit on it so it can do its own setup.
        if (missionDailyData == null)
        {
            missionDailyData = new MissionDailyData();
        }
        missionDailyData.DataInit();

        if (dailyRandomCardData == null)
        {
            dailyRandomCardData = new DailyRandomCardData();
        }
        dailyRandomCardData.DataInit();

        if (playerStat == null)
        {
            playerStat = new PlayerStat();
        }

        if(freekickRecord == null)
        {
            freekickRecord = new GameRecordData();
        }

        if(dribbleRecord == null)
        {
            dribbleRecord = new GameRecordData();
        }
    }
}
