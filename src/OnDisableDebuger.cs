/*
 * Logs a message to the Unity console whenever this component is enabled or disabled.
 */
using UnityEngine;

public class OnDisableDebuger : MonoBehaviour
{
	private void OnEnable()
	{
		Debug.Log("OnEnable!");
	}

	private void OnDisable()
	{
		Debug.Log("OnDisable!");
	}
}
