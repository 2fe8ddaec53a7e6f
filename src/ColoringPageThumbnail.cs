/*
 * Holds the flags and visual state of one thumbnail in the page gallery. Coloring reads
 * ColoringPageName and the three type flags to decide how the tapped page opens, and calls
 * ShowClick and ResetClick around loading. Delete and share actions store this thumbnail in the
 * static activeThumbnail before opening their popup, and the lock badge follows IsUnlocked and
 * highlightLocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColoringPageThumbnail : MonoBehaviour {
    /// <summary>
    /// Set by DeleteDrawing and ShareDrawing to the thumbnail being acted on; it keeps the last one
    /// set until it is set again.
    /// </summary>
    public static ColoringPageThumbnail activeThumbnail; 
    private string coloringPageName;
    public string ColoringPageName
    {
        get { return coloringPageName; }
        set { coloringPageName = value; }
    }

    [SerializeField]
    private bool isColoringPage;
    public bool IsColoringPage
    {
        get { return isColoringPage; }
        set { isColoringPage = value; }
    }

    [SerializeField]
    private bool isSavedDrawing;
    public bool IsSavedDrawing
    {
        get { return isSavedDrawing; }
        set { isSavedDrawing = value; }
    }

    [SerializeField]
    private bool isMysteryColoringPage;
    public bool IsMysteryColoringPage
    {
        get { return isMysteryColoringPage; }
        set { isMysteryColoringPage = value; }
    }

    [SerializeField]
    private bool isUnlocked;
    public bool IsUnlocked
    {
        get { return isUnlocked; }
        // Only unlocking changes the badge; setting false changes the flag but leaves the badge
        // sprite and color as they are.
        set {
            isUnlocked = value;
            if (isUnlocked)
                
            {
                lockBadge.sprite = lockUnlocked;
                lockBadge.color = unlockedLockColor;
            }
        }
    }
    
    [SerializeField]
    private int creditCost;
    public int CreditCost
    {
        get { return creditCost; }
    }

    [SerializeField]
    private Color InactiveBackColor;

    [SerializeField]
    private Color ClickedBackColor;

    [SerializeField]
    private Color unlockedLockColor;

    [SerializeField]
    private Color LockedColorNoHighlight;

    [SerializeField]
    private Color LocekdColorWithHighlight;

    [SerializeField]
    private Image lockBadge;

    [SerializeField]
    private Image newBadge;

    [SerializeField]
    private Sprite lockLocked;

    [SerializeField]
    private Sprite lockUnlocked;

    void Start ()
    {
	}

    void Update()
    {
    }

    public void ShowClick()
    {
        // The simple theme expects at least three children: child 0 holds the background image,
        // and children 1 and 2 swap places as the normal and pressed overlays.
        if (SettingsTheme.IsSimpleTheme)
        {
            transform.GetChild(0).GetComponent<Image>().color = ClickedBackColor;
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            gameObject.GetComponent<Image>().color = ClickedBackColor;
        }
    }

    public void ResetClick()
    {
        // Reverses ShowClick: inactive color, child 1 shown and child 2 hidden again.
        if (SettingsTheme.IsSimpleTheme)
        {
            transform.GetChild(0).GetComponent<Image>().color = InactiveBackColor;
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            gameObject.GetComponent<Image>().color = InactiveBackColor;
        }
    }

    public void DeleteDrawing()
    {
        ColoringPageThumbnail.activeThumbnail = this;
        PopupManager.instance.OpenPopup(PopupType.DeleteDrawingFromGallery);
    }

    public void ShareDrawing()
    {
        ColoringPageThumbnail.activeThumbnail = this;
        PopupManager.instance.OpenPopup(PopupType.ShareFromGallery);
    }
    
    public void ShowLock(bool show)
    {
        lockBadge.gameObject.SetActive(show);
    }

    public void highlightLocked(bool highlight)
    {
        // Unlocked thumbnails keep the unlocked badge color, so highlighting has no effect on
        // them.
        if (isUnlocked)
            return;
        if (highlight)
        {
            lockBadge.color = LocekdColorWithHighlight;
        }
        else
        {
            lockBadge.color = LockedColorNoHighlight;
        }
    }
}
