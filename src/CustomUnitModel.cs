/*
 * Wraps a user unit as a CommonUnitModel by loading the unit's JSON string into the inherited
 * jsonObject, in User mode. The id is kept only outside battle, so battle copies hold -1. Find and
 * FindAll search a static list that this class never adds to.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomUnitModel : CommonUnitModel
{
	private GameValue.UnitMode unitMode;
	public int id = -1;

	public CustomUnitModel(UserUnitModel userUnit , bool isBattle = false)
	{
		unitMode = GameValue.UnitMode.User;

		jsonObject = new JsonObject(userUnit.GetJsonString());

		id = isBattle ? -1 : userUnit.id;
	}

	static List<CustomUnitModel> list    = new List<CustomUnitModel>();
	public static CustomUnitModel Find( System.Predicate<CustomUnitModel> match ) {
		return list.Find( match );
	}
	public static List<CustomUnitModel> FindAll( System.Predicate<CustomUnitModel> match ) {
		return list.FindAll( match );
	}

	public MasterJobModel baseMasterJob {
		get {
			if ( unitMode == GameValue.UnitMode.User ) {
				return null;
			}
			else{
				return null;
			}
		}
	}


}
