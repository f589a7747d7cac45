using System.Runtime.InteropServices;
using System.Text;

namespace EVRINO.BelsaTix.Infos.OsParams.Helpers
{
    /// <summary>
    /// Native Wifi API (wlanapi.dll) for NetInfo_Details and NetInfo_Wifi: interfaces, the current
    /// connection, channel, saved profile key, visible networks and access points (BSS).
    /// </summary>
    internal sealed class H_WlanApi : IDisposable
    {
        private readonly IntPtr _handle;

        /// <summary>
        /// Opens a client session; throws when the WLAN service is not there or not running.
        /// </summary>
        public H_WlanApi()
        {
            var err = WlanOpenHandle(2, IntPtr.Zero, out _, out _handle);
            if (err != 0) throw new System.ComponentModel.Win32Exception((int)err);
        }

        public void Dispose() => WlanCloseHandle(_handle, IntPtr.Zero);

        public List<WLAN_INTERFACE_INFO> GetInterfaces()
        {
            var list = new List<WLAN_INTERFACE_INFO>();
            if (WlanEnumInterfaces(_handle, IntPtr.Zero, out var ptr) != 0) return list;
            try
            {
                int count = Marshal.ReadInt32(ptr);
                int size = Marshal.SizeOf<WLAN_INTERFACE_INFO>();
                for (int i = 0; i < count; i++)
                    list.Add(Marshal.PtrToStructure<WLAN_INTERFACE_INFO>(ptr + 8 + i * size));
            }
            finally { WlanFreeMemory(ptr); }
            return list;
        }

        public WLAN_CONNECTION_ATTRIBUTES? GetConnection(Guid Interface)
        {
            if (WlanQueryInterface(_handle, ref Interface, wlan_intf_opcode_current_connection, IntPtr.Zero, out _, out var ptr, IntPtr.Zero) != 0)
                return null;
            try { return Marshal.PtrToStructure<WLAN_CONNECTION_ATTRIBUTES>(ptr); }
            finally { WlanFreeMemory(ptr); }
        }

        public uint? GetChannel(Guid Interface)
        {
            if (WlanQueryInterface(_handle, ref Interface, wlan_intf_opcode_channel_number, IntPtr.Zero, out _, out var ptr, IntPtr.Zero) != 0)
                return null;
            try { return (uint)Marshal.ReadInt32(ptr); }
            finally { WlanFreeMemory(ptr); }
        }

        /// <summary>
        /// The key of a saved profile as plain text. Windows gives it in plain text only to a
        /// program running as administrator; otherwise (or for an open network) this is null.
        /// </summary>
        public string? GetProfileKey(Guid Interface, string ProfileName)
        {
            uint flags = WLAN_PROFILE_GET_PLAINTEXT_KEY;
            if (WlanGetProfile(_handle, ref Interface, ProfileName, IntPtr.Zero, out var xmlPtr, ref flags, out _) != 0)
                return null;
            try
            {
                var xml = System.Xml.Linq.XDocument.Parse(Marshal.PtrToStringUni(xmlPtr) ?? "");
                var key = xml.Descendants().FirstOrDefault(e => e.Name.LocalName == "sharedKey");
                var isProtected = key?.Elements().FirstOrDefault(e => e.Name.LocalName == "protected")?.Value;
                if (key == null || isProtected == "true") return null;
                return key.Elements().FirstOrDefault(e => e.Name.LocalName == "keyMaterial")?.Value;
            }
            finally { WlanFreeMemory(xmlPtr); }
        }

        public List<WLAN_AVAILABLE_NETWORK> GetNetworks(Guid Interface)
        {
            var list = new List<WLAN_AVAILABLE_NETWORK>();
            if (WlanGetAvailableNetworkList(_handle, ref Interface, 0, IntPtr.Zero, out var ptr) != 0) return list;
            try
            {
                int count = Marshal.ReadInt32(ptr);
                int size = Marshal.SizeOf<WLAN_AVAILABLE_NETWORK>();
                for (int i = 0; i < count; i++)
                    list.Add(Marshal.PtrToStructure<WLAN_AVAILABLE_NETWORK>(ptr + 8 + i * size));
            }
            finally { WlanFreeMemory(ptr); }
            return list;
        }

        public List<WLAN_BSS_ENTRY> GetBssList(Guid Interface)
        {
            var list = new List<WLAN_BSS_ENTRY>();
            if (WlanGetNetworkBssList(_handle, ref Interface, IntPtr.Zero, dot11_BSS_type_any, false, IntPtr.Zero, out var ptr) != 0)
                return list;
            try
            {
                int count = Marshal.ReadInt32(ptr + 4);
                int size = Marshal.SizeOf<WLAN_BSS_ENTRY>();
                for (int i = 0; i < count; i++)
                    list.Add(Marshal.PtrToStructure<WLAN_BSS_ENTRY>(ptr + 8 + i * size));
            }
            finally { WlanFreeMemory(ptr); }
            return list;
        }

        public static string GetSsid(DOT11_SSID Ssid) =>
            Encoding.UTF8.GetString(Ssid.ucSSID, 0, (int)Math.Min(Ssid.uSSIDLength, 32));

        public static string GetPhyName(uint PhyType) => PhyType switch
        {
            1 => "FHSS", 2 => "DSSS", 3 => "IR",
            4 => "802.11a", 5 => "802.11b", 6 => "802.11g", 7 => "802.11n",
            8 => "802.11ac", 9 => "802.11ad", 10 => "802.11ax", 11 => "802.11be",
            _ => ""
        };

        public static string GetBssTypeName(uint BssType) => BssType switch
        {
            1 => "Инфраструктура", 2 => "Независимая (Ad-hoc)", _ => ""
        };

        public static string GetAuthName(uint Auth) => Auth switch
        {
            1 => "Открытая", 2 => "Общий ключ", 3 => "WPA-Enterprise", 4 => "WPA-Personal", 5 => "WPA-None",
            6 => "WPA2-Enterprise", 7 => "WPA2-Personal", 8 => "WPA3-Enterprise 192", 9 => "WPA3-Personal",
            10 => "OWE", 11 => "WPA3-Enterprise", _ => ""
        };

        public static string GetCipherName(uint Cipher) => Cipher switch
        {
            0x00 => "Нет", 0x01 => "WEP-40", 0x02 => "TKIP", 0x04 => "CCMP (AES)", 0x05 => "WEP-104",
            0x06 => "BIP", 0x08 => "GCMP", 0x09 => "GCMP-256", 0x0a => "CCMP-256", 0x100 => "WPA Group", 0x101 => "WEP",
            _ => ""
        };

        /// <summary>
        /// Wi-Fi channel of a centre frequency in kHz (2.4, 5 and 6 GHz bands); 0 when none fits.
        /// </summary>
        public static uint GetChannel_ByFrequency(uint FrequencyKHz)
        {
            uint mhz = FrequencyKHz / 1000;
            if (mhz == 2484) return 14;
            if (mhz >= 2412 && mhz < 2484) return (mhz - 2407) / 5;
            if (mhz >= 5160 && mhz <= 5925) return (mhz - 5000) / 5;
            if (mhz >= 5955 && mhz <= 7115) return (mhz - 5950) / 5;
            return 0;
        }

        public const uint wlan_interface_state_connected = 1;
        private const int wlan_intf_opcode_current_connection = 7;
        private const int wlan_intf_opcode_channel_number = 8;
        private const uint WLAN_PROFILE_GET_PLAINTEXT_KEY = 4;
        private const uint dot11_BSS_type_any = 3;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_INTERFACE_INFO
        {
            public Guid InterfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string strInterfaceDescription;
            public uint isState;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DOT11_SSID
        {
            public uint uSSIDLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] public byte[] ucSSID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_CONNECTION_ATTRIBUTES
        {
            public uint isState;
            public uint wlanConnectionMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string strProfileName;
            public DOT11_SSID dot11Ssid;
            public uint dot11BssType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] dot11Bssid;
            public uint dot11PhyType;
            public uint uDot11PhyIndex;
            public uint wlanSignalQuality;
            public uint ulRxRate;
            public uint ulTxRate;
            public int bSecurityEnabled;
            public int bOneXEnabled;
            public uint dot11AuthAlgorithm;
            public uint dot11CipherAlgorithm;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WLAN_AVAILABLE_NETWORK
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string strProfileName;
            public DOT11_SSID dot11Ssid;
            public uint dot11BssType;
            public uint uNumberOfBssids;
            public int bNetworkConnectable;
            public uint wlanNotConnectableReason;
            public uint uNumberOfPhyTypes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public uint[] dot11PhyTypes;
            public int bMorePhyTypes;
            public uint wlanSignalQuality;
            public int bSecurityEnabled;
            public uint dot11DefaultAuthAlgorithm;
            public uint dot11DefaultCipherAlgorithm;
            public uint dwFlags;
            public uint dwReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_BSS_ENTRY
        {
            public DOT11_SSID dot11Ssid;
            public uint uPhyId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] dot11Bssid;
            public uint dot11BssType;
            public uint dot11BssPhyType;
            public int lRssi;
            public uint uLinkQuality;
            public byte bInRegDomain;
            public ushort usBeaconPeriod;
            public ulong ullTimestamp;
            public ulong ullHostTimestamp;
            public ushort usCapabilityInformation;
            public uint ulChCenterFrequency;
            public uint uRateSetLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 126)] public ushort[] usRateSet;
            public uint ulIeOffset;
            public uint ulIeSize;
        }

        [DllImport("wlanapi.dll")]
        private static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        private static extern void WlanFreeMemory(IntPtr pMemory);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanQueryInterface(IntPtr hClientHandle, ref Guid pInterfaceGuid, int OpCode, IntPtr pReserved,
            out uint pdwDataSize, out IntPtr ppData, IntPtr pWlanOpcodeValueType);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        private static extern uint WlanGetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved,
            out IntPtr pstrProfileXml, ref uint pdwFlags, out uint pdwGrantedAccess);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanGetAvailableNetworkList(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, IntPtr pReserved,
            out IntPtr ppAvailableNetworkList);

        [DllImport("wlanapi.dll")]
        private static extern uint WlanGetNetworkBssList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, uint dot11BssType,
            bool bSecurityEnabled, IntPtr pReserved, out IntPtr ppWlanBssList);
    }
}
