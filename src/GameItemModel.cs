/*
 * Tracks stock for one master item as two lists of user item ids: the ones that can be used and
 * the ones already used. The remaining count is the difference. GetSaveUserItemId picks the next
 * possible id that has no matching use. SettingId sets which master item the stock belongs to.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemModel
{
	private List<int> useItemIds   = new List<int>();

	//total数 - 使用済数 = マスターがつかってる在庫数
	private List<int> possibleItemIds = new List<int>();

	private int masterItemId_ = -1;


	public GameItemModel()
	{

	}

	public int masterItemId {
		get{
			return masterItemId_;
		}
	}

	public int count {
		get {
			int total = possibleItemIds.Count;
			int used = useItemIds.Count;
			return total - used;
		}
	}

	/// <summary>
	/// Matches in order, and each search starts just after the previous match, so duplicate ids are
	/// consumed once each. For example, possible [5,5,7] with used [5] returns the second 5.
	/// Returns -1 when every possible id is matched.
	/// </summary>
	public int GetSaveUserItemId()
	{
		int usedi = 0;
		int poi = 0;
		int nextUsedi = 0;
		foreach( int possibleItemId in possibleItemIds ) {
			int ureka = -1;
			for( int i=nextUsedi ; i<useItemIds.Count ; i++ ) {
				if ( possibleItemId == useItemIds[i] ){
					nextUsedi = i + 1;
					ureka = i;
					break;
				}
			}
			if ( ureka == -1 ) {
				//使ってないぞ！つかってくれ！
				return possibleItemId;
			}
		}

		return -1;
	}

	public void AddUse( int userItemId )
	{
		useItemIds.Add( userItemId );
	}

	public void AddPossible( int userItemId )
	{
		possibleItemIds.Add( userItemId );
	}

	public MasterItemModel masterItem {
		get{
			return MasterItemModel.Find( delegate( MasterItemModel x ) {
				return x.id == masterItemId_;
			} );
		}
	}



	public void SettingId( int id )
	{
		masterItemId_ = id;
	}
}
