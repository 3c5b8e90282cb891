/*
 * Hero detail popup holding the portrait, evolution marker, name, level, DPS and info texts and a
 * set of skill objects. CloseProc closes it through PopupUIMain.self.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopHeroBase : MonoBehaviour
{
    public Image mainImage;
    public GameObject EvoImage;
    public Text nameText;
    public Text levelText;  //レベルテキスト

    public Text dpsText;

    public Text infoText;
    public GameObject skillparent;
    public GameObject[] skillobj;

    
    public void CloseProc()
    {
        PopupUIMain.self.ClosePopUp();
    }


    void Start()
    {
    }

    void Update()
    {
    }
}
