/*
 * Casts a ray forward from this object each frame, up to maxRayDistance. Pressing E while the ray
 * hits something sends it an optional Action message.
 */
using UnityEngine;

public class RCCEnterExitCamera : MonoBehaviour {

private bool showGui;

public float maxRayDistance = 2f;


	void  Update (){

	Vector3 forward =  gameObject.transform.TransformDirection(Vector3.forward);
		
		RaycastHit hit;
		
		if (Physics.Raycast (transform.position, forward, out hit, maxRayDistance)){
			showGui = true;
			if(Input.GetKeyDown(KeyCode.E)) hit.collider.gameObject.SendMessage("Action",SendMessageOptions.DontRequireReceiver);
		}else{
			showGui = false;	
		}
	


	}
}
