// Stand-in for Unity's image effect AntialiasingAsPostEffect and AAMode: written from the scripts' calls, not from Unity's source. It draws nothing.
using UnityEngine;

public enum AAMode { SSAA }

public class AntialiasingAsPostEffect : MonoBehaviour {
	public AAMode mode;
}
