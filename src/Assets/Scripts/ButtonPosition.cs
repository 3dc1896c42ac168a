/*
 * Pins a button 1.3 units in from the left or right screen edge at start. Each frame it zeroes the
 * button's scale while the game runs or the static hideButtons flag (shared by every instance) is
 * set, and regrows it in steps once play stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPosition : MonoBehaviour
{

	public bool rightSide;
	private Button bttn;
	private Vector3 bttnSizeV3 = new Vector3(0.8f, 0.8f, 0.8f);
	public static bool hideButtons = false;
	private Vector3 increment = new Vector3(0.09f, 0.09f, 0.09f);
	private float borderDistance = 1.3f;
	private bool runOnce = true;
	private bool initial = true;
	public bool instantBig;
	private bool r1 = true;

	void Start()
	{
		bttn = GetComponent<Button>();
		// Depth from the camera lets ViewportToWorldPoint turn viewport x 0 and 1 into world
		// borders on the button's own plane.
		float distance = (transform.position - Camera.main.transform.position).z;
		float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;
		float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;

		if (rightSide)
		{
			transform.position = new Vector3(rightBorder - borderDistance, transform.position.y, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(leftBorder + borderDistance, transform.position.y, transform.position.z);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (hideButtons)
		{
			// r1 is never reset here, so the zero scale is applied only on the first hidden frame.
			if (r1)
			{
				r1 = false;
				transform.localScale = Vector3.zero;
			}
		}
		else
		{
			ScaleButton();
		}
	}

	private void ScaleButton()
	{
		if (GameController.gameState)
		{
			if (bttn)
				bttn.interactable = false;

			if (!runOnce)
			{
				runOnce = true;
				transform.localScale = Vector3.zero;

			}
		}
		else
		{

			if (bttn)
				bttn.interactable = true;

			if (runOnce)
			{
				runOnce = false;
				// On the first stop the button shows at full size at once; on later stops it
				// restarts from zero and grows.
				if (initial)
				{
					transform.localScale = bttnSizeV3;
				}
				else
				{
					transform.localScale = Vector3.zero;
				}

				initial = false;
			}

			// Starting from zero it grows by 0.09 per frame, reaching 0.81 on the ninth frame, and
			// is clamped to 0.8 on the tenth.
			if (transform.localScale.x < bttnSizeV3.x)
			{
				transform.localScale += increment;
			}
			else
			{
				transform.localScale = bttnSizeV3;
			}
		}

	}

}
