// Stand-in for Chaos.NaCl's Ed25519 (package not served here), written from TelleBex's caller; the
// check itself is BouncyCastle's Ed25519.
using System;

namespace Chaos.NaCl
{
    public static class Ed25519
    {
        public static bool Verify(byte[] signature, byte[] message, byte[] publicKey)
        {
            if (signature == null || message == null || publicKey == null)
            {
                throw new ArgumentNullException(signature == null ? nameof(signature) : message == null ? nameof(message) : nameof(publicKey));
            }
            if (signature.Length != 64 || publicKey.Length != 32)
            {
                throw new ArgumentException("Signature or public key has the wrong size.");
            }
            return Org.BouncyCastle.Math.EC.Rfc8032.Ed25519.Verify(signature, 0, publicKey, 0, message, 0, message.Length);
        }
    }
}
