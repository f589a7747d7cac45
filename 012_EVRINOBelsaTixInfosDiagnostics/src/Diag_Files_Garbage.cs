/*
 * Collects the path of every file beneath the configured temporary folders. Get_TempDirs_Files
 * walks each folder with the recursive Get_AllFiles, joins the results and removes repeated paths,
 * which appear when one configured folder lies inside another.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRINO.BelsaTix.Infos.Diagnostics.Datas;

namespace EVRINO.BelsaTix.Infos.Diagnostics;

/// <summary>
///		Поиск "мусора" в файловой системе
/// </summary>
public static class Diag_Files_Garbage {
	/// <summary>
	///		Получить список файлов содержащихся в папках для обработки временных файлов
	/// </summary>
	public static List<string> Get_TempDirs_Files() {
		List<string> listAll = [];

		foreach (string dir in Datas_Files_Garbage.Temp_Directories) {
			List<string> listFiles = Get_AllFiles(dir);
			if (listFiles.Count > 0) {
				listAll.AddRange(listFiles);
			}
		}

		listAll = [.. listAll.Distinct()];

		return listAll;
	}

	/// <summary>
	///		Получить все файлы в папке
	/// </summary>
	public static List<string> Get_AllFiles(string Folder) {
		// Gathers this folder's files, then recurses into each subfolder. A folder that cannot be
		// listed contributes nothing instead of throwing, and the recursion has no depth limit.
		var result = new List<string>();
		List<string> list_Files = null;
		List<string> list_Directories = null;

		try {
			list_Files = [.. Directory.GetFiles(Folder)];
		} catch {
		}

		try {
			list_Directories = [.. Directory.GetDirectories(Folder)];
		} catch {
		}

		if (list_Files != null && list_Files.Count != 0) {
			result.AddRange(list_Files);
		}

		if (list_Directories != null && list_Directories.Count != 0) {
			foreach (string dir in list_Directories) {
				List<string> sub_files = Get_AllFiles(dir);
				if (sub_files.Count != 0) {
					result.AddRange(sub_files);
				}
			}
		}

		return result;
	}
}
