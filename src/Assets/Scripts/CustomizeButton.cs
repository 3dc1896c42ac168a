/*
 * Runs a UI button that switches between customize mode, unlock mode and the idle menu through
 * static flags shared with other scripts. A click enters unlock mode when canUnlock is true (at
 * least 100 stars and a locked bottle) and customize mode otherwise; a click while already in
 * unlock mode leaves it. Update runs only while the game is idle: it refreshes the sprite, color,
 * highlight and interactability from those flags, saved prefs and the balloon count, then
 * recomputes canUnlock. While the saved InitialUnlock is 0, a rocking Dance draws attention to the
 * unlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomizeButton : MonoBehaviour {

	public static Button bttn;
	public SpriteRenderer redHighlight;
	public Sprite backSprite, unlockSpriteGold;
	AudioSource auss;
	Image img;
	Sprite defaultSprite;
	public static Color bgColor, pompomColor;

	float fromLerp = -10f, toLerp = 10f, a;
	int initialUnlock;

	bool doOnce = true, runOnce = true;
	bool canUnlock;
	public static bool customizeState, unlockState;
	public static bool canExit = true;

	/// <summary>
	/// A static copy of the Image, so the static BottleClicked can show it again; it refers to the
	/// most recently awakened instance.
	/// </summary>
	static Image imgSt;

	void Awake(){
		auss = GetComponent<AudioSource> ();
		bttn = GetComponent<Button> ();
		img = GetComponent<Image> ();
		imgSt = img;
		defaultSprite = img.sprite;

		bttn.onClick.AddListener (BttnClick);
	}

	void BttnClick(){
		if (!unlockState) {
			if (canUnlock) {
				unlockState = true;
				customizeState = false;
				// Re-arms doOnce so Dance can start again after unlock mode is left.
				doOnce = true;
				transform.localEulerAngles = Vector3.zero;
				img.enabled = true;
				auss.Play ();
			} else {
				customizeState = true;
				unlockState = false;
				img.enabled = false;
				auss.Play ();
			}
		} else {
			BottleClicked ();
			auss.Play ();
		}
	}

	public static void BottleClicked(){
		customizeState = false;
		unlockState = false;
		imgSt.enabled = true;
	}

	public static void ExitUnlockMode(){
		canExit = true;
		customizeState = false;
		unlockState = false;
	}

	void Update(){
		if (!GameController.gameState) {
			initialUnlock = PlayerPrefs.GetInt ("InitialUnlock");

			if (customizeState) {
				bttn.interactable = false;
			} else {
				bttn.interactable = true;
			}

			if (!customizeState) {
				Sprite sprt;
				if (canUnlock) {
					if (initialUnlock == 0) {
						// doOnce keeps Dance from being started again on every frame.
						if (doOnce && !unlockState) {
							doOnce = false;
							StartCoroutine (Dance ());

						}

						sprt = unlockSpriteGold;
						img.color = bgColor;
						redHighlight.color = pompomColor;
						redHighlight.enabled = true;
					} else {
						sprt = unlockSpriteGold;
						img.color = bgColor;
						redHighlight.color = pompomColor;

						if (PlayerPrefs.GetInt ("Stars") >= 100) {
							redHighlight.enabled = true;
						}
					}
				} else {
					sprt = defaultSprite;
					transform.localEulerAngles = Vector3.zero;
					img.color = Color.white;
					redHighlight.enabled = false;
				}

				// Unlock mode shows the back sprite in plain white and overrides the sprite chosen
				// above.
				if (unlockState) {
					img.sprite = backSprite;
					img.color = Color.white;
					redHighlight.enabled = false;
				} else {
					img.sprite = sprt;

					if (PlayerPrefs.GetInt ("Stars") >= 100 && initialUnlock != 0 && GameController.lockedBottleAmount > 0 ) {
						redHighlight.enabled = true;
					} 

				}
			} else {
				img.enabled = false;
			}

			// Any balloons hide and disable the button, whatever the mode logic above decided.
			if (GameController.balloons > 0) {
				img.enabled = false;
				bttn.interactable = false;
			}

			if (StarButton.starAmount >= 100 && GameController.lockedBottleAmount > 0) {
				canUnlock = true;
			} else if (canExit) {
				canUnlock = false;
			}
		} else {
			redHighlight.enabled = false;
		}
	}

	IEnumerator Dance(){
		while (!unlockState && canUnlock) {
			float angle = transform.rotation.eulerAngles.z;

			// Rocks between -10° and 10°, four times faster than the bottle's dance, so each sweep
			// takes about a quarter second. Readings from 300 to 350.1 are treated as -10 to
			// reverse the direction.
			if (angle >= 9.9f && angle < 300f) {
				fromLerp = 10f;
				toLerp = -10f;
				if (runOnce) {
					runOnce = false;
					a = 0;
				}
			}

			if (angle >= 300f && angle <= 350.1f) {
				angle = -10f;
			}

			if (angle <= -10f) {
				fromLerp = -10f;
				toLerp = 10f;
				if (!runOnce) {
					runOnce = true;
					a = 0;
				}
			}



			float zAngle = Mathf.Lerp (fromLerp, toLerp, a += 4f * Time.deltaTime);

			transform.localEulerAngles = new Vector3(0,0,zAngle);

			yield return null;
		}
	}
}
