/// <summary>
/// Six page kinds: clean or loaded, each as coloring, clear or mystery.
/// </summary>
public enum ColoringPageTypes {
	CleanColoringPage,
	CleanClearPage,
	CleanMysteryPage,
	LoadedColoringPage,
	LoadedClearPage,
	LoadedMysteryPage
}
