// Stand-in for the program's web API server (see Program.cs).
namespace ApiServer.Routes;

/// <summary>
/// Devices/*: the v6 status poll registers the device and reports the client's flags and the
/// dates of its data; the device list and removal. A removed device's poll is refused (null data),
/// which signs that device out.
/// </summary>
internal static class Routes_Devices
{
    public record Body_Ping(string? DeviceName, int Client_DeviceTypeID, string? DeviceID, string? Version);
    public record Body_Remove(int ID, string? DeviceID);

    public static void Map(WebApplication app, ApiServerState state)
    {
        app.MapGroup("/v6/Devices").RequireClient(state).MapPost("/GetStatus", (HttpContext ctx, Body_Ping b) =>
        {
            if (string.IsNullOrWhiteSpace(b.DeviceID)) return Env.Err();
            var c = ctx.Client();
            return state.Locked(() =>
            {
                var now = DateTime.UtcNow;
                var d = state.Devices.FirstOrDefault(p => p.ClientID == c.ID && p.DeviceID == b.DeviceID);
                if (d != null && d.Flag_Deactivated) return Env.Err();
                if (d == null)
                {
                    d = new DeviceRecord
                    {
                        ID = state.NewId(), ClientID = c.ID, DeviceID = b.DeviceID, Client_Device_TypeID = b.Client_DeviceTypeID,
                        Client_Device_Type = b.Client_DeviceTypeID == 3 ? "Windows" : $"Тип {b.Client_DeviceTypeID}"
                    };
                    state.Devices.Add(d);
                    c.DateLast_Devices = now;
                }
                if (d.Name != (b.DeviceName ?? "") || d.Version != (b.Version ?? ""))
                {
                    d.Name = b.DeviceName ?? "";
                    d.Version = b.Version ?? "";
                    c.DateLast_Devices = now;
                }
                d.Date_LastEvent = now;
                c.Date_LastEvent = now;

                var active = state.Subscriptions.Where(p => p.ClientID == c.ID && p.IsActive(now)).ToList();
                bool vpn = active.Any(p => p.Flag_Vpn), ai = active.Any(p => p.Flag_Ai);
                return Env.Ok(new
                {
                    DeviceID = d.ID, Flag_Vpn = vpn, Flag_Ai = ai, Check_Status = vpn || ai, AiErrorCode = ai ? 0 : 1,
                    CheckDateLasts = new
                    {
                        c.DateLast_Subscriptions, c.DateLast_Notifications, c.DateLast_Chat,
                        DateLast_ServersUpdate = state.Date_ServersUpdate, c.DateLast_DelMessage
                    }
                });
            });
        });

        var g = app.MapGroup("/v5/Devices").RequireClient(state);

        g.MapGet("/GetLastUpdateDate", (HttpContext ctx) => Env.Ok(state.Locked(() => ctx.Client().DateLast_Devices)));

        g.MapGet("/GetActiveDevicesList", (HttpContext ctx) =>
            Env.Ok(state.Locked(() => state.Devices.Where(p => p.ClientID == ctx.Client().ID && !p.Flag_Deactivated).ToList())));

        g.MapPost("/RemoveDevice", (HttpContext ctx, Body_Remove b) => state.Locked(() =>
        {
            var c = ctx.Client();
            var d = state.Devices.FirstOrDefault(p => p.ClientID == c.ID && p.ID == b.ID && !p.Flag_Deactivated);
            if (d == null || (b.DeviceID != null && b.DeviceID != d.DeviceID)) return Env.Err();
            d.Flag_Deactivated = true;
            d.Date_Deactivated = c.DateLast_Devices = DateTime.UtcNow;
            return Env.Ok(d.ID);
        }));
    }
}
