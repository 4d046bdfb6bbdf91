/*
 * Posts a license key and machine id as JSON to either a validate or a deactivate endpoint,
 * optionally moved onto a configured server, and turns the reply into a LicenseApiResult.
 * SendAsync serializes the request, sends it through one shared HttpClient, parses the body
 * leniently, and decides acceptance from both the HTTP status and an endpoint-specific boolean
 * field. The result code comes from the body or is built from the status, then mapped to a
 * user-facing message. Every exception is caught and returned as a result with Responded false.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CrosshairNova.Services;

internal sealed class LicenseApiClient
{
    /// <summary>
    /// Case-insensitive matching lets camelCase JSON fields such as "valid" or "code" bind to the
    /// PascalCase properties of ApiResponse.
    /// </summary>
    private readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNameCaseInsensitive = true
    };

    /// <summary>
    /// When null, the AppInfo endpoint strings are used unchanged.
    /// </summary>
    private readonly Uri? _server;

    /// <summary>
    /// Given a server such as http://127.0.0.1:5080/, posts to AppInfo's endpoint paths there.
    /// </summary>
    public LicenseApiClient(string? serverUrl = null)
    {
        // The Uri constructor throws on a relative or malformed string, so a bad server URL fails
        // at construction rather than on the first request.
        _server = serverUrl is null ? null : new Uri(serverUrl);
    }

    public Task<LicenseApiResult> ValidateAsync(
        string licenseKey,
        string machineId,
        CancellationToken cancellationToken = default)
    {
        // For validation, the "valid" field in the reply decides acceptance.
        return SendAsync(
            OnServer(AppInfo.LicenseValidateEndpoint),
            licenseKey,
            machineId,
            "valid",
            cancellationToken);
    }

    public Task<LicenseApiResult> DeactivateAsync(
        string licenseKey,
        string machineId,
        CancellationToken cancellationToken = default)
    {
        // For deactivation, the "success" field decides acceptance instead.
        return SendAsync(
            OnServer(AppInfo.LicenseDeactivateEndpoint),
            licenseKey,
            machineId,
            "success",
            cancellationToken);
    }

    private async Task<LicenseApiResult> SendAsync(
        string endpoint,
        string licenseKey,
        string machineId,
        string successProperty,
        CancellationToken cancellationToken)
    {
        try
        {
            // The anonymous type's property names come from the variable names, so the body is
            // {"licenseKey":…,"machineId":…}.
            string requestJson = JsonSerializer.Serialize(new
            {
                licenseKey,
                machineId
            });

            using var request = new HttpRequestMessage(HttpMethod.Post, endpoint)
            {
                Content = new StringContent(requestJson, Encoding.UTF8, "application/json")
            };

            request.Headers.TryAddWithoutValidation("user-agent", "BRAREBEX/1.2.4 Windows");

            using HttpResponseMessage response = await Client
                .SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken)
                .ConfigureAwait(false);

            // The body is read even for error statuses, because a non-2xx reply can still carry a
            // code.
            string responseText = await response.Content
                .ReadAsStringAsync(cancellationToken)
                .ConfigureAwait(false);

            ApiResponse parsed = ParseResponse(responseText);

            // A missing or null field counts as false, just like an explicit false.
            bool remoteAccepted = successProperty == "valid"
                ? parsed.Valid == true
                : parsed.Success == true;

            // With no code in the body, a 200 gives "OK" and a 503 gives "HTTP_503". A body code "
            // bound " becomes "BOUND".
            string code = string.IsNullOrWhiteSpace(parsed.Code)
                ? response.IsSuccessStatusCode ? "OK" : $"HTTP_{(int)response.StatusCode}"
                : parsed.Code.Trim().ToUpperInvariant();

            // Both conditions are needed: a 200 with valid false and a 400 with valid true are
            // both rejected.
            return new LicenseApiResult(
                Responded: true,
                Accepted: response.IsSuccessStatusCode && remoteAccepted,
                StatusCode: code,
                Message: MapMessage(code, response.StatusCode),
                HttpStatusCode: response.StatusCode);
        }
        catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            // The filter admits only cancellations the caller did not request, such as the client
            // timeout. If the caller's own token was cancelled, the exception falls through to the
            // final catch and becomes CLIENT_ERROR.
            return new LicenseApiResult(
                Responded: false,
                Accepted: false,
                StatusCode: "TIMEOUT",
                Message: "The BRAREBEX license server did not respond in time.");
        }
        catch (HttpRequestException)
        {
            return new LicenseApiResult(
                Responded: false,
                Accepted: false,
                StatusCode: "NETWORK_ERROR",
                Message: "BRAREBEX could not reach the license server. Check your internet connection.");
        }
        catch
        {
            return new LicenseApiResult(
                Responded: false,
                Accepted: false,
                StatusCode: "CLIENT_ERROR",
                Message: "The license request could not be completed.");
        }
    }

    /// <summary>
    /// Never throws. Empty text, text that is not JSON, or a literal null all yield an ApiResponse
    /// whose fields are null.
    /// </summary>
    private ApiResponse ParseResponse(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return new ApiResponse();

        try
        {
            return JsonSerializer.Deserialize<ApiResponse>(text, _jsonOptions) ?? new ApiResponse();
        }
        catch
        {
            return new ApiResponse();
        }
    }

    /// <summary>
    /// Only the endpoint's path is kept and joined to the server's scheme, host and port. Because
    /// that path starts with "/", it replaces any path on the server URL. The endpoint must be an
    /// absolute URI.
    /// </summary>
    private string OnServer(string endpoint) =>
        _server is null ? endpoint : new Uri(_server, new Uri(endpoint).AbsolutePath).ToString();

    /// <summary>
    /// Matches the trimmed, upper-cased code. OK, HTTP_xxx and unknown codes fall to the
    /// status-based defaults, so an OK with status 200 gets the generic message.
    /// </summary>
    private static string MapMessage(string code, HttpStatusCode statusCode) =>
        code switch
        {
            "BOUND" => "BRAREBEX was activated successfully on this PC.",
            "VALID" => "This BRAREBEX license is active on this PC.",
            "DEACTIVATED" => "The BRAREBEX license was deactivated from this PC.",
            "ALREADY_DEACTIVATED" => "This PC is already deactivated.",
            "DEVICE_MISMATCH" => "This license is already active on another PC. Deactivate it there first.",
            "NOT_FOUND" => "The license key was not found.",
            "REFUNDED" => "This license was revoked because its payment was refunded. Trial access is not restored after paid activation.",
            "DISPUTED" => "This license is suspended because its payment is under dispute. Trial access is not restored while the dispute is open.",
            "REVOKED" => "This license has been revoked. Trial access is not restored after paid activation.",
            "INACTIVE" => "This license is not active.",
            "RATE_LIMITED" => "Too many license requests were made. Wait a moment and try again.",
            "SERVICE_NOT_CONFIGURED" => "The BRAREBEX license service is temporarily unavailable.",
            "INVALID_REQUEST" => "The license key or PC identifier is invalid.",
            "SERVER_ERROR" => "The BRAREBEX license server encountered an error.",
            _ when (int)statusCode >= 500 => "The BRAREBEX license server is temporarily unavailable.",
            _ => "The license could not be verified."
        };

    private static HttpClient CreateClient()
    {
        var handler = new HttpClientHandler
        {
            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
        };

        // With ResponseContentRead, the 8-second timeout covers both sending the request and
        // reading the whole body.
        return new HttpClient(handler)
        {
            Timeout = TimeSpan.FromSeconds(8)
        };
    }

    /// <summary>
    /// A single static client is shared by every instance, so its handler and timeout are set only
    /// once.
    /// </summary>
    private static readonly HttpClient Client = CreateClient();

    private sealed class ApiResponse
    {
        /// <summary>
        /// Nullable, so an absent field binds as null and never fails deserialization.
        /// </summary>
        public bool? Valid { get; set; }
        public bool? Success { get; set; }
        public string? Code { get; set; }
    }
}
