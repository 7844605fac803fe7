/*
 * Each time it is enabled, the camera picks a target by its own GameObject name and by
 * GameProperties.playMode, using tagged objects that must exist at that moment. It then turns
 * toward that target in LateUpdate, after the frame's movement. In smooth mode it eases toward a
 * look rotation aimed yOffset above the target. Otherwise it snaps so that its local negative Z
 * axis faces the target, and alpha drifts toward 0 inside minDistance and toward 1 outside it.
 */
using UnityEngine;

public class ReplayCamera : MonoBehaviour
{
	public float damping = 6f;
	public bool  smooth = true;
	public float minDistance = 10;
	public string property = string.Empty;
	private Transform ObjectToBeLookedAt;
	private Color color;
	float alpha = 1;
	private Transform _myTransform;
	
	private Quaternion initialRotation;
	private float yOffset;

	// Use this for initialization
	void Start () {
	}

	void OnEnable ()
	{
		// A name not listed here keeps the previous target and yOffset. On the first enable the
		// target is null, so LateUpdate does nothing.
		if( GameProperties.playMode == "penalty" ){
			if( gameObject.name == "EmotionCamera2"){
				ObjectToBeLookedAt =  GameObject.FindWithTag("PlayerKicker").transform;
			}else if( gameObject.name == "EmotionCamera1"){
				ObjectToBeLookedAt =  GameObject.FindWithTag("PlayerGK").transform;
			}
			yOffset = 2.0f;
		}else if (GameProperties.playMode == "freekick"){
			if( gameObject.name == "WideCamera1"){
				yOffset = 0.0f;
				ObjectToBeLookedAt =  GameObject.FindWithTag("Ball").transform;
			}else if( gameObject.name == "WideCamera2"){
				yOffset = 0.0f;
				ObjectToBeLookedAt =  GameObject.FindWithTag("Ball").transform;
			}else if ( gameObject.name == "EmotionCamera2" ){
				yOffset = 1.0f;
				ObjectToBeLookedAt =  GameObject.FindWithTag("PlayerGK").transform;
			}else if ( gameObject.name == "EmotionCamera1" ){
				yOffset = 1.0f;
				ObjectToBeLookedAt =  GameObject.FindWithTag("PlayerKicker").transform;
			}
		}
		
		_myTransform = transform;
	}
	
	void LateUpdate ()
	{
	  if (ObjectToBeLookedAt)
	  {
	  	if (smooth)
	  	{
	  		Quaternion rotation = Quaternion.LookRotation(new Vector3(ObjectToBeLookedAt.position.x, ObjectToBeLookedAt.position.y + yOffset, ObjectToBeLookedAt.position.z) - _myTransform.position);
	  		// With damping 6 at 60 frames per second, the factor is 0.1, so each frame closes a
	  		// tenth of the remaining angle.
	  		_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
		}
		else
		{
			_myTransform.rotation = Quaternion.FromToRotation(-Vector3.forward, (ObjectToBeLookedAt.position - _myTransform.position).normalized);			
			float dist = Vector3.Distance(ObjectToBeLookedAt.position, _myTransform.position);
			if (dist<minDistance) {
				alpha = Mathf.Lerp ( alpha, 0.0f, Time.deltaTime * 2);
			} else {
				alpha = Mathf.Lerp ( alpha, 1.0f, Time.deltaTime * 2);
			}
		}
	}
}
}
