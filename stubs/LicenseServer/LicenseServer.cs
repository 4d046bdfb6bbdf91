// A stand-in for the license server, which can't be had here. It knows no license and always
// refuses: a request without a license key or machine id gets 400 INVALID_REQUEST, any other
// 404 NOT_FOUND.
using System.Net;
using System.Text.Json;

namespace CrosshairNova.Stubs;

public static class LicenseServer
{
    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
        Start(prefix);
        Console.WriteLine($"License server stand-in at {prefix}; Ctrl+C ends it.");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Serves in the background until the returned listener is stopped.
    /// </summary>
    public static HttpListener Start(string prefix)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                try
                {
                    Answer(await listener.GetContextAsync());
                }
                catch
                {
                    // A client gone before its answer leaves the server serving; a stopped
                    // listener ends the loop.
                }
            }
        });
        return listener;
    }

    private static void Answer(HttpListenerContext context)
    {
        // Validate replies carry the flag "valid", deactivate replies "success".
        string? flag = context.Request.HttpMethod != "POST" ? null : context.Request.Url?.AbsolutePath switch
        {
            "/api/license/validate" => "valid",
            "/api/license/deactivate" => "success",
            _ => null
        };
        if (flag is null)
        {
            context.Response.StatusCode = 404;
            context.Response.Close();
            return;
        }

        LicenseRequest? request;
        try
        {
            request = JsonSerializer.Deserialize<LicenseRequest>(context.Request.InputStream, JsonSerializerOptions.Web);
        }
        catch (JsonException)
        {
            request = null;
        }

        bool complete = !string.IsNullOrWhiteSpace(request?.LicenseKey) && !string.IsNullOrWhiteSpace(request?.MachineId);
        context.Response.StatusCode = complete ? 404 : 400;
        context.Response.ContentType = "application/json";
        context.Response.Close(
            JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object>
            {
                [flag] = false,
                ["code"] = complete ? "NOT_FOUND" : "INVALID_REQUEST"
            }),
            willBlock: true);
    }

    private sealed record LicenseRequest(string? LicenseKey, string? MachineId);
}
