using System;

namespace Aladdin.VELTEREX.Envelope
{
    /// <summary>
    /// The EnvelopeSymbolObfuscation enumerator type defines the possible obfuscation symbols values
    /// for the type/method/property/field to be protected
    /// </summary>
    public enum EnvelopeSymbolObfuscation
    {
        /// <summary>
        /// ObfuscationDefault element
        /// </summary>
        ObfuscateDefault = 0,
        /// <summary>
        /// ObfuscateSkip element
        /// </summary>
        ObfuscateSkip = 1,
        /// <summary>
        /// ObfuscateForce element
        /// </summary>
        ObfuscateForce = 2
    }

    /// <summary>
    /// The EnvelopeMethodProtectionFrenquency enumerator type defines the possible frequencies
    /// for a Runtime verification check
    /// </summary>
    public enum EnvelopeMethodProtectionFrequency
    {
        /// <summary> CheckOncePerApplication element </summary>
        CheckOncePerApplicaton = 0,
        /// <summary>  CheckOncePerInstance element </summary>
        CheckOncePerInstance = 1,
        /// <summary> CheckEveryTime element </summary>
        CheckEveryTime = 2,
        /// <summary> Low element </summary>
        Low,
        /// <summary> VeryHigh element </summary>
        VeryHigh
    }

    /// <summary>
    /// The EnvelopeMethodProtectionAttributes attribute type defines the information the Envelope
    /// protector uses internally
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class EnvelopeMethodProtectionAttributes : System.Attribute
    {
        /// <summary>
        /// Determines if an element will be protected at a runtime level
        /// </summary>
        public bool Protect = false;

        /// <summary>
        /// Determines  if Runtime element will only check against a license.
        /// </summary>
        public bool TreatCheckOnlyAsUnprotectable = false;

        /// <summary>
        /// Determines if an element is only to be protected if it has at least the specified size
        /// </summary>
        public int MinCodeSizeForProtection = 0;

        /// <summary>
        /// Specifies  feature id of the runtime check
        /// </summary>
        public int FeatureId = 0;

        /// <summary>
        /// Determines  if Runtime element will be encrypted
        /// </summary>
        public bool Encrypt = false;

        /// <summary>
        /// Determines if Runtime element will be code protected
        /// </summary>
        public bool CodeObfuscation = false;

        /// <summary>
        /// Determines  a Runtime Check frequency - once for application, once for each instance or every time
        /// </summary>
        public EnvelopeMethodProtectionFrequency Frequency;

        /// <summary>
        /// Determines  an obfuscation value for the runtime check
        /// </summary>
        public EnvelopeSymbolObfuscation SymbolObfuscation = EnvelopeSymbolObfuscation.ObfuscateDefault;
    }
}
