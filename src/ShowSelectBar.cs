/*
 * Raises at most one of the color and stamp bars through the animator's flags, picked by a name
 * string.
 */
using UnityEngine;

public class ShowSelectBar : MonoBehaviour {
	/// <summary>
	/// Unknown names change nothing; "alldown" lowers both bars.
	/// </summary>
	public void DoShowBar(string bar)
	{
		if(bar=="colorbar")
		{
			gameObject.GetComponent<Animator>().SetBool("ColorBarUp", true);
			gameObject.GetComponent<Animator>().SetBool("StampBarUp", false);
		}
		if(bar=="stampbar")
		{
			gameObject.GetComponent<Animator>().SetBool("StampBarUp", true);
			gameObject.GetComponent<Animator>().SetBool("ColorBarUp", false);
		}
		if(bar=="alldown")
		{
			gameObject.GetComponent<Animator>().SetBool("ColorBarUp", false);
			gameObject.GetComponent<Animator>().SetBool("StampBarUp", false);
		}
	}
	

}
