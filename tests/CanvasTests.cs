using System.IO;
using Xunit;

public class CanvasTests
{
	const string OpenPage = "click ColoringPagesButton\nclick aAnimals_Monkeys_1\nwait 3\nclick ZoomExplainClose\n";

	[Fact]
	public void FillColoursOneAreaRecoloursItAndUndoesBoth()
	{
		string data = Player.NewData();
		string output = Player.Play(data, OpenPage + "click PencilBlue\ntap 415 370\nshot a.png\nclick PencilGreen\ntap 415 370\nshot b.png\nclick UndoButton\nshot c.png\nclick UndoButton\nshot d.png\ntap 508 370\nshot e.png",
			"COLORING_RESOURCES=" + Player.PagesWithLines());
		Assert.DoesNotContain("Exception", output);
		var blue = Player.At(Path.Combine(data, "a.png"), 415, 370);
		Assert.Equal((0, 0, 255), (blue.R, blue.G, blue.B));
		var other = Player.At(Path.Combine(data, "a.png"), 415, 572);
		Assert.Equal((255, 255, 255), (other.R, other.G, other.B));
		var green = Player.At(Path.Combine(data, "b.png"), 415, 370);
		Assert.Equal((0, 153, 0), (green.R, green.G, green.B));
		var undone = Player.At(Path.Combine(data, "c.png"), 415, 370);
		Assert.Equal((0, 0, 255), (undone.R, undone.G, undone.B));
		var cleared = Player.At(Path.Combine(data, "d.png"), 415, 370);
		Assert.Equal((255, 255, 255), (cleared.R, cleared.G, cleared.B));
		var line = Player.At(Path.Combine(data, "e.png"), 415, 370);
		Assert.Equal((255, 255, 255), (line.R, line.G, line.B));
	}
}
