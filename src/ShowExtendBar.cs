/*
 * Slides an extension bar up or down through its animator's Up flag, tracking whether it is shown
 * and which drawing mode last used it.
 */
using UnityEngine;

public class ShowExtendBar : MonoBehaviour {
	public bool IsShown;
	public DrawingModes currentMode;

	public void SetShown(bool Shown)
	{
		gameObject.GetComponent<Animator>().SetBool("Up", Shown);
		this.IsShown = Shown;
	}

	/// <summary>
	/// Pressing the line button while the line bar is up closes it; from another mode or when
	/// closed it opens. Stamp works the same way, and any other mode closes the bar and is recorded
	/// as fill.
	/// </summary>
	public void ShowExtendBarLine(bool buttonActivated)
	{
		if(buttonActivated)
		{
			if(currentMode == DrawingModes.line && IsShown)
			{
				gameObject.GetComponent<Animator>().SetBool("Up", false);
				this.IsShown = false;
			}
			else
			{
				gameObject.GetComponent<Animator>().SetBool("Up", true);
				this.IsShown = true;
			}
			currentMode = DrawingModes.line;
		}
	}

	public void ShowExtendBarStamp(bool buttonActivated)
	{
		if(buttonActivated)
		{
			if(currentMode == DrawingModes.stamp && IsShown)
			{
				gameObject.GetComponent<Animator>().SetBool("Up", false);
				this.IsShown = false;
			}
			else
			{
				gameObject.GetComponent<Animator>().SetBool("Up", true);
				this.IsShown = true;
			}
			currentMode = DrawingModes.stamp;
		}
	}

	public void ShowExtendBarOther(bool buttonActivated)
	{
		if(buttonActivated)
		{
			gameObject.GetComponent<Animator>().SetBool ("Up", false);
			this.IsShown = false;
			currentMode = DrawingModes.fill;
		}
	}
}
