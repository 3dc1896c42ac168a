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

    public void Jizz(string identity)
    {
        StartCoroutine(JizzO(identity));

    }

    IEnumerator JizzO(string identity)
    {
        txt.text = identity + " unlocked!";
        yield return new WaitForSeconds(2);
        txt.text = " ";
    }
}
