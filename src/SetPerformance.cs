using UnityEngine;
using System.Runtime;


public class SetPerformance : MonoBehaviour {

	public GameObject mainCam;
	private float currentFPS;
	public GameObject Sun;
	public GameObject Clouds;
	public GameObject Boy;
	//De vane animatie
	public GameObject Vanes;
	public Animator vanesAnimation;
	public Animator ColoringbookButtonAnimation;
	public SettingsTheme settingsTheme;

	private string pageTesting;
	private float deltaTime = 0f;
	private bool animationsEnabled = true;
	private bool testFPS;
	private string AA_Mode = "none";
	private int performanceStep = 0;
	private float frameCount = 0;
	private float dt = 0;
	private float updateRate = 3f;
	private bool performanceSet = false;

	//Gebruik deze variabelen om aan te geven hoelang er gewacht wordt met opstarten van performance test. Nodig voor android toestellen die de grafische update trager uitvoeren dan de code.
	private float waitBeforeStart = 3f;

	
	void Awake() {
		Application.targetFrameRate = 30;
	}
	
	void Start () {
		//schakel antialiasing uit per default
		mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
		if (!loadSettingsFromDisk()) {
			doPerformanceTest("index",false,3f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (testFPS) {
			frameCount++;
			dt += Time.deltaTime;
			// FPS is measured over windows of 1/updateRate seconds; with updateRate 3, a window of
			// 10 frames in 0.34 s gives about 29 fps.
			if (dt > 1.0f / updateRate) {
				currentFPS = frameCount / dt;
				frameCount = 0;
				dt -= 1.0f / updateRate;
			}
			deltaTime += Time.deltaTime;
			// The test only reacts after the start delay; the later steps reset deltaTime to 1 or
			// 2 so the next check comes after a shorter wait.
			if (deltaTime > waitBeforeStart) {
				testPerformanceOptions();	
			}
		}
	}



	private bool isSlowDevice() {
		// A memory size of 0 means unknown and is not taken as slow; e.g. 512 MB counts as slow.
		if (SystemInfo.systemMemorySize!=0 && SystemInfo.systemMemorySize < 700) {
			return true;
		}
		return false;
	}

	private void setPerformanceSlowDevice() {
		animationsEnabled = false;
		setAnimations (pageTesting);
		if(!SettingsTheme.IsSimpleTheme){
			ColoringbookButtonAnimation.enabled = false;
		}
		AA_Mode = "none";
	}

	public void doPerformanceTest(string page, bool last, float waitSecondsBeforeStart) {
		waitBeforeStart = waitSecondsBeforeStart;
		//Als performance nog niet geset is
		if (!performanceSet) {
			if (!isSlowDevice()) {
				deltaTime = 0f;
				testFPS = true;
				performanceStep = 0;
				pageTesting = page;
				if (last) {			
					// Only the last requested test locks the settings; earlier calls may be
					// replaced by a later page test.
					performanceSet = true;
				}
			}
			else {
				performanceSet = true;
				setPerformanceSlowDevice();
			}
		}
	}


	
	
	//Test de prestaties van het apparaat om vast te stellen welke animaties moeten aangezet worden en op welke drempel
	void testPerformanceOptions() {
		// A device above 28 fps skips the animation step and goes straight to the antialiasing
		// check.
		if (currentFPS > 28 && performanceStep == 0) {
			performanceStep = 1;
		}
		switch (performanceStep) {
		case 0: if (currentFPS < 23) {
				//wolken zon en jongen animaties uitzetten - interval 2 sek
				animationsEnabled = false;
				setAnimations (pageTesting);
				deltaTime = 1f;
			} else {
				animationsEnabled = true;
				setAnimations (pageTesting);
			}
			//Knipperanimatie van belangrijke blokken
			if (currentFPS < 20) {
				if(!SettingsTheme.IsSimpleTheme){
					ColoringbookButtonAnimation.enabled = false;
				}
			} else if(!SettingsTheme.IsSimpleTheme){
				ColoringbookButtonAnimation.enabled = true;
			}
			
			break;
		// From here on the step index still rises after each check, so a step that leaves testFPS
		// true runs the next case on a later call.
		case 1: //Ander testmoment na += 3 seconden 
				//Meer dan 23 fps: SSAA activeren
				if (currentFPS > 23) {
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = true;
					mainCam.GetComponent<AntialiasingAsPostEffect>().mode = AAMode.SSAA;
					AA_Mode = "SSAA";
					deltaTime = 2f;
				} else {
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
					AA_Mode = "none";
					// Stopping here skips case 2, and the settings are saved at the end of this
					// call.
					testFPS = false;
				}
			break;
		case 2: //Ander testmoment na += 3 seconden 
				//Bij minder dan 20 fps: default settings in. 
				if (currentFPS < 20) {
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
					AA_Mode = "none";
				}
				testFPS = false;
			break;
		case 3: 
			testFPS = false;
			break;
		}
		// Steps beyond 3 fall through the switch unchanged, so case 3 is the last chance to stop
		// the test.
		performanceStep++;
		
		if (!testFPS) {
			saveSettings();
		}
		
	}
	
	//Sla instellingen op voor volgende keer.
	private void saveSettings() {
		PlayerPrefs.SetString("AA_Mode",AA_Mode);
		int intSettings = (animationsEnabled)? 1 : 0;
		PlayerPrefs.SetInt ("animationsEnabled",intSettings);
		if(!SettingsTheme.IsSimpleTheme){
			intSettings = (ColoringbookButtonAnimation.enabled)? 1 : 0;
			PlayerPrefs.SetInt ("buttonAnimationsEnabled",intSettings);
		}
	}

	//Laad instellingen van de vorige keer.
	private bool loadSettingsFromDisk() {
		// An empty AA_Mode means no earlier test result, so Start runs a fresh test.
		if (PlayerPrefs.GetString("AA_Mode") == string.Empty) {
			//Geen Settings? return false
			return false;
		}

		performanceSet = true;
		//Altijd eerst kijken of het device niet te slecht is.
		if (isSlowDevice()) {
			setPerformanceSlowDevice();
		} else {
			switch (PlayerPrefs.GetString("AA_Mode")) {
				case "SSAA": 
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = true;
					mainCam.GetComponent<AntialiasingAsPostEffect>().mode = AAMode.SSAA;
				break;
				// A stored FXAA3 value is loaded as SSAA and rewritten so later starts read SSAA.
				case "FXAA3":
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = true;
					mainCam.GetComponent<AntialiasingAsPostEffect>().mode = AAMode.SSAA;
					PlayerPrefs.SetString("AA_Mode","SSAA");
				break;
				default:
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
				break;
			}
			animationsEnabled = (PlayerPrefs.GetInt("animationsEnabled") == 1)? true : false;
			setAnimations("index");
			if(!SettingsTheme.IsSimpleTheme){
				ColoringbookButtonAnimation.enabled = (PlayerPrefs.GetInt("buttonAnimationsEnabled") == 1)? true : false;
			}
		}
		return true;
	}
	
	/**
	 * Bekijk of animaties aan moeten staan of niet op een bepaalde pagina. Gebruik dit niet te vaak: het rendert opnieuw (gelimiteerd, niet te).
	 */
	public void setAnimations(string page) {
		if(SettingsTheme.IsSimpleTheme){
			return;
		}
		if (animationsEnabled) {
			switch (page) {
				case "index":
					if(settingsTheme.useVanesBoy){
						Boy.SetActive(true);	
						Vanes.SetActive(true);	
						vanesAnimation.enabled = false;
					}
					else{
						Vanes.SetActive(false);	
					}		
					Sun.SetActive(true);
					Clouds.SetActive(true);
					
				break;
				case "selectcoloringpage":
					if(settingsTheme.useVanesBoy){
						Boy.SetActive(false);
						Vanes.SetActive(true);						
						vanesAnimation.enabled = true;
					}
					Sun.SetActive(false);
					Clouds.SetActive(true);
					
				break;
				case "selectsaveddrawingpage":
					if(settingsTheme.useVanesBoy){
						Boy.SetActive(false);
						Vanes.SetActive(true);
						vanesAnimation.enabled = true;
					}
					Sun.SetActive(false);
					Clouds.SetActive(true);
					
				break;
				default:
					Boy.SetActive(false);
					Sun.SetActive(false);
					Clouds.SetActive(false);
					vanesAnimation.enabled = false;
				break;
			}
		}
		else {
			//Laad animaties uit
			Boy.SetActive(false);
			vanesAnimation.enabled = false;
			Sun.SetActive(false);
			Clouds.SetActive(false);			
			// Vanes stay visible on the index and other pages; only the two selection pages hide
			// them.
			if (page == "selectcoloringpage" || page == "selectsaveddrawingpage") {
				Vanes.SetActive(false);	
			}
			//Button animaties nooit uit zetten.
		}
	}
}
