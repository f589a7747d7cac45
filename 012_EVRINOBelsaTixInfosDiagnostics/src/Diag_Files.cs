using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.Diagnostics.Datas;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.Diagnostics;

public static class Diag_Files {
	private static readonly ILogger _log = AppLog.CreateLogger(typeof(Diag_Files));

	/// <summary>
	/// Recursively lists every file under StartPath, skipping any path whose upper-case form
	/// contains an excluded folder name.
	/// </summary>
	public static List<string> GetAllFiles(string StartPath) {
		var Result = new List<string>();
		List<string> List_Files = null;
		List<string> List_Folders = null;

		// Обход "Запрещенных" папок
		foreach (string folder in Datas_Files.Dirs_Exlude) {
			// The match is a substring test on the upper-cased path, so the exclusion names must
			// be upper case. Empty entries (special folders missing here) are skipped.
			if (folder.Length > 0 && StartPath.ToUpper().Contains(folder)) {
				return Result;
			}
		}

		// An unreadable folder yields no files but its subfolders are still tried.
		try {
			List_Files = [.. Directory.GetFiles(StartPath)];
		} catch {
		}

		try {
			List_Folders = [.. Directory.GetDirectories(StartPath)];
		} catch {
		}

		if (List_Files != null && List_Files.Count != 0) {
			Result.AddRange(List_Files);
		}

		if (List_Folders != null && List_Folders.Count != 0) {
			foreach (string folder in List_Folders) {
				List<string> List_Files_Sub = GetAllFiles(folder);
				if (List_Files_Sub.Count != 0) {
					_log.LogDebug("Добавление файлов поддиректории " + folder);
					Result.AddRange(List_Files_Sub);
				}
			}
		}
		return Result;
	}

	/// <summary>
	///		Получить размер всех файлов
	/// </summary>
	public static long Get_Files_SummSize(List<string> List_Files) {
		long result = 0;
		foreach (string file in List_Files) {
			if (File.Exists(file)) {
				var fi = new FileInfo(file);
				result += fi.Length;
			}
		}

		return result;
	}
}
