/*
 * Holds the job image master records, which Set loads into a static list. GetImageId picks an
 * image id by element, and width, height, x and y give the crop rectangle. MasterJobModel finds a
 * record by masterJobId and turns the chosen id into an atlas number.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterJobImageModel : CommonModel
{
	public MasterJobImageModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	
	static List<MasterJobImageModel> list = new List<MasterJobImageModel>();
	public static MasterJobImageModel Find(System.Predicate<MasterJobImageModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterJobImageModel> FindAll(System.Predicate<MasterJobImageModel> match)
	{
		return list.FindAll(match);
	}
	public static void Set(object jsonString)
	{
		list = new List<MasterJobImageModel>();
		var jsonObject = new JsonObject(jsonString);
		if (jsonObject == null) return;
		List<object> jsonList = jsonObject.GetList();
		for(int i = 0; i < jsonList.Count; i++) list.Add(new MasterJobImageModel(jsonList[i]));
	}

	/// <summary>
	/// Elements 1 to 6 select i_1 to i_6. Any other value, including the default -1 and 0, selects
	/// i_d.
	/// </summary>
	public int GetImageId(int element = -1) {
		if( element == 1 ) return i_1;
		if( element == 2 ) return i_2;
		if( element == 3 ) return i_3;
		if( element == 4 ) return i_4;
		if( element == 5 ) return i_5;
		if( element == 6 ) return i_6;
		return i_d;
	}

	// 通常
	int i_d { get { return jsonObject.GetInt("i_d"); } }
	// 火
	int i_1 { get { return jsonObject.GetInt("i_1"); } }
	// 水
	int i_2 { get { return jsonObject.GetInt("i_2"); } }
	// 雷
	int i_3 { get { return jsonObject.GetInt("i_3"); } }
	// 光
	int i_4 { get { return jsonObject.GetInt("i_4"); } }
	// 闇
	int i_5 { get { return jsonObject.GetInt("i_5"); } }
	// 影
	int i_6 { get { return jsonObject.GetInt("i_6"); } }
	// 画像切り出し横サイズ
	public int width { get { return jsonObject.GetInt("width"); } }
	// 画像切り出し縦サイズ
	public int height { get { return jsonObject.GetInt("height"); } }
	// 画像切り出しX座標
	public int x { get { return jsonObject.GetInt("x"); } }
	// 画像切り出しY座標
	public int y { get { return jsonObject.GetInt("y"); } }
	// 表示するかどうか
	public bool show { get { return jsonObject.GetInt("show") > 0; } }
}
