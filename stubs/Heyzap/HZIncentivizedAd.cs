// Stand-in for the Heyzap ad SDK's rewarded ads: a fetched ad is available, and showing it reports
// at once that it was watched to the end. No ad network is reached.
namespace Heyzap {

	public class HZIncentivizedAd {
		public delegate void AdDisplayListener(string state, string tag);

		static bool available;
		static AdDisplayListener listener;

		public static void Fetch() {
			available = true;
		}

		public static bool IsAvailable() {
			return available;
		}

		public static void Show() {
			if (available) {
				available = false;
				listener?.Invoke("incentivized_result_complete", null);
			}
		}

		public static void SetDisplayListener(AdDisplayListener displayListener) {
			listener = displayListener;
		}
	}
}
