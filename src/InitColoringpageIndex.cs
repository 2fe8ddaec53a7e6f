/*
 * Builds the two thumbnail galleries: one of coloring pages shipped as sprites, and one of
 * drawings the user has saved to disk. Start records the first launch day, loads every resource
 * under the sheet folder and orders the sprites by the theme's sorted name list, then any
 * remaining suitable sprites. Pages whose release batch is not yet due are left out of the visible
 * layout, and the rest are laid out, lock-flagged and badged as new. Saved drawings load later, in
 * a coroutine started through LoadSavedThumbsAfter, newest first. Deleting a drawing hides its
 * thumbnail and rechecks whether the gallery button should be turned off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UI;
using System.Linq;

public class InitColoringpageIndex : MonoBehaviour {

		/// <summary>
		/// Cached result of the lazy scene lookup in instance.
		/// </summary>
		private static InitColoringpageIndex _instance;

		[SerializeField] private GameObject ClearColoringpageLayoutGroup;
		[SerializeField] private GameObject SavedDrawingsLayoutGroup;
		private float coloringpagePanelHeight;
		private float coloringpagePanelWidth;
		private float savedPageThumbHeight;
		[SerializeField] private GameObject ClearColoringpagePrefab;
		[SerializeField] private GameObject SavedDrawingPrefab;
		[SerializeField] private GameObject sliderSavedDrawings;
		private Texture2D currentTexture;
		private Sprite currentSprite;
		[SerializeField] private GameObject SavedDrawingsScrollBox;
		[SerializeField] private GameObject LoadingIndicator;
		[SerializeField] private ScrollRect scrollRect;
		private string name;
		private string filename;
	    private bool savedDrawingsLoaded = false;
	    private float firstAppStartDay;
        private float currentDay;


		/// <summary>
		/// Searches the scene only while the cache is null, so the first access after the object is
		/// destroyed looks it up again.
		/// </summary>
		public static InitColoringpageIndex instance {
			get
			{
				if (_instance == null){
					_instance= FindObjectOfType<InitColoringpageIndex>();
				}
				return _instance;
			}
		}
		public float ColoringpagePanelHeight {
				get {
					return this.coloringpagePanelHeight;
				}
		}
		public bool SavedDrawingsLoaded {
			get {
				return this.savedDrawingsLoaded;
			}
		}
	    /// <summary>
	    /// The setter also persists the value, so assigning the property instead of the field is
	    /// what makes the first start day survive restarts.
	    /// </summary>
	    private float FirstAppStartDay {
	        get { return firstAppStartDay; }
	        set {
	            firstAppStartDay = value;
                PlayerPrefs.SetFloat("firstAppStartDay", firstAppStartDay);
	        }
	    }

		public List<Sprite> listColoringPageResources = new List<Sprite>();
		/// <summary>
		/// Both dictionaries are keyed by page or drawing name, so a repeated name replaces the
		/// earlier entry and leaves the earlier object out of the dictionary.
		/// </summary>
		public Dictionary<string, GameObject> ColoringThumbNails = new Dictionary<string, GameObject>();
		public Dictionary<string, GameObject> SavedDrawingThumbnails = new Dictionary<string, GameObject>();

		/// <summary>
		/// Assigning transform.parent keeps the world transform, so each new thumbnail's local
		/// scale is reset to one after it is reparented.
		/// </summary>
		private Vector3 unitVector = new Vector3(1f, 1f, 1f);

        public void testDeletePlayerPrefs() {
            PlayerPrefs.DeleteAll();
            UM_NotificationController.instance.CancelAllLocalNotifications();
        }

		void Start () {

            // Fractional days elapsed since a fixed reference moment; the code shown only ever
            // uses differences between two such values.
            TimeSpan ts = DateTime.Now - new DateTime(2016, 3, 31);
		    currentDay = (float) ts.TotalDays;

            firstAppStartDay = PlayerPrefs.GetFloat("firstAppStartDay");
            // PlayerPrefs.GetFloat returns 0 when the key is absent, so 0 means first launch: the
            // day is stored and the new-pages notification is scheduled once.
            if (firstAppStartDay == 0) {
                FirstAppStartDay = currentDay;
                PushNotifier.ScheduleNewColoringPagesAvailable();
            }

			UnityEngine.Object[] resources = Resources.LoadAll("ColoringPagesSheet/");

			// Panel sizes come from the layout group's grandparent RectTransform; the
			// saved-drawing thumbnails use 85% of their panel height.
			this.coloringpagePanelHeight = ClearColoringpageLayoutGroup.transform.parent.parent.GetComponent<RectTransform>().sizeDelta.y;
			this.coloringpagePanelWidth = ClearColoringpageLayoutGroup.transform.parent.parent.GetComponent<RectTransform>().sizeDelta.x;
			this.savedPageThumbHeight = SavedDrawingsLayoutGroup.transform.parent.parent.GetComponent<RectTransform>().sizeDelta.y * 0.85f;

			// Sorteer de sprites in listColoringPageResources op de manier die in SettingsTheme.sortedColoringPages wordt weergegeven
		    for (int i = 0; i < SettingsTheme.sortedColoringPages.Length; i++) {
		        // For each sorted name, the first matching suitable sprite is taken, so the list
		        // follows the sorted order and names missing from the resources are skipped.
		        foreach (UnityEngine.Object ColoringTexture in resources) {
		            if (ColoringTexture.GetType() == typeof(Sprite) && ColoringTexture.name == SettingsTheme.sortedColoringPages[i] && IsColoringPageSuitableForDevice(ColoringTexture.name)) {
		                listColoringPageResources.Add(ColoringTexture as Sprite);
		                break;
		            }
		        }
		    }
		    // Voeg desgewenst de extra sprites toe die nog niet in de lijst zijn opgenomen
		    foreach (UnityEngine.Object ColoringTexture in resources) {
		        // On screens shorter than the small-screen height the list stops growing at the
		        // configured maximum, but pages already placed by the sorted pass are never
		        // removed, so the count can already be at or above the cap.
		        if (listColoringPageResources.Count >= SettingsTheme.maxColoringPagesOnSmallScreenHeight && SettingsTheme.smallScreenHeight > Screen.height) {
		            break;
		        }

		        // Adds the remaining suitable sprites in resource order, skipping names the sorted
		        // pass already added.
		        if (ColoringTexture.GetType() == typeof(Sprite) && !listColoringPageResources.Exists(x => x.name == ColoringTexture.name) && IsColoringPageSuitableForDevice(ColoringTexture.name)) {
		            listColoringPageResources.Add(ColoringTexture as Sprite);
		        }
		    }
		    foreach (Sprite coloringPage in listColoringPageResources) {
				ColoringThumbNails[coloringPage.name] = Instantiate(ClearColoringpagePrefab) as GameObject;

			    // Index of the child holding the page image in the prefab, which differs per
			    // theme; the new badge is the next child.
			    int simThu;
			    if (SettingsTheme.IsSimpleTheme) {
			        simThu = 1;
			    }
			    else {
			        simThu = 0;
			    }

                // Blocked pages still get an instantiated thumbnail in ColoringThumbNails, but it
                // is never parented or activated, so it stays out of the layout while ShowLocks
                // still reaches it.
                if (!isColoringPageStillBlocked(coloringPage.name)) {
				    ColoringThumbNails[coloringPage.name].transform.GetChild(simThu).gameObject.GetComponent<Image>().sprite = coloringPage;  // The actual Coloringpage
				    ColoringThumbNails[coloringPage.name].GetComponent<ColoringPageThumbnail>().ColoringPageName = coloringPage.name;
				    ColoringThumbNails[coloringPage.name].transform.parent = ClearColoringpageLayoutGroup.transform;
				    ColoringThumbNails[coloringPage.name].SetActive(true);
				    ColoringThumbNails[coloringPage.name].GetComponent<RectTransform>().localScale = unitVector;
				    if (!SettingsTheme.IsSimpleTheme) {
				        // Width follows the sprite's aspect ratio at panel height, e.g. an 800x600
				        // sprite in a 300 high panel gets 800/600*300 = 400.
				        ColoringThumbNails[coloringPage.name].GetComponent<LayoutElement>().minWidth = coloringPage.rect.width/coloringPage.rect.height*coloringpagePanelHeight;
				    }
				    else {
				        // Simple theme fixes the width at 350 and scales the height instead: the
				        // same 800x600 sprite gets 600/800*350 = 262.5.
				        ColoringThumbNails[coloringPage.name].GetComponent<LayoutElement>().minWidth = 350;
                        ColoringThumbNails[coloringPage.name].GetComponent<LayoutElement>().minHeight = coloringPage.rect.height / coloringPage.rect.width * 350;
				    }
				    if (ColoringPageStore.Instance.UnlockedColoringPagesList.Contains(coloringPage.name)) {
					    ColoringThumbNails[coloringPage.name].GetComponent<ColoringPageThumbnail>().IsUnlocked = true;
				    }

				    if (SettingsTheme.ColoringPagesInBatch.ContainsKey(coloringPage.name) && isColoringPageNew(coloringPage.name)) {
                        ColoringThumbNails[coloringPage.name].transform.GetChild(simThu+1).gameObject.SetActive(true);
				    }
			    }
			}
			ShowLocks(!ColoringPageStore.Instance.AllOpen);
			setStatusGalleryButton();
			// Frees loaded assets that no longer have references, such as non-sprite objects from
			// LoadAll.
			Resources.UnloadUnusedAssets();
		}

        public bool isColoringPageStillBlocked(string name) {
            // Blocked while the batch's release delay exceeds the days since first start, e.g.
            // delay 7 and 4 days elapsed gives 7 > 4, so blocked; names in no batch are never
            // blocked.
            if (SettingsTheme.ColoringPagesInBatch.ContainsKey(name) && SettingsTheme.DaysBeforeReleaseBatchOffColoringPages[SettingsTheme.ColoringPagesInBatch[name]] > currentDay - FirstAppStartDay) {
                return true;
            }
            return false;
        }

        public bool isColoringPageNew(string name) {
            // New while elapsed days are at most the release delay plus the visible period, e.g. 7
            // + 3 = 10 >= 9 keeps the badge; at 10.5 days it is gone.
            if (SettingsTheme.ColoringPagesInBatch.ContainsKey(name) && SettingsTheme.DaysBeforeReleaseBatchOffColoringPages[SettingsTheme.ColoringPagesInBatch[name]] + SettingsTheme.DaysNewNotifierVisible >= currentDay - FirstAppStartDay) {
                return true;
            }
            return false;
        }
       


        public void ShowLocks(bool show) {
            foreach (GameObject item in ColoringThumbNails.Values) {
                item.GetComponent<ColoringPageThumbnail>().ShowLock(show);
            }
        }

        public void HighlightLocks(bool highlight) {
            foreach (GameObject item in ColoringThumbNails.Values) {
                item.GetComponent<ColoringPageThumbnail>().highlightLocked(highlight);
            }
        }

	    public bool IsColoringPageSuitableForDevice(string filenameColoringPage) {
            // Tall screens, or an empty exclusion list, accept every page; otherwise only pages
            // not in the list.
            if (Screen.height > SettingsTheme.smallScreenHeight || SettingsTheme.notSuitedForSmallScreensColoringPages.Length < 1) {
                return true;
            }

            if (Array.IndexOf(SettingsTheme.notSuitedForSmallScreensColoringPages, filenameColoringPage) == -1) {
	            return true;
	        }
	        return false;
	    }

		/// <summary>
		/// savedDrawingsLoaded is set only at the end of LoadSavedThumbs, so calls after a finished
		/// load do nothing.
		/// </summary>
		public void LoadSavedThumbsAfter() {
		    if (!savedDrawingsLoaded) {
		        StartCoroutine(LoadSavedThumbs());
		    }
		}
		/// <summary>
		/// Waits 1.2 seconds first in the simple theme, then reveals the scroll box, hides the
		/// loading indicator and yields one frame before resetting the scroll position.
		/// </summary>
		IEnumerator LoadSavedThumbs() {
		    if (SettingsTheme.IsSimpleTheme) {
		        yield return new WaitForSeconds(1.2f);
		    }
			Dictionary<string, DateTime> CleanFiles = SaveLoad.Instance.getSavedDrawingFileNames();
			// Ordering by the stored DateTime descending puts the most recent drawing first in the
			// layout group.
			foreach (KeyValuePair<string, DateTime> thumb in CleanFiles.OrderByDescending(p => p.Value)) {
				// Drops the last 10 characters of the file key, e.g. a 25-character key gives a
				// 15-character name.
				name = thumb.Key.Substring(0, thumb.Key.Length - 10);
				AdSavedThumb(name, thumb.Key);
			}
			SavedDrawingsScrollBox.SetActive(true);
			LoadingIndicator.SetActive(false);
			if (SettingsTheme.IsSimpleTheme) {
                sliderSavedDrawings.SetActive(true);
			}
			yield return 1;
			SetScrollrectToBeginning();
			savedDrawingsLoaded = true;
			yield break;
			}

		/// <summary>
		/// Builds one saved-drawing thumbnail from the name's "_total.png" image, with the sprite
		/// pivot at its centre.
		/// </summary>
		public void AdSavedThumb(string naam, string filenaam) {
			currentTexture = SaveLoad.Instance.GetTextureFromDisk(naam + "_total.png");
			currentSprite = Sprite.Create(currentTexture, new Rect(0.0f, 0.0f, currentTexture.width, currentTexture.height), new Vector2(0.5f, 0.5f));
			SavedDrawingThumbnails[naam] = Instantiate(SavedDrawingPrefab) as GameObject;

		    if (SettingsTheme.IsSimpleTheme) {
		        SavedDrawingThumbnails[naam].transform.GetChild(1).gameObject.GetComponent<Image>().sprite = currentSprite;  // The actual Coloringpage
			}
			else {
		        SavedDrawingThumbnails[naam].transform.GetChild(0).gameObject.GetComponent<Image>().sprite = currentSprite;  // The actual Coloringpage
            }

			SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().ColoringPageName = naam;
			SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().IsSavedDrawing = true;

		    // Names not starting with "clear" are flagged as coloring pages, and those starting
		    // with "mystery" are also flagged as mystery pages.
		    if (naam.Substring(0, 5) != "clear") {
		        SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().IsColoringPage = true;
		    }
            if (naam.Substring(0, 7) == "mystery") {
                SavedDrawingThumbnails[naam].GetComponent<ColoringPageThumbnail>().IsMysteryColoringPage = true;
            }


			SavedDrawingThumbnails[naam].transform.parent = SavedDrawingsLayoutGroup.transform;
			SavedDrawingThumbnails[naam].SetActive(true);
			SavedDrawingThumbnails[naam].GetComponent<RectTransform>().localScale = unitVector;

		    if (SettingsTheme.IsSimpleTheme) {
                SavedDrawingThumbnails[naam].GetComponent<LayoutElement>().minWidth = 350;
                SavedDrawingThumbnails[naam].GetComponent<LayoutElement>().minHeight = ((float)currentSprite.texture.height) / ((float)currentSprite.texture.width) * 350;
		    }
            else {
			// Width comes from the image's aspect ratio at 85% of the panel height, e.g. a
			// 1024x768 image in a 400 high panel is 340 high and about 453 wide.
			SavedDrawingThumbnails[naam].GetComponent<LayoutElement>().minWidth = ((float) currentSprite.texture.width)/((float) currentSprite.texture.height)*savedPageThumbHeight;
		    }

			// Make the share button inactive on the thumbnails on which a share image is not available
			if (!UnifiedIO.File.Exists(naam + "_share.png")) {
				SavedDrawingThumbnails[naam].transform.Find("share").gameObject.SetActive(false);
			}

		}

		/// <summary>
		/// Being first sibling puts the thumbnail first in the layout group, the same position
		/// newest-first loading gives it.
		/// </summary>
		public void SetAsFirstInSavedScrollrect(string naam) {
			SavedDrawingThumbnails[naam].transform.SetAsFirstSibling();
			}

		public void SetScrollrectToBeginning() {
			// A normalized position of (0, 1) is the left and top edge; the stored position is
			// reset to 0 to match.
			scrollRect.normalizedPosition  = (new Vector2 (0f, 1f));
			PlayerPrefs.SetFloat("ColoringScrollrectPosition", 0f);
		}

		/// <summary>
		/// Acts on ColoringPageThumbnail.activeThumbnail, removing its files and hiding the object;
		/// the entry in SavedDrawingThumbnails remains.
		/// </summary>
		public void DeleteSavedDrawingFromGallery() {
			string name = ColoringPageThumbnail.activeThumbnail.ColoringPageName;
			// Any exception from the three PNG deletes is swallowed, so the XML delete still runs.
			try {
				UnifiedIO.File.Delete(name + "_clean.png");
				UnifiedIO.File.Delete(name + "_total.png");
				UnifiedIO.File.Delete(name + "_share.png");
			} catch {
			}
			UnifiedIO.File.Delete(name + ".xml");
			ColoringPageThumbnail.activeThumbnail.gameObject.SetActive(false);
			setStatusGalleryButton();
			// Changes the horizontal position by a tiny amount, e.g. 0.5 becomes 0.4995.
			scrollRect.horizontalNormalizedPosition = scrollRect.horizontalNormalizedPosition*0.999f;
		}

		static private void setStatusGalleryButton () {

            bool emptyGalley = true;
            // The gallery counts as empty only if no PNG exists in the data folder or in the clear and
            // mystery subfolders; the button is only ever turned off here, never back on.
            foreach (string file in Directory.GetFileSystemEntries(Application.persistentDataPath)) {
                // Matching is on the last three characters ignoring case, so "PNG" counts as well.
                if (file.Substring(file.Length - 3).ToLower() == "png") {
                    emptyGalley = false;
                    break;
                }
            }

            if (emptyGalley) { 
                // These subfolders are searched only when the top folder held no PNG, and only if
                // they exist.
                foreach (string clearDirectory in new[] { Application.persistentDataPath + "/" + SaveLoad.Instance.SubDirectoryClear + "/", Application.persistentDataPath + "/mystery/" })
                if (Directory.Exists(clearDirectory)) {
                    foreach (string file in Directory.GetFileSystemEntries(clearDirectory)) {
                        if (file.Substring(file.Length - 3).ToLower() == "png") {
                            emptyGalley = false;
                            break;
                        }
                    }
                }
            }

			if (emptyGalley) {
				WindowManager.instance.MakeGalleryButtonActive(false);
			}
		}
}
