/// <summary>
/// Names of Messenger events sent by the payment side.
/// </summary>
public static class MessageDefine
{
	public const string BUY_FIRST_PAY_SUCCEED = "BUY_FIRST_PAY_SUCCEED";
	public const string BUY_GIFT_IN_SHOP_SUCCEED = "BUY_GIFT_IN_SHOP_SUCCEED";
}
