using UnityEngine;

public class PhoneScreen : MonoBehaviour {
	MeshRenderer mshr;

	// Use this for initialization
	void Start () {
		mshr = GetComponent<MeshRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The screen mesh shows only while the game is running.
		if (GameController.gameState) {
			mshr.enabled = true;
		} else {
			mshr.enabled = false;
		}
	}
}
