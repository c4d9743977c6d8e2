/*
 * Applies a one-time change to the camera's limits when the camera's Open zone or the Character
 * reaches this marker, then destroys the marker.
 */
using UnityEngine;

public class BGUpdateOffsetScript : MonoBehaviour {
	public Vector2 maxOffset;	
	public Vector2 minOffset;

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.tag == "Bullet"){
			Destroy(coll.gameObject);
		}
		if ((coll.gameObject.name == "Open" && name == "fixoffset_cam") || (coll.gameObject.name == "Character" && name == "fixoffset_character")) {

			CameraScript cameraScript = GameObject.Find ("Main Camera").GetComponent<CameraScript> ();
			Vector2 tmp = cameraScript.maxOffset;
			// Only positive components replace the camera's maxOffset, so maxOffset (12, 0) turns
			// (5000.06, -0.15) into (12, -0.15).
			if (maxOffset.x > 0) {
				tmp.x = maxOffset.x;
			}
			if (maxOffset.y > 0) {
				tmp.y = maxOffset.y;
			}
			cameraScript.maxOffset = tmp;
			Destroy (gameObject);

		}

	}
}
