-- playerDB: プレイヤー・スキル・仲間・心得・トロフィー・Bポイントのマスターデータ
-- (MainGameControl が LoadSQLite("playerDB", ...) で読む)

-- DBバージョン (MainGameControl.Start の MainVersionDB と同じ値)
CREATE TABLE gameMaster (id INTEGER PRIMARY KEY, version INTEGER);
INSERT INTO gameMaster VALUES (1, 18);

-- プレイヤーのレベル帯 (50レベル毎。レベルアップ費用は 50レベル毎に10倍になる)
-- defCost = その帯の桁 10^(minLv/50)、costCal = 補正値
CREATE TABLE playerMaster (id INTEGER PRIMARY KEY, minLv INTEGER, maxLv INTEGER, defCost TEXT, costCal REAL);
WITH RECURSIVE b(k) AS (SELECT 0 UNION ALL SELECT k + 1 FROM b WHERE k < 50)
INSERT INTO playerMaster (id, minLv, maxLv, defCost, costCal)
SELECT k + 1, max(1, k * 50), k * 50 + 49,
	(CASE k % 3 WHEN 0 THEN '1' WHEN 1 THEN '10' ELSE '100' END) ||
	(CASE k / 3 WHEN 0 THEN '' WHEN 1 THEN 'k' WHEN 2 THEN 'M' WHEN 3 THEN 'G' WHEN 4 THEN 'T' ELSE char(92 + k / 3) || char(92 + k / 3) END),
	1.0
FROM b;

-- プレイヤースキル (skill_no 1..6)
-- time:効果時間(秒) cooltime:クールダウン(分) unlock:解禁プレイヤーレベル defCost:解禁費用(バッジ)
-- info の [CAL] は PlayerSkillCalData.SkillCal の値
CREATE TABLE skillMaster (id INTEGER PRIMARY KEY, skill_no INTEGER, name TEXT, type TEXT, time REAL, cooltime REAL, unlock INTEGER, defCost TEXT, costCal REAL, info TEXT);
INSERT INTO skillMaster VALUES
(1, 1, 'モチベ全開', 'DMG', 5, 10, 50, '40.00k', 1.0, 'サキの一撃で[CAL]のダメージを与える'),
(2, 2, 'てんてーの連打', 'AUTO', 30, 10, 100, '4.00M', 1.0, '1秒間に[CAL]回 自動で攻撃する'),
(3, 3, 'そんけいの眼差し', 'CRT', 30, 30, 200, '5.00G', 1.0, 'クリティカル率が[CAL]%上昇する'),
(4, 4, 'へらへら応援', 'HERO', 30, 30, 300, '2.00T', 1.0, '仲間のDPSが[CAL]%上昇する'),
(5, 5, 'えなじーどりんく', 'TAP', 30, 60, 400, '600.00T', 1.0, 'タップダメージが[CAL]%上昇する'),
(6, 6, 'めだるラッシュ', 'GOLD', 30, 60, 500, '140.00aa', 1.0, 'タップする度に敵のバッジの[CAL]%を獲得する');

-- 仲間 (ヒロイン)。id は HeroPos.poslist の番号+1、image は仲間オブジェクトの名前になる
-- defCost:雇用費用 costCal:費用補正 defDPS:基本DPS dpsCal:DPS補正 waitTime:攻撃間隔(秒) pos:座標
CREATE TABLE heroMaster (id INTEGER PRIMARY KEY, name TEXT, info TEXT, death TEXT, image TEXT, pos TEXT, defDPS TEXT, waitTime REAL, defCost TEXT, costCal REAL, dpsCal REAL);
INSERT INTO heroMaster VALUES
(1, '陽菜', '元気いっぱいの陸上部。', '疲れて保健室で休んでいます。', 'Heroine1', '-50,-10', '5', 2.0, '50', 1.0, 1.0),
(2, '美咲', 'しっかり者の学級委員。', '委員会の仕事で呼び出されました。', 'Heroine2', '-30,-20', '25', 2.5, '300', 1.0, 1.0),
(3, '凛', '無口な剣道部の主将。', '道場へ稽古に戻りました。', 'Heroine3', '-60,-30', '150', 3.0, '2.00k', 1.0, 1.0),
(4, '七海', '噂好きの新聞部。', 'スクープを追いかけて行きました。', 'Heroine4', '-40,-40', '1.00k', 2.0, '15.00k', 1.0, 1.0),
(5, '葵', 'おっとりした園芸部。', '花壇の水やりに戻りました。', 'Heroine5', '-20,-35', '6.00k', 2.5, '100.00k', 1.0, 1.0),
(6, '結衣', '最強と噂の生徒会長。', '生徒会室で書類を片付けています。', 'Heroine6', '-55,-50', '40.00k', 3.0, '1.00M', 1.0, 1.0);

-- 仲間のスキル (skillNo 1..7)。level:解禁する仲間レベル unlockCost:解禁費用(バッジ)
-- type: DMG(自身のDPS%) ALLTAPDMG(タップ%) ALLDMG(全ダメージ%) ALLDPS(総DPSの%をタップへ) CRT(クリティカル率+) CRTDMG(クリティカルダメージ%) BOSS(ボスダメージ%) GOLD(バッジ%) CHEST(宝箱%)
CREATE TABLE heroSkillMaster (id INTEGER PRIMARY KEY, heroNo INTEGER, skillNo INTEGER, name TEXT, info TEXT, image TEXT, level INTEGER, unlockCost TEXT, cal REAL, type TEXT);
INSERT INTO heroSkillMaster VALUES
(1,1,1,'陽菜の気合','自身のDPSが[CAL]%上昇','h1s1',10,'2.50k',50,'DMG'),
(2,1,2,'陽菜の気合Ⅱ','自身のDPSが[CAL]%上昇','h1s2',25,'6.25k',100,'DMG'),
(3,1,3,'陽菜の声援','タップダメージが[CAL]%上昇','h1s3',50,'12.50k',10,'ALLTAPDMG'),
(4,1,4,'陽菜の団結','全てのダメージが[CAL]%上昇','h1s4',75,'18.75k',5,'ALLDMG'),
(5,1,5,'陽菜の連携','仲間の総DPSの[CAL]%をタップダメージに追加','h1s5',100,'25.00k',1,'ALLDPS'),
(6,1,6,'陽菜の気合Ⅲ','自身のDPSが[CAL]%上昇','h1s6',150,'37.50k',400,'DMG'),
(7,1,7,'陽菜の団結Ⅱ','全てのダメージが[CAL]%上昇','h1s7',200,'5.00G',10,'ALLDMG'),
(8,2,1,'美咲の気合','自身のDPSが[CAL]%上昇','h2s1',10,'15.00k',50,'DMG'),
(9,2,2,'美咲の気合Ⅱ','自身のDPSが[CAL]%上昇','h2s2',25,'37.50k',100,'DMG'),
(10,2,3,'美咲の見切り','クリティカル率が[CAL]%上昇','h2s3',50,'750.00k',2,'CRT'),
(11,2,4,'美咲の団結','全てのダメージが[CAL]%上昇','h2s4',75,'1.12M',5,'ALLDMG'),
(12,2,5,'美咲の節約術','バッジ入手量が[CAL]%上昇','h2s5',100,'15.00M',15,'GOLD'),
(13,2,6,'美咲の気合Ⅲ','自身のDPSが[CAL]%上昇','h2s6',150,'225.00M',400,'DMG'),
(14,2,7,'美咲の団結Ⅱ','全てのダメージが[CAL]%上昇','h2s7',200,'30.00G',10,'ALLDMG'),
(15,3,1,'凛の気合','自身のDPSが[CAL]%上昇','h3s1',10,'100.00k',50,'DMG'),
(16,3,2,'凛の気合Ⅱ','自身のDPSが[CAL]%上昇','h3s2',25,'250.00k',100,'DMG'),
(17,3,3,'凛の節約術','バッジ入手量が[CAL]%上昇','h3s3',50,'50.00M',10,'GOLD'),
(18,3,4,'凛の団結','全てのダメージが[CAL]%上昇','h3s4',75,'750.00M',5,'ALLDMG'),
(19,3,5,'凛の番長狩り','ボスへのダメージが[CAL]%上昇','h3s5',100,'100.00G',10,'BOSS'),
(20,3,6,'凛の気合Ⅲ','自身のDPSが[CAL]%上昇','h3s6',150,'15.00T',400,'DMG'),
(21,3,7,'凛の団結Ⅱ','全てのダメージが[CAL]%上昇','h3s7',200,'20.00aa',10,'ALLDMG'),
(22,4,1,'七海の気合','自身のDPSが[CAL]%上昇','h4s1',10,'750.00k',50,'DMG'),
(23,4,2,'七海の気合Ⅱ','自身のDPSが[CAL]%上昇','h4s2',25,'18.75M',100,'DMG'),
(24,4,3,'七海の会心','クリティカルダメージが[CAL]%上昇','h4s3',50,'375.00M',20,'CRTDMG'),
(25,4,4,'七海の団結','全てのダメージが[CAL]%上昇','h4s4',75,'562.50G',5,'ALLDMG'),
(26,4,5,'七海の声援','タップダメージが[CAL]%上昇','h4s5',100,'75.00T',10,'ALLTAPDMG'),
(27,4,6,'七海の気合Ⅲ','自身のDPSが[CAL]%上昇','h4s6',150,'1.12bb',400,'DMG'),
(28,4,7,'七海の団結Ⅱ','全てのダメージが[CAL]%上昇','h4s7',200,'15.00cc',10,'ALLDMG'),
(29,5,1,'葵の気合','自身のDPSが[CAL]%上昇','h5s1',10,'5.00M',50,'DMG'),
(30,5,2,'葵の気合Ⅱ','自身のDPSが[CAL]%上昇','h5s2',25,'125.00M',100,'DMG'),
(31,5,3,'葵の宝探し','宝箱のバッジが[CAL]%上昇','h5s3',50,'25.00G',20,'CHEST'),
(32,5,4,'葵の団結','全てのダメージが[CAL]%上昇','h5s4',75,'3.75T',5,'ALLDMG'),
(33,5,5,'葵の見切り','クリティカル率が[CAL]%上昇','h5s5',100,'500.00aa',2,'CRT'),
(34,5,6,'葵の気合Ⅲ','自身のDPSが[CAL]%上昇','h5s6',150,'75.00cc',400,'DMG'),
(35,5,7,'葵の団結Ⅱ','全てのダメージが[CAL]%上昇','h5s7',200,'10.00ee',10,'ALLDMG'),
(36,6,1,'結衣の気合','自身のDPSが[CAL]%上昇','h6s1',10,'500.00M',50,'DMG'),
(37,6,2,'結衣の気合Ⅱ','自身のDPSが[CAL]%上昇','h6s2',25,'12.50G',100,'DMG'),
(38,6,3,'結衣の番長狩り','ボスへのダメージが[CAL]%上昇','h6s3',50,'25.00T',10,'BOSS'),
(39,6,4,'結衣の団結','全てのダメージが[CAL]%上昇','h6s4',75,'3.75aa',5,'ALLDMG'),
(40,6,5,'結衣の連携','仲間の総DPSの[CAL]%をタップダメージに追加','h6s5',100,'500.00bb',1,'ALLDPS'),
(41,6,6,'結衣の気合Ⅲ','自身のDPSが[CAL]%上昇','h6s6',150,'750.00dd',400,'DMG'),
(42,6,7,'結衣の団結Ⅱ','全てのダメージが[CAL]%上昇','h6s7',200,'10.00gg',10,'ALLDMG');
-- 進化 (skillNo 8、仲間レベル250)。進化するとスキル1..7は効かなくなり、代わりに 9..15 (1..7 と同じ種類で効果2倍、解禁レベル+250)
INSERT INTO heroSkillMaster (heroNo, skillNo, name, info, image, level, unlockCost, cal, type)
SELECT h.id, 8, h.name || 'の進化', '進化して自身のDPSが[CAL]%上昇', 'h' || h.id || 's8', 250, s.unlockCost, 1000, 'DMG'
FROM heroMaster h JOIN heroSkillMaster s ON s.heroNo = h.id AND s.skillNo = 7;
INSERT INTO heroSkillMaster (heroNo, skillNo, name, info, image, level, unlockCost, cal, type)
SELECT heroNo, skillNo + 8, name || '・改', info, image || 'e', level + 250, unlockCost, cal * 2, type FROM heroSkillMaster WHERE skillNo <= 7;

-- 心得 (artifact 1..29、caltype 毎に1つ)
-- 効果量 = lv * cal * 0.01 (caltype の値へ加算)、alldmg = 1レベル毎の「全てのダメージ」%
-- maxlv:上限レベル(0は無制限) type:覚醒費用の計算方法 1..5 (MainGameControl.RefreshArtifactData)
CREATE TABLE artifactMaster (id INTEGER PRIMARY KEY, name TEXT, info TEXT, maxlv INTEGER, caltype TEXT, cal REAL, alldmg REAL, type INTEGER);
INSERT INTO artifactMaster VALUES
(1, '即断の心得', 'スキル1のクールダウンを短くする', 10, 'SKILL1COOL', 5, 20, 5),
(2, '反復の心得', 'スキル2のクールダウンを短くする', 10, 'SKILL2COOL', 5, 20, 5),
(3, '集中の心得', 'スキル3のクールダウンを短くする', 10, 'SKILL3COOL', 5, 20, 5),
(4, '声援の心得', 'スキル4のクールダウンを短くする', 10, 'SKILL4COOL', 5, 20, 5),
(5, '休息の心得', 'スキル5のクールダウンを短くする', 10, 'SKILL5COOL', 5, 20, 5),
(6, '倹約の心得', 'スキル6のクールダウンを短くする', 10, 'SKILL6COOL', 5, 20, 5),
(7, '持久の心得', 'スキル2の効果時間を延ばす', 0, 'SKILL2TIME', 10, 15, 2),
(8, '凝視の心得', 'スキル3の効果時間を延ばす', 0, 'SKILL3TIME', 10, 15, 2),
(9, '鼓舞の心得', 'スキル4の効果時間を延ばす', 0, 'SKILL4TIME', 10, 15, 2),
(10, '活力の心得', 'スキル5の効果時間を延ばす', 0, 'SKILL5TIME', 10, 15, 2),
(11, '勤勉の心得', 'スキル6の効果時間を延ばす', 0, 'SKILL6TIME', 10, 15, 2),
(12, '粘りの心得', 'ボスとの戦闘時間を延ばす', 0, 'BOSSTIME', 10, 15, 2),
(13, '強運の心得', '雑魚撃破時にバッジが10倍になることがある', 0, 'GOLD', 0.5, 20, 3),
(14, '研鑽の心得', '心得の「全てのダメージ」を増やす', 0, 'DPS', 10, 20, 3),
(15, '貯蓄の心得', 'バッジの入手量を増やす', 0, 'DEFGOLD', 10, 10, 1),
(16, '嗅覚の心得', '成金が出やすくなる', 5, 'RAREBOSS', 5, 30, 4),
(17, '値切りの心得', '全ての強化費用(バッジ)を減らす', 25, 'UPDCOST', 2, 15, 2),
(18, '急所の心得', 'クリティカルダメージを増やす', 0, 'CRTDMG', 10, 10, 1),
(19, '好機の心得', 'クリティカル率を上げる', 0, 'CRT', 2, 10, 1),
(20, '連打の心得', 'タップダメージを増やす', 0, 'TAPDMG', 10, 10, 1),
(21, '仲間の心得', '仲間が撤退しにくくなる', 10, 'HEROPAR', 5, 20, 5),
(22, '看病の心得', '仲間が早く復帰する', 10, 'HEROTIME', 5, 20, 5),
(23, '商才の心得', '全てのバッジの入手量を増やす', 0, 'ALLGOLD', 10, 15, 2),
(24, '初心の心得', '原点回帰で得るグリットを増やす', 0, 'RELIC', 10, 20, 3),
(25, '弱点の心得', 'ボスのHPを減らす', 25, 'BOSSHP', 2, 15, 2),
(26, '戦利品の心得', 'ボス撃破時のバッジを増やす', 0, 'BOSSGOLD', 10, 10, 1),
(27, '拾得の心得', '雑魚撃破時のバッジを増やす', 0, 'ZAKOGOLD', 10, 10, 1),
(28, '近道の心得', '強敵や番長までの雑魚敵を減らす', 3, 'WAVE', 100, 30, 4),
(29, '目利きの心得', '成金撃破時のバッジを増やす', 0, 'RAREGOLD', 10, 10, 1);

-- 心得の購入価格 (グリット)。num = 何個目の購入か
CREATE TABLE artifactBuyMaster (id INTEGER PRIMARY KEY, num INTEGER, artifact INTEGER);
WITH RECURSIVE n(num) AS (SELECT 1 UNION ALL SELECT num + 1 FROM n WHERE num < 29)
INSERT INTO artifactBuyMaster (id, num, artifact) SELECT num, num, num * (num + 1) / 2 FROM n;

-- トロフィー (type 1..14、stage 1..5)。name の [DATA] は goal、reward はBポイント
-- type 2,6 の goal は BigCalNum 文字列、それ以外は回数
CREATE TABLE trophyMaster (id INTEGER PRIMARY KEY, type INTEGER, stage INTEGER, name TEXT, goal TEXT, reward INTEGER);
WITH t(type, name, g1, g2, g3, g4, g5) AS (VALUES
	(1, '雑魚を[DATA]体倒す', '100', '1000', '10000', '100000', '1000000'),
	(2, 'バッジを累計[DATA]獲得する', '10.00k', '1.00G', '1.00aa', '1.00dd', '1.00gg'),
	(3, 'ステージ[DATA]に到達する', '10', '50', '100', '500', '1000'),
	(4, 'グリットを累計[DATA]獲得する', '10', '100', '1000', '10000', '100000'),
	(5, '心得を[DATA]回獲得する', '1', '5', '10', '20', '29'),
	(6, '仲間の総DPS[DATA]を達成する', '1.00k', '1.00G', '1.00aa', '1.00dd', '1.00gg'),
	(7, '番長を[DATA]体倒す', '10', '100', '500', '1000', '5000'),
	(8, '[DATA]回タップする', '1000', '10000', '100000', '1000000', '10000000'),
	(9, '原点回帰を[DATA]回行う', '1', '5', '10', '50', '100'),
	(10, 'レベルアップを[DATA]回行う', '100', '1000', '10000', '50000', '100000'),
	(11, '宝箱を[DATA]個開ける', '10', '50', '100', '500', '1000'),
	(12, 'スペシャルチェストを[DATA]回開ける', '5', '20', '50', '100', '200'),
	(13, 'サキのスキルを[DATA]回使う', '10', '50', '100', '500', '1000'),
	(14, 'クリティカルを[DATA]回出す', '100', '1000', '10000', '100000', '1000000')),
s(stage, reward) AS (VALUES (1, 5), (2, 10), (3, 20), (4, 30), (5, 50))
INSERT INTO trophyMaster (id, type, stage, name, goal, reward)
SELECT (t.type - 1) * 5 + s.stage, t.type, s.stage, t.name,
	CASE s.stage WHEN 1 THEN g1 WHEN 2 THEN g2 WHEN 3 THEN g3 WHEN 4 THEN g4 ELSE g5 END, s.reward
FROM t, s ORDER BY t.type, s.stage;

-- Bポイントで使うスキル (type 1..5、UseGemSkillCheck)。price:消費Bポイント
-- 1:くす玉([CAL]=ステージのバッジ×1000) 2:エリカの攻撃 3:120秒自動攻撃 4:24時間仲間が撤退しない(101面からは面数) 5:スキルのクールダウン回復(価格は計算)
CREATE TABLE gemSkillMaster (id INTEGER PRIMARY KEY, type INTEGER, name TEXT, info TEXT, pop TEXT, price TEXT);
INSERT INTO gemSkillMaster VALUES
(1, 1, 'くす玉', '[CAL]のバッジを獲得', 'くす玉を割ってバッジを大量に獲得します。', '50'),
(2, 2, 'エリカの猛攻', 'エリカが敵を攻撃する', 'エリカが現れて敵を連続で攻撃します。', '40'),
(3, 3, '自動攻撃', '120秒間 自動で攻撃する', '120秒間、自動でタップ攻撃を行います。重ねて使うと時間が延びます。', '30'),
(4, 4, '仲間との絆', '24時間 仲間が撤退しない', '24時間、仲間が撤退しなくなります。', '100'),
(5, 5, 'リフレッシュ', 'スキルのクールダウンを回復', 'クールダウン中のプレイヤースキルを全て使えるようにします。', '0');

-- Bポイントのストア (gem:獲得Bポイント pid:課金の商品id)
CREATE TABLE gemMaster (id INTEGER PRIMARY KEY, gem TEXT, pid TEXT);
INSERT INTO gemMaster VALUES
(1, '100', 'bpoint_100'),
(2, '550', 'bpoint_550'),
(3, '1200', 'bpoint_1200'),
(4, '2500', 'bpoint_2500'),
(5, '6500', 'bpoint_6500');

-- MainGameControl.CoroutineAllSave が書き込む旧保存先 (dbID は 0)
CREATE TABLE player (id INTEGER PRIMARY KEY, level INTEGER, myDPS TEXT, coin TEXT, gem INTEGER,
	skill1 INTEGER, skill1time REAL, skill2 INTEGER, skill2time REAL, skill3 INTEGER, skill3time REAL,
	skill4 INTEGER, skill4time REAL, skill5 INTEGER, skill5time REAL, skill6 INTEGER, skill6time REAL);
INSERT INTO player VALUES (0, 1, '1', '0', 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
CREATE TABLE stage (id INTEGER PRIMARY KEY, stage INTEGER, wave INTEGER, addDMG TEXT, lasttime INTEGER);
INSERT INTO stage VALUES (0, 1, 1, '0', 0);
CREATE TABLE hero (id INTEGER PRIMARY KEY, heroNo INTEGER, level INTEGER, nowDPS TEXT, skill INTEGER);
