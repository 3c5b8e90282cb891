/*
 * Forwards each index unchanged to the matching play method on the shared SEControl instance, so
 * callers need no reference to it.
 */
using UnityEngine;

//アニメーションファイト用サブ
//アニメーションからSEを鳴らすためにあるだけ
public class AnimSEControl : MonoBehaviour
{
    public void FrontSEPlay(int index)
    {
        SEControl.self.FrontSEPlay(index);
    }
    public void SubCharSEPlay(int index)
    {
        SEControl.self.SubCharSEPlay(index);
    }
    public void EnemySEPlay(int index)
    {
        SEControl.self.EnemySEPlay(index);
    }
}
