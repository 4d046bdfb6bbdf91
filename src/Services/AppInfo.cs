/*
 * Compile-time constants for the product's name, version, support details and web addresses. The
 * licensing values carry their units in their names: 7 trial days, 1 offline grace day and 15
 * online validation minutes. The license validate and deactivate endpoints are full URLs under the
 * product website.
 */
namespace CrosshairNova.Services;

public static class AppInfo
{
    public const string ProductName = "RETIQON";
    public const string ProductCode = "RETIQON";
    public const string Version = "1.2.4";
    /// <summary>
    /// An int kept beside the full Version string, matching that string's first component.
    /// </summary>
    public const int MajorVersion = 1;
    public const int TrialDays = 7;
    public const int OfflineLicenseGraceDays = 1;
    public const int OnlineValidationMinutes = 15;
    public const string Developer = "Jordan Example";
    public const string SupportedSystems = "Windows 10 (version 1809 or later) and Windows 11, 64-bit";
    public const string RecommendedGameMode = "Windowed or Borderless Fullscreen";
    public const string WebsiteUrl = "https://reticle-app.example";
    public const string PurchaseUrl = "https://reticle-app.example/#pricing";
    public const string SupportUrl = "https://reticle-app.example/support";
    public const string PrivacyUrl = "https://reticle-app.example/privacy";
    public const string TermsUrl = "https://reticle-app.example/terms";
    public const string LicenseValidateEndpoint = "https://reticle-app.example/api/license/validate";
    public const string LicenseDeactivateEndpoint = "https://reticle-app.example/api/license/deactivate";
}
