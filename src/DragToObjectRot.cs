/*
 * Spins a model around its local Y axis by horizontal dragging. The pointer events start and stop
 * tracking, and each frame the drag delta becomes a target speed. The applied speed eases toward
 * that target, so the model coasts to a stop after release.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class DragToObjectRot : MonoBehaviour 
{
	
	public Transform                modelRotAnchor;
	public float rotSpeed = -0.5f;		//This is the speed    	                                            
	                                                                                                        
	private float                   _modelRotSpeedLerp;
	private float                   _modelRotSpeedTarget;
	
	
	private Vector2 touchPos;                              
	
	
	private bool _isTouch;
	
	private Vector2 GetTouchPosition() {
		if (Application.isEditor) {
			return Input.mousePosition;
		}
		if (Input.touchCount > 0) {
			return Input.touches[0].position;
		}
		return Vector2.zero;
	}
	
	public void PointDown_DragArea() {
		_isTouch = true;
		touchPos = GetTouchPosition();
		// A new press zeroes both speeds, which stops any spin left from the last drag.
		_modelRotSpeedLerp = _modelRotSpeedTarget = 0f;
	}
	
	public void PointUp_DragArea() {
		_isTouch = false;
		_modelRotSpeedTarget = 0f;
	}
	
	void Update(){
		
		if(_isTouch) {
			Vector2 tempTouchPos = GetTouchPosition();
			// The target is the horizontal pixel movement since the last frame. For example, 20 px
			// with rotSpeed -0.5 heads toward -10 degrees per frame.
			_modelRotSpeedTarget = tempTouchPos.x - touchPos.x;
			touchPos = tempTouchPos;
		}		
		
		// The rate is deltaTime*10, so at 60 fps about a sixth of the gap closes each frame.
		_modelRotSpeedLerp = Mathf.Lerp(_modelRotSpeedLerp, _modelRotSpeedTarget, Time.deltaTime * 10f);
		
		modelRotAnchor.Rotate(0f, _modelRotSpeedLerp * rotSpeed, 0f, Space.Self);
		
	}

}
