//プレイヤースキルの効果量 (skillMaster の info の [CAL])
public class PlayerSkillCalData {

	public static BigCalNum SkillCal (int skillID, int lv, BigCalNum defDMG) {
		int up = lv - 1;
		switch (skillID) {
		case 1: return defDMG * (float)(50 + 25 * up);		//モチベ：サキの一撃 タップダメージの倍数
		case 2: return new BigCalNum (5 + up, 0);			//てんてー：1秒間の自動タップ回数
		case 3: return new BigCalNum (100 + 20 * up, 0);	//そん：クリティカル率の上昇%
		case 4: return new BigCalNum (100 + 50 * up, 0);	//へら：仲間のDPSの上昇%
		case 5: return new BigCalNum (70 + 30 * up, 0);		//どりん：タップダメージの上昇%
		case 6: return new BigCalNum (10 + 5 * up, 0);		//めだ：タップ毎に敵のバッジの何%を得るか
		}
		return new BigCalNum (0, 0);
	}
}
