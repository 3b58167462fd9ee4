/*
 * Stand-in for the licence runtime, whose licence server and keys cannot be had here. It holds the
 * members ApiSample uses and ALWAYS refuses: no key is ever found, whatever the feature or frequency,
 * so a protected method's body never runs.
 */
using System;
using System.Reflection;
using Aladdin.VELTEREX.Envelope;

namespace Aladdin.VELTEREX.EnvelopeRuntime
{
    public enum EnvelopeRuntimeStatus { StatusAlertAndRetry, StatusRetry, StatusThrowException, StatusReturnNothing }

    public enum EnvelopeBackgroundStatus { StatusAlertAndRetry, StatusRetry, StatusContinue, StatusAbort }

    public delegate EnvelopeRuntimeStatus NotificationDelegate(int status);

    public delegate EnvelopeBackgroundStatus BackgroundDelegate(int status, int count, int extended);

    public delegate bool LoggingDelegate(string message, string caption);

    public class EnvelopeRuntimeEvent
    {
        public static readonly EnvelopeRuntimeEvent Instance = new EnvelopeRuntimeEvent();

        public event NotificationDelegate Notification;
        public event BackgroundDelegate Background;
        public event LoggingDelegate Logging;

        private const int StatusNoKey = 1;
        private const int Retries = 3;

        /// <summary>
        /// The licence check a protected method makes first. Returns false when the method is to
        /// return its default without running its body; throws when the licence is refused.
        /// </summary>
        public static bool Check(MethodBase method)
        {
            int featureId = ((EnvelopeMethodProtectionAttributes)Attribute.GetCustomAttribute(method, typeof(EnvelopeMethodProtectionAttributes))).FeatureId;
            string message = "No licence key found for feature " + featureId + " of " + method.Name + ".";
            for (int retries = Retries; ; )
            {
                EnvelopeRuntimeStatus answer = Instance.Notification?.Invoke(StatusNoKey) ?? EnvelopeRuntimeStatus.StatusThrowException;
                if (answer == EnvelopeRuntimeStatus.StatusReturnNothing)
                {
                    return false;
                }
                if (answer == EnvelopeRuntimeStatus.StatusAlertAndRetry)
                {
                    Instance.Logging?.Invoke(message, "Licence check");
                }
                if (answer == EnvelopeRuntimeStatus.StatusThrowException || --retries < 0
                    || Instance.Background?.Invoke(StatusNoKey, retries, 0) == EnvelopeBackgroundStatus.StatusAbort)
                {
                    throw new UnauthorizedAccessException(message);
                }
            }
        }
    }
}
