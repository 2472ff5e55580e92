using Selnevel.elroVo.DMS.Utility;
using System;
namespace Selnevel.elroVo.DMS.Exception {


    [Serializable]
    /// <summary>
    /// The exception that the duplicated item was thrown.
    /// </summary>
    public class CDtLocalDuplicatedException : CDtDuplicatedException
    {
        /// <summary>
        /// Private, so instances come only from NewInstance, which always sets the return code.
        /// </summary>
        private CDtLocalDuplicatedException(string i_message, System.Exception i_exception) : 
            base(i_message,i_exception) { }

        
        /// <summary>
        /// Factory to create CDtDuplicatedException.
        /// </summary>
        /// <param name="i_message">Message of exception.</param>
        /// <param name="i_path">Path of exception.</param>
        /// <param name="i_exception">Exception.</param>
        /// <returns>CDtDuplicatedException Object.</returns>
        public static CDtDuplicatedException NewInstance(string i_message, string i_path, 
            System.Exception i_exception){

            string message = createDuplicatedExceptionMessage(i_message, i_path);
            var attribute = CDtDMSException.getAttribute();
            // Both overloads set the same code "080", combined with the API number of the calling
            // API, so callers see one code with or without an inner exception.
            var exception = new CDtLocalDuplicatedException(message, i_exception);

            exception._returnCode =
                CDtDMSException.getErrorCode(attribute.ApiNumber, "080");

            return exception;
        }

        /// <summary>
        /// Factory to create CDtDuplicatedException.
        /// </summary>
        /// <param name="i_message">Message of exception.</param>
        /// <param name="i_path">Path of exception.</param>
        /// <returns>CDtDuplicatedException Object</returns>
        public static CDtDuplicatedException NewInstance(string i_message, string i_path)
        {
            string message = createDuplicatedExceptionMessage(i_message, i_path);
            var attribute = CDtDMSException.getAttribute();
            var exception = new CDtLocalDuplicatedException(message, null);

            exception._returnCode =
                CDtDMSException.getErrorCode(attribute.ApiNumber, "080");

            return exception;
        }


        /// <summary>
        /// Get the path as a location.
        /// </summary>
        override public string Path
        {
            get
            {
                // The base stores a full path name. Callers get it converted to location form. A
                // null or empty value is returned unchanged.
                string path = base.Path;
                if (!string.IsNullOrEmpty(path)) {
                    path = CDtCommonItemOperation.PathFullNameToLocation(path);
                }
                return path;
            }
        }

    }

}
