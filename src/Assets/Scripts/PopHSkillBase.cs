/*
 * Holds the image and the name, unlock and description texts for a skill popup. Start and Update
 * are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopHSkillBase : MonoBehaviour
{
    public Image mainImage;  //表示画像
    public Text nameText;  //スキル名テキスト
    public Text unlockText;  //解放日テキスト
    public Text infoText;  //説明文テキスト


    void Start()
    {

    }

    void Update()
    {

    }
}
