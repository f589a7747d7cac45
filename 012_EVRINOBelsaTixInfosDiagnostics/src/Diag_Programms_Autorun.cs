/*
 * Returns the distinct names of the programs the OS-parameters module reports as starting
 * automatically, so each name appears once.
 */
using System.Collections.Generic;
using System.Linq;

namespace EVRINO.BelsaTix.Infos.Diagnostics;

/// <summary>
///		Поиск не нужных автозагружаемых программ
/// </summary>
public static class Diag_Programms_Autorun {
	public static List<string> GetAutoruns_All() {
		var List = new List<string>();

		List = OsParams.Programms_Autoruns.GetAutoRunApps()
			.Select(x => x.Name).Distinct().ToList();
		return List;
	}
}
