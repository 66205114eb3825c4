/*
 * Keeps campaign records loaded from a JSON list and answers whether a coin bonus campaign is
 * running for a world. Set replaces the static list as a whole. isOpen compares the current Unix
 * time against the start and end dates on every read.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoCampaignModel : CommonModel
{
	public InfoCampaignModel( object jsonString ){
		jsonObject = new JsonObject( jsonString );
	}

	static List<InfoCampaignModel> list    = new List<InfoCampaignModel>();
	public static InfoCampaignModel Find( System.Predicate<InfoCampaignModel> match ) {
		return list.Find( match );
	}
	public static List<InfoCampaignModel> FindAll( System.Predicate<InfoCampaignModel> match ) {
		return list.FindAll( match );
	}

	/// <summary>
	/// World-specific campaigns (type 11 with value equal to the world id) go first, and global
	/// ones (type 10 with value 0) come after. The first open match wins, or null if none match.
	/// </summary>
	public static InfoCampaignModel GetOpenCoinBonusCampaign( int masterWorldId )
	{
		List<InfoCampaignModel> list = FindAll( delegate(InfoCampaignModel x) {
			return x.isOpen && x.type == 11 && x.value == masterWorldId;
		} );
		list.AddRange( FindAll( delegate(InfoCampaignModel x) {
			return x.isOpen && x.type == 10 && x.value == 0;
		} ) );
		if ( list.Count > 0 ) {
			return list[0];
		}
		return null;
	}

	/// <summary>
	/// Same precedence as above, using types 13 and 12.
	/// </summary>
	public static InfoCampaignModel GetOpenCoinBonusThreeCampaign( int masterWorldId )
	{
		List<InfoCampaignModel> list = FindAll( delegate(InfoCampaignModel x) {
			return x.isOpen && x.type == 13 && x.value == masterWorldId;
		} );
		list.AddRange( FindAll( delegate(InfoCampaignModel x) {
			return x.isOpen && x.type == 12 && x.value == 0;
		} ) );
		if ( list.Count > 0 ) {
			return list[0];
		}
		return null;
	}

	public int type {
		get {
			return jsonObject.GetInt("type");
		}
	}
	
	public int value {
		get{
			return jsonObject.GetInt("value");
		}
	}
	
	public string detail {
		get{
			return jsonObject.GetString("detail");
		}
	}
	public string startDate {
		get{
			return jsonObject.GetString("start_date");
		}
	}
	public string endDate {
		get{
			return jsonObject.GetString("end_date");
		}
	}
	public bool isOpen {
		get {
			// Both ends are inclusive, so a campaign is open at its exact start and end seconds.
			return XDate.NowUnixTime >= XDate.GetUnixTime( startDate ) && XDate.NowUnixTime <= XDate.GetUnixTime( endDate );
		}
	}


	public static void Set( object jsonString ) {

		// The old list is dropped before parsing, so records never build up across calls.
		list = new List<InfoCampaignModel>();

		JsonObject json = new JsonObject( jsonString );
		
		if ( json == null ) {
			return;
		}
		
		List<object> result = json.GetList();
		
		for ( int i = 0; i < result.Count; i++ ) {
			list.Add( new InfoCampaignModel( result[i] ) );
		}
	}
}
