/*
 * Shows the credit count in a text field, either set at once or counted step by step to a new
 * value after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Creditcounter : Singleton<Creditcounter> {
	[SerializeField]
	private Text creditCount;
	
	public void SetCreditsAfterDelay(float startDelay, int noOfCredits) {
		// Stopping running coroutines first means a newer request replaces any count still waiting
		// or in progress.
		StopAllCoroutines();
		StartCoroutine (delay (startDelay, noOfCredits));
	}
	
	public void SetCreditsDirect(int noOfCredits) {
		creditCount.text = noOfCredits.ToString (); 
	}
		
	IEnumerator delay(float delay, int credits) {
		yield return new WaitForSeconds(delay);
		StartCoroutine (setCreditsCoroutine(credits));
	}
	
	IEnumerator setCreditsCoroutine(int noOfCredits) {
		// Counting starts from the number the text shows now. Example: 3 to 5 waits 0.3 seconds
		// before showing each of 3, 4 and 5; in the down branch Max turns equal values into one
		// 0.6-second step.
		int NoOfCreditsOld = int.Parse(creditCount.text);
		
		if (noOfCredits > NoOfCreditsOld) {
			for (int i = NoOfCreditsOld; i <= noOfCredits; i++) {
				yield return new WaitForSeconds(0.6f/Mathf.Abs(noOfCredits - NoOfCreditsOld));
				creditCount.text = i.ToString(); 
			}
		} else {
			for (int i = NoOfCreditsOld; i >= noOfCredits; i--) {
				yield return new WaitForSeconds(0.6f/Mathf.Max(1, NoOfCreditsOld - noOfCredits));
				creditCount.text = i.ToString(); 
			}
		}
	}
}
