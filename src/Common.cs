/// <summary>
/// Kinds shared by several screens.
/// </summary>
public class Common
{
	// 枠拡張の種類（extend/execute_unit, _item, _friend）
	public enum ModificationType
	{
		Units = 1,
		Items = 2,
		Friends = 3,
	}

	// ガチャの種類（InfoGachaModel.type）
	public enum GachaType
	{
		Free = 5,
	}
}
