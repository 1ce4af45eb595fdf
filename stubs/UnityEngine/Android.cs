// Stand-in for the Unity engine (UnityEngine): the Android Java bridge. Application.platform is never Android here,
// so these only compile; reaching one throws.
using System;

namespace UnityEngine
{
	public struct jvalue { }

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("Android only"); }
		protected AndroidJavaObject() { }
		public IntPtr GetRawClass() { throw new NotSupportedException("Android only"); }
		public IntPtr GetRawObject() { throw new NotSupportedException("Android only"); }
		/// <summary>
		/// Does nothing here; Unity's Dispose releases the Java object reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new NotSupportedException("Android only"); }
		public T GetStatic<T>(string fieldName) { throw new NotSupportedException("Android only"); }
		public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
		public T CallStatic<T>(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { throw new NotSupportedException("Android only"); }
		public static jvalue[] CreateJNIArgArray(object[] args) { throw new NotSupportedException("Android only"); }
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { throw new NotSupportedException("Android only"); }
	}
}
