// Developer checks: `card-odds [--buy N] [--seed N]` and `exp-curve [--step N] [--max N]` add
// CardOpenPerTest / TestFullExpRequire to an object with their inspector values and enable it, as the editor does
// for these edit-mode scripts; their log lines are printed.
using System;
using UnityEngine;

public static class DevChecksJob
{
    public static void Run(string[] args)
    {
        var go = Host.Make(args[0]);
        go.SetActive(false);
        if (args[0] == "card-odds")
        {
            string seed = Host.Opt(args, "--seed");
            if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
            var t = go.AddComponent<CardOpenPerTest>();
            t.cardBuyNum = int.Parse(Host.Opt(args, "--buy", t.cardBuyNum.ToString()));
            Host.Log("inputs", "cardBuyNum " + t.cardBuyNum + ", specialCardNum " + t.specialCardNum + ", jokerPercent " + t.jokerPercent + ", seed " + (seed ?? "none"));
        }
        else
        {
            var t = go.AddComponent<TestFullExpRequire>();
            t.checkStep = int.Parse(Host.Opt(args, "--step", "1"));
            t.maxLevel = int.Parse(Host.Opt(args, "--max", t.maxLevel.ToString()));
            Host.Log("inputs", "initExp " + t.initExp + ", arg " + t.arg + ", maxLevel " + t.maxLevel + ", checkStep " + t.checkStep);
        }
        go.SetActive(true);
    }
}
