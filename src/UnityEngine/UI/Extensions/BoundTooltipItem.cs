using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/Bound Tooltip/Tooltip Item")]
	public class BoundTooltipItem : MonoBehaviour {
	
		public Text TooltipText;
		public Vector3 ToolTipOffset;
	
	
	
		// singleton design pattern
		private static BoundTooltipItem instance;

		public static BoundTooltipItem Instance
		{
			get
			{
				if (instance == null)
				{
					// Searches only while no instance is stored; Awake overwrites it, so the last
					// one awakened wins.
					instance = FindObjectOfType<BoundTooltipItem>();
				} 
				return instance;
			}
		}
	
		public bool IsActive
		{
			// activeSelf ignores whether a parent is inactive.
			get { return gameObject.activeSelf; }
		}
	
		void Awake()
		{
			instance = this;
		
			// run this if user does not specifiy a text object
			if(!TooltipText)
			{
				TooltipText = GetComponentInChildren<Text>();
			}
		
			// hide the tool tip
			HideTooltip();
		}
	
	
	
		/// <summary>
		/// Shows the tooltip.
		/// </summary>
		public void ShowTooltip(string text, Vector3 pos){
		
			// set the text if different
			if (TooltipText.text != text) 
			{
				TooltipText.text = text;
			}
		
			// World-space offset: pos (100,50,0) with offset (0,20,0) places it at (100,70,0).
			transform.position = pos + ToolTipOffset;
		
			gameObject.SetActive(true);
		}
	
	
	
		/// <summary>
		/// Hides the tooltip.
		/// </summary>
		public void HideTooltip(){
			gameObject.SetActive(false);
		}
	}	
}
