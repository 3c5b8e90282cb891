-- stageDB: ステージの背景・オブジェ・敵 (MainGameControl.LoadStageBGData が "stage == N" で読む)
-- 行はステージ 1 と 5 の倍数 (5..3500)。行のないステージは前のステージの行を使い、
-- 前後のステージ名は stage-5 / stage+5 の行から取る。

-- DBバージョン (MainGameControl.Start の StageVersionDB と同じ値)
CREATE TABLE gameMaster (id INTEGER PRIMARY KEY, version INTEGER);
INSERT INTO gameMaster VALUES (1, 13);

-- 地域 (6つを繰り返す)
CREATE TABLE area (no INTEGER PRIMARY KEY, name TEXT, zakoName TEXT, miniName TEXT, bossName TEXT);
INSERT INTO area VALUES
(0, '校庭', '他校の生徒', '風紀委員', '生徒会長'),
(1, '商店街', 'チンピラ', '用心棒', '顔役'),
(2, '河川敷', 'ヤンキー', '特攻隊長', '総長'),
(3, '港', '船乗り', '倉庫番', '港の主'),
(4, '繁華街', '客引き', '黒服', '夜の帝王'),
(5, '工業地帯', '作業員', '現場監督', '社長');

-- 背景 (bg1,bg2,bg4,bg5 の各パーツ: sheet=スプライト名、sprite=番号(空なら無し)、color="R,G,B" 0..255)
-- sprite = Resources/Sprites/BG/ のファイル名、country = 地域番号 1..6
CREATE TABLE bg (stage INTEGER PRIMARY KEY, name TEXT, country INTEGER, sprite TEXT,
	bg1_sheet TEXT, bg1_sprite TEXT, bg1_color TEXT,
	bg2_sheet TEXT, bg2_sprite TEXT, bg2_color TEXT,
	bg4_sheet TEXT, bg4_sprite TEXT, bg4_color TEXT,
	bg5_sheet TEXT, bg5_sprite TEXT, bg5_color TEXT);

-- 背景オブジェ (bg3。1ステージに複数行可。scale="X/Y"、pos は bg3 グループ内の座標)
CREATE TABLE obj (id INTEGER PRIMARY KEY, stage INTEGER, sprite TEXT,
	bg3_sheet TEXT, bg3_sprite TEXT, bg3_color TEXT, bg3_scale TEXT,
	bg3_xpos REAL, bg3_ypos REAL, bg3_zpos REAL);

-- 敵 (雑魚・強敵・番長の既定名と画像。bossType は番長の種類)
CREATE TABLE enemy (stage INTEGER PRIMARY KEY, zakoName TEXT, zakoBase TEXT, zakoFace TEXT, zakoAnim TEXT, zakoWeapon TEXT,
	miniName TEXT, miniSprite TEXT, bossName TEXT, bossType TEXT, bossSprite TEXT);

-- ステージ 1, 5, 10, ... 3500 (areaNo = 地域番号、5面毎に次の地域。lap = 地域を何巡目か、3巡で繰り返し)
CREATE TABLE stagelist (stage INTEGER PRIMARY KEY, areaNo INTEGER, lap INTEGER);
WITH RECURSIVE s(stage) AS (SELECT 1 UNION ALL SELECT CASE WHEN stage = 1 THEN 5 ELSE stage + 5 END FROM s WHERE stage < 3500)
INSERT INTO stagelist SELECT stage, (stage / 5) % 6, (stage / 30) % 3 FROM s;

INSERT INTO bg
SELECT l.stage, a.name, l.areaNo + 1, 'area' || (l.areaNo + 1),
	'sky', '', CASE l.lap WHEN 0 THEN '255,255,255' WHEN 1 THEN '255,210,170' ELSE '150,160,220' END,
	'far', '' || l.areaNo, '255,255,255',
	'near', '' || l.areaNo, '255,255,255',
	'ground', '' || l.areaNo, '255,255,255'
FROM stagelist l JOIN area a ON a.no = l.areaNo;

INSERT INTO obj (stage, sprite, bg3_sheet, bg3_sprite, bg3_color, bg3_scale, bg3_xpos, bg3_ypos, bg3_zpos)
SELECT l.stage, 'area' || (l.areaNo + 1), 'obj', '0', '255,255,255', '1/1', -40, 10, 0 FROM stagelist l
UNION ALL
SELECT l.stage, 'area' || (l.areaNo + 1), 'obj', '1', '255,255,255', '1/1', 45, 5, 0 FROM stagelist l
ORDER BY 1;

INSERT INTO enemy
SELECT l.stage, a.zakoName,
	char(65 + l.areaNo % 3), char(65 + (l.areaNo + l.lap) % 3), '' || (1 + l.areaNo % 2), '',
	a.miniName, char(65 + l.areaNo % 3),
	a.bossName, '' || (1 + l.lap % 2), char(65 + l.areaNo % 3)
FROM stagelist l JOIN area a ON a.no = l.areaNo;

DROP TABLE stagelist;
DROP TABLE area;
