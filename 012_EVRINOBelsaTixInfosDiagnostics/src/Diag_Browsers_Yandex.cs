/*
 * Counts what the Yandex browser profile holds, so the diagnostic can report how much history,
 * cookie and cache data exists. Each public counter first calls a process helper with the shared
 * process-name constant and returns 0 unless that call reports success. Otherwise it sums the
 * results for the same relative path under both the local and the roaming application-data
 * folders. SQLite databases are counted by running COUNT(*) over fixed tables and adding the
 * positive results, while folders such as Cache or IndexedDB are counted by their files across all
 * subfolders. GetDiagnostic calls the cache, cookie and history counters, so the process helper
 * runs three times per diagnostic.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.Units_Core;

namespace EVRINO.BelsaTix.Infos.Diagnostics;

public static class Diag_Browsers_Yandex {
	/// <summary>
	/// Process name handed to the helper before any counting; every public counter stops with 0
	/// when that call does not succeed.
	/// </summary>
	private const string const_browser_processname = "browser";
	private static readonly ILogger _log = AppLog.CreateLogger(typeof(Diag_Browsers_Yandex));

	/// <summary>
	/// Builds the summary from three independent counters; each one repeats the process check and
	/// reads the profile files afresh, in the initializer's order: cache, cookie, history.
	/// </summary>
	public static CDiagnostic_Browser GetDiagnostic() {
		var browser = new CDiagnostic_Browser {
			Cache_Count = Yandex_Cache_Get(),
			Cookie_Count = Yandex_Cookie_Get(),
			History_Count = Yandex_History_Get(),
		};

		return browser;
	}

	public static int Yandex_History_Get() {
		// Sums the row counts of the history database's tables; a missing file adds 0, and a
		// failing query keeps only what was counted before it.
		int Get_History(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM urls",
				"SELECT COUNT(*) FROM visit_source",
				"SELECT COUNT(*) FROM visits",
				"SELECT COUNT(*) FROM segment_usage",
				"SELECT COUNT(*) FROM segments",
				"SELECT COUNT(*) FROM keyword_search_terms",
				"SELECT COUNT(*) FROM downloads_url_chains",
				"SELECT COUNT(*) FROM downloads",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_MediaHistory(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM mediaImage",
				"SELECT COUNT(*) FROM origin",
				"SELECT COUNT(*) FROM playback",
				"SELECT COUNT(*) FROM playbackSession",
				"SELECT COUNT(*) FROM sessionImage",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_Favicons(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM favicons",
				"SELECT COUNT(*) FROM favicon_bitmaps",
				"SELECT COUNT(*) FROM icon_mapping",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_NetWorkPredictor(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM network_action_predictor",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_Shortcuts(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM omni_box_shortcuts",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		// Without a successful process check nothing is read and the whole history count is 0.
		if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) {
			return 0;
		}

		// Every source is tried under both the local and the roaming application-data folder, and
		// a path that does not exist adds 0, so only existing profiles contribute; e.g. 420 rows
		// in the local History plus 15 session files gives 435.
		int count = 0;

		// History
		count += Get_History(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "History");
		count += Get_History(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "History");

		count += Get_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Media History");
		count += Get_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Media History");

		count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
		count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");

		count += Get_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Network Action Predictor");
		count += Get_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Network Action Predictor");

		count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
		count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");

		// Sessions
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sessions"));
		// Sessions is a folder, not a database, so its files are counted recursively instead of
		// queried.
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sessions"));

		return count;
	}

	/// <summary>
	/// Totals cookie rows, quota-manager origins and the file counts of several storage folders
	/// into one number.
	/// </summary>
	public static int Yandex_Cookie_Get() {
		int Get_Cookies(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM cookies",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_QuotaManager(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM OriginInfoTable",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) {
			return 0;
		}

		int count = 0;

		// Куки
		count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cookies");
		count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cookies");

		// Cookies are queried both at the profile root and under Network, and both results are
		// added when both files exist.
		count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Network\Cookies");
		count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Network\Cookies");

		// Quota Manager
		count += Get_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuotaManager");
		// After the two QuotaManager queries, every remaining entry is a folder whose files are
		// counted in all subfolders rather than queried as a database.
		count += Get_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuotaManager");

		// File System
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "File System"));
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "File System"));

		// IndexedDB
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IndexedDB"));
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IndexedDB"));

		// Local Storage
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Local Storage"));
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Local Storage"));

		// Service Worker
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Service Worker"));
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Service Worker"));

		// Session Storage
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Session Storage"));
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Session Storage"));

		return count;
	}

	/// <summary>
	/// Counts the files under Cache in either application-data folder; a missing or unreadable
	/// folder counts 0.
	/// </summary>
	public static int Yandex_Cache_Get() {
		if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) {
			return 0;
		}

		int count = 0;

		// Cache_Data
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache"));
		count += Get_FilesCount(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache"));

		return count;
	}

	/// <summary>
	/// Adds the byte size of the Cache folders to the row counts of the Favicons, Login Data,
	/// Shortcuts and Reporting and NEL databases, returning a single int.
	/// </summary>
	public static int Yandex_Cache_GetBytes() {
		int Get_Favicons(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM favicons",
				"SELECT COUNT(*) FROM favicon_bitmaps",
				"SELECT COUNT(*) FROM icon_mapping",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_LoginData(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM logins",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_Shortcuts(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM omni_box_shortcuts",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		int Get_ReportingAndNEL(string folder, string database) {
			string db_path = Yandex_Get_DbPath(folder, database);
			List<string> list_commands = [
				"SELECT COUNT(*) FROM nel_policies",
				"SELECT COUNT(*) FROM reporting_endpoints",
				"SELECT COUNT(*) FROM reporting_endpoint_groups",
			];

			return Browser_DB_ExecuteCommands_GetCount(db_path, list_commands);
		}

		if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname)) {
			return 0;
		}

		// The Cache entries contribute bytes narrowed from long to int, while the database entries
		// below contribute rows; e.g. a 2,000,000-byte cache and 30 favicon rows give 2,000,030.
		int count = 0;

		// Cache_Data
		count += (int)Get_DirectorySize(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache"));
		count += (int)Get_DirectorySize(Yandex_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache"));

		count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
		count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");

		count += Get_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Login Data");
		count += Get_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Login Data");

		count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
		count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");

		count += Get_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Reporting and NEL");
		count += Get_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Reporting and NEL");

		return count;
	}

	/// <summary>
	/// Runs each COUNT(*) query on one connection and adds only the results above 0. If the
	/// database file does not exist it returns 0 without opening anything.
	/// </summary>
	private static int Browser_DB_ExecuteCommands_GetCount(string db_path, List<string> list_CommandText) {
		int count = 0;
		if (!File.Exists(db_path)) {
			return count;
		}
		// Any exception, such as a locked file or a table the file does not have, is logged at
		// debug level and the total gathered so far is returned; e.g. 120 urls and 15 visit_source
		// rows followed by a failing query yield 135.
		try {
			using var connection = new SqliteConnection("Data Source=" + db_path);
			try {
				connection.Open();

				foreach (string commandText in list_CommandText) {
					var command = new SqliteCommand { Connection = connection, CommandText = commandText };

					// ToInt_Nullable converts the scalar; only a non-null value above 0 is added.
					int? count_row = command.ExecuteScalar().ToInt_Nullable();
					if (count_row != null && count_row > 0) {
						count += count_row.Value;
					}
				}
			} finally {
				// Closing and clearing the pool releases the pooled connection, so the database
				// file is not held open after the method returns.
				connection.Close();
				SqliteConnection.ClearPool(connection);
			}
		} catch (Exception ex) {
			_log.LogDebug(ex, ex.Message);
			return count;
		}

		return count;
	}

	/// <summary>
	/// Sums file lengths in the folder and all subfolders. If the folder is missing or any part of
	/// the walk throws, the result is 0, because size is assigned only when the whole sum
	/// completes.
	/// </summary>
	private static long Get_DirectorySize(string folderPath) {
		long size = 0;
		try {
			var directoryInfo = new DirectoryInfo(folderPath);
			size = directoryInfo.EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(fi => fi.Length);
		} catch (Exception ex) {
			_log.LogDebug(ex, ex.Message);
		}

		return size;
	}

	/// <summary>
	/// Counts files in the folder and all subfolders by the same rule: any exception during the
	/// walk, including a missing folder, gives 0.
	/// </summary>
	private static int Get_FilesCount(string folderPath) {
		int size = 0;
		try {
			var directoryInfo = new DirectoryInfo(folderPath);
			size = directoryInfo.EnumerateFiles("*.*", SearchOption.AllDirectories).Count();
		} catch (Exception ex) {
			_log.LogDebug(ex, ex.Message);
		}

		return size;
	}

	/// <summary>
	/// Joins the base folder to the fixed Default profile path using backslashes; e.g. a base of
	/// C:\X and "History" gives C:\X\Yandex\YandexBrowser\User Data\Default\History. The second
	/// argument may name either a file or a folder.
	/// </summary>
	private static string Yandex_Get_DbPath(string folder, string database_or_folder) {
		return folder + @"\Yandex\YandexBrowser\User Data\Default\" + database_or_folder;
	}
}
