/*
 * Carries the lower and upper bounds of a numeric range alongside the module id and return code
 * held by the CIwException base, and formats those bounds as text. The bounds are stored as plain
 * objects. MinNumberStr and MaxNumberStr turn them into strings on each read, and GetObjectData
 * adds the base's module id and return code to the serialized data.
 */
using System;
namespace Selnevel.elroVo.Common.Utility
{
    [Serializable]
    [CLSCompliant(false)]
    public class CDtNumberRangeOverException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Boxed bound. Any type can be stored, but only Int32, double and decimal get
        /// culture-aware formatting below.
        /// </summary>
        public Object MinNumber { get; set; }
        public Object MaxNumber { get; set; }
        /// <summary>
        /// Null gives an empty string. The type test is exact, so a boxed Int64, float or short
        /// falls through to plain ToString. Example: a double 1234.5 reads as "1234,5" when the
        /// current thread culture uses a comma as its decimal separator.
        /// </summary>
        public string MinNumberStr
        {
            get
            {
                string minNumberStr = string.Empty;
                if (this.MinNumber != null)
                {
                    if (typeof(Int32).Equals(this.MinNumber.GetType()))
                    {
                        // Formatting uses the current thread culture at the moment the property is
                        // read, not when the exception was created.
                        minNumberStr = ((Int32)this.MinNumber).ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    else if (typeof(double).Equals(this.MinNumber.GetType()))
                    {
                        minNumberStr = ((double)this.MinNumber).ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    else if (typeof(decimal).Equals(this.MinNumber.GetType()))
                    {
                        minNumberStr = ((decimal)this.MinNumber).ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    else
                    {
                        minNumberStr = this.MinNumber.ToString();
                    }
                }
                return minNumberStr;

            }
        }
        /// <summary>
        /// Same rules as MinNumberStr, applied to MaxNumber; a null bound gives an empty string,
        /// not null.
        /// </summary>
        public string MaxNumberStr
        {
            get
            {
                string maxNumberStr = string.Empty;
                if (this.MaxNumber != null)
                {
                    if (typeof(Int32).Equals(this.MaxNumber.GetType()))
                    {
                        maxNumberStr = ((Int32)this.MaxNumber).ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    else if (typeof(double).Equals(this.MaxNumber.GetType()))
                    {
                        maxNumberStr = ((double)this.MaxNumber).ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    else if (typeof(decimal).Equals(this.MaxNumber.GetType()))
                    {
                        maxNumberStr = ((decimal)this.MaxNumber).ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    else
                    {
                        maxNumberStr = this.MaxNumber.ToString();
                    }
                }
                return maxNumberStr;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtNumberRangeOverException()
            : base()
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtNumberRangeOverException(String message)
            : base(message)
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtNumberRangeOverException(String message, Exception innerException)
            : base(message, innerException)
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtNumberRangeOverException(String message, string moduleId, Int32 returnCode)
            : base(message, moduleId, returnCode)
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtNumberRangeOverException(String message, Exception innerException, string i_moduleId, Int32 i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
            // NONE
        }

        /// <summary>
        /// GetObjectData
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        override public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is written first, then the two extra entries under the exact key strings
            // shown, so changing a key changes what a reader of the serialized data must look up.
            base.GetObjectData(info, context);
            info.AddValue("Module ID", this._ModuleId);
            info.AddValue("Retuen Code", this._returnCode);
        }

    }
}
