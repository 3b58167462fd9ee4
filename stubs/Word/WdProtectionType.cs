/*
 * Stand-in for the word processor's interop assembly, which no registry serves: only the
 * protection type enum that libdochelper uses, with the word processor's own values.
 */
namespace Microsoft.Office.Interop.Word
{
    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyRevisions = 0,
        wdAllowOnlyComments = 1,
        wdAllowOnlyFormFields = 2,
        wdAllowOnlyReading = 3
    }
}
