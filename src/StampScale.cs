/*
 * Component that holds a public ScaleFactor; its Start and Update are empty.
 */
using UnityEngine;

public class StampScale : MonoBehaviour {

	public float ScaleFactor;

	void Start() {

	}




	void Update() {
	
	}




}
