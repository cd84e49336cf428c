/*
 * Keeps the program's user-scoped options as typed properties over the settings store: each
 * property reads and writes a named entry through the base indexer, and its DefaultSettingValue
 * attribute supplies the value used when nothing has been saved. Several options come in pairs, a
 * StringCollection of entries and an int position, whose defaults hold one entry at position 0.
 * Default hands out one shared, synchronized instance, and Save marks every loaded value as
 * changed before the base class writes the file.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace Downloader.Properties
{
    /// <summary>
    /// The user's settings, each with its default. Save writes them to the user's settings file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once, when the class is first touched; ApplicationSettingsBase.Synchronized
        /// wraps it so that access through the indexer is locked and may come from more than one
        /// thread.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Returns that same object on every call, so a value set in one dialog is visible to the
        /// others even before Save.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono writes only the values it sees assigned, and the lists here are changed in place,
        /// so each loaded value is assigned again before saving.
        /// </summary>
        public override void Save()
        {
            // Assigning PropertyValue, even when the same object is put back, marks the value
            // dirty, and dirty values are what base.Save writes; the loop has to run first because
            // base.Save is the step that writes.
            foreach (SettingsPropertyValue value in PropertyValues)
            {
                value.PropertyValue = value.PropertyValue;
            }
            base.Save();
        }

        /// <summary>
        /// Defaults to False, the opposite of EthernetEnable, so a fresh settings file has only the
        /// Ethernet option switched on.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SerialEnable
        {
            get { return ((bool)(this["SerialEnable"])); }
            set { this["SerialEnable"] = value; }
        }

        /// <summary>
        /// Kept as a single name string, unlike the address and timeout options, which are lists.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("COM1")]
        public string ComPort
        {
            get { return ((string)(this["ComPort"])); }
            set { this["ComPort"] = value; }
        }

        /// <summary>
        /// The default text 19200 is parsed by the int converter; the getter unboxes the stored
        /// object back to int.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("19200")]
        public int BaudRate
        {
            get { return ((int)(this["BaudRate"])); }
            set { this["BaudRate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("8")]
        public int DataBits
        {
            get { return ((int)(this["DataBits"])); }
            set { this["DataBits"] = value; }
        }

        /// <summary>
        /// The default text None is converted to the Parity member of that name, and the getter
        /// casts the stored object back to the enum.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public global::System.IO.Ports.Parity Parity
        {
            get { return ((global::System.IO.Ports.Parity)(this["Parity"])); }
            set { this["Parity"] = value; }
        }

        /// <summary>
        /// Same scheme: the text One becomes StopBits.One.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("One")]
        public global::System.IO.Ports.StopBits StopBits
        {
            get { return ((global::System.IO.Ports.StopBits)(this["StopBits"])); }
            set { this["StopBits"] = value; }
        }

        /// <summary>
        /// The default is an XML-serialized string array holding the single entry 1, which the
        /// store turns into a StringCollection. Entries stay text here, so any conversion to a
        /// number happens wherever they are read.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>1</string>\r\n</ArrayOfString>")]
        public StringCollection SerialAddress
        {
            get { return ((StringCollection)(this["SerialAddress"])); }
            set { this["SerialAddress"] = value; }
        }

        /// <summary>
        /// Defaults to 0, the position of the only default entry in SerialAddress, so the two
        /// defaults agree; it is a plain int with no link to the list inside this class.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int SerialAddressIndex
        {
            get { return ((int)(this["SerialAddressIndex"])); }
            set { this["SerialAddressIndex"] = value; }
        }

        /// <summary>
        /// One default entry, 1000, kept as text like the address list.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>1000</string>\r\n</ArrayOfString>")]
        public StringCollection SerialTimeout
        {
            get { return ((StringCollection)(this["SerialTimeout"])); }
            set { this["SerialTimeout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int SerialTimeoutIndex
        {
            get { return ((int)(this["SerialTimeoutIndex"])); }
            set { this["SerialTimeoutIndex"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool EthernetEnable
        {
            get { return ((bool)(this["EthernetEnable"])); }
            set { this["EthernetEnable"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>127.0.0.1</string>\r\n</ArrayOfString>")]
        public StringCollection IPAddress
        {
            get { return ((StringCollection)(this["IPAddress"])); }
            set { this["IPAddress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int IPAddressIndex
        {
            get { return ((int)(this["IPAddressIndex"])); }
            set { this["IPAddressIndex"] = value; }
        }

        /// <summary>
        /// The single default entry is 502, the registered Modbus TCP port, stored as text.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>502</string>\r\n</ArrayOfString>")]
        public StringCollection Port
        {
            get { return ((StringCollection)(this["Port"])); }
            set { this["Port"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int PortIndex
        {
            get { return ((int)(this["PortIndex"])); }
            set { this["PortIndex"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UsePing
        {
            get { return ((bool)(this["UsePing"])); }
            set { this["UsePing"] = value; }
        }

        /// <summary>
        /// Its single default entry is 1, the same text as the serial address default, yet the two
        /// lists are saved separately.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>1</string>\r\n</ArrayOfString>")]
        public StringCollection UnitID
        {
            get { return ((StringCollection)(this["UnitID"])); }
            set { this["UnitID"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int UnitIDIndex
        {
            get { return ((int)(this["UnitIDIndex"])); }
            set { this["UnitIDIndex"] = value; }
        }

        /// <summary>
        /// Same default 1000 as SerialTimeout, but saved separately, so the two can differ.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>1000</string>\r\n</ArrayOfString>")]
        public StringCollection EthernetTimeout
        {
            get { return ((StringCollection)(this["EthernetTimeout"])); }
            set { this["EthernetTimeout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int EthernetTimeoutIndex
        {
            get { return ((int)(this["EthernetTimeoutIndex"])); }
            set { this["EthernetTimeoutIndex"] = value; }
        }

        /// <summary>
        /// Both this and LogSyslog default to False, so a fresh settings file has neither log
        /// output switched on.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool LogFile
        {
            get { return ((bool)(this["LogFile"])); }
            set { this["LogFile"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool LogSyslog
        {
            get { return ((bool)(this["LogSyslog"])); }
            set { this["LogSyslog"] = value; }
        }

        /// <summary>
        /// Defaults to one loopback entry, like IPAddress.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>127.0.0.1</string>\r\n</ArrayOfString>")]
        public StringCollection SyslogServer
        {
            get { return ((StringCollection)(this["SyslogServer"])); }
            set { this["SyslogServer"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int SyslogServerIndex
        {
            get { return ((int)(this["SyslogServerIndex"])); }
            set { this["SyslogServerIndex"] = value; }
        }

        /// <summary>
        /// True here and False for RFC5424, so these defaults leave exactly one of the two formats
        /// on.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool RFC3164
        {
            get { return ((bool)(this["RFC3164"])); }
            set { this["RFC3164"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool RFC5424
        {
            get { return ((bool)(this["RFC5424"])); }
            set { this["RFC5424"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Verify
        {
            get { return ((bool)(this["Verify"])); }
            set { this["Verify"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool NTP
        {
            get { return ((bool)(this["NTP"])); }
            set { this["NTP"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PasswordEnable
        {
            get { return ((bool)(this["PasswordEnable"])); }
            set { this["PasswordEnable"] = value; }
        }

        /// <summary>
        /// Stored as uint, so a saved value cannot be negative.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public uint PasswordII
        {
            get { return ((uint)(this["PasswordII"])); }
            set { this["PasswordII"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public uint PasswordIII
        {
            get { return ((uint)(this["PasswordIII"])); }
            set { this["PasswordIII"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UsePassword
        {
            get { return ((bool)(this["UsePassword"])); }
            set { this["UsePassword"] = value; }
        }

        /// <summary>
        /// Named like the enclosing namespace; inside this class the simple name Downloader finds
        /// this property first, which is why other type names here are written with global::
        /// qualification.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Downloader
        {
            get { return ((bool)(this["Downloader"])); }
            set { this["Downloader"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SearchPath
        {
            get { return ((string)(this["SearchPath"])); }
            set { this["SearchPath"] = value; }
        }

        /// <summary>
        /// The single default entry holds two wildcard patterns joined by a semicolon, so one list
        /// entry can carry several patterns and splitting is left to whoever reads it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>*.tmp;*.bak</string>\r\n</ArrayOfString>")]
        public StringCollection FileExtentions
        {
            get { return ((StringCollection)(this["FileExtentions"])); }
            set { this["FileExtentions"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int FileExtentionsIndex
        {
            get { return ((int)(this["FileExtentionsIndex"])); }
            set { this["FileExtentionsIndex"] = value; }
        }

        /// <summary>
        /// This and ShowSize default to True.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowFiles
        {
            get { return ((bool)(this["ShowFiles"])); }
            set { this["ShowFiles"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowSize
        {
            get { return ((bool)(this["ShowSize"])); }
            set { this["ShowSize"] = value; }
        }

        /// <summary>
        /// Stored as free text, so any string can be saved, not only a known mode such as the
        /// default HEX.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("HEX")]
        public string LogRecordsTextMode
        {
            get { return ((string)(this["LogRecordsTextMode"])); }
            set { this["LogRecordsTextMode"] = value; }
        }
    }
}
