/*
 * Switches an Image between its starting sprite, captured in Awake, and activeSprite. Run as a
 * coroutine, SetActiveSomeFrames shows the active sprite for the given number of frames and then
 * switches back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpriteSwap : MonoBehaviour {
	[SerializeField]
	private Sprite activeSprite;

	private Image image;
	private Sprite normalSprite;

	void Awake () {
		image = GetComponent<Image>();
		normalSprite = image.sprite;
	}

	public void SetActive(bool active) {
		image.sprite = active ? activeSprite : normalSprite;
	}

	public IEnumerator SetActiveSomeFrames(int frames) {
		SetActive(true);
		for(int i = 0; i < frames; i++) {
			yield return null;
		}
		SetActive(false);
	}
}
