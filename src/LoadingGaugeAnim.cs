/*
 * Pulses a row of dots by sampling one scale curve for each dot, each dot shifted later in time.
 * It uses realtimeSinceStartup, so it keeps moving when Time.timeScale is zero.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingGaugeAnim : MonoBehaviour 
{
	public Transform[] dotTrans;
	public AnimationCurve scaleAnimCurve;
	public float speed = 0;
	public float intervalFactor;
	float startTime;
	void OnEnable()
	{
		startTime = Time.realtimeSinceStartup;
	}
	void Update ()
	{
		float _time = (Time.realtimeSinceStartup - startTime) * speed;
		for(int i = 0; i < dotTrans.Length; i++)
		{
			float intervalTime = (1f/dotTrans.Length) * i * intervalFactor;
			dotTrans[i].localScale = Vector3.one * scaleAnimCurve.Evaluate(_time + intervalTime);
		}
	}

}
