using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BigGustave;

/// <summary>Runs the built player as a process of its own on a temporary data folder, with input commands.</summary>
static class Player
{
	public static readonly string Root = FindRoot();

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "coloring-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Starts the player, feeds it the commands (then quit) and returns what it printed.</summary>
	public static string Play(string data, string commands, params string[] settings)
	{
		string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
		var start = new ProcessStartInfo("dotnet", Path.Combine(Root, "player", "bin", configuration, "net10.0", "Player.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = data,
		};
		start.Environment["COLORING_DATA"] = data;
		start.Environment["COLORING_WEB"] = "http://127.0.0.1:9";
		foreach (string setting in settings)
		{
			string[] pair = setting.Split('=', 2);
			start.Environment[pair[0]] = pair[1];
		}
		using Process process = Process.Start(start);
		var error = process.StandardError.ReadToEndAsync();
		process.StandardInput.Write(commands + "\nquit\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		if (!process.WaitForExit(120000)) process.Kill();
		return output + error.Result;
	}

	/// <summary>Adds PlayerPrefs lines (key, type i/f/s, value) before a start.</summary>
	public static void Prefs(string data, params string[] entries)
	{
		File.AppendAllLines(Path.Combine(data, "playerprefs.txt"), entries.Select(e => e.Replace(' ', '\t')));
	}

	/// <summary>A copy of Assets/Resources whose page aAnimals_Monkeys_1 is a square split in two halves by lines.</summary>
	public static string PagesWithLines()
	{
		string dir = NewData();
		foreach (string file in Directory.GetFiles(Path.Combine(Root, "Assets", "Resources"), "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(dir, Path.GetRelativePath(Path.Combine(Root, "Assets", "Resources"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		var page = PngBuilder.Create(64, 64, true);
		for (int i = 8; i < 56; i++)
			foreach (int j in new[] { 8, 31, 32, 55 })
			{
				page.SetPixel(new Pixel(255, 255, 255, 255, false), i, j);
				page.SetPixel(new Pixel(255, 255, 255, 255, false), j, i);
			}
		byte[] png = page.Save();
		foreach (string size in new[] { "1024", "480" })
			File.WriteAllBytes(Path.Combine(dir, "ColoringPages", size, "aAnimals_Monkeys_1.bytes"), png);
		return dir;
	}

	/// <summary>The pixel of a PNG at (x, y) counted from the bottom left, as the screen counts.</summary>
	public static Pixel At(string png, int x, int y)
	{
		using var stream = File.OpenRead(png);
		Png image = Png.Open(stream);
		return image.GetPixel(x, image.Height - 1 - y);
	}
}
