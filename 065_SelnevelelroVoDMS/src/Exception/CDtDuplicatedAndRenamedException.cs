using System;
using System.Runtime.Serialization;
using System.Security;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// Duplicated exception class with renamed item location.
    /// </summary>

    [Serializable]
    public class CDtDuplicatedAndRenamedException : CDtDuplicatedException
    {
        /// <summary>
        /// RenamedItemLocation is held in a property outside the XML message, so Message and Path
        /// never return it.
        /// </summary>
        protected CDtDuplicatedAndRenamedException(string i_message, string i_renamedItemLocation, System.Exception i_exception)
            : base(i_message, i_exception)
        {
            RenamedItemLocation = i_renamedItemLocation;
        }

        public CDtDuplicatedAndRenamedException( string i_message, System.Exception i_exception,
                                                 string i_moduleId, int i_errorCode,
                                                 string i_renamedItemLocation )
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
            RenamedItemLocation = i_renamedItemLocation;
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message, renamed item location and inner exception.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_renamedItemLocation">New path name.</param>
        /// <param name="i_exception">Inner exception.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedAndRenamedException NewInstance(string i_message, string i_renamedItemLocation,
                                                                 System.Exception i_exception)
        {
            // No logical path is given here, so the serialized path is an empty string.
            return NewInstance(i_message, string.Empty, i_renamedItemLocation, i_exception);
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message, new path name.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_renamedItemLocation">New path name.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedAndRenamedException NewInstance(string i_message, string i_renamedItemLocation)
        {
            // This resolves to the three-string overload below, whose order is message, renamed
            // location, path; the path is empty. A literal null as the third argument would be
            // ambiguous between the string and Exception overloads and would not compile without a
            // cast.
            return NewInstance(i_message, i_renamedItemLocation, string.Empty);
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message, new path name, old path name and inner exception.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_path">Logical path.</param>
        /// <param name="i_renamedItemLocation">New path name.</param>
        /// <param name="i_exception">Inner exception.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedAndRenamedException NewInstance(string i_message, string i_path,
                                        string i_renamedItemLocation, System.Exception i_exception)
        {
            // The argument order here is message, path, renamed location, which is not the order
            // of the three-string overload.
            CDtDuplicatedAndRenamedException exception = new CDtDuplicatedAndRenamedException
                                                        (CDtDuplicatedException.createDuplicatedExceptionMessage(i_message, i_path),
                                                         i_renamedItemLocation, i_exception);
            CDtApiIdAttribute attribute = getAttribute();
            if (attribute != null)
            {
                // As in the base class, only the return code comes from the API attribute.
                exception._returnCode = getErrorCode(attribute.ApiNumber, "080");
            }

            return exception;
        }
        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message, new path name and old path name.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_path">Logical path.</param>
        /// <param name="i_renamedItemLocation">New path name.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedAndRenamedException NewInstance(string i_message, string i_renamedItemLocation, string i_path)
        {
            string message = CDtDuplicatedException.createDuplicatedExceptionMessage(i_message, i_path);
            CDtApiIdAttribute attribute = getAttribute();

            CDtDuplicatedAndRenamedException exception = 
                new CDtDuplicatedAndRenamedException(message, i_renamedItemLocation, null);
            if (attribute != null)
            {
                exception._returnCode = getErrorCode(attribute.ApiNumber, "080");
            }

            return exception;
        }

        #region Properties
        /// <summary>
        /// Gets a path with an index number if duplicated item is found.
        /// </summary>
        public string RenamedItemLocation { get; protected set; }
        #endregion Properties

        /// <summary>
        /// When overridden in a derived class, sets the System.Runtime.Serialization.SerializationInfo
        /// with information about the exception.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized
        /// object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual
        /// information about the source or destination.</param>
        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first. Module ID and return code are then added under these
            // exact key strings, which any code reading this data must use verbatim.
            base.GetObjectData(info, context);
            info.AddValue("Module ID", _ModuleId);
            info.AddValue("Retuen Code", _returnCode);
        }
    }
}
