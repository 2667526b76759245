// Stand-in for the Unity engine (not Unity itself): the web request (no network here: it fails),
// the Android bridge (a phone with no network operator; a call it does not know returns the
// default) and the ad service (ready, shows nothing, reports the ad finished).
using System;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public string url { get; private set; }
		public WWW(string url) { this.url = url; Debug.Log("WWW " + url + ": no network"); }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
		[Obsolete] public string data { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public void Dispose() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public T Call<T>(string method, params object[] args)
		{
			Debug.Log("Android " + className + "." + method + "()");
			return Default<T>();
		}
		public void Call(string method, params object[] args) { Debug.Log("Android " + className + "." + method + "(" + string.Join(", ", args) + ")"); }
		public T GetStatic<T>(string field) { return Default<T>(); }
		protected T Default<T>()
		{
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(className + ".object");
			return default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string zone) { return true; }
		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("ad shown: " + zone);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
