/*
 * Holds one job notification record as a value type: numeric job ID, status and type, four strings
 * carrying LPWStr marshaling hints, and a nested SYSTEMTIME marshaled as a struct. Equality is by
 * value over all eight fields. Equals(object) and both operators funnel into the typed Equals, and
 * GetHashCode mixes the same eight fields, so records that compare equal also hash alike.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// DtSS_JOB_NOTIFY_DATA structure.
    /// </summary>
    public struct DtSS_JOB_NOTIFY_DATA
    {
        /// <summary>
        /// ID of Job
        /// </summary>
        private UInt32 _dwJobID;

        /// <summary>
        /// ID of Job
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 dwJobID { get { return _dwJobID; } set { _dwJobID = value; } }

        /// <summary>
        /// DtJob status
        /// </summary>
        private UInt32 _dwStatus;

        /// <summary>
        /// DtJob status
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 dwStatus { get { return _dwStatus; } set { _dwStatus = value; } }

        /// <summary>
        /// DtJob Type
        /// </summary>
        private UInt32 _JobType;

        /// <summary>
        /// DtJob Type
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 JobType { get { return _JobType; } set { _JobType = value; } }

        /// <summary>
        /// Client machine name.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        private String _pMachineName;

        /// <summary>
        /// Client machine name.
        /// </summary>
        public String pMachineName { get { return _pMachineName; } set { _pMachineName = value; } }

        /// <summary>
        /// User Name.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        private String _pUserName;

        /// <summary>
        ///  User Name.
        /// </summary>
        public String pUserName { get { return _pUserName; } set { _pUserName = value; } }

        /// <summary>
        /// DtJob name.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        private String _pJobName;

        /// <summary>
        /// DtJob name.
        /// </summary>
        public String pJobName { get { return _pJobName; } set { _pJobName = value; } }

        /// <summary>
        /// Port name.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        private String _pPortName;

        /// <summary>
        /// Port name.
        /// </summary>
        public String pPortName { get { return _pPortName; } set { _pPortName = value; } }

        /// <summary>
        /// Date of job  submission.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        private SYSTEMTIME _Submitted;

        /// <summary>
        /// Date of job  submission.
        /// </summary>
        public SYSTEMTIME Submitted { get { return _Submitted; } set { _Submitted = value; } }

        /// <summary>
        /// XORs the hash of every field that the typed Equals compares, so equal records give equal
        /// hashes. XOR ignores order and lets equal values cancel out. For example, dwJobID 4 and
        /// dwStatus 4 contribute 4 ^ 4 = 0. This only raises collisions and never changes equality.
        /// </summary>
        public override int GetHashCode()
        {
            return (this._dwJobID.GetHashCode()
                ^ this._dwStatus.GetHashCode()
                ^ this._JobType.GetHashCode()
                ^ this._pJobName.GetHashCode()
                ^ this._pMachineName.GetHashCode()
                ^ this._pPortName.GetHashCode()
                ^ this._pUserName.GetHashCode()
                ^ this._Submitted.GetHashCode());
        }

        /// <summary>
        /// Returns false for null or a boxed value of another type before unboxing. The is-test
        /// binds before == false, so the condition reads (obj is DtSS_JOB_NOTIFY_DATA) == false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DtSS_JOB_NOTIFY_DATA == false)
            {
                return false;
            }

            return this.Equals((DtSS_JOB_NOTIFY_DATA)obj);
        }

        /// <summary>
        /// Compares field by field and returns at the first difference. The three numeric fields
        /// are compared as integers. The four strings use the string equality operator, which
        /// compares content ordinally and treats two nulls as equal. The submission time goes
        /// through SYSTEMTIME's typed Equals, so all eight of its parts must match, day of week
        /// included.
        /// </summary>
        public Boolean Equals(DtSS_JOB_NOTIFY_DATA data)
        {
            if (this._dwJobID != data._dwJobID)
            {
                return false;
            }
            if (this._dwStatus != data._dwStatus)
            {
                return false;
            }
            if (this._JobType != data._JobType)
            {
                return false;
            }
            if (this._pJobName != data._pJobName)
            {
                return false;
            }
            if (this._pMachineName != data._pMachineName)
            {
                return false;
            }
            if (this._pPortName != data._pPortName)
            {
                return false;
            }
            if (this._pUserName != data._pUserName)
            {
                return false;
            }
            // A SYSTEMTIME argument selects the typed overload rather than Equals(object), so
            // nothing is boxed here.
            if (this._Submitted.Equals(data._Submitted) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both operators delegate to the typed Equals, so == and != always agree with it; the
        /// operands arrive as copies, since structs are passed by value.
        /// </summary>
        public static bool operator == (DtSS_JOB_NOTIFY_DATA data1, DtSS_JOB_NOTIFY_DATA data2)
        {
            return data1.Equals(data2);
        }
        public static bool operator != (DtSS_JOB_NOTIFY_DATA data1, DtSS_JOB_NOTIFY_DATA data2)
        {
            return !data1.Equals(data2);
        }
    }
}
