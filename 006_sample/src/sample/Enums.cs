/*
 * Declares two enums of fixed integer codes: Error_Msg for the failure outcomes, numbered 0 to 14,
 * and License_Type for the license kinds, numbered 0 to 3.
 */
using System.Xml.Schema;
using System.Security.Cryptography;

using Microsoft.Win32;

namespace sample
{
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting members keeps existing
    /// numbers stable; an uninitialized Error_Msg equals SNTL_LG_SAMPLE_RETURN_ERROR.
    /// </summary>
    public enum Error_Msg
    {
        SNTL_LG_SAMPLE_RETURN_ERROR         = 0,
        SNTL_LG_SAMPLE_PARAMETER_ERROR      = 1,
        SNTL_LG_SAMPLE_DECODE_STATE_FAILED  = 2, 
        SNTL_LG_SAMPLE_GENERATE_PROVISIONAL_FAILED = 3,
        SNTL_LG_SAMPLE_GENERATE_BASE_INDEPENDENT_FAILED = 4,
        SNTL_LG_SAMPLE_CLEAR_KEY_FAILED     = 5,
        SNTL_LG_SAMPLE_FORMAT_KEY_FAILED    = 6,
        SNTL_LG_SAMPLE_GENERATE_NEW_FAILED  = 7,
        SNTL_LG_SAMPLE_GENERATE_MODIFY_FAILED = 8,
        SNTL_LG_SAMPLE_GENERATE_CANCEL_FAILED = 9,
        SNTL_LG_SAMPLE_APPLY_TEMPLATE_FAILED  = 10,
        SNTL_LG_SAMPLE_LOAD_FILE_FAILED     = 11,
        SNTL_LG_SAMPLE_STORE_FILE_FAILED    = 12,
        SNTL_LG_SAMPLE_INITIALIZE_FAILED    = 13,
		SNTL_LG_SAMPLE_START_FAILED = 14,

    };

    /// <summary>
    /// An uninitialized License_Type equals 0, SNTL_LG_SAMPLE_LICENSE_TYPE, rather than HL or
    /// either SL mode.
    /// </summary>
    public enum License_Type
    {
        SNTL_LG_SAMPLE_LICENSE_TYPE = 0,
        SNTL_LG_SAMPLE_LICENSE_HL = 1,
        SNTL_LG_SAMPLE_LICENSE_SL_ADMIN_MODE = 2,
        SNTL_LG_SAMPLE_LICENSE_SL_USER_MODE = 3,
    };
}
