/*
 * Numeric codes for syslog severity and facility; the PRI value at the head of a message is
 * facility × 8 + severity, e.g. Local0 (16) with Warning (4) gives 132.
 */
namespace SyslogSender
{
    /// <summary>
    /// Severities of RFC 5424, section 6.2.1.
    /// </summary>
    public enum Level
    {
        Emergency = 0,
        Alert = 1,
        Critical = 2,
        Error = 3,
        Warning = 4,
        Notice = 5,
        Informational = 6,
        Debug = 7
    }

    /// <summary>
    /// Facilities of RFC 5424, section 6.2.1.
    /// </summary>
    public enum Facility
    {
        Kernel = 0,
        User = 1,
        Mail = 2,
        Daemons = 3,
        Authorization = 4,
        Syslog = 5,
        Printer = 6,
        News = 7,
        Uucp = 8,
        Clock = 9,
        Authorization2 = 10,
        Ftp = 11,
        Ntp = 12,
        LogAudit = 13,
        LogAlert = 14,
        Clock2 = 15,
        /// <summary>
        /// Local0 through Local7 take the codes 16 to 23, the facilities set aside for local use.
        /// </summary>
        Local0 = 16,
        Local1 = 17,
        Local2 = 18,
        Local3 = 19,
        Local4 = 20,
        Local5 = 21,
        Local6 = 22,
        Local7 = 23
    }
}
