using System.Net;
using System.Net.Sockets;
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
        Assert.Equal("INVALID_REQUEST", (await client.ValidateAsync(" ", "PC-1")).StatusCode);
        server.Stop();
        Assert.Equal("NETWORK_ERROR", (await client.ValidateAsync("ABCD-1234", "PC-1")).StatusCode);
    }

    private static string FreeLoopbackUrl()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = $"http://{probe.LocalEndpoint}/";
        probe.Stop();
        return url;
    }
}
