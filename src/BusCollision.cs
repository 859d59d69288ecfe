using UnityEngine;

/// <summary>
/// Sits on the Bus and reports each collision to GameManager: the bus's speed at the impact as
/// damage, and a hit person or animal.
/// </summary>
public class BusCollision : MonoBehaviour {
	GameManager gameManager;

	void Start () {
		gameManager=GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	void OnCollisionEnter (Collision col) {
		gameManager.HitColliderForce(rigidbody.velocity.magnitude);
		if (col.gameObject.tag=="Passanger")
		{
			gameManager.HitMan();
		}
		else if (col.gameObject.tag=="Animal")
		{
			gameManager.HitAnimal();
		}
	}
}
