// Help: `help [--page N] next|prev …` opens the help screen (with page index N, from 0, through GameObjectProvider, else
// from the main screen's help button) and turns the pages; prints the page after each step.
using System;
using UnityEngine;

public static class HelpJob
{
    public static void Run(string[] args)
    {
        string page = Host.Opt(args, "--page");
        HelpScene.Add();
        Boot.Run(Host.DataDir(args));
        if (page != null) GameObjectProvider.Instance.StartupObject("help", page);
        else MainScene.Press("bt-help");
        EngineLoop.Step();
        Host.Log("opened" + (page != null ? " with page " + page : ""), HelpScene.Page());
        for (int i = 1; i < args.Length; i++)
        {
            string step = args[i];
            if (step.StartsWith("--")) { i++; continue; }   // an option and its value
            if (step == "next") HelpScene.Help.ButtonAct_Next();
            else if (step == "prev") HelpScene.Help.ButtonAct_Prev();
            else { Host.Log("no button", step); continue; }
            EngineLoop.Step();
            Host.Log(step, HelpScene.Page());
        }
    }
}
