/*
 * An AndroidJavaProxy that lets Java call into C# through the com.tj.sdk.UnityScreenCaptureHelper
 * interface.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Pay
{
    public class UnityScreenCaptureHelper : AndroidJavaProxy
    {
        public UnityScreenCaptureHelper() : base("com.tj.sdk.UnityScreenCaptureHelper")
        {
        }
    }
}
