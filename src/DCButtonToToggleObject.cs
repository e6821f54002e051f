/*
 * Toggles a target object through GameObjectProvider when the button acts. The target can be
 * looked up by name, given as a direct reference, or both. If any named covered object is active,
 * every covered object is quit and the target is started instead of toggled. OnEnable and
 * OnDisable can also start or quit the same targets as this component turns on or off.
 */
using UnityEngine;

public class DCButtonToToggleObject : DCButtonToAction
{
	/// <summary>
	/// Names of objects that cover the target; an empty array turns off the covering rule, so the
	/// button plainly toggles.
	/// </summary>
	public string[] coveredObjectNames;
	public GameObject toggelObject;
    public string toggleObjectName;
    public string arg;
    public bool enableTogether;
    public bool disableTogether;
    public bool startAndDisable;
    
	private void OnEnable(){
		// startAndDisable only matters when enableTogether is false, and then quits the targets on
		// enable.
		if (enableTogether || startAndDisable) {
			if(enableTogether)
			{
				GameObjectProvider.Instance.StartupObject(toggleObjectName,arg);
				GameObjectProvider.Instance.StartupObject(toggelObject,arg);
			}else{
				GameObjectProvider.Instance.QuitObject(toggleObjectName);
				GameObjectProvider.Instance.QuitObject(toggelObject);
			}
		}		
    }

    private void OnDisable(){
		if (disableTogether) {
			GameObjectProvider.Instance.QuitObject (toggleObjectName);
			GameObjectProvider.Instance.QuitObject(toggelObject);

		}
	}	
	
	public override void ButtonAct(){
		// The name lookup and the direct reference are handled in turn, each with its own covering
		// check.
		GameObject toggleObj = GameObjectProvider.Instance.GetObject(toggleObjectName);
		if (toggleObj != null) {
			bool isCoveredActive = false;
			for (int i = 0; i<coveredObjectNames.Length; i++){
				GameObject coveredObj = GameObjectProvider.Instance.GetObject(coveredObjectNames[i]);
				if(coveredObj!=null){
					if(coveredObj.activeSelf){
						isCoveredActive = true;
					}
				}
			}
			// Example: covered ["A","B"] with only B active quits both A and B, then starts the
			// target even if it is already active.
			if (coveredObjectNames.Length>0 && isCoveredActive) {
				for (int j = 0; j<coveredObjectNames.Length; j++){
					GameObjectProvider.Instance.QuitObject(coveredObjectNames[j]);
				}
				GameObjectProvider.Instance.StartupObject(toggleObj,arg);

			}else if(toggleObj.activeSelf){
                GameObjectProvider.Instance.QuitObject(toggleObj);
			}else{
				GameObjectProvider.Instance.StartupObject(toggleObj,arg);
			}
		}
		if (toggelObject != null) {
			bool isCoveredActive = false;
			for (int i = 0; i<coveredObjectNames.Length; i++){
				GameObject coveredObj = GameObjectProvider.Instance.GetObject(coveredObjectNames[i]);
				if(coveredObj!=null){
					if(coveredObj.activeSelf){
						isCoveredActive = true;
					}
				}
			}
			if (coveredObjectNames.Length>0 && isCoveredActive) {
				for (int j = 0; j<coveredObjectNames.Length; j++){
					GameObjectProvider.Instance.QuitObject(coveredObjectNames[j]);
				}
				GameObjectProvider.Instance.StartupObject(toggelObject,arg);

			}else if(toggelObject.activeSelf){
                GameObjectProvider.Instance.QuitObject(toggelObject);
			}else{
				GameObjectProvider.Instance.StartupObject(toggelObject,arg);
			}
		}
	}
}
