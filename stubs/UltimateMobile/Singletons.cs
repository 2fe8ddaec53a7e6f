// Stand-in for Stan's Assets' singleton bases (SA_Singleton, ISN_Singleton): written from the scripts' calls, not from the vendor's source.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;
	public static T instance {
		get {
			if (_instance == null) _instance = Object.FindObjectOfType<T>();
			if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}
}

public abstract class ISN_Singleton<T> : SA_Singleton<T> where T : MonoBehaviour { }
