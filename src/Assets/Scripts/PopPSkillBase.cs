/*
 * Skill detail popup holding an image, title, level and two info texts. Its only action closes the
 * popup through PopupUIMain.self.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopPSkillBase : MonoBehaviour
{
    public Image mainImage;  //画像
    public Text titleText;  //名前
    public Text levelText;  //レベルテキスト

    public Text infoText;  //簡易説明テキスト
    public Text infoText2;  //簡易説明テキスト2

    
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
