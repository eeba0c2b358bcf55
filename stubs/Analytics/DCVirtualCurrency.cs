// Stands in for DataEye's DCVirtualCurrency: real-money payments.
public class DCVirtualCurrency
{
	public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType)
	{
		// Only logs the payment here, unlike DataEye's SDK, which reports it to its analytics
		// service.
		AnalyticsRecorder.Record("DCVirtualCurrency.paymentSuccess " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + paymentType);
	}
}
