using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the dribble course ahead of the ball one row at a time from the block patterns of the
/// stage's level, and scores each row the ball gets past while playing.
/// A pattern is `column` rows along z, interval.y apart, each of `row` rooms across x,
/// interval.x apart and centred on this object; pattern[r * row + i] is room i of row r. Each set
/// position flag of a room (L, R, T, B, C) puts a block a quarter interval that way (C in the
/// middle), raised by correction. Patterns follow one another, cycling through the level's list.
/// League runs are endless; otherwise only the rows the stage still needs are laid.
/// </summary>
public class DribbleFieldManager : MonoBehaviour {

    // Block prefab by BlockPatternOption.type (the last one for larger types).
    public Transform[] blockPrefab;
    // From this object to the first row.
    public float startDistance = 6.0f;
    // Rows are laid this far ahead of the ball.
    public float buildDistance = 20.0f;
    // Rows this far behind the ball go back to the pool.
    public float removeDistance = 5.0f;

    class BlockRow {
        public float passZ;
        public bool isPassed;
        public List<Transform> blocks = new List<Transform>();
    }

    static readonly Vector2[] roomOffset = {
        new Vector2(-0.25f, 0), new Vector2(0.25f, 0), new Vector2(0, 0.25f), new Vector2(0, -0.25f), Vector2.zero
    };

    List<BlockRow> _rows = new List<BlockRow>();
    BlockPatternData _pattern;
    int _patternLine;
    int _patternCount;
    float _nextZ;

    void Awake() {
        GameData.dribbleFieldObj = transform;
    }

    void Start() {
        if (BlockPatternData.dict != null)
            BlockPatternData.MakeList();
        FieldReset();
    }

    /// <summary>
    /// Starts the course again from the first row. The callers have already returned the blocks
    /// to the pool (DespawnAll "block").
    /// </summary>
    public void FieldReset() {
        _rows.Clear();
        _pattern = null;
        _patternLine = 0;
        _patternCount = 0;
        _nextZ = transform.position.z + startDistance;
    }

    void Update() {
        // Only the dribbling ball counts; the stage's shot ball passes nothing.
        if (GameData.ballObj == null || GameData.ballObj.GetComponent<BallDribbleManager>() == null)
            return;

        float ballZ = GameData.ballObj.position.z;

        for (int i = 0; i < _rows.Count; i++) {
            BlockRow row = _rows[i];
            if (row.isPassed || ballZ <= row.passZ)
                continue;

            // A row passed outside play is lost unscored and a new one is laid for it. Play lasts past
            // a crash (the ball slides on along the block), so only the running state counts, as in
            // BallDribbleManager.
            row.isPassed = true;
            if (GameData.gameProgress == DCGameProgress.Play && SubGameControl.Instance != null
                && SubGameControl.Instance.fsm.ActiveStateName == "dribble-idle") {
                GameData.CurrentScore++;
                GameData.CurrentStageScore++;
                // The mission step moves with the score, as the failure handlers take both back.
                if (GameData.currentGameStyle == DCGameStyle.Mission)
                    GameData.currentMissionState._currentStep++;
            }
        }

        while (_rows.Count > 0 && _rows[0].passZ < ballZ - removeDistance) {
            for (int i = 0; i < _rows[0].blocks.Count; i++) {
                PoolManagerUtility.Despawn("block", _rows[0].blocks[i], false);
            }
            _rows.RemoveAt(0);
        }

        while (_nextZ < ballZ + buildDistance && NeedMoreRow() && BuildRow()) {
        }
    }

    bool NeedMoreRow() {
        if (GameData.currentGameStyle == DCGameStyle.League)
            return true;

        int ahead = 0;
        for (int i = 0; i < _rows.Count; i++) {
            if (!_rows[i].isPassed) ahead++;
        }
        return GameData.CurrentStageScore + ahead < GameData.GetDribbleStagePassPoint(false);
    }

    bool BuildRow() {
        if (_pattern == null || _patternLine >= _pattern.column) {
            _pattern = NextPattern();
            _patternLine = 0;
            if (_pattern == null)
                return false;
        }

        BlockRow row = new BlockRow();
        row.passZ = _nextZ + _pattern.interval.y * 0.5f;
        for (int i = 0; i < _pattern.row; i++) {
            BlockPatternOption room = _pattern.pattern[_patternLine * _pattern.row + i];
            if (room.position == null)
                continue;

            float x = transform.position.x + (i - (_pattern.row - 1) * 0.5f) * _pattern.interval.x;
            for (int p = 0; p < roomOffset.Length && p < room.position.Length; p++) {
                if (!room.position[p])
                    continue;

                Vector3 pos = new Vector3(x + roomOffset[p].x * _pattern.interval.x,
                    transform.position.y + room.correction,
                    _nextZ + roomOffset[p].y * _pattern.interval.y);
                Transform block = PoolManagerUtility.Spawn("block", blockPrefab[Mathf.Clamp(room.type, 0, blockPrefab.Length - 1)], pos, Quaternion.identity);
                block.gameObject.tag = "Block";
                row.blocks.Add(block);
            }
        }
        _rows.Add(row);

        _patternLine++;
        _nextZ += _pattern.interval.y;
        return true;
    }

    /// <summary>
    /// The stage number is the level (0 to 4); a level without patterns uses the one below.
    /// </summary>
    BlockPatternData NextPattern() {
        for (int level = Mathf.Clamp(GameData.CurrentStageNum, 0, 4); level >= 0; level--) {
            List<BlockPatternData> list = GetLevelList(level);
            if (list != null && list.Count > 0)
                return list[_patternCount++ % list.Count];
        }
        return null;
    }

    List<BlockPatternData> GetLevelList(int level) {
        switch (level) {
            case 0: return BlockPatternData.list0;
            case 1: return BlockPatternData.list1;
            case 2: return BlockPatternData.list2;
            case 3: return BlockPatternData.list3;
            default: return BlockPatternData.list4;
        }
    }
}
