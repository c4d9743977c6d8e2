/*
 * Keeps the camera offsetX behind the hero, clamped between minOffset and maxOffset, and resets
 * the shared bomb and health counts to 10 when the scene starts.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	private Transform heroTranform;
	public float offsetX;
	public Vector2 minOffset = new Vector2(0f, -0.15f);
	public Vector2 maxOffset = new Vector2(5000.06f, -0.15f);

	void Start () {
		Common.SetBomb (10);
		Common.SetHeath (10);
		heroTranform = GameObject.Find ("Character").transform;

		//Default
		Vector3 pos = transform.position;
		pos.x = heroTranform.position.x - offsetX;
		// Example: a hero at x 10 with offsetX 2 gives 8, and with minOffset.x at 9 the camera
		// sits at 9.
		pos.x =	Mathf.Min (Mathf.Max (minOffset.x, pos.x), maxOffset.x);

		pos.y = maxOffset.y;
		transform.position = pos;

		minOffset.x = Mathf.Max (minOffset.x, pos.x);
	}

	void FixedUpdate () {
		//Update view
		Vector3 curPosition = transform.position;
		Vector3 targetPosition = curPosition;
		float speed = 2.5f * Time.deltaTime;

		targetPosition.x = heroTranform.position.x - offsetX;
		targetPosition.x =	Mathf.Min (Mathf.Max (minOffset.x, targetPosition.x), maxOffset.x);
		if(curPosition.y != maxOffset.y){
			targetPosition.y = maxOffset.y;
		}

		// MoveTowards limits motion to 2.5 units per second, so jumps in maxOffset set by
		// BGUpdateOffsetScript are eased in.
		transform.position = Vector3.MoveTowards (curPosition, targetPosition, speed);

		//Add minOffset x
		minOffset.x = Mathf.Max (minOffset.x, targetPosition.x);
	}

	void OnCollisionEnter2D(Collision2D coll){		
		if(coll.gameObject.name == "Bullet"){			
			Destroy (coll.gameObject);
		}
	}

	//Khi nguoi choi khong die thi Remove Enemy di vào thì sẽ hủy chúng
	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.tag == "Bullet"){			
			Destroy (coll.gameObject);
		}
		if(coll.gameObject.tag == "remove"){
			Destroy(coll.gameObject);
		}
	}
}
