/*
 * Holds the result of one license or trial check: whether the app may run, the text to show, trial
 * and license dates, and offline details.
 */
namespace CrosshairNova.Services;

/// <summary>
/// As a positional record it compares by value; callers that omit the last three parameters get
/// OfflineMode false, a null last-validation time and an empty masked key.
/// </summary>
public sealed record LicenseStatus(
    LicenseStateKind Kind,
    bool CanRun,
    string DisplayText,
    int DaysRemaining,
    DateTimeOffset TrialStartedUtc,
    DateTimeOffset TrialExpiresUtc,
    string Customer,
    string LicenseId,
    DateTimeOffset? LicenseExpiresUtc,
    string Error,
    bool OfflineMode = false,
    DateTimeOffset? LastOnlineValidationUtc = null,
    string MaskedLicenseKey = "");
