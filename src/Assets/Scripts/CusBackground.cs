/*
 * While the customize screen is open and the unlock screen is not, tints the main camera to match
 * the bottle that the scroll snap currently highlights. Awake caches the BottleController of each
 * bottle resource once. Each frame, Manage finds the cached controller whose name matches the
 * highlighted bottle and uses its bgColor if that bottle's PlayerPrefs entry equals 1, or gray
 * otherwise.
 */
using UnityEngine;

public class CusBackground : MonoBehaviour
{
    public GameController gc;
    BottleController[] bc;

    void Awake()
    {
        int num = gc.bottlesResources.Length;
        bc = new BottleController[num];

        for (int i = 0; i < num; i++)
        {
            bc[i] = gc.bottlesResources[i].GetComponent<BottleController>();
        }
    }

    void Update()
    {
        Manage();
    }

    void Manage()
    {
        if (CustomizeButton.customizeState && !CustomizeButton.unlockState)
        {
            string highBottle = ScrollRectSnap.highlightedBottle.name;

            foreach (BottleController x in bc)
            {
                if (highBottle == x.name)
                {
                    // An entry that was never saved reads as 0, so bottles with no saved flag show
                    // gray.
                    if (PlayerPrefs.GetInt(highBottle) == 1)
                    {
                        Camera.main.backgroundColor = x.bgColor;
                    }
                    else
                    {
                        Camera.main.backgroundColor = Color.gray;
                    }
                }
            }
        }
    }
}
