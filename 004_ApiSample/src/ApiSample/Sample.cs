/*
 * Runs a console calculator whose methods carry Envelope protection attributes and, apart from the
 * constructor, ask EnvelopeRuntimeEvent.Check before computing, returning 0 when it answers false.
 * Main copies up to two command-line numbers into the static status fields and registers the three
 * handlers on the runtime's event instance. It then loops, reading pairs of integers and printing
 * their sum, difference, product and quotient. The notification and background handlers print what
 * the runtime passes them and return whichever status Main stored, so the command line picks the
 * reply without a rebuild.
 */
using System;
using System.Diagnostics;

using Aladdin.VELTEREX.Envelope;     // GARRINO Envelope Runtime for .NET
using Aladdin.VELTEREX.EnvelopeRuntime;

namespace ApiSample
{
    /// <summary>
    /// Each arithmetic method is gated the same way. Its attribute sets a FeatureId and Frequency
    /// for the runtime, and the constructor is marked Protect=false and makes no Check call.
    /// </summary>
    class Calculator
    {
        [EnvelopeMethodProtectionAttributes(Protect=false)]
        public Calculator()
        {
        }

        /// <summary>
        /// A false Check yields 0, which looks the same as a real result such as 2 + -2.
        /// </summary>
        [EnvelopeMethodProtectionAttributes(FeatureId = 51, Frequency = EnvelopeMethodProtectionFrequency.VeryHigh)]
        public int Add(int a, int b)
        {
            if (!EnvelopeRuntimeEvent.Check(System.Reflection.MethodBase.GetCurrentMethod())) return 0;
            return a + b;
        }

        [EnvelopeMethodProtectionAttributes(FeatureId = 52, Frequency = EnvelopeMethodProtectionFrequency.VeryHigh, Encrypt = false)]   // No encryption
        public int Subtract(int a, int b)
        {
            if (!EnvelopeRuntimeEvent.Check(System.Reflection.MethodBase.GetCurrentMethod())) return 0;
            return a - b;
        }

        [EnvelopeMethodProtectionAttributes(FeatureId = 53, Frequency = EnvelopeMethodProtectionFrequency.VeryHigh, CodeObfuscation= false)]   // No Obfuscation
        public long Multiply(int a, int b)
        {
            if (!EnvelopeRuntimeEvent.Check(System.Reflection.MethodBase.GetCurrentMethod())) return 0;
            // Casting a to long before multiplying keeps the product exact: 100000 * 100000 gives
            // 10000000000, which an int cannot hold.
            return (long)a * b;
        }

        [EnvelopeMethodProtectionAttributes(FeatureId = 54, Frequency = EnvelopeMethodProtectionFrequency.Low)]
        public int Divide(int a, int b)
        {
            if (!EnvelopeRuntimeEvent.Check(System.Reflection.MethodBase.GetCurrentMethod())) return 0;
            // b = 0 throws DivideByZeroException and int.MinValue / -1 throws OverflowException,
            // and both reach the catch in Main's loop. Division truncates toward zero, so 7 / -2
            // gives -3.
            return a / b;
        }
    }

    public class Sample
    {
        /// <summary>
        /// These fields hold each delegate instance that Main adds to the runtime's events, keeping
        /// a reference to it for as long as the class is loaded.
        /// </summary>
        public static NotificationDelegate m_NotificationDelegate = null;
        public static BackgroundDelegate m_BackgroundDelegate = null;
        public static LoggingDelegate m_LoggingDelegate = null;

        /// <summary>
        /// These defaults stand until Main overwrites them from the command line. The two handlers
        /// read them on every call and return them unchanged.
        /// </summary>
        public static EnvelopeRuntimeStatus m_NotificationStatus = EnvelopeRuntimeStatus.StatusAlertAndRetry;
        public static EnvelopeBackgroundStatus m_BackgroundStatus = EnvelopeBackgroundStatus.StatusAlertAndRetry;

        /// <summary>
        /// This is the last pair printed by LoggingHandler. It starts as null, so the first call
        /// with a non-null message always prints.
        /// </summary>
        static String  oldMessage = null;
        static String  oldCaption = null;
        [EnvelopeMethodProtectionAttributes(Protect=false)]
        public static bool LoggingHandler(String message, String caption)
        {
            // Prints unless both message and caption repeat the last printed pair. A null message
            // throws here.
            if (!message.Equals(oldMessage) || !caption.Equals(oldCaption))
            {
                Console.WriteLine("Logging delegate:");
                Console.WriteLine("Caption: " + caption);
                Console.WriteLine("Messasge: " + message);

                oldMessage = message;
                oldCaption = caption;
            }
            return true;
        }

        /// <summary>
        /// Prints the VELTEREX status and a short stack trace, then returns the reaction chosen on the
        /// command line.
        /// </summary>
        public static EnvelopeRuntimeStatus NotificationHandler(int velterexStatus)
        {
            // The trace is taken inside the handler, so its top frames belong to the handler and
            // the runtime's calling code rather than to the user's methods.
            StackTrace stackTrace = new StackTrace();

            String content = "VELTEREX status " + velterexStatus.ToString() + ".\n\nStack trace:\n";
            // skip first 5 frames, they are for envelope stack trace, no user function included
            for (int n = 5; n < stackTrace.FrameCount; n++)  
            {
                StackFrame sf = stackTrace.GetFrame(n);
                content = content + "- " + sf.GetMethod() + "\n";
                // Each frame is appended before this test, so frames 5 through 13 are listed at
                // most, which is nine lines. A shorter stack simply ends the loop earlier.
                if (n > 12)
                    break;
            }

            content += "\nHandler will return with status ";
            // A value outside the four cases adds no name and leaves "status ." in the text, but
            // that value is still returned.
            switch (m_NotificationStatus)
            {
                case EnvelopeRuntimeStatus.StatusAlertAndRetry:
                    content += "StatusAlertAndRetry";
                    break;
                case EnvelopeRuntimeStatus.StatusRetry:
                    content += "StatusRetry";
                    break;
                case EnvelopeRuntimeStatus.StatusReturnNothing:
                    content += "StatusReturnNothing";
                    break;
                case EnvelopeRuntimeStatus.StatusThrowException:
                    content += "StatusThrowException";
                    break;
            }
            content += ".";

            Console.WriteLine("NotificationDelegate Handler");
            Console.WriteLine(content);
            return m_NotificationStatus;
        }

        /// <summary>
        /// Formats the three integers the runtime supplies without interpreting them, then returns
        /// the status chosen in Main.
        /// </summary>
        public static EnvelopeBackgroundStatus BackgroundHandler(int velterexStatus, int count, int extended)
        {
            String content = "Background API get called\n";
            content = content + "VELTEREX status " + velterexStatus.ToString() + "\n";
            content = content + "Continue count left " + count.ToString() + "\n";
            content = content + "Is extended " + extended.ToString() + "\n\n";

            content += "Handler will return with status: ";
            switch (m_BackgroundStatus)
            {
                case EnvelopeBackgroundStatus.StatusAbort:
                    content += "StatusAbort";
                    break;
                case EnvelopeBackgroundStatus.StatusAlertAndRetry:
                    content += "StatusAlertAndRetry";
                    break;
                case EnvelopeBackgroundStatus.StatusContinue:
                    content += "StatusContinue";
                    break;
                case EnvelopeBackgroundStatus.StatusRetry:
                    content += "StatusRetry";
                    break;
            }
            content += ".";

            Console.WriteLine(content);
            return m_BackgroundStatus;
        }

        static void Main(string[] args)
        {

			// With no arguments, only the usage text is printed. The digits listed there match the
			// switch cases below.
			if (args.Length == 0)
			{
				Console.WriteLine("Usage:");
				Console.WriteLine("ApiSampleCore <NotificationStatus> <BackgroundStatus>, where:");
				Console.WriteLine("\tNotificationStatus:");
				Console.WriteLine("\t0 - StatusAlertAndRetry");
				Console.WriteLine("\t1 - StatusRetry");
				Console.WriteLine("\t2 - StatusThrowException");
				Console.WriteLine("\t3 - StatusReturnNothing");
				Console.WriteLine("\tBackgroundStatus:");
				Console.WriteLine("\t0 - StatusAlertAndRetry");
				Console.WriteLine("\t1 - StatusRetry");
				Console.WriteLine("\t2 - StatusContinue");
				Console.WriteLine("\t3 - StatusAbort");
				return;
			}

			// add our callback handler to Envelope Global event handler
			// Regard to event handler pleasese check the EnvelopeRuntime
			// document for explanation
			m_NotificationDelegate = new NotificationDelegate(NotificationHandler);
            // Registration happens before the loop creates any Calculator, so every protected call
            // in this file already has the handlers attached.
            EnvelopeRuntimeEvent.Instance.Notification += m_NotificationDelegate;

            m_BackgroundDelegate = new BackgroundDelegate(BackgroundHandler);
            EnvelopeRuntimeEvent.Instance.Background += m_BackgroundDelegate;

            m_LoggingDelegate = new LoggingDelegate(LoggingHandler);
            EnvelopeRuntimeEvent.Instance.Logging += m_LoggingDelegate;


			// get test status frm command line
			m_NotificationStatus = EnvelopeRuntimeStatus.StatusAlertAndRetry; // default sttaus
			// A non-numeric argument makes Int32.Parse throw, and the empty catch keeps the
			// default set just above. Numbers other than 0 to 3 also fall back to
			// StatusAlertAndRetry.
			try
			{
				switch (Int32.Parse(args[0]))
				{
				case 0:
					m_NotificationStatus = EnvelopeRuntimeStatus.StatusAlertAndRetry;
					break;
				case 1:
					m_NotificationStatus = EnvelopeRuntimeStatus.StatusRetry;
					break;
				case 2:
					m_NotificationStatus = EnvelopeRuntimeStatus.StatusThrowException;
					break;
				case 3:
					m_NotificationStatus = EnvelopeRuntimeStatus.StatusReturnNothing;
					break;
				default:
					m_NotificationStatus = EnvelopeRuntimeStatus.StatusAlertAndRetry;
					break;
				}
			}
			catch (Exception)
			{
			}
			Console.WriteLine("Notification status: " + m_NotificationStatus.ToString());

			m_BackgroundStatus = EnvelopeBackgroundStatus.StatusAlertAndRetry; // default sttaus
			try
			{
				// With only one argument, args[1] throws IndexOutOfRangeException, which the empty
				// catch swallows, leaving the default.
				switch (Int32.Parse(args[1]))
				{
				case 0:
					m_BackgroundStatus = EnvelopeBackgroundStatus.StatusAlertAndRetry;
					break;
				case 1:
					m_BackgroundStatus = EnvelopeBackgroundStatus.StatusRetry;
					break;
				case 2:
					m_BackgroundStatus = EnvelopeBackgroundStatus.StatusContinue;
					break;
				case 3:
					m_BackgroundStatus = EnvelopeBackgroundStatus.StatusAbort;
					break;
				default:
					m_BackgroundStatus = EnvelopeBackgroundStatus.StatusAlertAndRetry;
					break;
				}
			}
			catch (Exception)
			{
			}
			Console.WriteLine("Background status: " + m_BackgroundStatus.ToString());

			while (true)
			{
				Console.WriteLine("Input first number (or Q to quit):");
				String message = Console.ReadLine();
				int a, b;

				try
				{
					// Q, an empty line, or end of input (ReadLine returns null, which Int32.Parse
					// rejects) throws here, and the break ends Main.
					a = Int32.Parse(message);
				}
				catch (Exception)
				{
					break;
				}

				Console.WriteLine("Input second number (or Q to quit):");
				message = Console.ReadLine();
				try
				{
					b = Int32.Parse(message);
				}
				catch (Exception)
				{
					break;
				}

				// One catch covers all four calls, so lines printed before a throwing call stay on
				// screen and the loop asks for new numbers.
				try
				{
					Calculator calculator = new Calculator();
					Console.WriteLine("{0} + {1} = {2}", a, b, calculator.Add(a, b));
					Console.WriteLine("{0} - {1} = {2}", a, b, calculator.Subtract(a, b));
					Console.WriteLine("{0} * {1} = {2}", a, b, calculator.Multiply(a, b));
					Console.WriteLine("{0} / {1} = {2}", a, b, calculator.Divide(a, b));
				}
				catch (Exception exception)
				{
					Console.WriteLine("Exception!");
					Console.WriteLine(exception.ToString());
				}
			}
		}
	}
}
