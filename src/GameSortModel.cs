/*
 * Pairs an id with a sort value and resolves that id as either a user unit or a master unit.
 */
using UnityEngine;

public class GameSortModel
{
	public int id;
	public int value;

	public UserUnitModel userUnit {
		get{
			return UserUnitModel.Find( delegate(UserUnitModel x) {
				return x.id == id;
			} );
		}
	}

	public MasterUnitModel masterUnit {
		get{
			return MasterUnitModel.Find( delegate(MasterUnitModel x) {
				return x.id == id;
			} );
		}
	}
}
