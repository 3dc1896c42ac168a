/*
 * Keeps a star total. Stars pending in toAddStars are shown alongside starAmount and folded into
 * it, PlayerPrefs and Serializer whenever GameController.gameState is false. Start seeds the total
 * from Serializer.data, adding a zero entry if none exists. Static Dance triggers a half-second
 * scale pulse on the text's parent, and the object is placed 2 units from the right edge once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarButton : MonoBehaviour
{

	public static int toAddStars;
	private Camera cam;
	private Text starsText;
	private Transform papaStars;
	private static bool dance = false;
	public static int starAmount;
	private bool runOnce = true;
	private bool runOnce2 = true;
	private bool runOnce3 = true;
	private bool r1 = true;

	void Start()
	{
		cam = Camera.main;
		starsText = transform.GetChild(0).GetComponent<Text>();
		papaStars = starsText.transform.parent;
		if (!Serializer.data.ContainsKey("Stars"))
		{
			Serializer.data.Add("Stars", 0);
			PlayerPrefs.SetInt("Stars", 0);
		}
		else
		{

			int ch;
			Serializer.data.TryGetValue("Stars", out ch);
			PlayerPrefs.SetInt("Stars", ch);
			starAmount = ch;

		}
		starsText.text = starAmount.ToString();
		SetTransform();
	}

	private void Update()
	{
		SetTransform();


		if (!GameController.gameState)
		{
			if (r1)
			{
				r1 = false;
				// r1 makes this merge run once per stop and rearms while the game runs; for
				// example, 5 stored plus 3 pending gives 8, and pending resets to 0.
				int x = starAmount + toAddStars;
				starAmount = x;
				PlayerPrefs.SetInt("Stars", x);
				PlayerPrefs.Save();
				toAddStars = 0;
			}
		}
		else
		{
			r1 = true;
		}

		if (dance && runOnce)
		{
			runOnce = false;
			StartCoroutine(Dancing());
		}

		starsText.text = (toAddStars + starAmount).ToString();
		AddSerializedStars();
	}

	void AddSerializedStars()
	{
		bool state = GameController.gameState;

		if (!state)
		{
			if (runOnce3)
			{
				runOnce3 = false;
				// Runs after the merge in the same Update, so Serializer receives the new total
				// and saves once per stop.
				Serializer.data["Stars"] = PlayerPrefs.GetInt("Stars");
				Serializer.SaveData();
			}
		}

		else
		{
			runOnce3 = true;
		}


	}

	IEnumerator Dancing()
	{
		Vector3 defaultScale = papaStars.localScale;
		papaStars.localScale += new Vector3(0.06f, 0.06f, 0.06f);
		yield return new WaitForSeconds(0.5f);
		papaStars.localScale = defaultScale;
		dance = false;
		runOnce = true;
	}

	private void SetTransform()
	{
		if (runOnce2)
		{
			runOnce2 = false;
			float dist = (transform.position - cam.transform.position).z;
			float rightBorder = cam.ViewportToWorldPoint(new Vector3(1, 0, dist)).x;
			transform.position = new Vector3(rightBorder - 2f, transform.position.y, transform.position.z);
		}
	}

	public static void Dance()
	{
		dance = true;
	}
}
