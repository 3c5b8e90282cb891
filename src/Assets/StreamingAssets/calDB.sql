-- calDB: 計算用テーブル (MainGameControl.DMGPlayerCal が LoadSQLite("calDB", "DMGPlayer", "lv = N") で読む)

-- プレイヤーのレベル毎の基礎タップダメージ (lv 1..2500、cal は BigCalNum 文字列)
-- レベルアップ費用と同じ形: lv * (1 + 0.11*lv*lv/18) * (1 + 0.01*lv) * 10^(lv/50)  (lv 1 で 1)
CREATE TABLE DMGPlayer (lv INTEGER PRIMARY KEY, cal TEXT);
WITH RECURSIVE
n(lv) AS (SELECT 1 UNION ALL SELECT lv + 1 FROM n WHERE lv < 2500),
-- 10^(lv/50) を 1000 単位 (t) と残りの桁に分ける
a(lv, m, t) AS (
	SELECT lv,
		lv * (1 + 0.11 * lv * lv / 18.0) * (1 + 0.01 * lv) * (CASE (lv / 50) % 3 WHEN 0 THEN 1 WHEN 1 THEN 10 ELSE 100 END),
		(lv / 50) / 3
	FROM n),
-- 仮数を 1000 未満にする
b(lv, m, t) AS (
	SELECT lv,
		CASE WHEN m >= 1e9 THEN m / 1e9 WHEN m >= 1e6 THEN m / 1e6 WHEN m >= 1e3 THEN m / 1e3 ELSE m END,
		t + CASE WHEN m >= 1e9 THEN 3 WHEN m >= 1e6 THEN 2 WHEN m >= 1e3 THEN 1 ELSE 0 END
	FROM a)
INSERT INTO DMGPlayer (lv, cal)
SELECT lv,
	CASE WHEN t = 0 THEN CAST(CAST(round(m) AS INTEGER) AS TEXT)
	ELSE printf('%.3f', m) ||
		(CASE t WHEN 1 THEN 'k' WHEN 2 THEN 'M' WHEN 3 THEN 'G' WHEN 4 THEN 'T' ELSE char(92 + t) || char(92 + t) END)
	END
FROM b;
