/*
 * Immutable result holding response and acceptance flags, optional status, message and HTTP code.
 */
using System.Net;

namespace CrosshairNova.Services;

sealed record LicenseApiResult(
    bool Responded,
    bool Accepted,
    string? StatusCode,
    string? Message,
    HttpStatusCode? HttpStatusCode = null);
