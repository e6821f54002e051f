/*
 * Runs a paged help screen that keeps a page index, a DCTab selection and a "current / total"
 * counter in step, taking the total from the tab's length. Next and Prev wrap around at both ends,
 * and Startup can jump to a page given as a numeric string.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HelpPage : DCObject {
	public Animator pageAnim;
	public DCTab pageTab;
	public Text pageText;

	int currentPage;

	// Use this for initialization
	void Awake () {
		currentPage = 0;
		UpdatePage ();
		pageTab.TabSelect (0);
	}

	public override void Startup (object arg)
	{
		base.Startup (arg);
		string argString = arg as string;
		if(!string.IsNullOrEmpty(argString))
		{
			// The string must hold a valid page index; int.Parse throws on non-numeric text.
			currentPage = int.Parse(argString);
			UpdatePage();
			pageTab.TabSelect(currentPage);
		}
	}

	public void ButtonAct_Next()
	{
		currentPage ++;
		if(currentPage >= pageTab.tabLength)
		{
			currentPage = 0;
		}
		pageTab.TabSelect (currentPage);
		UpdatePage (true);
	}
	public void ButtonAct_Prev()
	{
		currentPage --;
		if(currentPage < 0)
		{
			currentPage = pageTab.tabLength - 1;
		}
		pageTab.TabSelect (currentPage);
		UpdatePage (true);
	}

	void UpdatePage(bool isAnim = false)
	{
		// Pages are shown one-based, e.g. index 2 of 5 tabs reads "3 / 5".
		pageText.text = string.Format ("<color=yellow>{0}</color><size=32> / {1}</size>", currentPage + 1, pageTab.tabLength);
		if(isAnim)
		{
			pageAnim.Play ("pop",0,0);
		}
	}
}
