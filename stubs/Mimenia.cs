// Stand-in for the Mimenia cross-promotion/ads SDK (Mimenia.SDK.BannerRouter): events go nowhere.
namespace Mimenia.SDK.BannerRouter {
	public enum RouterEvent {
		BUY
	}
	
	public static class BannerRouter {
		public static void SetEvent(RouterEvent routerEvent, string data){
		}
	}
}
