/*
 * Picks out files that have a listed extension and are larger than 100 MB, returning each one's
 * path and size.
 */
using System.Collections.Generic;
using System.IO;
using EVRINO.BelsaTix.Infos.Diagnostics.Datas;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;

namespace EVRINO.BelsaTix.Infos.Diagnostics;

/// <summary>
///		Диагностика "больших" файлов
/// </summary>
public static class Diag_Files_Large {
	/// <summary>
	///		Получить список файлов, размер которых превышает 100 МБ
	/// </summary>
	public static List<CDiagnostic_File> GetLargeFiles(List<string> List_Filenames) {
		var List_Files = new List<CDiagnostic_File>();
		foreach (string file in List_Filenames) {

			if (!Datas_Files_Large.Extensions_Large.Contains(Path.GetExtension(file).ToLowerInvariant())) {
				continue;
			}
			if (!File.Exists(file)) {
				continue;
			}

			long size = new FileInfo(file).Length;
			const int maxMB = 100;
			// The limit is 1024*1024*100 = 104,857,600 bytes and the test is strict, so a file of
			// exactly that size is not reported.
			if (size > (1024*1024)* maxMB ) {// 100 MB
				var Diag_File = new CDiagnostic_File {
						FilePath = file,
						Size = size
					};
				List_Files.Add(Diag_File);
			}
		}

		return List_Files;
	}
}
