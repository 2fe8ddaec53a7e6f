/*
 * Exercises saving, reopening, overwriting, deleting and sharing drawings through the gallery.
 * Each test drives scripted sessions with Player.Play against a fresh data directory, then checks
 * the returned log, the files written there and pixel colours read back from the PNGs. That
 * directory is the only state carried from one Play call to the next, so a drawing saved in one
 * session can be opened from the gallery in a later one. Drawings finds saved drawings by their
 * .xml files. Their names are also the gallery entries' click targets, and name/share and
 * name/delete address an entry's own buttons.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BigGustave;
using Xunit;

public class GalleryTests
{
	/// <summary>
	/// Script commands are separated by newlines, and each of these fragments ends with one, so
	/// fragments can be joined directly to further commands.
	/// </summary>
	const string OpenPage = "click ColoringPagesButton\nclick aAnimals_Monkeys_1\nwait 3\nclick ZoomExplainClose\n";
	const string OpenGallery = "click GalleryButton\nwait 1\n";
	/// <summary>
	/// Draws one horizontal blue stroke across y = 368 on an empty canvas, which gives every
	/// drawing saved from it a known blue pixel.
	/// </summary>
	const string Blank = "click BlankCanvasButton\nclick PencilBlue\ndrag 300 368 700 368\n";

	static string[] Drawings(string data)
	{
		// Takes each .xml path relative to the data directory, switches to forward slashes and
		// cuts the last four characters with [..^4]. For example,
		// data/clear/coloring_16_04_02_10_20_30.xml becomes clear/coloring_16_04_02_10_20_30, the
		// name the gallery is clicked by.
		return Directory.GetFiles(data, "*.xml", SearchOption.AllDirectories)
			.Select(f => Path.GetRelativePath(data, f).Replace('\\', '/')[..^4]).ToArray();
	}

	static (string data, string name) SavedBlank()
	{
		// Going back and waiting saves the blank drawing; Assert.Single then fails the caller
		// unless exactly one drawing exists.
		string data = Player.NewData();
		Player.Play(data, Blank + "back\nwait 2");
		return (data, Assert.Single(Drawings(data)));
	}

	static (byte, byte, byte) Rgb(string png, int x, int y)
	{
		// Keeps only the colour channels of the pixel read by Player.At, so the checks ignore
		// alpha.
		var p = Player.At(png, x, y);
		return (p.R, p.G, p.B);
	}

	/// <summary>
	/// Each case draws in a different mode and gives the expected saved name. A page drawing takes
	/// the page name with two digits appended directly, followed by five _dd groups. Blank and
	/// mystery drawings go under clear/ and mystery/ with six _dd groups.
	/// </summary>
	[Theory]
	[InlineData(OpenPage + "click PencilBlue\ntap 415 370\n", @"^aAnimals_Monkeys_1\d\d(_\d\d){5}$")]
	[InlineData(Blank, @"^clear/coloring(_\d\d){6}$")]
	[InlineData("click MysteryButton\nwait 3\nclick ZoomExplainClose\nclick PencilBlue\ntap 415 370\n", @"^mystery/[\w-]+(_\d\d){6}$")]
	public void BackSavesTheDrawingAndTheGalleryShowsIt(string draw, string pattern)
	{
		string data = Player.NewData();
		string output = Player.Play(data, draw + "back\nwait 2");
		Assert.Contains("GA screen: _New: Index", output);
		string name = Assert.Single(Drawings(data));
		Assert.Matches(pattern, name);
		// A saved drawing must have all three PNG companions next to its .xml.
		foreach (string end in new[] { "_clean.png", "_share.png", "_total.png" })
			Assert.True(File.Exists(Path.Combine(data, name + end)), name + end);
		// The thumbnail is every third pixel of the canvas: (138, 67) is the screen's (414, 368).
		Assert.Equal((0, 0, 255), Rgb(Path.Combine(data, name + "_total.png"), 138, 67));
		// A second session reopens the drawing by name; "nothing active" in the log would mean no
		// clickable entry carried that name.
		output = Player.Play(data, OpenGallery + "click " + name);
		Assert.DoesNotContain("nothing active", output);
		Assert.Contains("GA screen: _New: Canvas: Colored", output);
	}

	/// <summary>
	/// Opening a page without drawing must save nothing, whether the session goes back or pauses
	/// and resumes. Pausing after a stroke saves exactly one drawing.
	/// </summary>
	[Theory]
	[InlineData(OpenPage + "back\nwait 2", 0)]
	[InlineData(OpenPage + "pause\nresume", 0)]
	[InlineData(Blank + "pause", 1)]
	public void SavesOnlyWhatWasDrawn(string commands, int drawings)
	{
		string data = Player.NewData();
		string output = Player.Play(data, commands);
		Assert.DoesNotContain("Exception", output);
		Assert.Equal(drawings, Drawings(data).Length);
	}

	[Fact]
	public void ASavedDrawingSavesOverItself()
	{
		string data = Player.NewData();
		// Pause saves the first stroke, a second stroke is drawn after resume, and back saves
		// again, yet a single .xml must remain.
		Player.Play(data, Blank + "pause\nresume\ndrag 300 500 700 500\nback\nwait 2");
		string name = Assert.Single(Drawings(data));
		Assert.Equal((0, 0, 255), Rgb(Path.Combine(data, name + "_share.png"), 500, 333));
		// Reopening the drawing, adding a red stroke and going back must overwrite the same name:
		// one .xml, with new red pixels in its share image.
		string output = Player.Play(data, OpenGallery + "click " + name + "\nwait 1\nclick PencilRed\ndrag 300 400 700 400\nback\nwait 2");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("GA screen: _New: Index", output);
		Assert.Equal(name, Assert.Single(Drawings(data)));
		Assert.Equal((255, 0, 0), Rgb(Path.Combine(data, name + "_share.png"), 500, 233));
	}

	[Fact]
	public void OpeningBringsBackThePageStrokesAndStamps()
	{
		// Both sessions get the same COLORING_RESOURCES, pages with line art from
		// Player.PagesWithLines, so reopening restores the page together with its fill, stamp and
		// line.
		string data = Player.NewData(), resources = "COLORING_RESOURCES=" + Player.PagesWithLines();
		Player.Play(data, OpenPage + "click PencilBlue\ntap 415 370\nclick StampButton\ndrag 512 220 650 620\nclick LineButton\nclick PencilRed\ndrag 560 330 700 330\nback\nwait 2", resources);
		string name = Assert.Single(Drawings(data));
		string output = Player.Play(data, OpenGallery + "click " + name + "\nwait 3\nclick ZoomExplainClose\nclick PencilGreen\ntap 415 572\nshot a.png", resources);
		Assert.DoesNotContain("Exception", output);
		string shot = Path.Combine(data, "a.png");
		// The checks cover the earlier blue tap, the green tap made after reopening, two points
		// inside the dragged stamp area, and the red stroke drawn in line mode.
		Assert.Equal((0, 0, 255), Rgb(shot, 415, 370));
		Assert.Equal((0, 153, 0), Rgb(shot, 415, 572));
		Assert.Equal((255, 255, 255), Rgb(shot, 650, 500));
		Assert.Equal((230, 60, 140), Rgb(shot, 650, 620));
		Assert.Equal((255, 0, 0), Rgb(shot, 630, 330));
	}

	[Fact]
	public void LegacyCslStampsComeBack()
	{
		// Builds by hand a drawing with no .xml. It has white 1024x601 clean and total images and
		// a .csl file holding a BinaryFormatter-serialized list of two stamps.
		string data = Player.NewData(), name = "clear/coloring_16_04_02_10_20_30";
		Directory.CreateDirectory(Path.Combine(data, "clear"));
		var white = PngBuilder.Create(1024, 601, false);
		for (int x = 0; x < 1024; x++)
			for (int y = 0; y < 601; y++)
				white.SetPixel(255, 255, 255, x, y);
		byte[] png = white.Save();
		File.WriteAllBytes(Path.Combine(data, name + "_clean.png"), png);
		File.WriteAllBytes(Path.Combine(data, name + "_total.png"), png);
		// The first stamp is expected to show at (300, 500). The second, "Gone stamp", is expected
		// to leave (700, 500) white.
		var stamps = new List<StampSaveObject> { new StampSaveObject(300, 500, 737.28f, 737.28f, "General stamps_smileys_1", 0), new StampSaveObject(700, 500, 737.28f, 737.28f, "Gone stamp", 1) };
		using (var file = File.Create(Path.Combine(data, name + ".csl")))
			new BinaryFormatter().Serialize(file, stamps);
		// Clicking name/share is expected to find nothing active, while clicking the name itself
		// still opens the drawing.
		string output = Player.Play(data, OpenGallery + "click " + name + "/share\nclick " + name + "\nwait 1\nshot a.png");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("nothing active to click named " + name + "/share", output);
		Assert.Equal((250, 210, 0), Rgb(Path.Combine(data, "a.png"), 300, 500));
		Assert.Equal((255, 255, 255), Rgb(Path.Combine(data, "a.png"), 700, 500));
	}

	/// <summary>
	/// Delete opens a confirmation popup. Closing it keeps the drawing and its four files;
	/// confirming removes all of them.
	/// </summary>
	[Theory]
	[InlineData("DeleteDrawingFromGalleryClose", true)]
	[InlineData("DeleteDrawingFromGalleryYes", false)]
	public void DeleteAsksFirst(string answer, bool kept)
	{
		var (data, name) = SavedBlank();
		// After answering, the script clicks the name, goes back and clicks GalleryButton. Only a
		// kept drawing reopens on the canvas, and only then does GalleryButton end up clickable.
		string output = Player.Play(data, OpenGallery + "click " + name + "/delete\nclick " + answer + "\nclick " + name + "\nwait 1\nback\nwait 2\nclick GalleryButton");
		Assert.Contains("Popup open: DeleteDrawingFromGallery", output);
		Assert.Equal(kept, output.Contains("GA screen: _New: Canvas: Colored Blank Page"));
		Assert.Equal(kept, !output.Contains("nothing active to click named GalleryButton"));
		foreach (string end in new[] { ".xml", "_clean.png", "_share.png", "_total.png" })
			Assert.Equal(kept, File.Exists(Path.Combine(data, name + end)));
	}

	[Fact]
	public void ShareFromTheGallerySendsTheSavedImage()
	{
		var (data, name) = SavedBlank();
		// Shares once through ShareFromGalleryAll and once through ShareFromGalleryMail. The media
		// share writes shared/media.png under the data directory and logs its path in brackets,
		// and that image must show Blank's blue stroke.
		string output = Player.Play(data, OpenGallery + "click " + name + "/share\nclick ShareFromGalleryAll\nclick " + name + "/share\nclick ShareFromGalleryMail");
		Assert.Contains("Popup open: ShareFromGallery", output);
		string shared = Path.Combine(data, "shared", "media.png");
		Assert.Contains("Share to media: ", output);
		Assert.Contains("[" + shared + "]", output);
		Assert.Equal((0, 0, 255), Rgb(shared, 500, 201));
		Assert.Contains("Share to mail: ", output);
	}
}
