/*
 * Drives the player's bottle as a 2D physics body that the finger keeps balanced. Awake starts the
 * bottle small and kinematic, optionally grows it in, and starts two coroutines that apply the
 * force and stillForce torques every frame. Update reads the global game state, the click state
 * and the mouse's world position, checks the tilt for game over, sets gravity and plays the
 * recovery sound. FixedUpdate recomputes the torques, center of mass and angular drag only while
 * the game is on and the player is clicking; otherwise both torques are zeroed. Tilt is always
 * compared as the absolute z component of the rotation quaternion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottleController : MonoBehaviour {
	
	public Color rainColor, scoreColor, pompomColor, bgColor;
	public AudioClip lift, lose, recover, confettiClip;

	AudioSource aus;
	ParticleSystem rain;
	Rigidbody2D rb;
	PolygonCollider2D coll;
	Transform bottomPoint, leftPoint, rightPoint, cwLeftPoint, cwRightPoint;

	/// <summary>
	/// Grow multiplies this by 0.019, adding 0.076 to each axis per physics step.
	/// </summary>
	Vector3 incrementBottle = new Vector3(4, 4, 4);
	float bottleGravity = 70f;
	float goalFloatBottle = 1.15f, gameOverAngle, freezePosAngle, firstRecoverAngle, steadyRecoverAngle, force, stillForce, maxAngularDrag, minAngularDrag = 100f, scoreFloat, mousePosX, mousePosY, startCount;
	float comHeight = 0.1f;
	float slipFloat, fingerVelocity;
	float fromLerp = -3f, toLerp = 3f, a;
	bool dying, playerClicking, gameState, runOnce, runOnce2 = true, runOnce3, runOnce4 = true, firstRecovery;

	void Awake(){
		rain = GameObject.FindWithTag ("Rain").GetComponent<ParticleSystem> ();
		rb = GetComponent<Rigidbody2D> ();
		coll = GetComponent<PolygonCollider2D> ();
		aus = GetComponent<AudioSource> ();

		aus.clip = lift;

		transform.localScale = Vector3.zero;
		rb.isKinematic = true;

		coll.offset = new Vector2 (0, 0.2f);
		// Each threshold is stored as a quaternion z value, sin(θ/2), so it can be compared
		// directly with Mathf.Abs(transform.rotation.z): 60° gives 0.5, 80° about 0.643, 18° about
		// 0.156 and 16° about 0.139.
		gameOverAngle = Mathf.Abs (Quaternion.Euler (0, 0, 60).z);
		freezePosAngle = Mathf.Abs (Quaternion.Euler (0, 0, 80).z);
		firstRecoverAngle = Mathf.Abs (Quaternion.Euler (0, 0, 18).z);
		steadyRecoverAngle = Mathf.Abs (Quaternion.Euler (0, 0, 16).z);

		if (GameController.canGrow) {
			StartCoroutine (Grow ());
		} else {
			transform.localScale = new Vector3 (goalFloatBottle, goalFloatBottle, goalFloatBottle);
			rb.isKinematic = false;
		}
		StartCoroutine (BottleTorque ());
		StartCoroutine (StillBottleTorque ());
	}
	void OnEnable(){
		// A missing Highscore key reads as 0, so a first run also gets the idle rocking animation,
		// which starts from 3°.
		if (PlayerPrefs.GetFloat ("Highscore") < 2f) {
			transform.localEulerAngles = new Vector3 (0, 0, 3);
			StartCoroutine (DoDance ());
		}
	}
	void Start () {
		// Child order matters: indices 2, 3 and 4 are the bottom, left and right markers, and 6
		// and 7 are the center-of-mass markers.
		bottomPoint = transform.GetChild (2);
		leftPoint = transform.GetChild (3);
		rightPoint = transform.GetChild (4);

		cwLeftPoint = transform.GetChild (6);
		cwRightPoint = transform.GetChild (7);

	}

	void FixedUpdate(){
		scoreFloat = ScoreController.scoreFloat;

		if (gameState && playerClicking) {
			ManageForce ();
			ManageMass ();
			ManageDrag ();
			ManageStillForce ();
		} else {
			// Zeroing both values here stops the torque coroutines from pushing while the game is
			// idle or the finger is up.
			force = 0;
			stillForce = 0;
		}
	}

	void Update () {
		fingerVelocity = PlayerFinger.velocity.magnitude;

		gameState = GameController.gameState;
		playerClicking = ForegroundTrigger.isClicking;

		Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		mousePosX = mousePos.x;
		mousePosY = mousePos.y;

		ManageBottle ();
		ManageGravity ();
		ManageAudio ();
	}

	void PlaySound(){
		aus.pitch = Random.Range (0.9f, 1.1f);
		aus.Play ();
	}

	void ManageAudio(){
		// A fast finger (speed over 10) while tilted past 18° arms a recovery. When the tilt later
		// comes back under 16° with the finger still fast, the clip switches to recover and plays
		// once for that arming.
		float angle = Mathf.Abs (transform.rotation.z);
		if (angle > firstRecoverAngle && fingerVelocity > 10) {
			runOnce3 = true;
			firstRecovery = true;
		}
		if (firstRecovery) {
			if (angle <= steadyRecoverAngle && fingerVelocity > 10f) {
				aus.clip = recover;
				firstRecovery = false;

				if (runOnce3) {
					runOnce3 = false;
					PlaySound ();
				}
			}
		}
	}

	IEnumerator DoDance(){
		// Rocks between -3° and 3° while neither the score nor the high score has reached 2 and
		// the game is idle. eulerAngles.z reports small negative angles near 357°, so readings
		// from 300 to 357.1 are treated as -3 to reverse the direction. a is reset at each
		// reversal, so each sweep takes about one second.
		while (ScoreController.hiScoreFloat < 2 && ScoreController.scoreFloat < 2 && !GameController.gameState) {

			float angle = transform.rotation.eulerAngles.z;

			if (angle >= 2.9f && angle < 357f) {
				fromLerp = 3f;
				toLerp = -3f;
				if (runOnce4) {
					runOnce4 = false;
					a = 0;
				}
			}

			if (angle >= 300f && angle <= 357.1f) {
				angle = -3f;
			}

			if (angle <= -3f) {
				fromLerp = -3f;
				toLerp = 3f;
				if (!runOnce4) {
					runOnce4 = true;
					a = 0;
				}
			}

			float zAngle = Mathf.Lerp (fromLerp, toLerp, a += 1f * Time.deltaTime);

			transform.localEulerAngles = new Vector3(0,0,zAngle);

			yield return null;
		}

		yield return new WaitForEndOfFrame ();
		// The tilt is reset only when the high score has reached 2; if the dance ends because a
		// game started, the current angle is kept.
		if (ScoreController.hiScoreFloat >= 2) {
			transform.localEulerAngles = Vector3.zero;
		}
	}

	void ManageStillForce(){
		float bottomX = bottomPoint.position.x;
		float leftX = leftPoint.position.x;
		float rightX = rightPoint.position.x;
		bool pleft = false, pright = false;

		if (bottomX - mousePosX >= leftX) {
			pleft = true;
		} else if (bottomX - mousePosX <= rightX) {
			pright = true;
		}

		if (!dying) {
			if (pleft) {
				// SmoothStep eases the torque from 0 to ±17000 as slipFloat climbs from 0 to 340;
				// for example, slipFloat 170 gives ±8500. Otherwise stillForce decays by a third
				// each physics step.
				stillForce = Mathf.SmoothStep (0, -17000f, slipFloat / 340);
			} else if (pright) {
				stillForce = Mathf.SmoothStep (0, 17000f, slipFloat / 340);
			} else {
				stillForce /= 1.5f;
			}
		} else {
			stillForce /= 1.5f;
		}
	}

	void ManageBottle(){
		float angle = Mathf.Abs (transform.rotation.z);
		// Past 60° the bottle is dying: its colliders are turned off, rotation freezes, and both
		// force methods decay their values instead of setting them. Past 80°, x position is frozen
		// as well.
		if (angle > gameOverAngle) {
			dying = true;
			CollidersOff ();
			rb.freezeRotation = true;

		} else {
			dying = false;
		}

		if (angle > freezePosAngle) {
			rb.constraints = RigidbodyConstraints2D.FreezePositionX;
		}

		if (!gameState && GameController.canMakeBottle) {
			coll.enabled = false;
		}
	}

	void ManageGravity(){
		if (gameState) {
			rb.gravityScale = bottleGravity;

			// Gravity is 70 while the bottle is held, 80 once released, and 0 while the game is
			// idle.
			if (!ForegroundTrigger.isClicking) {
				rb.gravityScale = 80f;
			}
		} else {
			rb.gravityScale = 0;
		}
	}

	IEnumerator BottleTorque(){
		while (true) {
			// Runs once per rendered frame for the object's lifetime, applying whatever torque
			// FixedUpdate last left in force.
			rb.AddTorque (force, ForceMode2D.Impulse);
			yield return null;
		}
	}

	IEnumerator StillBottleTorque(){
		while (true) {
			rb.AddTorque (stillForce*20, ForceMode2D.Force);
			yield return null;
		}
	}

	void ManageForce(){
		float bottomX = bottomPoint.position.x;
		float leftX = leftPoint.position.x;
		float rightX = rightPoint.position.x;

		bool pleft = false, pright = false;

		if (bottomX - mousePosX >= leftX) {
			pleft = true;
		} else if (bottomX - mousePosX <= rightX) {
			pright = true;
		}

		if (!dying) {
			if (pleft) {
				// Lerp clamps at 2 units past the marker, so a pointer 1 unit left of it gives
				// -32500. A pointer above the marker multiplies the torque from 1 up to 4 over 2
				// units of height.
				force = Mathf.Lerp (0, -65000f, (leftX - mousePosX) / 2f);

				if (mousePosY > leftPoint.position.y) {
					float modifier = Mathf.Lerp (1, 4, (mousePosY - leftPoint.position.y) / 2f);
					force *= modifier;
				}
			} else if (pright) {
				force = Mathf.Lerp (0, 65000f, (mousePosX - rightPoint.position.x) / 2f);

				if (mousePosY > rightPoint.position.y) {
					float modifier = Mathf.Lerp (1, 4, (mousePosY - rightPoint.position.y) / 2f);
					force *= modifier;
				}
			} else {
				force = 0;
			}
		} else {
			force /= 2f;
		}
	}

	void ManageMass(){
		float bottomX = bottomPoint.position.x;
		float leftX = cwLeftPoint.position.x;
		float rightX = cwRightPoint.position.x;

		float angle = Mathf.Abs (transform.rotation.z);
		
		// This reaches its full 5 once the quaternion z is 1/150 (about 0.0067), roughly 0.76° of
		// tilt.
		float lerp = Mathf.Lerp (2.5f, 5f, angle * 150f);

		float lowerAngle = Mathf.Abs(Quaternion.Euler (0, 0, 0.8f).z);
		float higherAngle = Mathf.Abs(Quaternion.Euler (0, 0, 5.5f).z);

		bool pleft = false, pright = false;

		if (angle < higherAngle) {
			// While the tilt stays under 5.5°, slipFloat grows by 80 for each score unit since
			// startCount, which is recorded on entry. Tilting further resets slipFloat to 0 and
			// re-arms the recording.
			slipFloat = (scoreFloat - startCount) * 80;
			if (runOnce) {
				runOnce = false;
				startCount = scoreFloat;
			}
		} else {
			slipFloat = 0;
			runOnce = true;
		}

		if (bottomX - mousePosX >= leftX) {
			pleft = true;
		} else if (bottomX - mousePosX <= rightX) {
			pright = true;
		}

		// The center of mass shifts sideways only when the bottle is tilted past 0.8°, not dying,
		// and the pointer lies between the left and right markers. A pointer on the left side
		// gives a positive x and one on the right a negative x; every other case uses x 0 at
		// height 0.1.
		if (!dying && angle > lowerAngle) {
			
			if (mousePosX > leftPoint.position.x) {
				if (mousePosX < rightPoint.position.x) {


					if (pleft) {
						rb.centerOfMass = new Vector2(Mathf.Lerp (0, lerp, (leftX - mousePosX) / 1f) , comHeight);
					} else if (pright) {
						rb.centerOfMass = new Vector2(Mathf.Lerp (0, -lerp, (mousePosX - rightX) / 1f) , comHeight);
					} else {
						rb.centerOfMass = new Vector2(0, comHeight);
					}
				} else {
					rb.centerOfMass = new Vector2(0, comHeight);
				}
			} else {
				rb.centerOfMass = new Vector2(0, comHeight);
			}
		} else {
			rb.centerOfMass = new Vector2(0, comHeight);
		}
	}

	void ManageDrag(){
		// Maximum drag falls from 350 at score 0 to 140 at score 60. The actual drag blends toward
		// 100 as finger speed approaches 40, with both ends lowered by slipFloat/3; for example,
		// score 30, slip 0 and speed 20 give a max of 245 and a drag of 172.5.
		maxAngularDrag = Mathf.Lerp (350, 140, scoreFloat / 60f);

		rb.angularDrag = Mathf.Lerp (maxAngularDrag - (slipFloat/3f), minAngularDrag - (slipFloat/3f), PlayerFinger.velocity.magnitude / 40f);
	}

	IEnumerator Grow(){
		// About 15 steps of 0.076 bring the scale within 0.057 of 1.15. It then snaps to exactly
		// 1.15 and waits 0.05 s before physics takes over.
		while (transform.localScale.x < goalFloatBottle - 0.057f) {
			transform.localScale += incrementBottle * 0.019f;
			yield return new WaitForFixedUpdate ();
		}
		transform.localScale = new Vector3 (goalFloatBottle, goalFloatBottle, goalFloatBottle);
		yield return new WaitForSeconds (0.05f);
		rb.isKinematic = false;

	}

	void CollidersOff(){
		Collider2D[] col = GetComponents<Collider2D> ();

		foreach (Collider2D i in col) {
			i.enabled = false;
		}
	}

	void OnCollisionEnter2D(Collision2D hit){
		if (hit.gameObject.tag == "Finger") {
			// Every finger contact calls GameOn, but the sound plays only on the first contact.
			GameController.GameOn ();

			if (runOnce2) {
				runOnce2 = false;
				PlaySound ();
			}
		}
	}
}
