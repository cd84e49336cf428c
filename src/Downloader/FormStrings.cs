/*
 * Holds the fixed English texts the dialogs show, as compile-time constants that callers read
 * directly or join with other text.
 */
namespace Downloader
{
    /// <summary>
    /// Texts the dialogs show in message boxes, titles and fields.
    /// </summary>
    public static class FormStrings
    {
        public const string strWarning = "Warning";
        public const string strConnectionError = "Cannot connect to the device.";
        /// <summary>
        /// Starts with a space and a dash, so it reads as a suffix appended to an existing title.
        /// </summary>
        public const string strClosing = " - Closing...";
        public const string strException = "The device answered with an exception.";
        public const string strTimeout = "The device did not answer in time.";
        public const string strYes = "Yes";
        public const string strNo = "No";
        public const string strLocal = "Local";
        public const string strUTC = "UTC";
        public const string strUnknown = "Unknown";
        public const string strStart = "Start";
        public const string strStop = "Stop";
        public const string strIntEmpty = "Enter a number.";
        public const string strIntError = "The value is not a whole number.";
        /// <summary>
        /// The trailing space here and the spaces around strIntTo let both be joined around two
        /// numbers, e.g. strIntFrom + 1 + strIntTo + 247 gives "Enter a value from 1 to 247".
        /// </summary>
        public const string strIntFrom = "Enter a value from ";
        public const string strIntTo = " to ";
    }
}
