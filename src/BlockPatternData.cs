using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Each instance registers itself by id on Awake, and MakeList then splits the registry into
/// per-level lists sorted by id, so list index order is stable.
/// </summary>
public class BlockPatternData : MonoBehaviour {
    #region STATIC_PART
    public static Dictionary<string, BlockPatternData> dict;
    public static List<BlockPatternData> list0;
    public static List<BlockPatternData> list1;
    public static List<BlockPatternData> list2;
    public static List<BlockPatternData> list3;
    public static List<BlockPatternData> list4;

    #endregion
    public string id;           //NORMAL_PATTERN, CUSTOM_PATTERN
    public int level;           //PatternGeneratorLevel 배열의 index에 대응됨.
    public Vector2 interval;    //패턴의 간격. 원이 들어갈 만한 간격으로 설정하는 것이 좋음.
    public int row;             //[열] 2차원 배열이라고 생각하면 쉬움. 횡에 들어가는 블록 총 갯수
    public int column;          //[행] 2차원 배열이라고 생각하면 쉬움. 종에 들어가는 블록 총 갯수
    public BlockPatternOption[] pattern;

    void Awake() {
        // Lazy creation lets whichever instance wakes first build the shared containers; the lists
        // stay empty until MakeList runs.
        if(dict == null) { dict = new Dictionary<string, BlockPatternData>(); }
        if (list0 == null) { list0 = new List<BlockPatternData>(); }
        if(list1 == null) { list1 = new List<BlockPatternData>(); }
        if (list2 == null) { list2 = new List<BlockPatternData>(); }
        if (list3 == null) { list3 = new List<BlockPatternData>(); }
        if (list4 == null) { list4 = new List<BlockPatternData>(); }

        // A duplicate id keeps the first instance that woke and silently drops the later one.
        if (!dict.ContainsKey(this.id)) {
            dict.Add(this.id, this);
        }
    }
    /// <summary>
    /// Call only after every pattern has run Awake, because instances registered later are missing
    /// until this runs again. Levels outside 0 to 4 stay in dict but land in no list.
    /// </summary>
    public static void MakeList() {
        list0 = dict.Where(kp => kp.Value.level == 0).OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
        list1 = dict.Where(kp => kp.Value.level == 1).OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
        list2 = dict.Where(kp => kp.Value.level == 2).OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
        list3 = dict.Where(kp => kp.Value.level == 3).OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
        list4 = dict.Where(kp => kp.Value.level == 4).OrderBy(kp => kp.Key).Select(kp => kp.Value).ToList();
    }
}

[Serializable]
public class BlockPatternOption {
    public int type;        //블록의 타입. BlockTypeTable,cs 참조.
    public bool[] position; //위치. room에서  bool[5]를 갖고 있으며, L,R,T,B,C 순서로 있음.
    public float correction; //소환 보정값 부동소수점 상관없이 다 더해짐. BlockTypeTable.cs에서 GroundPos 옵션를 참조
}
