using System.IO;
using System.Linq;
using Xunit;

public class CanvasTests
{
	const string OpenPage = "click ColoringPagesButton\nclick aAnimals_Monkeys_1\nwait 3\nclick ZoomExplainClose\n";
	const string Blank = "click BlankCanvasButton\nwait 1\n";
	static readonly (int, int, int) White = (255, 255, 255), Black = (0, 0, 0), Blue = (0, 0, 255), Red = (255, 0, 0),
		Flowers = (230, 60, 140), Hearts = (220, 30, 30);

	static (int, int, int) Rgb(string data, string shot, int x, int y)
	{
		var p = Player.At(Path.Combine(data, shot), x, y);
		return (p.R, p.G, p.B);
	}

	/// <summary>
	/// Needs an exact match on all three channels, so blended edge pixels never count. One pixel of
	/// exactly that colour anywhere in the shot is enough.
	/// </summary>
	static bool Shows(string data, string shot, (int, int, int) colour)
	{
		using var stream = File.OpenRead(Path.Combine(data, shot));
		var png = BigGustave.Png.Open(stream);
		for (int y = 0; y < png.Height; y++)
			for (int x = 0; x < png.Width; x++)
			{
				var p = png.GetPixel(x, y);
				if (colour == (p.R, p.G, p.B)) return true;
			}
		return false;
	}

	[Fact]
	public void FillColoursOneAreaRecoloursItAndUndoesBoth()
	{
		string data = Player.NewData();
		string output = Player.Play(data, OpenPage + "click PencilBlue\ntap 415 370\nshot a.png\nclick PencilGreen\ntap 415 370\nshot b.png\nclick UndoButton\nshot c.png\nclick UndoButton\nshot d.png\ntap 508 370\nshot e.png",
			"COLORING_RESOURCES=" + Player.PagesWithLines());
		Assert.DoesNotContain("Exception", output);
		var blue = Player.At(Path.Combine(data, "a.png"), 415, 370);
		Assert.Equal((0, 0, 255), (blue.R, blue.G, blue.B));
		// A point in another area stays white, so the fill colours only the area tapped.
		var other = Player.At(Path.Combine(data, "a.png"), 415, 572);
		Assert.Equal((255, 255, 255), (other.R, other.G, other.B));
		var green = Player.At(Path.Combine(data, "b.png"), 415, 370);
		Assert.Equal((0, 153, 0), (green.R, green.G, green.B));
		// Each undo takes back one fill: green goes back to blue in c, then blue to white in d.
		var undone = Player.At(Path.Combine(data, "c.png"), 415, 370);
		Assert.Equal((0, 0, 255), (undone.R, undone.G, undone.B));
		var cleared = Player.At(Path.Combine(data, "d.png"), 415, 370);
		Assert.Equal((255, 255, 255), (cleared.R, cleared.G, cleared.B));
		// The tap at 508, 370, made after both undos, must not fill the area that holds 415, 370.
		var line = Player.At(Path.Combine(data, "e.png"), 415, 370);
		Assert.Equal((255, 255, 255), (line.R, line.G, line.B));
	}

	[Fact]
	public void LinesTakeThePencilColourWidthBrushAndRainbow()
	{
		string data = Player.NewData();
		string brushes = string.Concat(new[] { "ThickLine", "Spray", "Glow", "Stripes", "Stars", "Circles", "Slingers", "Hearts" }.Select(b => "click Brush" + b + "\n"));
		string output = Player.Play(data, Blank + "drag 100 100 100 300\nclick PencilBlue\ndrag 300 400 700 400\nclick Width200\ndrag 300 300 700 300\n" + brushes
			+ "drag 300 600 700 600\ntap 800 650\nclick rainbow\ndrag 300 500 700 500\nclick PencilGreen\ndrag 300 700 700 700\nshot a.png");
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("Error:", output);
		// The first drag comes before any pencil is picked and leaves nothing at 100, 250.
		Assert.Equal(White, Rgb(data, "a.png", 100, 250));
		// At the default width the line is blue from y 397 to 402 but not at 395 or 404, so it is
		// about 6 px thick around y 400.
		Assert.Equal(new[] { White, Blue, Blue, White }, new[] { 395, 397, 402, 404 }.Select(y => Rgb(data, "a.png", 500, y)));
		// After Width200 the line spans 294..305 around y 300, about twice as thick.
		Assert.Equal(new[] { White, Blue, Blue, White }, new[] { 292, 294, 305, 307 }.Select(y => Rgb(data, "a.png", 500, y)));
		// After every brush has been clicked in turn, ending on Hearts, the line is still solid
		// blue along its length.
		Assert.Equal(new[] { Blue, Blue, Blue }, new[] { 305, 500, 695 }.Select(x => Rgb(data, "a.png", x, 600)));
		// A tap draws too, in the same colour.
		Assert.Equal(Blue, Rgb(data, "a.png", 800, 650));
		// x 305..694 stays 5 px inside the drag's ends at 300 and 700. The rainbow line must have
		// no white gap and show at least four colours.
		var rainbow = Enumerable.Range(305, 390).Select(x => Rgb(data, "a.png", x, 500)).Distinct().ToList();
		Assert.DoesNotContain(White, rainbow);
		Assert.True(rainbow.Count >= 4, string.Join(" ", rainbow));
		// Picking a pencil after the rainbow gives one plain colour again.
		Assert.Equal(new[] { (0, 153, 0) }, Enumerable.Range(305, 390).Select(x => Rgb(data, "a.png", x, 700)).Distinct());
	}

	[Fact]
	public void StampsArePickedPlacedDraggedOnTopAndBinned()
	{
		string data = Player.NewData();
		string output = Player.Play(data, Blank + "click StampButton\ndrag 512 220 300 500\nclick General stamps_hearts_1\ndrag 512 220 340 500\nshot a.png\n"
			+ "drag 300 500 320 500\ndrag 360 500 360 100\ndrag 512 220 600 100\nshot b.png");
		Assert.DoesNotContain("Exception", output);
		// The hearts, placed second, lie over the flowers where the two overlap at x 320.
		Assert.Equal(new[] { White, Flowers, Hearts, Hearts, White }, new[] { 265, 280, 320, 365, 375 }.Select(x => Rgb(data, "a.png", x, 500)));
		// In b the flowers have moved 20 px right, so they cover 295 but no longer 280. The
		// hearts, dragged up to y 100, are gone.
		Assert.Equal(new[] { White, Flowers, Flowers, White }, new[] { 280, 295, 330, 360 }.Select(x => Rgb(data, "b.png", x, 500)));
	}

	[Fact]
	public void EraserPaintsWhiteOverAFillAndATapRemovesAStamp()
	{
		string data = Player.NewData();
		string output = Player.Play(data, OpenPage + "click PencilBlue\ntap 415 370\nclick EraserButton\ndrag 350 370 600 370\nshot a.png\nclick UndoButton\nshot b.png\n"
			+ "click StampButton\ndrag 512 220 600 600\ndrag 512 220 600 320\nclick EraserButton\ntap 600 600\ndrag 600 320 680 380\nshot c.png\n"
			+ "click StampButton\ndrag 512 220 420 300\nclick EraserButton\ndrag 420 300 440 300 3\ndrag 330 300 340 300\nshot d.png",
			"COLORING_RESOURCES=" + Player.PagesWithLines());
		Assert.DoesNotContain("Exception", output);
		// The eraser stroke whitens the fill along y 370. The blue off the stroke at 400, 300 and
		// the black at 510 stay.
		Assert.Equal(new[] { White, Blue, Black }, new[] { (400, 370), (400, 300), (510, 370) }.Select(p => Rgb(data, "a.png", p.Item1, p.Item2)));
		// One undo takes back the whole eraser stroke.
		Assert.Equal(Blue, Rgb(data, "b.png", 400, 370));
		// The eraser tap removed the stamp at 600, 600.
		Assert.Equal(White, Rgb(data, "c.png", 600, 600));
		// A drag that starts on a stamp erases once held past the tap time; the stamp stays.
		Assert.Equal(Flowers, Rgb(data, "c.png", 600, 320));
		// A quick drag off a stamp is a tap: the stamp goes and the next stroke starts where it is touched.
		Assert.Equal(new[] { Blue, Blue }, new[] { 400, 440 }.Select(x => Rgb(data, "d.png", x, 300)));
		// A second finger cancels the stroke in progress, and undo then takes back the line before it.
		output = Player.Play(data, Blank + "click PencilBlue\ndrag 300 400 700 400\nclick EraserButton\ndrag 500 300 520 300 3 hold\npinch\nshot e.png\nclick UndoButton\nshot f.png");
		Assert.DoesNotContain("Exception", output);
		Assert.True(Shows(data, "e.png", Blue));
		Assert.False(Shows(data, "f.png", Blue));
	}

	[Fact]
	public void UndoBringsBackEachActionAsItWas()
	{
		string data = Player.NewData();
		string output = Player.Play(data, Blank + "click PencilBlue\ndrag 300 300 700 300\nclick StampButton\ndrag 512 220 300 500\nclick General stamps_hearts_1\n"
			+ "drag 512 220 340 500\ndrag 300 500 320 500\ndrag 360 500 360 100\nclick EraserButton\ntap 300 500\nshot a.png\n"
			+ string.Concat(Enumerable.Range(0, 7).Select(i => "click UndoButton\nshot u" + i + ".png\n")));
		Assert.DoesNotContain("Exception", output);
		// Each undo below reverses the latest remaining action, from the eraser tap back to the
		// blue line: u0 restores the stamp, u1 un-bins the hearts, u2 undoes the move, u3 and u4
		// remove each stamp, and u5 removes the line.
		int[] xs = { 280, 295, 330, 360 };
		(int, int, int)[] Row(string shot) => xs.Select(x => Rgb(data, shot, x, 500)).ToArray();
		Assert.Equal(new[] { White, White, White, White }, Row("a.png"));
		Assert.Equal(new[] { White, Flowers, Flowers, White }, Row("u0.png"));
		Assert.Equal(new[] { White, Flowers, Flowers, Hearts }, Row("u1.png"));
		Assert.Equal(new[] { Flowers, Flowers, Hearts, Hearts }, Row("u2.png"));
		Assert.Equal(new[] { Flowers, Flowers, White, White }, Row("u3.png"));
		Assert.Equal(new[] { White, White, White, White }, Row("u4.png"));
		Assert.Equal(Blue, Rgb(data, "u4.png", 500, 300));
		Assert.Equal(White, Rgb(data, "u5.png", 500, 300));
		// A seventh undo, with nothing left to undo, changes nothing.
		Assert.Equal(White, Rgb(data, "u6.png", 500, 300));
	}

	[Fact]
	public void ClearAsksFirstOnlyWhenSomethingIsDrawn()
	{
		string data = Player.NewData();
		string output = Player.Play(data, OpenPage + "click ClearButton\nclick PencilBlue\ntap 415 370\nclick UndoButton\nclick ClearButton\ntap 415 370\n"
			+ "click ClearButton\nclick ClearCanvasClose\nshot a.png\npinch\nclick ClearButton\nclick ClearCanvasYes\nshot b.png\nclick ClearButton",
			"COLORING_RESOURCES=" + Player.PagesWithLines());
		Assert.DoesNotContain("Exception", output);
		// Only two of the five Clear clicks ask. The first (empty page), the one after the undone
		// fill, and the last (just cleared) find nothing drawn.
		Assert.Equal(2, output.Split("Popup open: ClearCanvas").Length - 1);
		Assert.Equal(Blue, Rgb(data, "a.png", 415, 370));
		Assert.Equal(White, Rgb(data, "b.png", 415, 370));
		// The page stays and the zoom is reset.
		Assert.Equal(Black, Rgb(data, "b.png", 312, 400));
	}

	[Fact]
	public void PinchZoomsFillsStillHitAndPanStopsAtTheCanvasEdge()
	{
		string data = Player.NewData();
		string output = Player.Play(data, OpenPage + "pinch\nshot a.png\nclick PencilBlue\ntap 300 400\nshot b.png\ndrag 1000 300 200 300\nshot c.png",
			"COLORING_RESOURCES=" + Player.PagesWithLines());
		Assert.DoesNotContain("Exception", output);
		// After the pinch, the page's line at 312, 400 has moved out to x 115, and 312 now shows
		// white.
		Assert.Equal(new[] { Black, White }, new[] { 115, 312 }.Select(x => Rgb(data, "a.png", x, 400)));
		// The tap at 300 fills the area between the lines at 115 and 510, just as the unzoomed
		// fill does.
		Assert.Equal(new[] { Black, Blue, Blue, Black, White }, new[] { 115, 150, 300, 510, 600 }.Select(x => Rgb(data, "b.png", x, 400)));
		// Panned left as far as it goes: the canvas's right edge is at the screen's, which puts the page's right line at x 388..404.
		Assert.Equal(new[] { White, Black, Black }, new[] { 380, 390, 402 }.Select(x => Rgb(data, "c.png", x, 400)));
		// The pan must not fill where it began (outside the page).
		Assert.Equal(White, Rgb(data, "c.png", 1000, 400));
	}

	[Fact]
	public void BlankCanvasHasNoPageAndMysteryOpensAListedPage()
	{
		string resources = Player.PagesWithLines();
		// Only the monkey page's sheet is left, so Mystery can open no other page.
		foreach (string sheet in Directory.GetFiles(Path.Combine(resources, "ColoringPagesSheet")).Where(f => !f.Contains("aAnimals_Monkeys_1")))
			File.Delete(sheet);
		string data = Player.NewData();
		string output = Player.Play(data, "click MysteryButton\nwait 3\nclick ZoomExplainClose\nclick PencilBlue\ntap 415 370\nshot a.png\nclick BackButton\nwait 2\n"
			+ Blank + "click FillButton\ndrag 300 370 700 370\nshot b.png", "COLORING_RESOURCES=" + resources);
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("GA screen: _New: Canvas: Mystery Page", output);
		// The only listed page, in white: the fill stops at its lines.
		Assert.Equal(new[] { White, Blue, White, White }, new[] { 312, 415, 510, 600 }.Select(x => Rgb(data, "a.png", x, 370)));
		// The blank canvas has no fill button, so the drag draws a red line straight through x
		// 312, 510 and 600, and 312, 300 above it stays white.
		Assert.Contains("click: nothing active to click named FillButton", output);
		Assert.Equal(new[] { Red, Red, Red }, new[] { 312, 510, 600 }.Select(x => Rgb(data, "b.png", x, 370)));
		Assert.Equal(White, Rgb(data, "b.png", 312, 300));
	}

	[Fact]
	public void ShareWritesThePngOfTheDrawingAndIsHiddenOffline()
	{
		string data = Player.NewData(), resources = Player.PagesWithLines();
		string output = Player.Play(data, OpenPage + "click PencilBlue\ntap 415 370\nclick StampButton\ndrag 512 220 600 600\nclick ShareButton\nwait 1",
			"COLORING_RESOURCES=" + resources);
		Assert.DoesNotContain("Exception", output);
		string png = Path.Combine(data, "shared", "media.png");
		Assert.Contains("Share to media: ", output);
		Assert.Contains("[" + png + "]", output);
		// The shared image is the canvas from (20, 167) on.
		Assert.Equal(new[] { Blue, Flowers, Black }, new[] { (395, 203), (580, 433), (490, 203) }.Select(p => Rgb(Path.Combine(data, "shared"), "media.png", p.Item1, p.Item2)));
		string offline = Player.NewData();
		// With COLORING_OFFLINE=1 the share button is hidden, so nothing is written under shared.
		output = Player.Play(offline, OpenPage + "click ShareButton\nwait 1", "COLORING_RESOURCES=" + resources, "COLORING_OFFLINE=1");
		Assert.Contains("click: nothing active to click named ShareButton", output);
		Assert.False(Directory.Exists(Path.Combine(offline, "shared")));
	}

	[Fact]
	public void OddScreenHeightKeepsOneShotPixelPerScreenPixel()
	{
		string data = Player.NewData();
		string output = Player.Play(data, OpenPage + "click PencilBlue\ntap 415 370\nclick LineButton\ndrag 300 740 700 740\ndrag 300 200 700 200\nshot a.png",
			"COLORING_RESOURCES=" + Player.PagesWithLines(), "COLORING_HEIGHT=767");
		Assert.DoesNotContain("Exception", output);
		int[] ys = { 196, 197, 202, 203, 272, 273, 458, 459, 736, 737, 742, 743 };
		Assert.Equal(new[] { White, Blue, Blue, White, Black, Blue, Blue, Black, White, Blue, Blue, White }, ys.Select(y => Rgb(data, "a.png", 415, y)));
	}

	[Theory]
	[InlineData(false, 167, 71, 155, 470, 553)]
	[InlineData(true, 115, 11, 102, 466, 557)]
	public void WastebasketFillsTheSpaceBelowTheCanvasAboveTheBanner(bool noAds, int canvasMinY, int bottom, int top, int left, int right)
	{
		string data = Player.NewData();
		if (noAds) Player.Prefs(data, "noads s yes");
		string output = Player.Play(data, "shot a.png");
		Assert.DoesNotContain("Exception", output);
		var grey = (217, 217, 217);
		var basket = (128, 128, 128);
		// At x 512 the basket runs from bottom to top in grey 128 on light grey 217, and
		// canvasMinY is the canvas's first white row. Without ads everything sits 52 px higher:
		// 115 instead of 167.
		Assert.Equal(new[] { grey, basket, basket, grey, White }, new[] { bottom - 1, bottom, top, top + 1, canvasMinY }.Select(y => Rgb(data, "a.png", 512, y)));
		// On the basket's middle row, the screen edges 0 and 1023 stay light grey and the basket
		// runs from left to right.
		Assert.Equal(new[] { grey, grey, basket, basket, grey, grey }, new[] { 0, left - 1, left, right, right + 1, 1023 }.Select(x => Rgb(data, "a.png", x, (bottom + top) / 2)));
	}

	[Fact]
	public void SmallHandlersFollowTheirButtons()
	{
		string output = Player.Play(Player.NewData(), Blank + "click PencilBlue\nshow PencilBlue\nshow PencilRed\nclick LineButton\nshow ExtendedBar\nclick LineButton\nshow ExtendedBar\n"
			+ "click PencilWhite\nclick BrushGlow\nshow ExampleLine\nclick PencilBlue\nwait 3\nshow PencilBlue\n"
			+ "click rainbow\nshow ExampleLine\nclick BrushGlow\nshow ExampleLine\nclick BackButton\nwait 1\n"
			+ "click ColoringPagesButton\nshow ColorPagePicker\nclick PagesBackButton\nshow ColorPagePicker\nclick Sun\nshow Sun\nshow Clouds\nclick Sun\nshow Sun\nshow DPIText\nshow EventSystem",
			"COLORING_DPI=300");
		// shown[i] is the line for the i-th show command, so adding or removing a show shifts
		// every index below it.
		string[] shown = output.Split('\n').Where(l => l.StartsWith("show ")).ToArray();
		Assert.Contains(" up=True", shown[0]);
		Assert.Contains(" up=False", shown[1]);
		Assert.Contains(" Up=True", shown[2]);
		Assert.Contains(" Up=False", shown[3]);
		// A brush before any rainbow keeps the white pencil's colour.
		Assert.Contains("sprite=glow color=RGBA(1.000, 1.000, 1.000, 1.000)", shown[4]);
		// Blue, pushed again within two seconds of the white pencil's push, keeps its animator.
		Assert.Contains("animator=True/1 up=True", shown[5]);
		Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 1.000)", shown[6]);
		Assert.Contains("sprite=glow color=RGBA(0.000, 0.000, 1.000, 1.000)", shown[7]);
		Assert.Contains(" shown=True", shown[8]);
		Assert.Contains(" shown=False", shown[9]);
		Assert.Contains("animator=True/10", shown[10]);
		Assert.Contains("animator=True/15", shown[11]);
		// Appending a space lets "/1 " match when it ends the line, while still keeping /10 and
		// /15 from matching.
		Assert.Contains("animator=True/1 ", shown[12] + " ");
		Assert.Contains("text=300 DPI", shown[13]);
		Assert.Contains("dragThreshold=10", shown[14]);
	}
}
