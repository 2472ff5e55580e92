/*
 * A local variant of the duplicated-name exception. Both factories build the message with the base
 * helper, read the API id attribute, and set the return code from its API number with the fixed
 * "080" part. They differ only in whether an inner exception is kept. The Path override converts a
 * stored full path to a location.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local
{

    [Serializable]
    public class CDtLocalDuplicatedException : CDtDuplicatedException
    {
        /// <summary>
        /// The constructor is private so instances come only from the factories, which set the
        /// return code.
        /// </summary>
        private CDtLocalDuplicatedException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }


        /// <summary>
        /// The "new" modifier hides the base factories. Calls through this type yield a local
        /// instance, typed as the base exception.
        /// </summary>
        public static new CDtDuplicatedException NewInstance(string i_message, string i_path, System.Exception i_exception)
        {
            string message = CDtDuplicatedException.createDuplicatedExceptionMessage(i_message, i_path);
            CDtApiIdAttribute attr = CDtDMSException.getAttribute();
            CDtLocalDuplicatedException lde = new CDtLocalDuplicatedException(message, i_exception);
            lde._returnCode = CDtDMSException.getErrorCode(attr.ApiNumber, "080");
            return lde;
        }

        public static new CDtDuplicatedException NewInstance(string i_message, string i_path)
        {
            string message = CDtDuplicatedException.createDuplicatedExceptionMessage(i_message, i_path);
            CDtApiIdAttribute attr = CDtDMSException.getAttribute();
            CDtLocalDuplicatedException lde = new CDtLocalDuplicatedException(message, null);
            lde._returnCode = CDtDMSException.getErrorCode(attr.ApiNumber, "080");
            return lde;
        }

        public override string Path
        {
            get
            {
                string path = base.Path;
                if (!String.IsNullOrEmpty(path))
                {
                    // Null or empty paths are returned unchanged; only a non-empty full path is
                    // converted to a location.
                    path = CDtCommonItemOperation.PathFullNameToLocation(path);
                }
                return path;
            }
        }



    }
}
