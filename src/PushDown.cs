/*
 * Raises this object's animator and lowers any other raised animator under the same parent, so one
 * item in the group is up at a time.
 */
using UnityEngine;
using System.Collections;

public class PushDown : MonoBehaviour {

	// Use this for initialization
	public void doPush () {
		var animators = transform.parent.gameObject.GetComponentsInChildren<Animator>();
		foreach (var item in animators)
		{
			if(item.gameObject == transform.gameObject)
			{
				item.enabled = true;
				item.SetBool("up", true);
				continue;
			}
			else if(item.GetBool("up"))
			{
				item.SetBool("up", false);
				StartCoroutine(disableAnimation(item));
			}
		}
	}

	/// <summary>
	/// Disables a lowered animator two seconds later unless it was raised again meanwhile; doPush
	/// enables it again when raising.
	/// </summary>
	IEnumerator disableAnimation(Animator anim)
	{
		yield return new WaitForSeconds (2);
		if (!anim.GetBool("up")) {
			anim.gameObject.GetComponent<Animator>().enabled = false;
		}
	}
}
