/*
 * Holds sprite arrays that are filled in the editor and exposes them through the static self
 * field, which Awake sets so other scripts can reach the arrays without a scene lookup. The arrays
 * are only stored here, and nothing in this class indexes them.
 */
using UnityEngine;

public class ImageDataBank : MonoBehaviour {

	public static ImageDataBank self;
	
	public Sprite[] GemSkillImg;
	public Sprite[] GemStoreImg;
	public Sprite[] MainHeroineImg;
	public Sprite[] HeroineImg;
	public Sprite[] AchievementImg;
	public Sprite[] PlayerSkillImg;
	public Sprite[] ArtifactImg;

	/// <summary>
	/// Each numbered heroine has its own array, from Heroine1Skill to Heroine30Skill, so code that
	/// picks one by number has to name the field directly.
	/// </summary>
	public Sprite[] Heroine1Skill;
	public Sprite[] Heroine2Skill;
	public Sprite[] Heroine3Skill;
	public Sprite[] Heroine4Skill;
	public Sprite[] Heroine5Skill;
	public Sprite[] Heroine6Skill;
	public Sprite[] Heroine7Skill;
	public Sprite[] Heroine8Skill;
	public Sprite[] Heroine9Skill;
	public Sprite[] Heroine10Skill;
	public Sprite[] Heroine11Skill;
	public Sprite[] Heroine12Skill;
	public Sprite[] Heroine13Skill;
	public Sprite[] Heroine14Skill;
	public Sprite[] Heroine15Skill;
	public Sprite[] Heroine16Skill;
	public Sprite[] Heroine17Skill;
	public Sprite[] Heroine18Skill;
	public Sprite[] Heroine19Skill;
	public Sprite[] Heroine20Skill;
	public Sprite[] Heroine21Skill;
	public Sprite[] Heroine22Skill;
	public Sprite[] Heroine23Skill;
	public Sprite[] Heroine24Skill;
	public Sprite[] Heroine25Skill;
	public Sprite[] Heroine26Skill;
	public Sprite[] Heroine27Skill;
	public Sprite[] Heroine28Skill;
	public Sprite[] Heroine29Skill;
	public Sprite[] Heroine30Skill;

	void Awake() {
		self = this;
	}
}
