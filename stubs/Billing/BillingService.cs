// Stands in for the platform's billing SDK: every purchase answers unpaid, unless a test's own code has set NextPurchasePays.
using System;

namespace Billing
{
	public static class BillingService
	{
		public static bool NextPurchasePays;

		public static void Purchase(string productId, Action<bool> done)
		{
			bool paid = NextPurchasePays;
			NextPurchasePays = false;
			done(paid);
		}
	}
}
