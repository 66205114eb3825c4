/*
 * Declares only read-only properties and methods that return values, so code that holds an
 * InterfaceModel reads unit data without knowing which model class stores it. Each of the seven
 * stats appears as a plain value and as add, skill, equip and fixed values. The GetLv methods take
 * a level and a power-up count. equip_1 to equip_5 and GetValidEquipItem cover the equipment
 * slots, and the atlas and sprite name cover the full picture.
 */
using System.Collections.Generic;

/// <summary>
/// Unit data read by the unit detail screens and GameSkillModel, whichever model holds it.
/// </summary>
public interface InterfaceModel
{
	string name { get; }
	int lv { get; }
	int maxLv { get; }
	bool isMaxLv { get; }
	int exp { get; }
	int nextExp { get; }
	int rare { get; }
	int element { get; }
	int favorite { get; }
	int crystal { get; }
	int powerUpCount { get; }

	MasterUnitModel masterUnit { get; }
	MasterPersonalityModel masterPersonality { get; }
	MasterJobModel nowMasterJob { get; }
	MasterJobModel baseMasterJob { get; }
	MasterJobModel crystalJob { get; }
	UserJobModel nowUserJob { get; }
	int mainJobLv { get; }

	int hp { get; }
	int mp { get; }
	int atk { get; }
	int def { get; }
	int spd { get; }
	int mat { get; }
	int mdf { get; }
	int addHp { get; }
	int addMp { get; }
	int addAtk { get; }
	int addDef { get; }
	int addSpd { get; }
	int addMat { get; }
	int addMdf { get; }
	int skillHp { get; }
	int skillMp { get; }
	int skillAtk { get; }
	int skillDef { get; }
	int skillSpd { get; }
	int skillMat { get; }
	int skillMdf { get; }
	int equipHp { get; }
	int equipMp { get; }
	int equipAtk { get; }
	int equipDef { get; }
	int equipSpd { get; }
	int equipMat { get; }
	int equipMdf { get; }
	int fixedHp { get; }
	int fixedMp { get; }
	int fixedAtk { get; }
	int fixedDef { get; }
	int fixedSpd { get; }
	int fixedMat { get; }
	int fixedMdf { get; }

	/// <summary>
	/// Unlike the stat properties, these take the level and power-up count as arguments, so a
	/// caller can get a stat for a level other than the unit's own.
	/// </summary>
	int GetLvHp(int nowLv, int add_powerup_count);
	int GetLvMp(int nowLv, int add_powerup_count);
	int GetLvAtk(int nowLv, int add_powerup_count);
	int GetLvDef(int nowLv, int add_powerup_count);
	int GetLvSpd(int nowLv, int add_powerup_count);
	int GetLvMat(int nowLv, int add_powerup_count);
	int GetLvMdf(int nowLv, int add_powerup_count);

	MasterItemModel equip_1 { get; }
	MasterItemModel equip_2 { get; }
	MasterItemModel equip_3 { get; }
	MasterItemModel equip_4 { get; }
	MasterItemModel equip_5 { get; }
	List<int> GetValidEquipItem();

	List<MasterSkillModel> validSkills { get; }
	List<MasterSkillModel> validDupSkills { get; }

	UIAtlas uiAtlasFull { get; }
	string fullSptiteName { get; }
}
