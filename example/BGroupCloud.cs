using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup のクラウドセーブの画面 (アカウント / Google Play / iOS)
public static partial class Scenes
{
	static void Cloud(TopUIMain tm, Transform g)
	{
		tm.TopCloudSave = Popup<TopCloudSaveBase>("TopCloudSave", g);
		tm.TopCloudSaveA = Popup<ATopCloudSaveBase>("TopCloudSaveA", g);
		tm.TopCloudSaveI = Popup<ITopCloudSaveBase>("TopCloudSaveI", g);
	}
}
