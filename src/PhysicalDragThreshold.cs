/*
 * Sets the EventSystem drag threshold from a physical distance, so drags start after the same
 * finger travel on any screen density.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public class PhysicalDragThreshold : MonoBehaviour
{
	private const float inchToCm = 2.54f;
 
	[SerializeField]
	private EventSystem eventSystem;
 
	[SerializeField]
	//in centimeters
	private float dragThresholdCM = 0.5f;
 
 
	void Start()
	{
		if (eventSystem == null)
		{
			eventSystem = GetComponent<EventSystem>();
		}
 
		SetDragThreshold();
	}
 
	private void SetDragThreshold()
	{
		if (eventSystem != null)
		{
			// Centimetres become pixels: 0.5 cm at 326 dpi is 0.5*326/2.54 ≈ 64.2, truncated to
			// 64. A dpi of 0 gives 0.
			eventSystem.pixelDragThreshold =
				(int)(dragThresholdCM * Screen.dpi / inchToCm);
		}
	}
}
