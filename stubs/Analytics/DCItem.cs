// Stands in for DataEye's DCItem: items bought with virtual currency.
public class DCItem
{
	public static void buy(string itemId, string itemType, int itemCount, int virtualCurrency, string currencyType, string consumePoint)
	{
		AnalyticsRecorder.Record("DCItem.buy " + itemId + " " + itemType + " " + itemCount + " " + virtualCurrency + " " + currencyType + " " + consumePoint);
	}
}
