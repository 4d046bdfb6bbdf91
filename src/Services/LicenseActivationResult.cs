/*
 * Carries the outcome of a license activation as a success flag, code and message.
 */
namespace CrosshairNova.Services;

public sealed class LicenseActivationResult
{
    public bool Success { get; init; }
    public string Code { get; init; } = string.Empty;
    public string Message { get; init; } = string.Empty;
}
