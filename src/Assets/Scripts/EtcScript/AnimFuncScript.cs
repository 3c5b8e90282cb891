/*
 * Forwards a call to targetObj by sending one of three stored method names through SendMessage.
 */
using UnityEngine;


public class AnimFuncScript : MonoBehaviour {

    public GameObject targetObj;
    public string sendFunc;
    public string sendFunc2;
    public string sendFunc3;

	/// <summary>
	/// Type 0 (the default) sends sendFunc, 1 sends sendFunc2, 2 sends sendFunc3; any other value
	/// sends nothing.
	/// </summary>
	public void AnimFunc(int type = 0)
    {
        if(type == 0)
        {
            targetObj.SendMessage(sendFunc);
        }
        else if(type == 1)
        {
            targetObj.SendMessage(sendFunc2);
        }
        else if(type == 2)
        {
            targetObj.SendMessage(sendFunc3);
        }
    }
}
