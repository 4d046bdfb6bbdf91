using System.Net;
using System.Net.Sockets;
using System.Text;
using CrosshairNova.Services;
using CrosshairNova.Stubs;
using Xunit;

namespace CrosshairNova.Tests;

public class LicenseApiClientTests
{
    [Fact]
    public async Task StandInServerRefusesValidateAndDeactivate()
    {
        string url = FreeLoopbackUrl();
        HttpListener server = LicenseServer.Start(url);
        var client = new LicenseApiClient(url);
        var refused = new LicenseApiResult(true, false, "NOT_FOUND", "The license key was not found.", HttpStatusCode.NotFound);
        Assert.Equal(refused, await client.ValidateAsync("ABCD-1234", "PC-1"));
        Assert.Equal(refused, await client.DeactivateAsync("ABCD-1234", "PC-1"));
        // The code in the body wins over the HTTP status, so the stub's 400 yields
        // INVALID_REQUEST. The 500 row has no code and yields HTTP_500.
        Assert.Equal("INVALID_REQUEST", (await client.ValidateAsync(" ", "PC-1")).StatusCode);
        server.Stop();
        // With the listener stopped nothing accepts, which is reported as NETWORK_ERROR rather
        // than TIMEOUT.
        Assert.Equal("NETWORK_ERROR", (await client.ValidateAsync("ABCD-1234", "PC-1")).StatusCode);
    }

    /// <summary>
    /// A reply code is trimmed and upper-cased (" bound " gives BOUND). Non-JSON keeps OK. A
    /// deactivate reply needs the success flag, so valid alone is refused.
    /// </summary>
    [Theory]
    [InlineData(false, 200, "{\"valid\": true, \"code\": \" bound \"}", true, "BOUND", "was activated successfully on this PC.")]
    [InlineData(false, 500, "{\"valid\": true}", false, "HTTP_500", "license server is temporarily unavailable.")]
    [InlineData(false, 404, "", false, "HTTP_404", "The license could not be verified.")]
    [InlineData(false, 200, "not json", false, "OK", "The license could not be verified.")]
    [InlineData(true, 200, "{\"valid\": true}", false, "OK", "The license could not be verified.")]
    public async Task RepliesAreJudgedByStatusFlagAndCode(
        bool deactivate, int status, string body, bool accepted, string code, string message)
    {
        string url = FreeLoopbackUrl();
        using var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        var client = new LicenseApiClient(url);
        // Started before GetContextAsync so the request is already in flight. Awaiting it first
        // would hang.
        Task<LicenseApiResult> call = deactivate
            ? client.DeactivateAsync("ABCD-1234", "PC-1")
            : client.ValidateAsync("ABCD-1234", "PC-1");
        HttpListenerContext context = await server.GetContextAsync();
        context.Response.StatusCode = status;
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();

        LicenseApiResult result = await call;
        Assert.True(result.Responded);
        Assert.Equal(accepted, result.Accepted);
        Assert.Equal(code, result.StatusCode);
        Assert.EndsWith(message, result.Message);
        Assert.Equal((HttpStatusCode)status, result.HttpStatusCode);
    }

    [Fact]
    public async Task SilentServerTimesOut()
    {
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        var client = new LicenseApiClient($"http://{silent.LocalEndpoint}/");
        // The connection is accepted but never answered, so only the client's timeout ends the
        // call.
        Task<LicenseApiResult> call = client.ValidateAsync("ABCD-1234", "PC-1");
        using TcpClient connection = await silent.AcceptTcpClientAsync();

        LicenseApiResult result = await call;
        silent.Stop();
        Assert.False(result.Responded);
        Assert.Equal("TIMEOUT", result.StatusCode);
    }

    private static string FreeLoopbackUrl()
    {
        // Port 0 lets the system pick a free loopback port. The port is released again so the test
        // can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = $"http://{probe.LocalEndpoint}/";
        probe.Stop();
        return url;
    }
}
