/*
 * Shows a score popup by writing the Startup argument after a plus sign, e.g. "+50".
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePop : DCObject {
	public Text scoreText;

	public override void Startup (object arg)
	{
		string point = arg as string;
		scoreText.text = string.Format ("+{0}", point);
		base.Startup (arg);
	}
}
