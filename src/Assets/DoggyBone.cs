/*
 * Detaches this object from its parent at start, then each frame keeps it 35 units above that
 * former parent (25 when cactus is set), and destroys itself once reading the parent's position
 * throws.
 */
using UnityEngine;

public class DoggyBone : MonoBehaviour {
	public bool cactus;
	Transform prnt;

	// Use this for initialization
	void Start () {
		prnt = transform.parent;
		transform.parent = null;
		transform.localScale = Vector3.one;
	}
	
	// Update is called once per frame
	void Update () {
		try {
			if (!cactus) {
				transform.position = new Vector3 (prnt.position.x, prnt.position.y + 35f, prnt.position.z);
			} else {
				transform.position = new Vector3 (prnt.position.x, prnt.position.y + 25f, prnt.position.z);
			}
		} catch {
			Destroy (gameObject);
		}
	}
}
