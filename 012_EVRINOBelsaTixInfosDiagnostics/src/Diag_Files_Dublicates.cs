/*
 * Finds groups of files that look identical, either by equal length or by equal MD5 content hash.
 * The size search keeps only files whose lower-cased extension is in the configured list, reads
 * each length through GetFiles and buckets the paths by length. The hash search hashes every given
 * path and buckets by hex digest. In both searches only buckets with two or more paths are
 * returned, and files that vanish or cannot be read are dropped instead of failing the search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.Diagnostics.Datas;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.Diagnostics;

/// <summary>
///		Поиск дубликатов файлов
/// </summary>
public static class Diag_Files_Dublicates {
	private static readonly ILogger _log = AppLog.CreateLogger(typeof(Diag_Files_Dublicates));

	/// <summary>
	///		Получить дубликаты файлов по имени и размеру
	/// </summary>
	public static List<CDiagnostic_DublicateBySize> GetDublicates_BySize(List<string> List_Filenames) {
		var tmp_list = new List<string>();
		foreach (string file in List_Filenames) {
			if (Datas_Files_Dublicates.Extensions_Dublicates.Contains(Path.GetExtension(file).ToLowerInvariant())) {
				tmp_list.Add(file);
			}
		}

		// GetFiles drops paths that no longer exist, so a file deleted between listing and sizing
		// is left out.
		List<CDiagnostic_File> tmp_files = GetFiles(tmp_list);
		var Dict_FilesBySize = new Dictionary<long, List<string>>();
		foreach (CDiagnostic_File file in tmp_files) {
			List<string> sub_list;
			// Paths are grouped by length alone; e.g. three 4096-byte files with different names
			// form one group of three.
			if (Dict_FilesBySize.TryGetValue(file.Size, out List<string> value)) {
				sub_list = value;
				sub_list.Add(file.FilePath);
			} else {
				sub_list = [file.FilePath];
			}
			Dict_FilesBySize[file.Size] = sub_list;
		}

		var List_Result = new List<CDiagnostic_DublicateBySize>();
		foreach (KeyValuePair<long, List<string>> keyValue in Dict_FilesBySize) {
			if (keyValue.Value.Count > 1) {
				var Diag = new CDiagnostic_DublicateBySize {
					FileLength = keyValue.Key,
					List_FileNames = keyValue.Value
				};
				List_Result.Add(Diag);
			}
		}

		return List_Result;
	}

	/// <summary>
	///		Получить дубликаты файлов по хеш
	/// </summary>
	public static List<CDiagnostic_DublicateByHash> GetDublicates_ByHash(List<string> List_Filenames) {
		var Dict_FileByHash = new Dictionary<string, List<string>>();
		foreach (string file in List_Filenames) {
			string hash = GetMD5Hash(file);
			// A null hash from a failed read is skipped, so unreadable files never join a group.
			if (!string.IsNullOrWhiteSpace(hash)) {
				List<string> sub_list;
				if (Dict_FileByHash.TryGetValue(hash, out List<string> value)) {
					sub_list = value;
					sub_list.Add(file);
				} else {
					sub_list = [file];
				}

				Dict_FileByHash[hash] = sub_list;
			}
		}

		var List_Result = new List<CDiagnostic_DublicateByHash>();
		foreach (KeyValuePair<string, List<string>> keyValue in Dict_FileByHash) {
			if (keyValue.Value.Count > 1) {
				// The reported length is read from the group's first path; every path in the group
				// has the same hash, so the files share that length.
				var Diag = new CDiagnostic_DublicateByHash {
					FileLength = new FileInfo(keyValue.Value.First()).Length,
					FileHash = keyValue.Key,
					Lins_FileNames = keyValue.Value
				};
				List_Result.Add(Diag);
			}
		}
		return List_Result;
	}

	private static List<CDiagnostic_File> GetFiles(List<string> List_Filenames) {
		var List_Files = new List<CDiagnostic_File>();

		foreach (string file in List_Filenames) {
			if (File.Exists(file)) {
				try {
					var Diag_File = new CDiagnostic_File {
						FilePath = file,
						Size = new FileInfo(file).Length
					};
					List_Files.Add(Diag_File);
				} catch {
				}
			}
		}

		return List_Files;
	}

	/// <summary>
	/// Returns the MD5 of the whole file as 32 lowercase hex characters, or logs at critical level
	/// and returns null when the file cannot be opened or read.
	/// </summary>
	private static string GetMD5Hash(string FileName) {
		try {
			using var md5 = MD5.Create();
			using var stream = File.OpenRead(FileName);
			byte[] hashBytes = md5.ComputeHash(stream);
			string strHex = Convert.ToHexStringLower(hashBytes);

			return strHex;
		} catch (Exception ex) {
			_log.LogCritical(ex, "Ошибка при получении хеша MD5 файла " + FileName);
			return null;
		}
	}
}
