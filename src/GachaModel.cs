/// <summary>
/// Kinds of gacha listed on the gacha screen's tabs.
/// </summary>
public class GachaModel
{
	// InfoGachaModel.type（2:魔金貨 4,5:チケット）
	public enum TicketKind
	{
		Ticket = 1,
		Gem = 2,
		SP1 = 4,
		SP2 = 5,
	}
}
