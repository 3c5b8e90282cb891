/*
 * Holds the background music clips and plays them through the game's shared BGM audio source,
 * starting with the first clip on Start.
 */
using UnityEngine;

//全体的なBGMコントロール
public class BGMControl : MonoBehaviour
{
    public static BGMControl self;
    public AudioClip[] BGMs;
    void Awake(){
        self = this;
    }


    // Use this for initialization
    void Start () {
        MainGameControl.self.BGMAS.clip=BGMs[0];
        MainGameControl.self.BGMAS.Play();
    }

    public void ChangeBGM(int index)
    {
        MainGameControl.self.BGMAS.clip=BGMs[index];
        MainGameControl.self.BGMAS.Play();
    }
}
