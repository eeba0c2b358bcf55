/// <summary>
/// How goods are paid for: in diamonds or gold inside the game, or with real money through PlatformPay.
/// </summary>
public enum PaymentType
{
	Diamond = 0,
	Cash = 1,
	Gold = 2
}
