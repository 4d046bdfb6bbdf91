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
        try
        {
            var client = new LicenseApiClient(url);
            var refused = new LicenseApiResult(true, false, "NOT_FOUND", "The license key was not found.", HttpStatusCode.NotFound);
            Assert.Equal(refused, await client.ValidateAsync("ABCD-1234", "PC-1"));
            Assert.Equal(refused, await client.DeactivateAsync("ABCD-1234", "PC-1"));

            LicenseApiResult blank = await client.ValidateAsync(" ", "PC-1");
            Assert.False(blank.Accepted);
            Assert.Equal("INVALID_REQUEST", blank.StatusCode);
        }
        finally
        {
            server.Stop();
        }
    }

    [Theory]
    [InlineData(false, 200, "{\"valid\": true, \"code\": \" bound \"}", true, "BOUND", "was activated successfully on this PC.")]
    [InlineData(false, 500, "{\"valid\": true}", false, "HTTP_500", "license server is temporarily unavailable.")]
    [InlineData(false, 404, "", false, "HTTP_404", "The license could not be verified.")]
    [InlineData(false, 200, "not json", false, "OK", "The license could not be verified.")]
    [InlineData(true, 200, "{\"valid\": true}", false, "OK", "The license could not be verified.")]
    public async Task ReplyDecidesAcceptanceAndCode(bool deactivate, int status, string body, bool accepted, string code, string messageEnd)
    {
        string url = FreeLoopbackUrl();
        var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        try
        {
            Task answer = Task.Run(async () =>
            {
                HttpListenerContext context = await server.GetContextAsync();
                context.Response.StatusCode = status;
                context.Response.Close(Encoding.UTF8.GetBytes(body), willBlock: true);
            });
            var client = new LicenseApiClient(url);
            LicenseApiResult result = deactivate
                ? await client.DeactivateAsync("ABCD-1234", "PC-1")
                : await client.ValidateAsync("ABCD-1234", "PC-1");
            await answer;

            Assert.True(result.Responded);
            Assert.Equal(accepted, result.Accepted);
            Assert.Equal(code, result.StatusCode);
            Assert.EndsWith(messageEnd, result.Message);
            Assert.Equal((HttpStatusCode)status, result.HttpStatusCode);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public async Task UnreachableOrSilentServerIsNotAnAnswer()
    {
        LicenseApiResult unreachable = await new LicenseApiClient(FreeLoopbackUrl()).ValidateAsync("ABCD-1234", "PC-1");
        Assert.False(unreachable.Responded);
        Assert.Equal("NETWORK_ERROR", unreachable.StatusCode);

        // The connection is taken into the backlog and never answered, so the client times out.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            int port = ((IPEndPoint)silent.LocalEndpoint).Port;
            LicenseApiResult timedOut = await new LicenseApiClient($"http://127.0.0.1:{port}/").ValidateAsync("ABCD-1234", "PC-1");
            Assert.False(timedOut.Responded);
            Assert.Equal("TIMEOUT", timedOut.StatusCode);
        }
        finally
        {
            silent.Stop();
        }
    }

    private static string FreeLoopbackUrl()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return $"http://127.0.0.1:{port}/";
    }
}
