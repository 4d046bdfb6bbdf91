/*
 * Names nine license states, from trial and licensed to expired, refunded or revoked.
 */
namespace CrosshairNova.Services;

public enum LicenseStateKind
{
    Trial,
    Licensed,
    TrialExpired,
    ClockProblem,
    ValidationRequired,
    LicenseRequired,
    LicenseRefunded,
    LicenseDisputed,
    LicenseRevoked
}
