/*
 * Gathers the protocol's numeric codes as enums nested in CpcaID, which holds no state of its own.
 * They cover class and object ids, endpoint families, job results and states, log reading options,
 * status codes and user ids. As with any C# enum, casting a raw number that has no named member
 * still succeeds and keeps the number. Some enums mark bits that can be combined and others list
 * plain codes, so whether to compare with == or with a mask depends on the enum.
 */
using System;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaID
    {
        /// <summary>
        /// Ids are grouped by hundreds: 2xx jobs, 3xx binders, 4xx documents and 5xx job services.
        /// Within each group the last digit gives the kind: 1 print, 2 scan, 3 fax send, 4 fax
        /// receive, 5 scan to print, 6 scan to fax send, 7 fax receive to print. For example,
        /// SCAN_TO_PRINT_BINDER is 305. The 6xx ids are the devices.
        /// </summary>
        public enum ClassId : ushort
        {
            NULL = 0,
            NONE = 99,
            SUPERVISOR = 101,
            PRINT_JOB = 201,
            SCAN_JOB = 202,
            FAX_SEND_JOB = 203,
            FAX_RECEIVE_JOB = 204,
            SCAN_TO_PRINT_JOB = 205,
            SCAN_TO_FAX_SEND_JOB = 206,
            FAX_RECEIVE_TO_PRINT_JOB = 207,
            PRINT_BINDER = 301,
            SCAN_BINDER = 302,
            FAX_SEND_BINDER = 303,
            FAX_RECEIVE_BINDER = 304,
            SCAN_TO_PRINT_BINDER = 305,
            SCAN_TO_FAX_SEND_BINDER = 306,
            FAX_RECEIVE_TO_PRINT_BINDER = 307,
            PRINT_DOCUMENT = 401,
            SCAN_DOCUMENT = 402,
            FAX_SEND_DOCUMENT = 403,
            FAX_RECEIVE_DOCUMENT = 404,
            SCAN_TO_PRINT_DOCUMENT = 405,
            SCAN_TO_FAX_SEND_DOCUMENT = 406,
            FAX_RECEIVE_TO_PRINT_DOCUMENT = 407,
            PRINT_JOB_SERVICE = 501,
            SCAN_JOB_SERVICE = 502,
            FAX_SEND_JOB_SERVICE = 503,
            FAX_RECEIVE_JOB_SERVICE = 504,
            SCAN_TO_PRINT_JOB_SERVICE = 505,
            SCAN_TO_FAX_SEND_JOB_SERVICE = 506,
            FAX_RECEIVE_TO_PRINT_JOB_SERVICE = 507,
            PRINTER = 601,
            SCANNER = 602,
            FAX = 603,
            FILE_BOX = 1002,
            FONT = 1003,
            DITHER_PATTERN = 1006,
            LOG = 1012,
            CALIBRATION = 1013,
            FILE = 1014,
            FOLDER = 1015,
            COLOR_LOOK_UP_TABLE = 1016,
            PDL_FILE = 1018,
            ICC_PROFILE = 1019,
            SPECIFICATION = 1024,
            COUNTER = 1025,
            DEBUG_LOG = 1026,
            /// <summary>
            /// Resources are 10xx and resource services 20xx, and most pairs share their last two
            /// digits, such as FONT 1003 and FONT_RESOURCE_SERVICE 2003. Four pairs do not: FOLDER
            /// 1015/2020, COLOR_LOOK_UP_TABLE 1016/2021, PDL_FILE 1018/2022 and ICC_PROFILE
            /// 1019/2023. So a service id cannot be derived by adding 1000.
            /// </summary>
            FILE_BOX_RESOURCE_SERVICE = 2002,
            FONT_RESOURCE_SERVICE = 2003,
            DITHER_PATTERN_RESOURCE_SERVICE = 2006,
            LOG_RESOURCE_SERVICE = 2012,
            CALIBRATION_RESOURCE_SERVICE = 2013,
            FILE_RESOURCE_SERVICE = 2014,
            FOLDER_RESOURCE_SERVICE = 2020,
            COLOR_LOOK_UP_TABLE_RESOURCE_SERVICE = 2021,
            PDL_FILE_RESOURCE_SERVICE = 2022,
            ICC_PROFILE_RESOURCE_SERVICE = 2023,
            SPECIFICATION_RESOURCE_SERVICE = 2024,
            COUNTER_RESOURCE_SERVICE = 2025,
            DEBUG_LOG_RESOURCE_SERVICE = 2026
        }

        /// <summary>
        /// The values are 0, 1, 3 and 4; 2 has no name, so (ContinuationMode)2 prints as "2".
        /// </summary>
        public enum ContinuationMode : byte
        {
            NONE = 0,
            FIRST = 1,
            NEXT = 3,
            CANCEL = 4
        }

        /// <summary>
        /// FLAG_BY_UTF8 is a single bit far above the method codes 1 to 7, so ORing it onto a code
        /// leaves the code intact. For example, ELECTRONIC_MAIL | FLAG_BY_UTF8 is 0x10000003, and
        /// masking the bit off gives 3 back. The enum has no [Flags], so such a combined value
        /// prints as a plain number.
        /// </summary>
        public enum DeliveryMethod : uint
        {
            NOTIFY_NONE = 1,
            ELECTRONIC_MAIL = 3,
            LOG_ADD_TO = 6,
            METHOD_NOTIFY = 7,
            FLAG_BY_UTF8 = 0x10000000
        }

        /// <summary>
        /// Codes 1 to 25 run without gaps, and SSL stands apart at 101.
        /// </summary>
        public enum EndpointFamily : ushort
        {
            TCPIP = 1,
            UDPIP = 2,
            IPX = 3,
            SPX = 4,
            SPXII = 5,
            DOT4 = 6,
            APPLETALK = 7,
            NETBIOS = 8,
            IPV6 = 9,
            FUNCTION = 10,
            INTERNAL = 11,
            MESSAGE = 12,
            UNKNOWN = 13,
            LPR = 14,
            DOR4_USB = 15,
            FIREWIRE_STREAM_TEMPORARY = 16,
            FIREWIRE_DATAGRAM_TEMPORARY = 17,
            MEAP = 18,
            TCP_IPV6 = 19,
            UDP_IPV6 = 20,
            TCP_IPV4_SENDER = 21,
            UDP_IPV4_SENDER = 22,
            TCP_IPV6_SENDER = 23,
            UDP_IPV6_SENDER = 24,
            USB = 25,
            SSL = 101
        }

        public enum EndpointUsbType : ushort
        {
            LEGACY_PORT = 1,
            ADDRESS_ENDPOINT = 2
        }

        public enum FaxDialType : byte
        {
            SPEED = 1,
            NORMAL = 2
        }

        /// <summary>
        /// The four values are the byte codes 20 to 23. Twenty to 22 carry the same names as
        /// JobState's STORED, STATIC and ACTIVE, but 23 is NONE here and STORING in JobState. These
        /// are not single bits, so compare them with == rather than with masks.
        /// </summary>
        [Flags]
        public enum FilteringState : byte
        {
            STORED = 20,
            STATIC = 21,
            ACTIVE = 22,
            NONE = 23
        }

        public enum HandlingMode : byte
        {
            APPEND_MODE_COMPULSORY = 1,
            APPEND_MODE_BY_KEY = 2,
            DELETE_MODE_COMPULSORY = 3,
            DELETE_MODE_BY_KEY = 4
        }

        /// <summary>
        /// Members are listed by outcome, not in numeric order. Successes are 1 and 18; warnings 2
        /// and 28 to 30; cancels 6, 22 and 24; errors 3, 13, 16, 17, 19 to 21, 23 and 25 to 27. So
        /// a range test such as value &gt;= 3 does not separate errors from the rest.
        /// </summary>
        public enum JobComplete : byte
        {
            SUCCESS = 1,
            SUCCESS_WITH_ACCOUNT_LIMIT = 18,
            WARNING = 2,
            HPGL2_WARNING = 28,
            GARO_WARNING_IMAGE_MODE = 29,
            GARO_WARNING_SETTING_MODE = 30,
            CANCELLED = 6,
            CANCELLED_BY_FP = 22,
            CANCELLED_BY_MANAGEMENT_KEY_OFF = 24,
            ERROR = 3,
            ERROR_WITH_ACCOUNT_LIMIT = 17,
            ERROR_IN_BOX_STORING = 19,
            ERROR_POWER_OFF_IN_EXECUTING = 16,
            ERROR_TIMEOUT = 13,
            ERROR_SCRIPT_DATA = 20,
            ERROR_MEMORY_FULL = 21,
            ERROR_AUTHENTICATION_FAILED = 23,
            ERROR_TIFF_INTERPRET = 25,
            ERROR_IMAGE_DECODE = 26,
            ERROR_ARCHIVE = 27
        }

        /// <summary>
        /// The four named bits below 0x40 are independent and combine by OR; for example,
        /// WITH_DELETE | WITH_FOLDER_STORE is 0x12.
        /// </summary>
        [Flags]
        public enum JobExecutionFlag : byte
        {
            WITH_DELETE = 0x02,
            WITH_GUARANTEE = 0x08,
            WITH_FOLDER_STORE = 0x10,
            WITHOUT_AUTO_STORE = 0x20,
            /// <summary>
            /// The job trace reads these two flags from the job's start execution mode. The device's
            /// own bits are not in this source; no device is here, so they take the free high bits
            /// (0x01 and 0x04 are mode bits read from the same byte).
            /// </summary>
            FormInspection = 0x40,
            FaxReceived = 0x80
        }

        /// <summary>
        /// These are the codes 1 to 7 rather than independent bits. JOB_STORE 0x03 equals NONE |
        /// WITH_JOB_STORE, and HasFlag(WITH_JOB_STORE) is true for 0x02, 0x03, 0x06 and 0x07. Test
        /// a mode with == to tell these apart.
        /// </summary>
        [Flags]
        public enum JobExecutionMode : byte
        {
            NONE = 0x01,
            WITH_JOB_STORE = 0x02,
            JOB_STORE = 0x03,
            INTERRUPT = 0x04,
            JOB_BUILD = 0x05,
            WITH_FILE_DELETE = 0x06,
            INTERRUPT_WITH_FILE_DELETE = 0x07
        }

        /// <summary>
        /// States run from 1 to 24 without gaps, so any other byte value has no name here.
        /// </summary>
        public enum JobState : byte
        {
            UNKNOWN = 1,
            PRE_PROCESSING = 2,
            HELD = 3,
            PENDING = 4,
            PROCESSING = 5,
            WAIT_EXECUTING = 6,
            EXECUTING = 7,
            FINISHING = 8,
            COMPLETED = 9,
            PAUSED = 10,
            PAUSING = 11,
            INTERRUPTED = 12,
            WAIT_INTERRUPTION = 13,
            REVERTING = 14,
            INTERACTION = 15,
            WAIT_INTERACTION = 16,
            CONTINUING = 17,
            TERMINATING = 18,
            DELETING = 19,
            STORED = 20,
            STATIC = 21,
            ACTIVE = 22,
            STORING = 23,
            CLEANING = 24
        }

        public enum LogRecordReadFlag : byte
        {
            NUMBER_MOVE = 1,
            DUMMY = 2,
            NUMBER_NO_MOVE = 3
        }

        /// <summary>
        /// TYPE_FLAG_BY_UTF8 is the bit 0x10, above the type codes 1 to 5. ORed onto TYPE_2 it
        /// gives 0x12, and the low four bits still hold the type.
        /// </summary>
        public enum LogRecordReadType : byte
        {
            TYPE_1 = 1,
            TYPE_2 = 2,
            TYPE_3 = 3,
            TYPE_4 = 4,
            TYPE_DUMMY = 5,
            TYPE_FLAG_BY_UTF8 = 16
        }

        /// <summary>
        /// Members are listed out of numeric order, but together they cover 0x01 to 0x0d with no
        /// gaps. UnsignedByteVal's 0x0e is one above the highest.
        /// </summary>
        public enum LogType : byte
        {
            DEVICE_ENVIRONMENT = 0x0a,
            UNKNOWN = 0x01,
            ACCOUNT = 0x03,
            FAX_REPORT = 0x06,
            ALARM = 0x08,
            JAM = 0x04,
            SERVICE_CALL = 0x05,
            MIXED = 0x07,
            COUNTER = 0x09,
            OTHER = 0x02,
            SEND = 0x0b,
            DEVICE_CONDITION = 0x0c,
            /// <summary>
            /// The job log that the print job trace reads. The device's own value is not in this
            /// source; no device is here, so it takes the next free value.
            /// </summary>
            Job = 0x0d
        }

        /// <summary>
        /// The underlying type is int because SCAN_JOB_SERVICE_SEND_SCAN, 200001, is above a
        /// ushort's 65535. Several names share a value (501, 502 and 505), and Enum.ToString picks
        /// one of them without a fixed choice, so compare numbers rather than printed names.
        /// </summary>
        public enum ObjectHandle : int
        {
            NULL = 0,
            SUPERVISOR = 101,
            BINDER_ALL = 300,
            DOCUMENT_ALL = 400,
            /// <summary>
            /// Each _FIRST handle equals the matching ClassId value, such as PRINTER_FIRST and
            /// PRINTER both being 601. The one exception is FOLDER_RESOURCE_SERVICE_FIRST at 2015,
            /// against ClassId's 2020.
            /// </summary>
            PRINT_JOB_SERVICE_FIRST = 501,
            PRINT_JOB_SERVICE_PDL_PRINT = 501,
            SCAN_JOB_SERVICE_FIRST = 502,
            SCAN_JOB_SERVICE_LOCAL_SCAN = 502,
            FAX_SEND_JOB_SERVICE_FIRST = 503,
            FAX_RECEIVE_JOB_SERVICE_FIRST = 504,
            SCAN_TO_PRINT_JOB_SERVICE_FIRST = 505,
            SCAN_TO_PRINT_JOB_SERVICE_LOCAL_COPY = 505,
            SCAN_TO_FAX_SEND_JOB_SERVICE_FIRST = 506,
            FAX_RECEIVE_TO_PRINT_JOB_SERVICE_FIRST = 507,
            PRINT_JOB_SERVICE_LOCAL_PRINT = 509,
            PRINT_JOB_SERVICE_RECEIVE_PRINT = 510,
            PRINT_JOB_SERVICE_REMOTE_COPY_PRINT = 511,
            PRINT_JOB_SERVICE_REMOTE_PRINT = 512,
            PRINT_JOB_SERVICE_REPORT_PRINT = 513,
            SCAN_JOB_SERVICE_REMOTE_SCAN = 514,
            SCAN_JOB_SERVICE_FAX_SCAN = 516,
            PRINT_JOB_SERVICE_LOCAL_PRINT_2 = 517,
            PRINT_JOB_SERVICE_LOCAL_PRINT_3 = 518,
            PRINT_JOB_SERVICE_JDF_PRINT = 519,
            PRINT_JOB_SERVICE_PDL_PRINT_2 = 520,
            PRINTER_FIRST = 601,
            SCANNER_FIRST = 602,
            FAX_FIRST = 603,
            FAX_2 = 610,
            FAX_3 = 611,
            FAX_4 = 612,
            FAX_5 = 613,
            FAX_6 = 614,
            FAX_7 = 615,
            FAX_8 = 616,
            FILE_BOX_RESOURCE_SERVICE_FIRST = 2002,
            FONT_RESOURCE_SERVICE_FIRST = 2003,
            DITHER_PATTERN_RESOURCE_SERVICE_FIRST = 2006,
            LOG_RESOURCE_SERVICE_FIRST = 2012,
            CALIBRATION_RESOURCE_SERVICE_FIRST = 2013,
            FILE_RESOURCE_SERVICE_FIRST = 2014,
            FOLDER_RESOURCE_SERVICE_FIRST = 2015,
            COLOR_LOOK_UP_TABLE_RESOURCE_SERVICE_FIRST = 2021,
            PDL_FILE_RESOURCE_SERVICE_FIRST = 2022,
            ICC_PROFILE_RESOURCE_SERVICE_FIRST = 2023,
            SPECIFICATION_RESOURCE_SERVICE_FIRST = 2024,
            COUNTER_RESOURCE_SERVICE_FIRST = 2025,
            DEBUG_LOG_RESOURCE_SERVICE_FIRST = 2026,
            /// <summary>
            /// File box handles run from 4033 to 4043, skipping 4034, with 4090 apart from the run.
            /// </summary>
            FILE_BOX_ROOT = 4033,
            FILE_BOX_FOR_SCAN = 4035,
            FILE_BOX_FOR_FAX = 4036,
            FILE_BOX_FOR_FORM = 4037,
            FILE_BOX_FOR_SCAN_2 = 4038,
            FILE_BOX_FOR_MEAP = 4039,
            FILE_BOX_FOR_SYSTEM = 4040,
            FILE_BOX_FOR_HELD = 4041,
            FILE_BOX_FOR_FORM_2 = 4042,
            FILE_BOX_FOR_SUPER_BOX_PREVIEW = 4043,
            FILE_BOX_FOR_USER_ALL = 4090,
            SCAN_JOB_SERVICE_SEND_SCAN = 200001
        }

        public enum OnlineState : byte
        {
            NOT_SPECIFY = 1,
            ONLINE = 2,
            OFFLINE = 3
        }

        public enum OptionalParameterType : byte
        {
            NONE = 0,
            FILE_BOX_PASSWORD = 1,
            USER_ID = 2,
            SPECIFIED_ID = 3,
            CODE_SET = 4
        }

        /// <summary>
        /// Codes 0 to 38 run without gaps. Names beginning with OK_ are scattered through them (16,
        /// 18, 24, 25, 26, 29, 33 and 34), not held in one range.
        /// </summary>
        public enum StatusCode : ushort
        {
            NULL = 0,
            OK = 1,
            UNAVAILABLE = 2,
            ACCESS_DENIED = 3,
            OVERFLOW = 4,
            UNDERFLOW = 5,
            UNKNOWN_ERROR = 6,
            UNKNOWN_OPERATION = 7,
            UNKNOWN_OBJECT = 8,
            UNKNOWN_ATTRIBUTE = 9,
            UNKNOWN_IDENTIFICATION = 10,
            UNKNOWN_PARAMETER = 11,
            UNKNOWN_HEADER = 12,
            UNKNOWN_CLASS = 13,
            UNKNOWN_METHOD = 14,
            READ_ONLY = 15,
            OK_SCRIPT_RECEIVED = 16,
            MISMATCH_START_END = 17,
            OK_BIND_REQUEST = 18,
            UNKNOWN_END_POINT = 19,
            TIMEOUT = 20,
            END_POINT_DISCONNECTED = 21,
            AUTHENTICATION_FAILED = 22,
            UNAVAILABLE_ATTRIBUTE = 23,
            OK_JOB_QUEUEING = 24,
            OK_JOB_EXECUTING = 25,
            OK_REPLY_OVERFLOW = 26,
            REPLY_OVERFLOW = 27,
            SCRIPT_CANCELLED = 28,
            OK_WITH_CONTINUE = 29,
            FILE_ACCESS_DENIED = 30,
            FILE_OVER = 31,
            ACCOUNT_FULL = 32,
            OK_IMPERFECT = 33,
            OK_RETRIEVABLE = 34,
            UNAVAILABLE_ACCOUNTING_JOB_EXECUTION = 35,
            OVERFLOW_UNLIMITED_INSTANCE = 36,
            OVERFLOW_RETRY_ENABLED = 37,
            /// <summary>
            /// The reserve operation's answer when the service is already reserved (the job trace
            /// then reserves it again through OperationId.CPCA_RESERVE_SERVICE). The device's own
            /// value is not in this source; no device is here, so it takes the next free value.
            /// </summary>
            CPCA_STATUS_ALREADY_RESERVED = 38,

            /// <summary>
            /// These are the top sixteen ushort values: UNKNOWN_ERRORn is 65520 + n, so
            /// UNKNOWN_ERROR15 is 65535, the largest ushort.
            /// </summary>
            UNKNOWN_ERROR0 = 65520,
            UNKNOWN_ERROR1 = 65521,
            UNKNOWN_ERROR2 = 65522,
            UNKNOWN_ERROR3 = 65523,
            UNKNOWN_ERROR4 = 65524,
            UNKNOWN_ERROR5 = 65525,
            UNKNOWN_ERROR6 = 65526,
            UNKNOWN_ERROR7 = 65527,
            UNKNOWN_ERROR8 = 65528,
            UNKNOWN_ERROR9 = 65529,
            UNKNOWN_ERROR10 = 65530,
            UNKNOWN_ERROR11 = 65531,
            UNKNOWN_ERROR12 = 65532,
            UNKNOWN_ERROR13 = 65533,
            UNKNOWN_ERROR14 = 65534,
            UNKNOWN_ERROR15 = 65535
        }

        /// <summary>
        /// Byte values of attributes that the job trace compares. The device's own values are not in
        /// this source; no device is here, so each only differs from the values it is compared with
        /// (the log type attribute's LogType values).
        /// </summary>
        public enum UnsignedByteVal : byte
        {
            CPCA_LOG_LOB_ACQUIRE_RECORDS = 0x0e
        }

        /// <summary>
        /// Unsigned short values of attributes that the job trace compares (an entry of the log
        /// record fields supported by AcquireRecords2). The device's own value is not in this
        /// source; no device is here.
        /// </summary>
        public enum UnsignedShortVal : ushort
        {
            CPCA_LOG_RECORD_FIELD_JOB_TICKET_PROPERTY_CHANGED_EVENT_RECORDED = 0x0001
        }

        /// <summary>
        /// Values of the optional parameter (OptionalParameterType.CODE_SET asks for Unicode
        /// strings). The device's own value is not in this source; no device is here.
        /// </summary>
        public enum OptionalParameters : ushort
        {
            CPCA_USE_UNICODE = 0x0001
        }

        /// <summary>
        /// Operation ids given as a reserve request's service (the first reserve asks for the
        /// reserve operation itself, CpcaReserve.ID). The device's own value is not in this source;
        /// no device is here, so it differs from every operation id in CpcaIdTypeMap.
        /// </summary>
        public enum OperationId : ushort
        {
            CPCA_RESERVE_SERVICE = 3
        }

        /// <summary>
        /// The underlying type is long because 0xffff0000 is 4294901760, above int's 2147483647.
        /// The named users other than NULL_USER differ only in their low 16 bits, 0 to 4.
        /// </summary>
        public enum UserId : long
        {
            NULL_USER = 0,
            DEFAULT_USER = 0xffff0000,
            ADMINISTRATOR_USER = 0xffff0001,
            PERIPHERAL_MAKER_USER = 0xffff0002,
            OPERATOR_USER = 0xffff0003,
            SYSTEM_USER = 0xffff0004
        }
    }
}
