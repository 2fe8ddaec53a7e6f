/*
 * Each call to turnFast switches the cloud and sun animators between normal speed and fast speeds
 * (clouds 15, sun 10).
 */
using UnityEngine;

public class sun : MonoBehaviour {
	public Animator Clouds;
	public void turnFast() {
		if (Clouds.speed == 15) {
			Clouds.speed = 1f;
			gameObject.GetComponent<Animator>().speed = 1f;
		} else {
			Clouds.speed = 15f;
			gameObject.GetComponent<Animator>().speed = 10f;
		}
	}
}
