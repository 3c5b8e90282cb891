/*
 * Plays sound effects from three clip lists through the game's shared SE audio source, skipping
 * null slots; the static reference is set in Awake.
 */
using UnityEngine;
using System;

//全体的なSEコントロール
public class SEControl : MonoBehaviour
{
    public static SEControl self;
    public AudioClip[] frontSEList,subCharSEList,enemySEList;
    int attackCnt;
    void Awake(){
        self = this;
    }

    public void PCAttackSEPlay()
    {
        // Successive calls play front clips 5, 6, 7, then 5 again, because the counter wraps to 0
        // once it passes 2.
        FrontSEPlay(5+attackCnt);
        attackCnt++;
        if(attackCnt>2){
            attackCnt=0;
        }
    }

    public void EnemyRandomSEPlay()
    {
        // The integer Range overload excludes its upper bound, so indices 3 through 9.
        EnemySEPlay(UnityEngine.Random.Range(3,10));
    }

    public void FrontSEPlay(int index)
    {
        if(frontSEList[index]!=null){
            MainGameControl.self.SEAS.PlayOneShot(frontSEList[index]);
        }
    }

    public void SubCharSEPlay(int index)
    {
        if(subCharSEList[index]!=null){
            MainGameControl.self.SEAS.PlayOneShot(subCharSEList[index]);
        }
    }

    public void EnemySEPlay(int index)
    {
        if(enemySEList[index]!=null) {
            MainGameControl.self.SEAS.PlayOneShot(enemySEList[index]) ;
        }
    }
}
