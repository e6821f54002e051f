/*
 * Replaces the background image with a sprite loaded from Resources, choosing the path by an index
 * passed to Startup as a numeric string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainBGUI : DCObject {
	public Sprite[] bgSprite;
	public string[] bgSpritesPath;
	public Image bg;

	public override void Startup (object arg)
	{
		string argString = arg as string;
		if(!string.IsNullOrEmpty(argString))
		{
			int bgIndex = int.Parse(argString);
			bg.sprite = Resources.Load<Sprite>(bgSpritesPath[bgIndex]);
		}
		base.Startup (arg);
	}
}
