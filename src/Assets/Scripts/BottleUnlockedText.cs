/*
 * Shows an unlock message in the attached Text for two seconds, then blanks it back to a single
 * space.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottleUnlockedText : MonoBehaviour {

    private Text txt;

    private void Awake()
    {
        txt = GetComponent<Text>();
        txt.text = " ";
    }

    public void Show(string identity)
    {
        // Each call starts its own timer, so overlapping calls share one label.
        StartCoroutine(ShowThenClear(identity));

    }

    IEnumerator ShowThenClear(string identity)
    {
        txt.text = identity + " unlocked!";
        yield return new WaitForSeconds(2);
        txt.text = " ";
    }
}
