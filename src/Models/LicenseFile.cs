using Chaos.NaCl;
using TelleBex.Helpers;
using System;
using System.Text;

namespace TelleBex.Models;

/// <summary>
/// Model for the LicenseFile response from the license server.
/// </summary>
internal class LicenseFile
{
    /// <summary>
    /// Support for lifetime licenses.
    /// </summary>
    public static string LifetimeLicenseType = "Lifetime";

    /// <summary>
    /// All the license data.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("license")]
    public LicenseData License { get; set; }

    /// <summary>
    /// Hexadecimal string signature value, which proves the authenticity of the license data payload.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("signature")]
    public string Signature { get; set; }

    /// <summary>
    /// Instantiantes a new instance of the LicenseFile class.
    /// </summary>
    public LicenseFile()
    {
        License = new LicenseData();
        Signature = "None";
    }

    /// <summary>
    /// Checks if the license has expired or not. It does not check whether or not it is properly signed.
    /// </summary>
    /// <returns>Returns true if it is expired, false otherwise.</returns>
    public bool IsExpiredLicense()
    {
        // A lifetime licence never expires, whatever its expiration date string holds.
        if (License.Type == LifetimeLicenseType)
        {
            return false;
        }

        // If the expiration date is not defined, then assume the worse.
        if (DateTime.TryParse(License.ExpirationDateString, out DateTime parsedExpirationDate))
        {
            if (DateTime.Now > parsedExpirationDate)
            {
                return true;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks if the signature is valid AND the license is not expired.
    /// </summary>
    /// <returns>Returns true if it is valid AND not expired, false otherwise.</returns>
    public bool IsValid()
    {
        // Hard-coded public key used to verify the license signature.
        string publicKeyHex = "f6d8f87747c73e38d9295af776df860a57630d965c1339a250220cb898c4eca0";

        // Malformed hex, a wrong-length key or signature, or a null License all end up in the
        // catch and return false.
        try
        {
            // Concat data.
            string data = License.Key + License.Uuid + License.Type + License.ExpirationDateString + License.TotalSeats.ToString() + License.SeatsRemaining.ToString() + License.CheckAgainString;

            // Verify signature.
            if (Ed25519.Verify(Utilities.HexStringToByteArray(Signature), Encoding.UTF8.GetBytes(data), Utilities.HexStringToByteArray(publicKeyHex)))
            {
                // The signature is checked first; expiry only matters once the payload is proven
                // authentic.
                return !IsExpiredLicense();
            }
        }
        catch
        {
            // Any exception, it is invalid.
        }

        // Reached when the signature does not verify or verification throws.
        return false;
    }
}
