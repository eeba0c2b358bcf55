// Stands in for Umeng's game analytics (GA): payments and level start and failure.
namespace Umeng
{
	public class GA
	{
		public enum PaySource
		{
			测试
		}

		public static void Pay(double cash, PaySource source, string item, int amount, double price)
		{
			AnalyticsRecorder.Record("Umeng.GA.Pay " + cash + " " + source + " " + item + " " + amount + " " + price);
		}

		public static void StartLevel(string level)
		{
			AnalyticsRecorder.Record("Umeng.GA.StartLevel " + level);
		}

		public static void FailLevel(string level)
		{
			AnalyticsRecorder.Record("Umeng.GA.FailLevel " + level);
		}
	}
}
