/*
 * Shows targetObj only while the pointer is held down, and it starts hidden on every enable.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;


public class PressAndPopUI : MonoBehaviour 
{
	public GameObject targetObj;

	void OnEnable () 
	{
		targetObj.SetActive(false);
	}
	
	public void PointDown()
	{
		targetObj.SetActive(true);
	}
	
	public void PointUp()
	{
		targetObj.SetActive(false);
	}
}
