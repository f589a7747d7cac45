/*
 * Deletes the directory's top-level files, skipping any that fail; a missing directory does
 * nothing.
 */
using System.IO;

namespace EVRINO.Units_Core
{
	public static class EVRINO_Files
	{
		public static void DeleteAllFilesInDirectory(string Path)
		{
			if (Directory.Exists(Path))
			{
				var files = Directory.GetFiles(Path);
				foreach (var file in files)
					try { File.Delete(file); } catch { }
			}
		}
	}
}
