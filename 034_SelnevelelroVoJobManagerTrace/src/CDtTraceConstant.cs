using System;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// The execution state from start of job to end of job 
    /// </summary>
    [CLSCompliant(false)]
    [Flags]
    public enum DtSS_JOB_STATUS
    {
        /// <summary>
        /// These values are the Win32 JOB_STATUS_* bit flags, so one status can combine several of
        /// them. Each member must keep its listed value.
        /// </summary>
        None = 0x00000000,
        JOB_STATUS_PAUSED = 0x00000001,
        JOB_STATUS_ERROR = 0x00000002,
        JOB_STATUS_DELETING = 0x00000004,
        JOB_STATUS_SPOOLING = 0x00000008,
        JOB_STATUS_PRINTING = 0x00000010,
        JOB_STATUS_OFFLINE = 0x00000020,
        JOB_STATUS_PAPEROUT = 0x00000040,
        JOB_STATUS_PRINTED = 0x00000080,
        JOB_STATUS_DELETED = 0x00000100,
        JOB_STATUS_BLOCKED_DEVQ = 0x00000200,
        JOB_STATUS_USER_INTERVENTION = 0x00000400,
        JOB_STATUS_RESTART = 0x00000800,
        JOB_STATUS_COMPLETE = 0x00001000,
        JOB_STATUS_RETAINED = 0x00002000,
        JOB_STATUS_RENDERING_LOCALLY = 0x00004000,
    }

    /// <summary>
    /// Job type 
    /// </summary>
    public enum DtJobType
    {
        None = 0,   /// Undecided
        Print,      /// For printing 
        Fax,        /// For Fax 
    }

    /// <summary>
    /// Execution mode
    /// </summary>
    public enum DtExecutionMode
    {
        None = 0,  /// Uninitialized
        Print,     /// JobManager mode printing
        Store,     /// Store mode
        Form,      /// Form mode
        Fax,       /// Fax mode 
        PPAStore,  /// PPA Store
    }
    /// <summary>
    /// Device status
    /// </summary>
    public enum DtDeviceStatus
    {
        None = 0, /// Unset
        NotMonitor,         /// Not Monitored
        GettingStatus,      /// Getting the status
        Printable,          /// Printable
        Warning,            /// Warning
        Offline,            /// Offline
        Error,              /// Error
        Impossible          /// Status cannot be obtained
    }

    /// <summary>
    /// The monitored type
    /// </summary>
    public enum DtMonitorType
    {
        None = 0,      /// Not defined
        Print,         /// For print
        FaxSend,       /// Sending fax
        FaxRecieve,    /// Recieving fax
    };

    /// <summary>Printer driver result</summary>
    public enum DtDriverResult
    {
        /// <summary>
        /// Member order gives the values 0 to 7. These are matched by number to the result of
        /// DtTU_CheckDriverSupported, so inserting or reordering members changes how native results
        /// are read.
        /// </summary>
        DR_Success = 0,        /// Success
        NotAccept,             /// Not accepted
        Win32Info,             /// Unable to obtain Win32 API information
        SUSetting,             /// Failed to set up at Status UI
        NotSupportedDriver,    /// Not supported driver
        CaptDriver,            /// CAPT driver
        NotOutputCapability,   /// Incapable of obtaining information
        CCDSDKAccess           /// Failed to access CCD monitor
    }

    /// <summary>Device model</summary>
    public enum DtDeviceModel
    {
        None = 0,            /// Unclassified
        DesktopDevice,       /// Desktop device
        StandardMIBDevice,   /// New MIB device
        OtherDevice          /// Others
    };

    /// <summary>
    /// Job completion information
    /// </summary>
    public enum DtJobCompleteState
    {
        None = 0,       /// Undecided
        TransferEnd,    /// transfer completion 
        NormalEnd,      /// Normal End 
        CancelEnd,      /// User cancels job 
        ErrorEnd,       /// Abort with Error
        Unkown,         /// Cannot be decided by Monitor
        NoResult,      /// Cannot be checked because module was used asynchronously
    }

    /// <summary>
    /// Job State
    /// </summary>
    public enum DtJobState
    {
        /// <summary>
        /// UnSubmitted is 1, and Pause follows Executing, so it is 11. A member added after
        /// Executing would shift Pause. The explicit values 10, 20, 30 and 40 keep the later groups
        /// fixed.
        /// </summary>
        None = 0,       /// Undecided
        UnSubmitted,    /// Spooler has been not registered
        Executing = 10, /// Execution in progress
        Pause,          /// Stoping
        Completed = 20, /// Completion
        Error,          /// Ended with an error
        Canceled,       /// Ended by cancellation
        PreservationError, /// Ended with an error while the job was being stored
        Unknown = 30,   /// Cannot be decided by Tracker
        NoResult = 40,  /// Cannot be checked because module was used asynchronously
    }

    /// <summary>
    /// Fax communication state
    /// </summary>
    public enum DtFaxCommState
    {
        None = 0,    /// Undecided
        NormalEnd,   /// Normal End 
        CancelEnd,   /// User cancels job 
        ErrorEnd,    /// Abort with Error
        Unkown,      /// Cannot be decided by Monitor
        Wait,        /// Waiting for sending
        Executing,   /// Executing
        NoResult,    /// Cannot be checked because module was used asynchronously
        Notification, /// Notifying the result
    }
}
