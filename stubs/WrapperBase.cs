// Stand-in for the social network sign-in wrapper: nobody is signed in and signing in fails with a
// message.
public class WrapperBase {
	public static Friend myAcc = null;
	public static bool firstLogin;
	private static WrapperBase mInstance;
	
	public static WrapperBase instance {
		get {
			if(mInstance == null){
				mInstance = new WrapperBase();
			}
			return mInstance;
		}
		set { mInstance = value; }
	}
	
	public virtual void reLogin(){
		GUID.instance.message(Language.GetValue("FB_LOGIN"), Language.GetValue("FB_NOT_AVAILABLE"));
	}
}
