/*
 * Holds a right-side icon and left and right text labels. Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIOtherView : MonoBehaviour
{
    public GameObject RightIcon;

    public Text LeftText;
    public Text RightText;

    void Start()
    {
    }

    void Update()
    {
    }
}
