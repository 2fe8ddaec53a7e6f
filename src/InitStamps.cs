/*
 * Builds the stamp picker once at startup. It loads every asset under the theme and common stamp
 * folders and widens the scrolling panel to fit the sprites among them. It then creates one button
 * per sprite, first in the order of Stamporder.sortedStamps and then the remaining sprites in load
 * order. Finally it shows firstSelectedStamp in all four preview images and hands stamp2's object
 * to the stamp drawer as the source its stamps copy their sprite from.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class InitStamps : MonoBehaviour {
	public GameObject StampsPanel;
	public GameObject StampButtonTemplate;
	
	public Image stamp1;
	public Image stamp2;
	public Image stamp3;
	public Image stamp4;
	
	public StampDrawer stampDrawer;
	
	public Sprite firstSelectedStamp;
	
	public Vector3 stampScale = new Vector3(0.8f, 0.8f, 0.8f);

   	/// <summary>
   	/// Records the names placed by the ordered pass so the second pass skips them; if two loaded
   	/// sprites share a name listed in sortedStamps, the second Add throws.
   	/// </summary>
   	private Dictionary<string, bool> loadedStamps = new Dictionary<string, bool>();

	private void Start () {
		Object[] res = Resources.LoadAll("Stampsheet/Theme");
        Object[] com = Resources.LoadAll("Stampsheet/Common");
		
        // Theme assets fill the front of the combined array and common ones follow, so within each
        // pass theme sprites come first.
        Object[] tmp = new Object[com.Length + res.Length];
		
		for (int i = 0; i <= res.Length-1; i++) {
			tmp[i] = res[i];
		}
		
		for (int i = 0; i <= com.Length-1; i++) {
			tmp[i+res.Length] = com[i];
		}
		// Only exact Sprite assets count, and each button is given 0.8 of the panel height in
		// width: 20 sprites on a panel 100 high set offsetMax to (1600, 100).
		StampsPanel.GetComponent<RectTransform>().offsetMax = new Vector2 (System.Array.FindAll(tmp, s => s.GetType() == typeof(Sprite)).Length * StampsPanel.GetComponent<RectTransform>().rect.height * 0.8f, StampsPanel.GetComponent<RectTransform>().rect.height);
		
		
		// load stamps in correct order
    	for (int i = 0; i < Stamporder.sortedStamps.Length; i ++) {
	        foreach (Object s in tmp) {
		        if (s.GetType() == typeof(Sprite) && s.name == Stamporder.sortedStamps[i]) {
		        	GameObject ImageView = Instantiate(StampButtonTemplate) as GameObject;
		        	
		        	ImageView.name = s.name;
		        	
		        	Sprite stamp = s as Sprite;
		        	ImageView.GetComponent<Image>().sprite = stamp;
		          	ImageView.transform.parent = StampsPanel.transform;
		          	ImageView.SetActive(true);
		          	ImageView.GetComponent<RectTransform>().localScale = stampScale;
		          	
		          	loadedStamps.Add(stamp.name, true);
		        }
	      	}
      	}
      	// load all not ordered stamps at the end
     	foreach (Object s in tmp) {
	        // Second pass: every sprite not placed by the ordered loop is appended after the
	        // ordered ones.
	        if (s.GetType() == typeof(Sprite) && ! loadedStamps.ContainsKey(s.name)) {
	        	GameObject ImageView = Instantiate(StampButtonTemplate) as GameObject;
	        	
	        	ImageView.name = s.name;
	        	
	        	Sprite stamp = s as Sprite;
	        	ImageView.GetComponent<Image>().sprite = stamp;
	          	ImageView.transform.parent = StampsPanel.transform;
	          	ImageView.SetActive(true);
	          	ImageView.GetComponent<RectTransform>().localScale = stampScale;
	        }
      	}
		
		stamp1.sprite = firstSelectedStamp;
		stamp2.sprite = firstSelectedStamp;
		stamp3.sprite = firstSelectedStamp;
		stamp4.sprite = firstSelectedStamp;
		
		// The stamp drawer copies its sprite from this object, so stamp2 decides what a new stamp
		// shows until stampChosen or another assignment changes it.
		stampDrawer.StampMother = stamp2.gameObject;
	}
	
	private void Update () {

	}
}
