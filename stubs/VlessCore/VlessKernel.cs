// Stand-in for the outside VLESS core wrapper, which is not served. Plain: it reads vless:// and
// trojan:// links into a ProfileItem and keeps the on/off state of the proxy; it starts no core and
// leaves the system proxy alone. Only the members the program calls.
using VlessCore.Models;

namespace VlessCore
{
    public class VlessKernel
    {
        private ProfileItem? _profile;

        private bool _enabled;

        public Task<bool> IsEnabled() => Task.FromResult(_enabled);

        /// <summary>
        /// The profile of a vless:// or trojan:// link with user, host and port; null for any other
        /// string. The profile becomes the one EnableProxy turns on.
        /// </summary>
        public Task<ProfileItem?> GenerateConfig(string link)
        {
            ProfileItem? profile = null;

            if (Uri.TryCreate(link?.Trim(), UriKind.Absolute, out var uri) &&
                (uri.Scheme == "vless" || uri.Scheme == "trojan") &&
                !string.IsNullOrEmpty(uri.UserInfo) && !string.IsNullOrEmpty(uri.Host) &&
                uri.Port is > 0 and <= 65535)
            {
                profile = new ProfileItem
                {
                    ConfigType = uri.Scheme,
                    Id = Uri.UnescapeDataString(uri.UserInfo),
                    Address = uri.IdnHost,
                    Port = uri.Port,
                    Remarks = Uri.UnescapeDataString(uri.Fragment.TrimStart('#'))
                };
                _profile = profile;
            }

            return Task.FromResult(profile);
        }

        public Task EnableProxy()
        {
            if (_profile == null)
                throw new InvalidOperationException("No profile: GenerateConfig was not given a valid link.");

            _enabled = true;
            return Task.CompletedTask;
        }

        public Task DisableProxy()
        {
            _enabled = false;
            return Task.CompletedTask;
        }
    }
}
