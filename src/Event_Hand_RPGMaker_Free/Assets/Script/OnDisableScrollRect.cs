/*
 * Moves this object's RectTransform back to its anchor point whenever the component is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnDisableScrollRect : MonoBehaviour {

	void OnDisable(){
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,0f);

	}
}
