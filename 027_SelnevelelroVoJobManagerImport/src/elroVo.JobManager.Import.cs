namespace Selnevel.elroVo.JobManager.Import
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    using Selnevel.elroVo.Common.Data;

    [CLSCompliant(false)]
    public interface IDtFilterPlugIn
    {
        /// <summary>
        /// 외부 필터 실행
        /// </summary>
        /// <param name="i_filePath"></param>
        /// <param name="i_propertyList"></param>
        void Execute(string i_filePath, IList<CDtItemProperty> i_propertyList);
    }

    /// <summary>
    /// JHDPROPERTY 구조체
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct JHDPROPERTY
    {
        /// <summary>
        /// 속성 ID
        /// </summary>
        public uint ulPropertyID;
        /// <summary>
        /// 배열 수
        /// - 속성 데이터 타입이 Object 일 경우에는 배열 수
        /// - 속성 데이터 타입이 Boolean, Date, Integer, Long, String 일 경우에는 데이터 길이
        /// - 속성 데이터 타입이 FTime 일 경우에는 1
        /// </summary>
        public uint dwArrayCount;
        /// <summary>
        /// 속성 데이터
        /// </summary>
        public IntPtr lpPropertyData;
    }

    /// <summary>
    /// JHDPROPERTYDATA 구조체
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct JHDPROPERTYDATA
    {
        /// <summary>
        /// 데이터 타입 << JHDPropertyDataType.dll에 Enum으로 정의 >>
        /// - 데이터 타입이 Boolean, Date, FTime, Integer, Long 일 경우에는 데이터의 절대 길이
        /// - 데이터 타입이 Object, String 일 경우에는 데이터 길이
        /// </summary>
        public uint dwSize;
        /// <summary>
        /// 속성의 실제 데이터
        /// - 데이터 타입이 Boolean 일 경우에는 값이 1일 경우에 True, 그렇지 않을 경우에는 False.
        /// - 데이터 타입이 Date 일 경우 8 bytes; 파일의 수정 날짜/시간
        /// - 데이터 타입이 FTime 일 경우 8 bytes; FILETIME 구조체 참고
        /// - 데이터 타입이 Integer 일 경우 4 bytes; signed integer value
        /// - 데이터 타입이 Long 일 경우 8 bytes; signed integer value
        /// - 데이터 타입이 Object 일 경우 실제 데이터가 BYTE 배열 값
        /// - 데이터 타입이 String 일 경우 실제 데이터가 문자열
        /// - 데이터 타입이 NULL 일 경우 값이 TEXT("")
        /// </summary>
        public IntPtr lpData;
    }

    /// <summary>
    /// JHDPROPERTYSET 구조체
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct JHDPROPERTYSET
    {
        /// <summary>
        /// 속성 데이터 갯수
        /// </summary>
        public uint dwPropertyCount;
        /// <summary>
        /// 속성 데이터
        /// </summary>
        public IntPtr lpProperties;
    }

    /// <summary>
    /// JHJOBLOG 구조체
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct JHJOBLOG
    {
        /// <summary>
        /// 작업 로그 갯수
        /// </summary>
        public uint dwJobLogCount;
        /// <summary>
        /// 작업 로그
        /// - dwJobLogCount 하위 항목은 lpJobLogs에 포함되어 있음
        /// </summary>
        public IntPtr lpJobLogs;
    }

    /// <summary>
    /// Field order and sizes must stay as they are: 4 + 2 + 2 + 8 bytes give the same 16-byte
    /// sequential layout as a GUID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct APPID
    {
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        /// <summary>
        /// The marshaler copies exactly 8 bytes inline for this array, so it is not a pointer to a
        /// separate buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Data4;
    }

    /// <summary>
    /// The layout is 16 bytes of APPID followed by 48 inline bytes, 64 bytes in all. Changing
    /// either SizeConst changes the native size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct CLIENTJOBID
    {
        public APPID appId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public byte[] jobInfo;
    }

    /// <summary>
    /// Values are the Win32 REG_NOTIFY_CHANGE_* bits and may be OR-ed together, for example NAME |
    /// LAST_SET = 0x5.
    /// </summary>
    [Flags]
    internal enum REG_NOTIFY_CHANGE : uint
    {
        NAME = 0x1,
        ATTRIBUTES = 0x2,
        LAST_SET = 0x4,
        SECURITY = 0x8,
    }

    internal static partial class NativeMethods
    {
        /// <summary>
        /// The result is the Win32 error code itself, with 0 meaning success. A handle returned in
        /// phkResult must later be passed to RegCloseKey.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int RegOpenKeyEx
        (
            IntPtr hKey,
            string subKey,
            uint options,
            int samDesired,
            out IntPtr phkResult
        );

        /// <summary>
        /// This has no SetLastError, so only the returned code reports failure. With asynchronous
        /// true, hEvent must be a valid event handle. A registration signals once, so it has to be
        /// renewed after each change.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern int RegNotifyChangeKeyValue
        (
            IntPtr hKey,
            [MarshalAs(UnmanagedType.Bool)]
            bool watchSubtree,
            REG_NOTIFY_CHANGE notifyFilter,
            IntPtr hEvent,
            [MarshalAs(UnmanagedType.Bool)]
            bool asynchronous
        );

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int RegCloseKey
        (
            IntPtr hKey
        );

        /// <summary>
        /// 주어진 팩스 작업 폴더로부터 작업 로그와 작업 속성 정보를 가져온다.
        /// Cnfx0hd.dll 라이브러리의 GetPropsFromFJH() 함수 참조
        /// </summary>
        /// <param name="i_lpszJHFolder">팩스 작업 폴더</param>
        /// <param name="o_lpFJHJobLogs">작업 로그 정보</param>
        /// <param name="i_sDataFormat">작업 로그 정보의 데이터 포멧</param>
        /// <param name="i_lpProcessBar">프로그레스</param>
        /// <param name="i_dwVersion">작업 속성 정보의 데이터 버전</param>
        /// <returns>JHFAXERR_SUCCESS(0x00000000) : 성공, 에러 코드 참고</returns>
        [DllImport("Cnfx0hd.dll", CharSet = CharSet.Unicode)]
        public static extern UInt32 GetPropsFromFJH
        (
            [In]string i_lpszJHFolder,
            [In, Out]ref JHJOBLOG o_lpFJHJobLogs,
            [In]UInt32 i_sDataFormat,
            [In]IntPtr i_lpProcessBar,
            [In]UInt32 i_dwVersion
        );

        /// <summary>
        /// 주어진 팩스 작업 폴더로부터 작업 속성 정보를 가져온다.
        /// Cnfx0hd.dll 라이브러리의 GetPropsFromJHR() 함수 참조
        /// </summary>
        /// <param name="i_lpszJHFolder">팩스 작업 폴더</param>
        /// <param name="i_lpFJHJobLog">작업 로그 정보</param>
        /// <param name="o_lpJHRPropertySet">작업 속성 정보</param>
        /// <param name="i_dwVersion">작업 속성 정보의 데이터 버전</param>
        /// <returns>JHFAXERR_SUCCESS(0x00000000) : 성공, 에러 코드 참고</returns>
        [DllImport("Cnfx0hd.dll", CharSet = CharSet.Unicode)]
        public static extern UInt32 GetPropsFromJHR
        (
            [In]string i_lpszJHFolder,
            [In, Out]ref JHDPROPERTYSET i_lpFJHJobLog,
            [In, Out]ref JHDPROPERTYSET o_lpJHRPropertySet,
            [In]UInt32 i_dwVersion
        );

        /// <summary>
        /// GetPropsFromFJH() 함수로 통해 가져온 작업 로그 정보를 해제
        /// Cnfx0hd.dll 라이브러리의 FreeFJHData() 함수 참조
        /// </summary>
        /// <param name="i_lpFJHJobLogs">작업 로그 정보</param>
        [DllImport("Cnfx0hd.dll")]
        public static extern void FreeFJHData
        (
            [In, Out]ref JHJOBLOG i_lpFJHJobLogs
        );

        /// <summary>
        /// GetPropsFromJHR() 함수로 통해 가져온 속성 정보를 해제
        /// Cnfx0hd.dll 라이브러리의 FreeJHRData() 함수 참조
        /// </summary>
        /// <param name="i_lpProperySet">작업 속성 정보</param>
        [DllImport("Cnfx0hd.dll")]
        public static extern void FreeJHRData
        (
            [In, Out]ref JHDPROPERTYSET i_lpProperySet
        );
    }

    public enum DtOrderType
    {
        /// <summary>
        /// Zero is the value of an unassigned field of this type, so None also stands for "not
        /// set".
        /// </summary>
        None = 0,
        Pre,
        Post
    }

    public enum DtFJHPropertyId
    {
        None = 0,

        /// <summary>
        /// BEGIN and GENERAL_BEGIN share 0x1000, so ToString or Enum.GetName on that value may
        /// return either name. Compare by value, not by name.
        /// </summary>
        BEGIN = 0x1000,
        GENERAL_BEGIN = 0x1000,
        /// <summary>
        /// Implicit numbering runs from 0x1001 (GENERAL_JHDDATE) to 0x100E (GENERAL_CLIENTJOBID).
        /// Inserting a member shifts every later value.
        /// </summary>
        GENERAL_JHDDATE,
        GENERAL_JHDID,
        GENERAL_JOBNAME,
        GENERAL_USERNAME,
        GENERAL_PRINTERNAME,
        GENERAL_COVERSHEETCOUNT,
        GENERAL_PRINTDATACOUNT,
        GENERAL_COVERSHEETMODE,
        GENERAL_SENDTIME,
        GENERAL_JOBTRACKINGID,
        GENERAL_WINDOWSJOBID,
        GENERAL_WINDOWSJOBTIME,
        GENERAL_MACHINENAME,
        GENERAL_CLIENTJOBID,
    }

    public enum DtJHRPropertyId
    {
        None = 0,

        /// <summary>
        /// BEGIN and GENERAL_BEGIN share 0x2000, so name lookups on that value are ambiguous.
        /// </summary>
        BEGIN = 0x2000,
        GENERAL_BEGIN = 0x2000,
        /// <summary>
        /// Members without an explicit value take the previous value plus one. The recipient
        /// entries run from 0x2001 to 0x200E.
        /// </summary>
        GENERAL_RECIPIENT_JOBTRACKINGID,
        GENERAL_RECIPIENT_WINDOWSJOBID,
        GENERAL_RECIPIENT_WINDOWSJOBTIME, // Filetime
        GENERAL_RECIPIENT_FAXPROTOCOL,
        GENERAL_RECIPIENT_FAXNUMBERTYPE,
        GENERAL_RECIPIENT_NAME,
        GENERAL_RECIPIENT_NUMBER,
        GENERAL_RECIPIENT_FULLNUMBER,
        GENERAL_RECIPIENT_COMPANY,
        GENERAL_RECIPIENT_DEPARTMENT,
        GENERAL_RECIPIENT_COVERSHEETINDEX,
        GENERAL_RECIPIENT_FCODE,
        GENERAL_RECIPIENT_FCODEPASSWORD,
        GENERAL_RECIPIENT_ISDNSUBADDRESS,
        /// <summary>
        /// This explicit value leaves 0x200F to 0x2014 unused. The image entries then run from
        /// 0x2015 to 0x2018.
        /// </summary>
        GENERAL_IMAGE_SIZE = 0x2015,
        GENERAL_IMAGE_RESOLUTION,
        GENERAL_IMAGE_OUTPUTPAPERORIENTATION,
        GENERAL_IMAGE_OUTPUTPAPERSIZE,

        SENDSETTING_BEGIN = 0x2100,
        SENDSETTING_PREFIX_ENABLED,
        SENDSETTING_PREFIX,
        SENDSETTING_TIMETOSEND_ENABLED,
        SENDSETTING_TIMETOSEND,
        SENDSETTING_LINESELECTION,
        SENDSETTING_LINENAME,

        COVERSHEET_BEGIN = 0x2200,
        COVERSHEET_TYPE,
        COVERSHEET_NAME,
        COVERSHEET_ATTENTION_ENABLED,
        COVERSHEET_ATTENTION_LABLE,
        COVERSHEET_COMMENT,
        /// <summary>
        /// SENDER_NAME_ENABLED restarts at 0x220B, so SENDER_NUMBER ends at 0x2212. Adding a member
        /// between explicit values shifts only the members up to the next explicit one.
        /// </summary>
        COVERSHEET_SENDER_NAME_ENABLED = 0x220B,
        COVERSHEET_SENDER_NAME,
        COVERSHEET_SENDER_COMPANY_ENABLED,
        COVERSHEET_SENDER_COMPANY,
        COVERSHEET_SENDER_DEPARTMENT_ENABLED,
        COVERSHEET_SENDER_DEPARTMENT,
        COVERSHEET_SENDER_NUMBER_ENABLED,
        COVERSHEET_SENDER_NUMBER,
        COVERSHEET_RECIPIENT_NAME_ENABLED = 0x221F,
        COVERSHEET_RECIPIENT_COMPANY_ENABLED,
        COVERSHEET_RECIPIENT_DEPARTMENT_ENABLED,
        /// <summary>
        /// Here the explicit 0x2222 equals what implicit numbering would already give after 0x2221.
        /// </summary>
        COVERSHEET_RECIPIENT_NUMBER_ENABLED = 0x2222,
        COVERSHEET_LOGO_ENABLED = 0x2229,
        COVERSHEET_LOGO_PATH,
        COVERSHEET_LOGO_SCALE,
        COVERSHEET_LOGO_X,
        COVERSHEET_LOGO_Y,
        COVERSHEET_SIGN_ENABLED = 0x2233,
        COVERSHEET_SIGN_PATH,
        COVERSHEET_SIGN_SCALE,
        COVERSHEET_SIGN_X,
        COVERSHEET_SIGN_Y,
        /// <summary>
        /// The values continue implicitly to COVERSHEET_TITLE at 0x2240.
        /// </summary>
        COVERSHEET_TOTALPAGES_ENABLED = 0x223D,
        COVERSHEET_TOTALPAGES,
        COVERSHEET_TITLE_ENABLED,
        COVERSHEET_TITLE,

        SPECIAL_BEGIN = 0x2300,
        /// <summary>
        /// PAGELAYOUT, PAGEORDER and RESOLUTION take 0x2303, 0x2304 and 0x2305.
        /// </summary>
        SPECIAL_PAGELAYOUT = 0x2303,
        SPECIAL_PAGEORDER,
        SPECIAL_RESOLUTION,
    }

    public enum DtHistoryEventType
    {
        None = 0,
        Upload,
        Update,
    }

    internal enum DtRegistryChangedType
    {
        None = 0,
        Add,
        Modified,
        Remove,
    }
}
