/*
 * Shows the attached image only while Serializer.data has no entry under the parent object's name,
 * rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmButtonScript : MonoBehaviour
{

private Image image;
    string myName;

private void Awake()
{
image = GetComponent<Image>();
        // The key is read once, so a later rename of the parent is not seen.
        myName = transform.parent.gameObject.name;

}
private void Start()
{
        MyIcon();
}

private void Update()
{
        MyIcon();

}

void MyIcon()
    {
        if (!Serializer.data.ContainsKey(myName))
        {
            image.enabled = true;
        }
        else
        {
            image.enabled = false;
        }
    }
}
