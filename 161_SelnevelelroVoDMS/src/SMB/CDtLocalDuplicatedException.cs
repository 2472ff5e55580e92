using System;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// The exception content for: DuplicatedException
    /// </summary>
    [Serializable]
    public class CDtLocalDuplicatedException : CDtDuplicatedException
    {
        /// <summary>
        /// CreateInstance of CDtLocalDuplicatedException
        /// </summary>
        /// <param name="i_message">the message here is actually the part where follows error id in message</param>
        /// <param name="i_path">the path occurs the error</param>
        /// <param name="i_exception"></param>
        /// <returns></returns>
        new public static CDtDuplicatedException NewInstance(string i_message, string i_path, System.Exception i_exception)
        {
            // Declared new, so this hides the base factory; callers get the local type only when
            // they call it through this class.
            string logMessage = createDuplicatedExceptionMessage(i_message, i_path);
            CDtApiIdAttribute apiIdAttr = getAttribute();
            CDtLocalDuplicatedException ne = new CDtLocalDuplicatedException(logMessage, i_exception);
            // The return code combines the API number from the attribute with the fixed suffix
            // "080", the same in both overloads.
            ne._returnCode = getErrorCode(apiIdAttr.ApiNumber, "080");
            return ne;
        }

        /// <summary>
        /// CreateInstance of CDtLocalDuplicatedException
        /// </summary>
        /// <param name="i_message">the message here is actually the part where follows error id in message</param>
        /// <param name="i_path">the path occurs the error</param>
        /// <returns></returns>
        public new static CDtDuplicatedException NewInstance(string i_message, string i_path)
        {
            // Same as the overload above, but the exception carries no inner exception.
            string logMessage = createDuplicatedExceptionMessage(i_message, i_path);
            CDtApiIdAttribute apiIdAttr = getAttribute();
            CDtLocalDuplicatedException ne = new CDtLocalDuplicatedException(logMessage, null);
            ne._returnCode = getErrorCode(apiIdAttr.ApiNumber, "080");
            return ne;
        }

        /// <summary>
        /// Private, so instances come only from NewInstance, which always sets the return code
        /// right after construction.
        /// </summary>
        private CDtLocalDuplicatedException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }


        #region properties
        /// <summary>
        /// Gets the path that contains this item.
        /// </summary>
        public override string Path
        {
            get
            {
                // The stored path is mapped to its location form for callers; a null or empty path
                // is returned unchanged and never reaches the mapping.
                string path = base.Path;
                if(!string.IsNullOrEmpty( path))
                {
                    path = CDtCommonItemOperation.PathFullNameToLocation(path);
                }
                return path;
            }
        }
        #endregion
    }
}
