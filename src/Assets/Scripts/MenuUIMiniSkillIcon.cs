/*
 * Holds the image and level text for a small skill icon. It has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIMiniSkillIcon : MonoBehaviour
{
    public Image mainImage;   //表示画像
    public Text levelText;  //レベル表示

    void Start()
    {

    }

    void Update()
    {

    }
}
