// The review prefab of the main scene: the review prompt "review" (tag UIInstance), whose buttons call both its
// ReviewDlg (counts, store page) and its DlgButtonUI (closes it) with the button's number: 0 rate, 1 later.
using System;
using UnityEngine;

public static class ReviewScene
{
    public static void Add()
    {
        if (!Boot.Extras.Contains(Build)) Boot.Extras.Add(Build);
    }

    static void Build()
    {
        var review = Host.Prefab("review", typeof(ReviewDlg), typeof(DlgButtonUI));
        review.tag = "UIInstance";
        Boot.AddPrefabOnce(review);
    }

    // The prompt's button N, as its onClick calls both components.
    public static void Press(GameObject prompt, int n)
    {
        prompt.GetComponent<ReviewDlg>().ButtonActSelect(n);
        prompt.GetComponent<DlgButtonUI>().ButtonActSelect(n);
    }
}
