using System.IO;
using System.Text;

public static class FileTool
{
	/// <summary>
	/// The whole text of the file, or null when there is no such file.
	/// </summary>
	public static string ReadTXTFile(string path)
	{
		if (!File.Exists(path))
			return null;
		return File.ReadAllText(path, Encoding.UTF8);
	}
}
