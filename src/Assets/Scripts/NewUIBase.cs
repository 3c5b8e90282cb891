/*
 * A badge that pulses and removes itself once its condition lapses. Start loops a 0.2 s ping-pong
 * scale to 1.1 on x and y through iTween. FixedUpdate picks a MainGameControl flag by type: 1 uses
 * PlayerUIBuyCheck, 2 uses HeroUIBuyCheck and 11 uses TrophyGetCheck. The object is destroyed as
 * soon as that flag is false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NewUIBase : MonoBehaviour
{
    public int type;

    void Start()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("easetype", "easeInCubic", "scale", new Vector3(1.1f, 1.1f, 1.0f), "time", 0.2f, "looptype", "pingPong"));
    }

	void FixedUpdate ()
    {
        if (type == 1)
        {
            if (!MainGameControl.self.PlayerUIBuyCheck)
            {
                Destroy(this.gameObject);
            }
        }
        else if (type == 2)
        {
            if (!MainGameControl.self.HeroUIBuyCheck)
            {
                Destroy(this.gameObject);
            }
        }
        else if (type == 11)
        {
            if (!MainGameControl.self.TrophyGetCheck)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            // Any other type destroys the object on its first fixed step.
            Destroy(this.gameObject);
        }
    }
}
