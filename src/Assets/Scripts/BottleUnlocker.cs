/*
 * Locks a customize row unless it is the Water Bottle or its name is a key of Serializer.data, and
 * counts locked rows in GameController.lockedBottleAmount. A click on an unlocked row saves it as
 * ChosenBottle and makes it 0.05 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottleUnlocker : MonoBehaviour
{
    public bool isLocked;

    private void Awake()
    {
        isLocked = name != "Water Bottle" && !Serializer.data.ContainsKey(name);

        if (isLocked)
        {
            GameController.lockedBottleAmount++;
        }
        else
        {
            PlayerPrefs.SetInt(name, 1);
        }

        GetComponent<Button>().onClick.AddListener(ChooseBottle);
    }

    void ChooseBottle()
    {
        if (!isLocked)
        {
            PlayerPrefs.SetString("ChosenBottle", name);
            ScrollRectSnap.MakeBottleStart(name);
            GameController.canAssign = true;
            Invoke("MakeBottle", 0.05f);
            CustomizeButton.BottleClicked();
        }
    }

    // after GameController has assigned the chosen bottle, as RandomPresent does
    private void MakeBottle()
    {
        GameController.MakeBottle();
    }
}
