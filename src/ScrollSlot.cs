/*
 * Scroll-list cell that keeps its EquipSlot content only while its world position on the chosen
 * axis is within constrainLimit of zero. It creates the content on the way in and destroys it on
 * the way out. Initialize stores the id, prefab and activator used for each re-creation, and a
 * null id hides the cell and stops Update.
 */
using UnityEngine;

public class ScrollSlot : MonoBehaviour {

	public enum ConstrainAxis{
		X,Y
	}
	public ConstrainAxis constrainAxis;
	public float constrainLimit;

	RectTransform rect;

	GameObject _activator;
	GameObject _instancePrefab;
	Transform _instance;
	bool _isOn;
	string _id;
	public bool isDebug;
	
	void Awake(){
		rect = transform as RectTransform;
	}

	public void Initialize(string id, GameObject prefab, GameObject activator){
		_id = id;
		_instancePrefab = prefab;
		_activator = activator;
		gameObject.SetActive(_id != null);
		if (_id != null){
			if (_instance != null)
				Destroy(_instance.gameObject);
		
			// Content is built at once only if the cell already starts inside the limit; otherwise
			// Update creates it later.
			float pos = constrainAxis == ConstrainAxis.X ? (transform as RectTransform).position.x : (transform as RectTransform).position.y;
		
			if (Mathf.Abs(pos) < constrainLimit){
				_instance = Instantiate(_instancePrefab).transform;
				_instance.SetParent(transform);
				_instance.localScale = Vector3.one;
				_instance.localPosition = Vector3.zero;
				// The prefab must carry an EquipSlot, which receives the stored id and activator.
				_instance.GetComponent<EquipSlot>().Initialize(_id, _activator);
				_isOn = true;
			}else {
				_isOn = false;
			}
		}
	}

	void Update() {
		if (_id == null)
			return;

		float pos = constrainAxis == ConstrainAxis.X ? (transform as RectTransform).position.x : (transform as RectTransform).position.y;
		if (isDebug)
			Debug.Log(" -> " + pos);

		// For example, with a limit of 1000, a cell at 1200 loses its content and gets it back
		// after scrolling to 800. A position of exactly 1000 changes nothing.
		if (_isOn && Mathf.Abs(pos) > constrainLimit){
			if (_instance != null)
				Destroy(_instance.gameObject);
			_isOn = false;
		}else if (!_isOn && Mathf.Abs(pos) < constrainLimit){
			_instance = Instantiate(_instancePrefab).transform;
			_instance.SetParent(transform);
			_instance.localScale = Vector3.one;
			_instance.localPosition = Vector3.zero;
			_instance.GetComponent<EquipSlot>().Initialize(_id, _activator);
			_isOn = true;
		}

	}
	
}
