// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): no key is held,
// so the validator refuses every receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
    }

    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            // Unity's validator returns the parsed purchases of a receipt it verifies; this one
            // always throws.
            throw new IAPSecurityException("No store key is held: the receipt cannot be validated.");
        }
    }
}
