// Stand-in for the Unity engine's Android bridge (AndroidJavaObject). There is no Java side here:
// a call does nothing and a call for a value gives the type's default.

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
	}
}
