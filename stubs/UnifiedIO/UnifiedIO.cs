// Stand-in for the UnifiedIO plug-in (file access): written from the scripts' calls, not from the vendor's source. Paths are relative to Application.persistentDataPath.
using System.IO;
using System.Linq;

namespace UnifiedIO {

public static class Directory {
	public static bool Exists(string path) { return System.IO.Directory.Exists(SystemIO.Path.GetFullPath(path)); }
	public static void Create(string path) { System.IO.Directory.CreateDirectory(SystemIO.Path.GetFullPath(path)); }

	// File names only, in ordinal order; a missing folder has none.
	public static string[] EnumerateFiles(string path) {
		string full = SystemIO.Path.GetFullPath(path);
		if (!System.IO.Directory.Exists(full)) return new string[0];
		return System.IO.Directory.GetFiles(full).Select(f => System.IO.Path.GetFileName(f)).OrderBy(f => f, System.StringComparer.Ordinal).ToArray();
	}
}

public static class File {
	public static bool Exists(string path) { return System.IO.File.Exists(SystemIO.Path.GetFullPath(path)); }
	public static byte[] ReadBytes(string path) { return System.IO.File.ReadAllBytes(SystemIO.Path.GetFullPath(path)); }
	public static void WriteBytes(string path, byte[] bytes) { System.IO.File.WriteAllBytes(SystemIO.Path.GetFullPath(path), bytes); }
	public static void CreateEmpty(string path) { System.IO.File.WriteAllBytes(SystemIO.Path.GetFullPath(path), new byte[0]); }
	public static Stream GetReadStream(string path) { return System.IO.File.OpenRead(SystemIO.Path.GetFullPath(path)); }
	public static Stream GetWriteStream(string path) { return new FileStream(SystemIO.Path.GetFullPath(path), FileMode.Create, FileAccess.Write); }
	public static void Delete(string path) { System.IO.File.Delete(SystemIO.Path.GetFullPath(path)); }
}

namespace SystemIO {
	public static class Path {
		public static string GetFullPath(string path) {
			return System.IO.Path.GetFullPath(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, path.TrimStart('/')));
		}
	}
}

}
