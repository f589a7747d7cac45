/*
 * Lists the services that start automatically and whose service name is in the configured set of
 * unneeded services, returning each one's service name and display name.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using EVRINO.BelsaTix.Infos.Diagnostics.Datas;
using EVRINO.BelsaTix.Infos.Diagnostics.Definitions;
using EVRINO.BelsaTix.Infos.OsParams;

namespace EVRINO.BelsaTix.Infos.Diagnostics;

/// <summary>
///		Поиск не нужных Сервисов
/// </summary>
public static class Diag_Programms_Services {
	public static List<CDiagnostic_Service> GetNotNeeded() {
		var result = new List<CDiagnostic_Service>();

		// Distinct compares CDiagnostic_Service instances using that type's own equality.
		var list = Programms_Services.GetList(null, false).Where(p => p.RunType == ServiceStartMode.Automatic
			&& Datas_Programms_Services.GetUnneededServices.Contains(p.ServiceName))
			.Select(p => new CDiagnostic_Service {
				ServiceName = p.ServiceName,
				ServiceDisplayName = p.DisplayName
			}).Distinct().ToList();

		return list;
	}
}
