/*
 * While its BottleUnlocker reports unlocked, this UI image shows the liquid's last saved color
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MysteriousLiquidCustomize : MonoBehaviour {
	Image img;

	BottleUnlocker bu;

	public static Color cllr = new Color32(96,103,255,255);

	void Start(){
		img = GetComponent<Image> ();
		bu = gameObject.GetComponent<BottleUnlocker> ();
	}
	void Update(){
		if (!bu.isLocked) {
			img.color = cllr;
		}
	}
}
