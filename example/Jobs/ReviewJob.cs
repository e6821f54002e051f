// Review prompt: `review --plays N --choose N`. Each play counts as a game start does
// (GameData.gamePlayCount), and back on the main screen the main graph asks GameControl.CheckReviewPopUP; a prompt
// that shows is answered with button N (0 rate, 1 later). Prints when it showed and the counts after.
using System;
using UnityEngine;

public static class ReviewJob
{
    public static void Run(string[] args)
    {
        int plays = int.Parse(Host.Opt(args, "--plays", "4"));
        int choose = int.Parse(Host.Opt(args, "--choose", "1"));
        ReviewScene.Add();
        Boot.Run(Host.DataDir(args));
        Host.Log("before", Counts());
        int shown = 0;
        for (int i = 1; i <= plays; i++)
        {
            GameData.gamePlayCount++;
            GameControl.Instance.CheckReviewPopUP();
            EngineLoop.Step();
            var dlg = UnityEngine.Object.FindObjectOfType<ReviewDlg>();
            if (dlg == null) continue;
            shown++;
            Host.Log("play " + i, "review prompt shown under " + dlg.transform.parent.name + "; answer " + (choose == 0 ? "rate (0)" : "later (" + choose + ")"));
            ReviewScene.Press(dlg.gameObject, choose);
            EngineLoop.Step();
            Host.Log("play " + i, Counts() + (Application.HostOpenedURLs.Count > 0 ? ", opened " + string.Join(" ", Application.HostOpenedURLs) : ""));
        }
        Host.Log("prompts shown", shown + " in " + plays + " plays");
        Host.Log("after", Counts());
    }

    static string Counts()
    {
        return "plays " + GameData.gamePlayCount + ", plays at last prompt " + GameData.playCountAtLastReviewShow + ", prompts shown " + SettingData.Instance.ReviewShowCount
            + " (saved " + PlayerPrefs.GetInt("reviewShowCount", 0) + "), prompt open " + (UnityEngine.Object.FindObjectOfType<ReviewDlg>() != null);
    }
}
