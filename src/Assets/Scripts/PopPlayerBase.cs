/*
 * Player detail popup holding an image, name, level and two info texts. CloseProc closes it
 * through PopupUIMain.self, and AdJump opens a fixed external page with Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopPlayerBase : MonoBehaviour
{
    public Image mainImage;  //画像
    public Text nameText;  //名前
    public Text levelText;  //レベルテキスト

    public Text infoText;  //簡易説明テキスト
    public Text infoText2;  //簡易説明テキスト

    
    public void CloseProc()
    {
        PopupUIMain.self.ClosePopUp();
    }

    public void AdJump()
    {
        Application.OpenURL("https://www.publisher.example/manga/viewOpening/459000122");
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
