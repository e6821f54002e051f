/*
 * Keeps every enabled UI screen in two shared static lists. forwardLayer holds the screens showing
 * now, and backwardLayer holds Base screens hidden by an Instance. A Base screen quits everything
 * else, an Overlay stacks on top, and an Instance quits all showing screens after saving the Base
 * ones. When an Instance closes without a replacement, the saved Base screens start again. The two
 * flags carry these decisions between the enable and disable of different screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlacement : MonoBehaviour 
{
	public enum PlaceType
	{
		Base,
		Overlay,
		Instance
	}
	
	
	public static List<UIPlacement> backwardLayer;
	public static List<UIPlacement> forwardLayer;
	public PlaceType _placeType;
	
	
	[HideInNormalInspector]
    public bool _isReplaceByInstance;
	[HideInNormalInspector]
	public bool _isBackToForward;
	
	void Awake()
	{
		_isBackToForward = _isReplaceByInstance = false;
	}
	
	public void OnEnable()
	{
		// Either handler may run first, so each creates the lists if they are missing.
		if(backwardLayer == null) backwardLayer = new List<UIPlacement>();
		if(forwardLayer == null) forwardLayer = new List<UIPlacement>();
		
		switch(_placeType)
		{
		case PlaceType.Base:
			
			if(!_isBackToForward)
			{
				for(int i = 0; i < forwardLayer.Count; i++)
				{
					// As in the Instance case: a quit Instance must not restore the stored Base
					// screens, which this one replaces.
					if(forwardLayer[i]._placeType == PlaceType.Instance) forwardLayer[i]._isReplaceByInstance = true;
					if(forwardLayer[i] != null && forwardLayer[i] != this) GameObjectProvider.Instance.QuitObject(forwardLayer[i].gameObject);
				}
				backwardLayer.Clear();
			}
				
            _isBackToForward = false;
			forwardLayer.Clear();
			forwardLayer.Add(this);
			break;
			
		case PlaceType.Overlay:
			
			forwardLayer.Add(this);
			
			break;
			
		case PlaceType.Instance:
			
			// Each showing screen is quit. Only Base screens are kept for restoration, while
			// Overlays are dropped.
			for(int i = 0; i < forwardLayer.Count; i++)
			{
			
                if(forwardLayer[i]._placeType == PlaceType.Base)
				{
					backwardLayer.Add(forwardLayer[i]);
				}
					
				if(forwardLayer[i]._placeType == PlaceType.Instance) forwardLayer[i]._isReplaceByInstance = true;
				if(forwardLayer[i] != null)	GameObjectProvider.Instance.QuitObject(forwardLayer[i].gameObject);

				
			}
			
			forwardLayer.Clear();
			forwardLayer.Add(this);
			break;
		}
	}
	
	public void OnDisable()
	{
		if(backwardLayer == null) backwardLayer = new List<UIPlacement>();
		if(forwardLayer == null) forwardLayer = new List<UIPlacement>();
		
		switch(_placeType)
		{
		case PlaceType.Base:
			break;
			
		case PlaceType.Overlay:
			break;
			
		case PlaceType.Instance:
            // Restoring runs only when the Instance closes by itself. Every saved Base screen is
            // started with _isBackToForward set.
            if (!_isReplaceByInstance)
            {
                forwardLayer.Clear();
                for (int i = 0; i < backwardLayer.Count; i++)
                {
                    if (backwardLayer[i]._placeType == PlaceType.Base)
                    {
                        backwardLayer[i]._isBackToForward = true;
                        if (backwardLayer[i] != null) GameObjectProvider.Instance.StartupObject(backwardLayer[i].gameObject);
                    }
                }
                backwardLayer.Clear();
            }

            // The flag is cleared so a later enable/disable cycle of this Instance restores
            // normally.
            _isReplaceByInstance = false;
			break;
		}
	}


}
