using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	// Looked up in the scene on first use and cached; a destroyed one is looked up again.
	public static T Instance
	{
		get {
			if(_instance == null) {
				_instance = Object.FindObjectOfType<T>();
			}
			return _instance;
		}
	}
}
