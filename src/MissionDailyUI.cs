/*
 * Declares an empty component with no fields or methods of its own.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MissionDailyUI : MonoBehaviour {
}
