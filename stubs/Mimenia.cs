// Stand-in for the Mimenia cross-promotion/ads SDK (Mimenia.SDK.BannerRouter): events go nowhere;
// the last one is kept.
namespace Mimenia.SDK.BannerRouter {
	public enum RouterEvent {
		BUY
	}
	
	public static class BannerRouter {
		public static string lastEvent;
		
		public static void SetEvent(RouterEvent routerEvent, string data){
			lastEvent = routerEvent + " " + data;
		}
	}
}
