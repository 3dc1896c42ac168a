/*
 * Fades a child sprite's color toward one of three preset colors for two seconds, then picks
 * another at random, but only while the game is running. The current color is saved to
 * MysteriousLiquidCustomize.cllr on disable and read back on the next Awake, so the tint carries
 * over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MysteriousLiquid : MonoBehaviour {
	SpriteRenderer sr;
	Color32[] colors;
	Color nextColor, previousColor;
	Color32 c1 = new Color32(60,199,255,255);
	Color32 c2 = new Color32(96,103,255,255);
	Color32 c3 = new Color32(47,255,134,255);
	int random;

	void Awake(){
		colors = new Color32[3];

		colors [0] = c1;
		colors [1] = c2;
		colors [2] = c3;

		// Child index 1 must carry the SpriteRenderer.
		sr = transform.GetChild (1).GetComponent<SpriteRenderer> ();
		sr.color = MysteriousLiquidCustomize.cllr;

		previousColor = sr.color;
	}

	void OnEnable(){
		StartCoroutine (LerpColor ());

		// The pick can equal the current color, which gives a fade that changes nothing.
		random = Random.Range (0, colors.Length);
		nextColor = colors [random];
	}

	void OnDisable(){
		MysteriousLiquidCustomize.cllr = sr.color;
	}

	IEnumerator LerpColor(){
		while (!GameController.gameState) {
			yield return null;
		}

		previousColor = sr.color;

		float elapsedTime = 0;
		float totalTime = 2f;

		while(elapsedTime < totalTime){
			elapsedTime += Time.deltaTime;

			sr.color = Color.Lerp (previousColor, nextColor, elapsedTime / totalTime);
			yield return null;
		}

		random = Random.Range (0, colors.Length);
		nextColor = colors [random];

		// Each finished fade starts a new coroutine, so the fades repeat back to back.
		StartCoroutine (LerpColor ());
	}
}
