/*
 * Wraps dungeon master rows that Set loads into a static list and combines them with other tables.
 * isOpen decides availability, and GetOpens filters by it and by world id. isClear, isClearS and
 * isNew read the user dungeon record that matches this dungeon's id. GetOpenQuest collects
 * numbered quest sections. The atlas and BGM members turn the image, bg and bgm numbers into
 * resource names passed to GameCore.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスターデータを扱うModelクラス
/// </summary>
public class MasterDungeonModel : CommonModel
{
	public MasterDungeonModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	private static List<MasterDungeonModel> list = new List<MasterDungeonModel>();

	public static MasterDungeonModel Find( System.Predicate<MasterDungeonModel> match )
	{
		return list.Find( match );
	}

	public static List<MasterDungeonModel> FindAll( System.Predicate<MasterDungeonModel> match )
	{
		return list.FindAll( match );
	}

	public static List<MasterDungeonModel> GetOpens(int masterWorldId)
	{
		return FindAll(x => x.isOpen && x.masterWorldId==masterWorldId);
	}

	public static void Set( object jsonString )
	{
		list = new List<MasterDungeonModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			list.Add( new MasterDungeonModel( data[i] ) );
		}
	}
	//------------------------------ MasterDungeonModel / property ------------------------------//

	/// <summary>
	/// ワールドID
	/// </summary>
	public int masterWorldId//サブワールドID
	{
		get
		{
			return jsonObject.GetInt("master_world_id");
		}
	}

	/// <summary>
	/// 開放条件ID
	/// </summary>
	public int conditionId//解放条件(小ワールドID)
	{
		get
		{
			return jsonObject.GetInt("condition_id");
		}
	}

	/// <summary>
	/// 詳細
	/// </summary>
	public string detail
	{
		get
		{
			return jsonObject.GetString("detail");
		}
	}

	/// <summary>
	/// マーク
	/// </summary>
	public int mark//マップアイコンタイプ
	{
		get
		{
			return jsonObject.GetInt("mark");
		}
	}

	/// <summary>
	/// Ｓランク系統モード
	/// </summary>
	public int continueMode //1以上で周回系
	{
		get
		{
			return jsonObject.GetInt("continue_mode");
		}
	}

	public int item_mode //0：テキスト	1：通常	2：リスト+テキスト	その他＝ALL?
	{
		get
		{
			return jsonObject.GetInt("item_mode");
		}
	}

	/// <summary>
	/// BGM
	/// </summary>
	public int bgm
	{
		get
		{
			return jsonObject.GetInt("bgm");
		}
	}

	/// <summary>
	/// バトル背景　ダンジョン背景空間にもある。
	/// </summary>
	public int image
	{
		get
		{
			return jsonObject.GetInt("image");
		}
	}

	/// <summary>
	/// ダンジョン背景
	/// </summary>
	public int bg
	{
		get
		{
			return jsonObject.GetInt("bg");
		}
	}

	public string atlasName
	{
		get
		{
			// For image 3 this gives "dungeon_3"; bgAtlasName builds "bg_" + bg the same way.
			return "dungeon_" + image;
		}
	}

	public UIAtlas atlas
	{
		get
		{
			return GameCore.instance.CreateAtlas( atlasName, false ).GetComponent<UIAtlas>();
		}
	}

	public UIAtlas bgAtlas
	{
		get
		{
			return GameCore.instance.CreateAtlas( bgAtlasName, false ).GetComponent<UIAtlas>();
		}
	}

	public string bgAtlasName
	{
		get
		{
			return "bg_" + bg;
		}
	}

	public void PlayBGM()
	{
		GameCore.instance.PlayBGM( bgm );
	}

	public MasterWorldModel masterWorld
	{
		get
		{
			return MasterWorldModel.Find( x => x.id == masterWorldId );
		}
	}

	public string spriteName
	{
		get
		{
			// "D2" pads to two digits, so mark 5 gives "map_icon_05" and mark 12 gives
			// "map_icon_12".
			return "map_icon_" + jsonObject.GetInt("mark").ToString("D2");
		}
	}

	public bool isOpen 
	{
		get
		{
			// 前提条件のIDが-1は常に開放
			if( conditionId < 1 ) return true;
			// A dungeon with a condition but no matching world row stays closed.
			if( masterWorld==null ) return false;
			// For this world type, masterItem reads conditionId as an item id, so no dungeon clear
			// is looked up and the dungeon counts as open.
			if( masterWorld.conditionType==8 ) return true;

			// Otherwise conditionId names the prerequisite dungeon; if no such row exists, the
			// dungeon stays closed.
			var m = Find( x=>x.id==conditionId );
			if( m==null ) return false;

			return m.isClear;
		}
	}

	public MasterItemModel masterItem
	{
		get
		{
			if( masterWorld==null ) return null;
			if( masterWorld.conditionType==8 ) return MasterItemModel.Find( x=>x.id==conditionId );
			return null;
		}
	}

	// ユーザーデータ

	public bool isClear
	{
		get
		{
			var userDungeon = UserDungeonModel.Find( x=>x.masterDungeonId==id );
			return userDungeon!=null ? userDungeon.isClear : false;
		}
	}

	public bool isClearS
	{
		get
		{
			var userDungeon = UserDungeonModel.Find( x=>x.masterDungeonId==id );
			return userDungeon!=null ? userDungeon.isClearS : false;
		}
	}

	public bool isNew
	{
		get
		{
			var userDungeon = UserDungeonModel.Find( x=>x.masterDungeonId==id );
			// New means that no user record exists yet for this dungeon id, whatever its clear
			// state.
			return userDungeon==null;
		}
	}

	public MasterDungeonOptionModel masterDungeonOption
	{
		get
		{
			return MasterDungeonOptionModel.Find( x=>x.masterDungeonId==id );
		}
	}

	public List<MasterQuestModel> GetOpenQuest()
	{
		var list = new List<MasterQuestModel>();
		// Sections are counted from 1 and must be contiguous: with quests in sections 1, 2 and 4,
		// the loop stops at 3 and returns only the first two.
		var n = 1;
		MasterQuestModel m = null;
		while( (m=MasterQuestModel.Find( x=>x.masterDungeonId==id && x.section==n )) != null )
		{
			list.Add( m );
			n++;
		}
		return list;
	}
}
