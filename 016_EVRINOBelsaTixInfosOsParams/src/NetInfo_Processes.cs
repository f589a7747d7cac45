using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams.Common;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;

namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Сетевой трафик процессов: the bytes of every established TCP connection (IPv4 and IPv6)
    /// from the TCP extended statistics of the IP Helper API, summed per owning process.
    /// Windows lets only an administrator switch the statistics on.
    /// </summary>
    public static class NetInfo_Processes
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(NetInfo_Processes));

        private static readonly object _lock = new();
        private static Dictionary<string, (ulong In, ulong Out)> _conn_prevous = new();
        private static DateTime _prevous_At = DateTime.MinValue;

        /// <summary>
        /// Processes with established TCP connections and their average speeds in bytes per
        /// second since the previous call; the first call measures over one second. Processes of
        /// Consts_OsParams.NetInfo_ExcludedProcesses are left out.
        /// </summary>
        public static List<CNetInfo_Processes> GetNetProcesses()
        {
            lock (_lock)
            {
                if (_prevous_At == DateTime.MinValue)
                {
                    Sample();
                    Thread.Sleep(1000);
                }
                var byPid = Sample();

                var list = new List<CNetInfo_Processes>();
                foreach (var (pid, bytes) in byPid)
                {
                    string name;
                    try
                    {
                        using var proc = Process.GetProcessById(pid);
                        name = proc.ProcessName;
                    }
                    catch (Exception) { continue; } // ended meanwhile

                    if (Consts_OsParams.NetInfo_ExcludedProcesses.Contains(name, StringComparer.OrdinalIgnoreCase)) continue;

                    list.Add(new CNetInfo_Processes
                    {
                        ID = pid,
                        Name = name,
                        Speed_Download = bytes.Down,
                        Speed_Upload = bytes.Up,
                        Speed_Total = (int)Math.Min((long)bytes.Down + bytes.Up, int.MaxValue)
                    });
                }
                return list;
            }
        }

        /// <summary>
        /// Reads all connections once and gives, per PID, the speeds since the previous sample.
        /// </summary>
        private static Dictionary<int, (int Down, int Up)> Sample()
        {
            var now = DateTime.UtcNow;
            var seconds = (now - _prevous_At).TotalSeconds;
            var current = new Dictionary<string, (ulong In, ulong Out)>();
            var sums = new Dictionary<int, (ulong Down, ulong Up)>();

            foreach (var (key, pid, bytesIn, bytesOut) in ReadConnections())
            {
                current[key] = (bytesIn, bytesOut);
                sums.TryGetValue(pid, out var sum);
                if (_conn_prevous.TryGetValue(key, out var prev) && bytesIn >= prev.In && bytesOut >= prev.Out)
                    sum = (sum.Down + bytesIn - prev.In, sum.Up + bytesOut - prev.Out);
                sums[pid] = sum;
            }

            _conn_prevous = current;
            _prevous_At = now;

            return sums.ToDictionary(s => s.Key, s => (ToSpeed(s.Value.Down, seconds), ToSpeed(s.Value.Up, seconds)));
        }

        private static int ToSpeed(ulong Bytes, double Seconds) =>
            Seconds <= 0 ? 0 : (int)Math.Min(Bytes / Seconds, int.MaxValue);

        private static IEnumerable<(string Key, int Pid, ulong In, ulong Out)> ReadConnections()
        {
            var res = new List<(string, int, ulong, ulong)>();
            try
            {
                foreach (var row in ReadTable<MIB_TCPROW_OWNER_PID>(AF_INET).Where(r => r.State == MIB_TCP_STATE_ESTAB))
                {
                    var r = new MIB_TCPROW { State = row.State, LocalAddr = row.LocalAddr, LocalPort = row.LocalPort, RemoteAddr = row.RemoteAddr, RemotePort = row.RemotePort };
                    var key = $"4|{row.LocalAddr}:{row.LocalPort}|{row.RemoteAddr}:{row.RemotePort}|{row.OwningPid}";
                    if (!_conn_prevous.ContainsKey(key)) SetPerTcpConnectionEStats(ref r, TcpConnectionEstatsData, ref _enable, 0, 1, 0);
                    if (GetData(rod => GetPerTcpConnectionEStats(ref r, TcpConnectionEstatsData, IntPtr.Zero, 0, 0, IntPtr.Zero, 0, 0, rod, 0, (uint)Marshal.SizeOf<TCP_ESTATS_DATA_ROD_v0>())) is { } data)
                        res.Add((key, (int)row.OwningPid, data.DataBytesIn, data.DataBytesOut));
                }

                foreach (var row in ReadTable<MIB_TCP6ROW_OWNER_PID>(AF_INET6).Where(r => r.State == MIB_TCP_STATE_ESTAB))
                {
                    var r = new MIB_TCP6ROW { State = row.State, LocalAddr = row.LocalAddr, LocalScopeId = row.LocalScopeId, LocalPort = row.LocalPort, RemoteAddr = row.RemoteAddr, RemoteScopeId = row.RemoteScopeId, RemotePort = row.RemotePort };
                    var key = $"6|{Convert.ToHexString(row.LocalAddr)}:{row.LocalPort}|{Convert.ToHexString(row.RemoteAddr)}:{row.RemotePort}|{row.OwningPid}";
                    if (!_conn_prevous.ContainsKey(key)) SetPerTcp6ConnectionEStats(ref r, TcpConnectionEstatsData, ref _enable, 0, 1, 0);
                    if (GetData(rod => GetPerTcp6ConnectionEStats(ref r, TcpConnectionEstatsData, IntPtr.Zero, 0, 0, IntPtr.Zero, 0, 0, rod, 0, (uint)Marshal.SizeOf<TCP_ESTATS_DATA_ROD_v0>())) is { } data)
                        res.Add((key, (int)row.OwningPid, data.DataBytesIn, data.DataBytesOut));
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось прочитать TCP соединения");
            }
            return res;
        }

        private static TCP_ESTATS_DATA_ROD_v0? GetData(Func<IntPtr, uint> Read)
        {
            var rod = Marshal.AllocHGlobal(Marshal.SizeOf<TCP_ESTATS_DATA_ROD_v0>());
            try
            {
                return Read(rod) == 0 ? Marshal.PtrToStructure<TCP_ESTATS_DATA_ROD_v0>(rod) : null;
            }
            finally { Marshal.FreeHGlobal(rod); }
        }

        private static List<T> ReadTable<T>(int Af) where T : struct
        {
            var list = new List<T>();
            int size = 0;
            var buf = IntPtr.Zero;
            try
            {
                uint err;
                while ((err = GetExtendedTcpTable(buf, ref size, false, Af, TCP_TABLE_OWNER_PID_CONNECTIONS, 0)) == ERROR_INSUFFICIENT_BUFFER)
                {
                    Marshal.FreeHGlobal(buf);
                    buf = Marshal.AllocHGlobal(size);
                }
                if (err != 0 || buf == IntPtr.Zero) return list;

                int count = Marshal.ReadInt32(buf);
                int rowSize = Marshal.SizeOf<T>();
                for (int i = 0; i < count; i++)
                    list.Add(Marshal.PtrToStructure<T>(buf + 4 + i * rowSize));
            }
            finally { Marshal.FreeHGlobal(buf); }
            return list;
        }

        private const int AF_INET = 2;
        private const int AF_INET6 = 23;
        private const int TCP_TABLE_OWNER_PID_CONNECTIONS = 4;
        private const uint MIB_TCP_STATE_ESTAB = 5;
        private const int TcpConnectionEstatsData = 1;
        private const uint ERROR_INSUFFICIENT_BUFFER = 122;
        // TCP_ESTATS_DATA_RW_v0 { EnableCollection = TRUE }
        private static byte _enable = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_TCPROW_OWNER_PID
        {
            public uint State, LocalAddr, LocalPort, RemoteAddr, RemotePort, OwningPid;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_TCPROW
        {
            public uint State, LocalAddr, LocalPort, RemoteAddr, RemotePort;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_TCP6ROW_OWNER_PID
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] LocalAddr;
            public uint LocalScopeId, LocalPort;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] RemoteAddr;
            public uint RemoteScopeId, RemotePort, State, OwningPid;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_TCP6ROW
        {
            public uint State;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] LocalAddr;
            public uint LocalScopeId, LocalPort;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] RemoteAddr;
            public uint RemoteScopeId, RemotePort;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct TCP_ESTATS_DATA_ROD_v0
        {
            public ulong DataBytesOut, DataSegsOut, DataBytesIn, DataSegsIn, SegsOut, SegsIn;
            public uint SoftErrors, SoftErrorReason, SndUna, SndNxt, SndMax;
            public ulong ThruBytesAcked;
            public uint RcvNxt;
            public ulong ThruBytesReceived;
        }

        [DllImport("iphlpapi.dll")]
        private static extern uint GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder, int ulAf, int TableClass, uint Reserved);

        [DllImport("iphlpapi.dll")]
        private static extern uint SetPerTcpConnectionEStats(ref MIB_TCPROW Row, int EstatsType, ref byte Rw, uint RwVersion, uint RwSize, uint Offset);

        [DllImport("iphlpapi.dll")]
        private static extern uint GetPerTcpConnectionEStats(ref MIB_TCPROW Row, int EstatsType, IntPtr Rw, uint RwVersion, uint RwSize,
            IntPtr Ros, uint RosVersion, uint RosSize, IntPtr Rod, uint RodVersion, uint RodSize);

        [DllImport("iphlpapi.dll")]
        private static extern uint SetPerTcp6ConnectionEStats(ref MIB_TCP6ROW Row, int EstatsType, ref byte Rw, uint RwVersion, uint RwSize, uint Offset);

        [DllImport("iphlpapi.dll")]
        private static extern uint GetPerTcp6ConnectionEStats(ref MIB_TCP6ROW Row, int EstatsType, IntPtr Rw, uint RwVersion, uint RwSize,
            IntPtr Ros, uint RosVersion, uint RosSize, IntPtr Rod, uint RodVersion, uint RodSize);
    }
}
