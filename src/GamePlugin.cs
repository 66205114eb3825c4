/*
 * Forwards launch, registration and payment events to the analytics plugin; a payment sends the
 * stone's code and sell value.
 */
using Plugins;

/// <summary>
/// アナリティクス送信（起動・登録・課金）
/// </summary>
public static class GamePlugin
{
	public static void StartPt()
	{
		Analytics.Start();
	}

	public static void SendRegist()
	{
		Analytics.SendEvent("regist");
	}

	public static void SendPayment(MasterStoneModel masterStone)
	{
		Analytics.SendPayment(masterStone.code, masterStone.sell);
	}
}
