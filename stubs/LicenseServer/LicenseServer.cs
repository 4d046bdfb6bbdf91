// A stand-in for the license server, which can't be had here. It knows no license and always
// refuses: 400 INVALID_REQUEST for a bad path, key or machine id, else 404 NOT_FOUND.
using System.Net;
using System.Text;
using System.Text.Json;

namespace CrosshairNova.Stubs;

public static class LicenseServer
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string prefix)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var request = JsonSerializer.Deserialize<LicenseRequest>(context.Request.InputStream, JsonSerializerOptions.Web);
                // Validate replies carry the flag "valid", deactivate "success".
                string flag = context.Request.Url.AbsolutePath switch { "/api/license/validate" => "valid", "/api/license/deactivate" => "success", _ => null };
                bool complete = flag != null && !string.IsNullOrWhiteSpace(request?.LicenseKey) && !string.IsNullOrWhiteSpace(request?.MachineId);
                string code = complete ? "NOT_FOUND" : "INVALID_REQUEST";
                context.Response.StatusCode = complete ? 404 : 400;
                context.Response.Close(Encoding.UTF8.GetBytes($"{{\"{flag}\": false, \"code\": \"{code}\"}}"), willBlock: true);
            }
        });
        return listener;
    }

    private sealed record LicenseRequest(string LicenseKey, string MachineId);
}
