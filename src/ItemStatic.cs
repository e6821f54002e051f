/*
 * Registers item components in a static dictionary keyed by GameObject name as each object wakes,
 * then MakeList builds key-sorted lists per item type from it. Awake registers an item only when
 * StartFlag.isStart is set, and only the first object with a given name is kept. MakeList must run
 * after the items have woken, because GetList returns whatever MakeList last built, or null before
 * that. GetRandomSelectedList draws distinct object names from a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ItemStatic : MonoBehaviour
{

	//-> My Items
	static public Dictionary<string,ItemStatic> dict;

	static public List<ItemStatic> listCharacter;
	static public List<ItemStatic> listHair;
	static public List<ItemStatic> listUniformUp;
	static public List<ItemStatic> listUniformDown;
	static public List<ItemStatic> listShoes;
	static public List<ItemStatic> listSocks;
	static public List<ItemStatic> listBall;
	static public List<ItemStatic> list;

    public ItemType itemType;
	public string	    nameId;
	public Sprite		spr;
	public string		sprPath;
	public string       matPath;
	public GameObject	uiPrefab;
	public GameObject	playablePrefab;

	public DCCost buyCost;

    public bool hasStat;

	public int	power;
	public int	spin;
	public int	accuracy;
	public int	goalKeeping;

    void Awake()
	{
		if(!StartFlag.isStart)
			return;
		if(dict == null)
			dict = new Dictionary<string, ItemStatic>();
		if(!dict.ContainsKey(name))
			dict.Add(name, this);
	}

    void OnEnable()
    {
        // This hides the object right after it is enabled. Awake has already run by then, so the
        // item stays registered while hidden.
        gameObject.SetActive(false);
    }

    static public void MakeList()
    {
        if(null != dict)
        {
			// Each call rebuilds every list from the current dictionary, so items registered since
			// the last call are included. If dict is still null, the lists keep their previous
			// values.
			list            = dict.OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
            listCharacter   = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.itemType == ItemType.Character).Select(pair => pair.Value).ToList();
            listHair        = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.itemType == ItemType.Hair).Select(pair => pair.Value).ToList();
            listShoes       = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.itemType == ItemType.Shoes).Select(pair => pair.Value).ToList();
            listSocks       = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.itemType == ItemType.Socks).Select(pair => pair.Value).ToList();
            listUniformUp   = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.itemType == ItemType.UniformUp).Select(pair => pair.Value).ToList();
            listUniformDown = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.itemType == ItemType.UniformDown).Select(pair => pair.Value).ToList();
            listBall        = dict.OrderBy(pair => pair.Key).Where(pair => pair.Value.itemType == ItemType.Ball).Select(pair => pair.Value).ToList();
        }
    }

    static public List<ItemStatic> GetList(ItemType itemType)
    {
        switch(itemType)
        {
            case ItemType.Character:    return listCharacter;
            case ItemType.Hair:			return listHair;
            case ItemType.Shoes:		return listShoes;
            case ItemType.Socks:		return listSocks;
            case ItemType.UniformUp:	return listUniformUp;
            case ItemType.UniformDown:	return listUniformDown;
            case ItemType.Ball:         return listBall;
            // A type with no list yields null, as does any type before MakeList has filled its
            // list, so callers must check for null.
            default:                    return null;
        }
    }

    //-> 해당 아이템이 몇 개 있든 아이템리스트에서 number 의 길이만큼만 가져온다
    static public List<string> GetRandomSelectedList(List<ItemStatic> list, int num)
    {
        var list_stringID = list.Select(val => val.gameObject.name).ToList();

        List<string> rnd_list = new List<string>();

        // If num exceeds the list size, every name is returned in random order. A num of zero or
        // less returns an empty list.
        int rand_num = Mathf.Min(num, list_stringID.Count);
        int all_count = list_stringID.Count;

        //-> 몇 개 중에 선택해야 한다
        for(int i=0; i<rand_num; ++i)
        {
            // all_count - i is the current size of the shrinking list, so the exclusive upper
            // bound always hits a remaining name. For example, with 5 names and num 3 the draws
            // come from 0..4, then 0..3, then 0..2, and removing each pick prevents repeats.
            int index = UnityEngine.Random.Range(0, all_count - i);
            rnd_list.Add(list_stringID[index]);
            list_stringID.RemoveAt(index);
        }
        return rnd_list;
    }
}
