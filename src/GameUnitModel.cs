/*
 * Builds units from JSON records and reads their jobs, levels, equipment and extra skills straight
 * from JSON keys on every access. A static helper list is replaced as a whole by SetHelper and
 * emptied by ResetHelper. Lookups into the master tables give null when an id has no match.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUnitModel : CommonUnitModel
{
	public GameUnitModel( object jsonString ){
		jsonObject   = new JsonObject( jsonString );
	}

	static List<GameUnitModel> helpers    = new List<GameUnitModel>();
	
	public static List<GameUnitModel> GetHelpers() {
		return helpers;
	}
	public static void ResetHelper() {
		helpers = new List<GameUnitModel>();
	}
	/// <summary>
	/// The list is cleared before parsing, so earlier helpers never survive a new call.
	/// </summary>
	public static void SetHelper(  object jsonString ) {
		helpers = new List<GameUnitModel>();
		
		JsonObject json = new JsonObject( jsonString );
		
		if ( json == null ) {
			return;
		}
		
		List<object> result = json.GetList();
		
		for ( int i = 0; i < result.Count; i++ ) {
			// Each list element becomes its own unit with its own JsonObject.
			helpers.Add( new GameUnitModel( result[i] ) );
		}
	}

	public override List<MasterSkillModel> addSkills {
		get{

			List<MasterSkillModel> reList = new List<MasterSkillModel>();

			// Reads a comma list; for example, "12,34" yields skills 12 and 34 if both exist.
			// Unknown ids and empty pieces are skipped.
			string[] strs = jsonObject.GetString("add_skills").Split( new char[] {','} );

			foreach ( string s in strs ) {
				MasterSkillModel masterSkill = MasterSkillModel.Find( delegate (MasterSkillModel x) {
					return x.id.ToString() == s;
				} );
				if ( masterSkill != null ) {
					reList.Add( masterSkill );
				}
			}
			return reList;
		}
	}

	public string playerName{
		get {
			return jsonObject.GetString("player_name") + "団";
		}
	}

	public override MasterJobModel nowMasterJob {
		get{
			// The key is read inside the predicate, so the JSON is read once per candidate job.
			return MasterJobModel.Find( delegate(MasterJobModel x) {
				return x.id == jsonObject.GetInt( "now_job_id" );
			} );
		}
	}

	public override MasterJobModel baseMasterJob {
		get {
			return MasterJobModel.Find( delegate(MasterJobModel x) {
				return x.id == jsonObject.GetInt( "base_job_id" );
			} );
		}
	}

	public override int mainJobLv {
		get{
			return jsonObject.GetInt( "now_job_lv" );
		}
	}
	/// <summary>
	/// base_job_lv serves as the sub job level, paired with baseMasterJob.
	/// </summary>
	public override int subJobLv {
		get {
			return jsonObject.GetInt( "base_job_lv" );
		}
	}

	public override MasterItemModel equip_1 {
		get {
			// The five equipment slots each read their own key and resolve to a master item or
			// null.
			return MasterItemModel.Find( delegate(MasterItemModel x) {
				return x.id == jsonObject.GetInt( "equip_1" );
			} );
		}
	}

	public override MasterItemModel equip_2 {
		get {
			return MasterItemModel.Find( delegate(MasterItemModel x) {
				return x.id == jsonObject.GetInt( "equip_2" );
			} );
		}
	}

	public override MasterItemModel equip_3 {
		get {
			return MasterItemModel.Find( delegate(MasterItemModel x) {
				return x.id == jsonObject.GetInt( "equip_3" );
			} );
		}
	}

	public override MasterItemModel equip_4 {
		get {
			return MasterItemModel.Find( delegate(MasterItemModel x) {
				return x.id == jsonObject.GetInt( "equip_4" );
			} );
		}
	}

	public override MasterItemModel equip_5 {
		get {
			return MasterItemModel.Find( delegate(MasterItemModel x) {
				return x.id == jsonObject.GetInt( "equip_5" );
			} );
		}
	}
}
