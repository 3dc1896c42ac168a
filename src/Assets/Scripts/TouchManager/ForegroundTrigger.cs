using UnityEngine;

public class ForegroundTrigger : MonoBehaviour {
    public static bool isClicking = false;

    // Update is called once per frame
    void Update()
    {
        // Only the first touch is tracked; the flag stays set until that touch ends.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isClicking = true;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                isClicking = false;
            }
        }


    }
}
