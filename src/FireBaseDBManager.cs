using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The league opponent: a virtual character made here, no server. Its dribble run raises
/// GameData.CurrentOtherScore over time up to a final score drawn at the start.
/// </summary>
public class FireBaseDBManager : MonoBehaviour
{
    public static FireBaseDBManager Instance;

    public CharacterData vsPlayer;
    // The player's own dribble run is going on.
    public bool isDribblePlay;
    // The opponent's dribble run is going on.
    public bool isVSDribblePlay;

    static readonly string[] virtualNames = { "Alex", "Bruno", "Carlos", "Diego", "Emil", "Felix", "Hugo", "Ivan", "Jonas", "Kenji", "Luca", "Marco", "Nico", "Omar", "Pablo", "Rafael" };

    void Awake()
    {
        Instance = this;
    }

    public void CreateVirtualCharecter()
    {
        int level = DataClass.Instance.userData.Level;

        vsPlayer = new CharacterData(true);
        vsPlayer.name = virtualNames[UnityEngine.Random.Range(0, virtualNames.Length)];
        vsPlayer.id = "virtual";
        vsPlayer.avatarURL = string.Empty;
        vsPlayer.level = Mathf.Clamp(level + UnityEngine.Random.Range(-2, 3), 0, 15);
        // undefined (0) is left out.
        vsPlayer.flagCode = ((FlagCodeEnum)UnityEngine.Random.Range(1, 10)).ToString();
        // One item of each type, so CharOutfit and BallOutfit dress the opponent with all seven.
        foreach (ItemType itemType in Enum.GetValues(typeof(ItemType)))
        {
            List<ItemStatic> list = ItemStatic.GetList(itemType);
            if (list != null && list.Count > 0)
                vsPlayer.equippedItemList.AddRange(ItemStatic.GetRandomSelectedList(list, 1));
        }
    }

    public void ConnectOtherPlay()
    {
        isDribblePlay = true;
        isVSDribblePlay = true;
        StopAllCoroutines();
        StartCoroutine(OtherDribblePlay());
    }

    public void DeconnectOtherPlay()
    {
        StopAllCoroutines();
        isVSDribblePlay = false;
    }

    IEnumerator OtherDribblePlay()
    {
        // Higher leagues field stronger opponents.
        int finalScore = UnityEngine.Random.Range(5, 16) + 5 * GameData.currentLeagueNum;
        while (GameData.CurrentOtherScore < finalScore)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1.2f));
            GameData.CurrentOtherScore++;
        }

        isVSDribblePlay = false;
        // SubGameControl.GameDribbleWaitOtherPlayer leaves the end to this side when the player
        // finished first.
        if (!isDribblePlay)
            SubGameControl.Instance.fsm.SendEvent("GAMEEND");
    }
}
