/*
 * A serializable character profile: name, ids, level and the ids of its equipped items, which
 * GetItemStaticOf looks up in ItemStatic.dict.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterData
{
    public string name;
    public string id;
    public string avatarURL;
    public string flagCode;
    public int level;
    public List<string> equippedItemList;

    // makeItemList false: the owner assigns a list of its own later.
    public CharacterData(bool makeItemList)
    {
        if (makeItemList)
            equippedItemList = new List<string>();
    }

    /// <summary>
    /// Returns the first equipped item of the asked type; ids missing from ItemStatic.dict are
    /// skipped, and a null list gives null.
    /// </summary>
    public ItemStatic GetItemStaticOf(ItemType itemType)
    {
        if (equippedItemList == null) return null;

        for (int i = 0; i < equippedItemList.Count; ++i)
        {
            ItemStatic item;
            if (ItemStatic.dict.TryGetValue(equippedItemList[i], out item) && item.itemType == itemType)
                return item;
        }
        return null;
    }
}
