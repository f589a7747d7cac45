/*
 * Accepts only absolute URLs with http or https scheme; relative paths fail.
 */
using System;

namespace EVRINO.Units_Core
{
	public static class EVRINO_Urls
	{
		public static bool CheckForCorrect(string url) => Uri.TryCreate(url, UriKind.Absolute, out Uri? uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
	}
}
