/*
 * Counts how much Chrome browsing data exists for the Default profile, as cache files, cookie and
 * site-storage entries, and history rows. Each public counter first calls
 * H_Processes.KillProcessesByName_CloseFirst with the process name "chrome" and returns 0 if that
 * call reports false. It then probes the same relative profile path under both
 * LocalApplicationData and ApplicationData and sums the results. SQLite databases are measured by
 * summing SELECT COUNT(*) queries over known tables, and storage folders by counting files
 * recursively. A missing file or folder adds 0 rather than failing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.Units_Core;

namespace EVRINO.BelsaTix.Infos.Diagnostics
{
	public static class Diag_Browsers_Chrome
	{
		#region Const and Fields

		private static readonly ILogger _log = AppLog.CreateLogger(typeof(Diag_Browsers_Chrome));
		/// <summary>
		/// Process name passed to the close-first helper before any profile file is read.
		/// </summary>
		private const string const_browser_processname = "chrome";

		#endregion Const and Fields



		/// <summary>
		/// Builds the diagnostic by calling the three counters in initializer order (cache,
		/// cookies, history), so the close-first check runs three times; any counter whose check
		/// fails contributes 0.
		/// </summary>
		public static CDiagnostic_Browser GetDiagnostic()
		{
			return new CDiagnostic_Browser
			{
				Cache_Count = Chrome_Cache_Get(),
				Cookie_Count = Chrome_Cookie_Get(),
				History_Count = Chrome_History_Get()
			};
		}
		/// <summary>
		/// Sums row counts from the History, Media History, Favicons, Network Action Predictor and
		/// Shortcuts databases, plus the number of files under Sessions. The local functions differ
		/// only in their table lists; each resolves the path and delegates to
		/// Browser_DB_ExecuteCommands_GetCount.
		/// </summary>
		public static int Chrome_History_Get()
		{
			// Adds up eight table counts in one database, so a History file with 10 urls and 25
			// visits and empty other tables contributes 35.
			int Get_History(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM urls",
					"SELECT COUNT(*) FROM visit_source",
					"SELECT COUNT(*) FROM visits",
					"SELECT COUNT(*) FROM segment_usage",
					"SELECT COUNT(*) FROM segments",
					"SELECT COUNT(*) FROM keyword_search_terms",
					"SELECT COUNT(*) FROM downloads_url_chains",
					"SELECT COUNT(*) FROM downloads",
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_MediaHistory(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM mediaImage",
					"SELECT COUNT(*) FROM origin",
					"SELECT COUNT(*) FROM playback",
					"SELECT COUNT(*) FROM playbackSession",
					"SELECT COUNT(*) FROM sessionImage",
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_Favicons(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM favicons",
					"SELECT COUNT(*) FROM favicon_bitmaps",
					"SELECT COUNT(*) FROM icon_mapping"
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_NetWorkPredictor(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM network_action_predictor",
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_Shortcuts(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM omni_box_shortcuts",
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			// The early return leaves every source unread, so callers cannot tell a failed check
			// from a profile that has no data.
			if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
				return 0;

			int count = 0;

			// Oficiální history databáze (URL, visits, downloads)
			count += Get_History(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "History");
			// Both roots are always queried; a root without a Chrome profile yields a nonexistent
			// path and adds 0.
			count += Get_History(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "History");

			// Media History: media relace, přehrávání videí/zvuků
			count += Get_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Media History");
			count += Get_MediaHistory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Media History");

			// Favicons: tabulky favicons, favicon_bitmaps, icon_mapping
			count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
			count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");

			// Network Action Predictor: SQLite databáze s predikcemi (autocomplete, accelerated navigaation UI)
			count += Get_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Network Action Predictor");
			count += Get_NetWorkPredictor(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Network Action Predictor");

			// Shortcuts: SQLite databáze (search keywords, keyword history)
			count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
			count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");

			// Sessions: binární blob (snímky obrazovky, aktivní tab), je měřen počet souborů
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sessions"));
			// Sessions is treated as a folder, so its size in files is counted rather than any
			// database rows.
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sessions"));

			return count;
		}
		/// <summary>
		/// Sums cookie rows, QuotaManager origin rows and file counts of the File System,
		/// IndexedDB, Local Storage, Service Worker and Session Storage folders under both data
		/// roots.
		/// </summary>
		public static int Chrome_Cookie_Get()
		{
			int Get_Cookies(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM cookies"
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_QuotaManager(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM OriginInfoTable"
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
				return 0;

			int count = 0;
			// Cookies databáze
			count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cookies");
			count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cookies");

			// Cookies is probed both directly under Default and under Network; if both files
			// exist, both are added to the total.
			count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Network\Cookies");
			count += Get_Cookies(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Network\Cookies");

			// QuotaManager
			count += Get_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuotaManager");
			count += Get_QuotaManager(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuotaManager");

			// File System
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "File System"));
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "File System"));

			// IndexedDB (uložení dalších identifikátorů, trackers)
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IndexedDB"));
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IndexedDB"));

			// Local Storage leveldb (localStorage hodnoty, uložení dalších identifikátorů, trackers)
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Local Storage"));
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Local Storage"));

			// Service Worker (uložení dalších identifikátorů, trackers)
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Service Worker"));
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Service Worker"));

			// Session Storage (session pro tab/domain, session token, trackers)
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Session Storage"));
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Session Storage"));

			return count;
		}
		/// <summary>
		/// Counts files under the Cache folder in both data roots, after the same close-first check
		/// as the other counters.
		/// </summary>
		public static int Chrome_Cache_Get()
		{
			if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
				return 0;

			int count = 0;

			// Cache - složka
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache"));
			count += Get_FilesCount(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache"));

			return count;
		}
		/// <summary>
		/// Returns a single int that adds the Cache folder size in bytes (cast from long) to row
		/// counts from Favicons, Login Data, Shortcuts and Reporting and NEL. For example, 4096
		/// cache bytes plus 3 logins rows gives 4099.
		/// </summary>
		public static int Chrome_Cache_GetBytes()
		{
			int Get_Favicons(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM favicons",
					"SELECT COUNT(*) FROM favicon_bitmaps",
					"SELECT COUNT(*) FROM icon_mapping"
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_LoginData(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM logins",
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_Shortcuts(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM omni_box_shortcuts",
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			int Get_ReportingAndNEL(string folder, string database)
			{
				var db_path = GoogleChrome_Get_DbPath(folder, database);

				var list_commandText = new List<string>
				{
					"SELECT COUNT(*) FROM nel_policies",
					"SELECT COUNT(*) FROM reporting_endpoints",
					"SELECT COUNT(*) FROM reporting_endpoint_groups"
				};

				return Browser_DB_ExecuteCommands_GetCount(db_path, list_commandText);
			}

			if (!H_Processes.KillProcessesByName_CloseFirst(const_browser_processname))
				return 0;

			int count = 0;

			// Cache - složka
			count += (int)Get_DirectorySize(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cache"));
			// Get_DirectorySize returns long and is cast to int before being added.
			count += (int)Get_DirectorySize(GoogleChrome_Get_DbPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cache"));

			// Favicons: tabulky favicons, favicon_bitmaps, icon_mapping (trackers)
			count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Favicons");
			count += Get_Favicons(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Favicons");

			// Login Data: logins (autocomplete, URLs, usernames and passwords) (trackers)
			count += Get_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Login Data");
			count += Get_LoginData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Login Data");

			// Shortcuts: SQLite databáze (search keywords, keyword history) (trackers)
			count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shortcuts");
			count += Get_Shortcuts(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Shortcuts");

			// Reporting and NEL (Network Error Logging, trackers)
			count += Get_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Reporting and NEL");
			count += Get_ReportingAndNEL(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Reporting and NEL");

			return count;
		}

		#region Private functions

		/// <summary>
		/// Returns 0 without opening anything when the file is absent. Otherwise it runs each query
		/// in list order on one connection and adds only non-null results greater than 0. Because
		/// count lives outside the try, an exception returns the partial sum: with results 5 and 7,
		/// a third query that throws on a missing table gives 12, and any later queries are
		/// skipped.
		/// </summary>
		private static int Browser_DB_ExecuteCommands_GetCount(string db_path, List<string> list_CommandText)
		{
			int count = 0;

			if (!File.Exists(db_path))
				return count;

			try
			{
				// The connection string is built by plain concatenation of the path, with no other
				// options set.
				using (var connection = new SqliteConnection("Data Source=" + db_path))
				{
					try
					{
						connection.Open();

						foreach (var commandText in list_CommandText)
						{
							// Each count query gets a fresh command bound to the open connection;
							// the scalar result goes through ToInt_Nullable before it is checked.
							int? result_count = ((SqliteCommand)new()
							{
								Connection = connection,
								CommandText = commandText
							}).ExecuteScalar().ToInt_Nullable();

							if (result_count is not null && result_count > 0)
								count += (int)result_count;
						}
					}
					finally
					{
						connection.Close();
						// Clearing the pool after Close drops pooled connections for this path, so
						// the database file is not kept open once counting is finished.
						SqliteConnection.ClearPool(connection);
					}
				}

				return count;
			}
			catch (Exception ex)
			{
				// Failures are logged only at Debug level and produce no error to the caller, only
				// the count gathered so far.
				_log.LogDebug(ex, ex.Message);
				return count;
			}
		}

		/// <summary>
		/// Sums the lengths of all files in the folder and its subfolders. Enumeration is lazy, so
		/// an error raised partway through, or a missing folder, is caught and the method returns
		/// 0, not a partial size.
		/// </summary>
		private static long Get_DirectorySize(string folderPath)
		{
			long size = 0;

			try
			{
				size = new DirectoryInfo(folderPath).EnumerateFiles("*.*", SearchOption.AllDirectories).Sum(fi => fi.Length);
			}
			catch (Exception ex)
			{
				_log.LogDebug(ex, ex.Message);
			}

			return size;
		}
		/// <summary>
		/// Counts every file in the folder tree. As with the size helper, any exception during
		/// enumeration, including a missing folder, leaves the result at 0.
		/// </summary>
		private static int Get_FilesCount(string folderPath)
		{
			int count = 0;

			try
			{
				count = new DirectoryInfo(folderPath).EnumerateFiles("*.*", SearchOption.AllDirectories).Count();
			}
			catch (Exception ex)
			{
				_log.LogDebug(ex, ex.Message);
			}

			return count;
		}
		/// <summary>
		/// Joins by plain string concatenation with backslashes: folder F and "Network\Cookies"
		/// give F\Google\Chrome\User Data\Default\Network\Cookies. Only the Default profile is
		/// addressed, and no existence check is made here.
		/// </summary>
		private static string GoogleChrome_Get_DbPath(string folder, string database_or_folder)
		{
			return folder + @"\Google\Chrome\User Data\Default\" + database_or_folder;
		}

		#endregion Private functions
	}
}
