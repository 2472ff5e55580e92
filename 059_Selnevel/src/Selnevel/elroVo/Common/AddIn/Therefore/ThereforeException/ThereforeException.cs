/*
 * Defines the add-in's exception hierarchy: a base class extending CIwException that can also
 * carry an add-in error code string, and three subclasses that only forward to the base
 * constructors. The event model throws the validation and remote kinds with codes from
 * CreateFullErrorCode, and the base kind for unexpected errors. A caller can therefore catch the
 * base type and read GetAddInErrorCode.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Common.AddIn.Therefore.ThereforeException
{
    /// <summary>
    /// Thereforeアドイン 例外基底クラス
    /// </summary>
    [Serializable]
    internal class CDtThereforeAddInExceptionBase : CIwException
    {
        /// <summary>
        /// Set only by the constructors that take an errorCode string. Every other constructor
        /// leaves it null.
        /// </summary>
        private string m_errorCode;

        public CDtThereforeAddInExceptionBase()
        {
        }

        public CDtThereforeAddInExceptionBase(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the add-in code in this class and passes only the message on to CIwException.
        /// </summary>
        public CDtThereforeAddInExceptionBase(string message, string errorCode)
            : base(message)
        {
            m_errorCode = errorCode;
        }

        public CDtThereforeAddInExceptionBase(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The form the event model uses most: message, the original exception as inner exception,
        /// and the full code string.
        /// </summary>
        public CDtThereforeAddInExceptionBase(string message, Exception innerException, string errorCode)
            : base(message, innerException)
        {
            m_errorCode = errorCode;
        }

        /// <summary>
        /// These overloads hand a module id and return code to CIwException instead. m_errorCode
        /// stays null, so GetAddInErrorCode returns null for exceptions built this way.
        /// </summary>
        public CDtThereforeAddInExceptionBase(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        public CDtThereforeAddInExceptionBase(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns the string built by CreateFullErrorCode when one was supplied, otherwise null.
        /// </summary>
        public string GetAddInErrorCode()
        {
            return m_errorCode;
        }

    }

    /// <summary>
    /// Thereforeアドイン 編集起動例外クラス
    /// </summary>
    [Serializable]
    internal class CDtThereforeAddInLaunchEditorException : CDtThereforeAddInExceptionBase
    {
        /// <summary>
        /// Adds no members. Each constructor forwards to the base overload with the same
        /// parameters, so the base rules for the errorCode field apply unchanged.
        /// </summary>
        public CDtThereforeAddInLaunchEditorException()
        {
        }

        public CDtThereforeAddInLaunchEditorException(string message)
            : base(message)
        {
        }

        public CDtThereforeAddInLaunchEditorException(string message, string errorCode)
            : base(message, errorCode)
        {
        }

        public CDtThereforeAddInLaunchEditorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public CDtThereforeAddInLaunchEditorException(string message, Exception innerException, string errorCode)
            : base(message, innerException, errorCode)
        {
        }

        public CDtThereforeAddInLaunchEditorException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        public CDtThereforeAddInLaunchEditorException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }

    }

    /// <summary>
    /// Thereforeアドイン リモート例外クラス
    /// </summary>
    [Serializable]
    internal class CDtThereforeAddInRemoteException : CDtThereforeAddInExceptionBase
    {
        /// <summary>
        /// In the event model this wraps CDtThereforeException failures, whose return code becomes
        /// the last segment of the error code.
        /// </summary>
        public CDtThereforeAddInRemoteException()
        {
        }

        public CDtThereforeAddInRemoteException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Like every subclass overload taking errorCode, this one stores the code through the base
        /// so GetAddInErrorCode can return it.
        /// </summary>
        public CDtThereforeAddInRemoteException(string message, string errorCode)
            : base(message, errorCode)
        {
        }

        public CDtThereforeAddInRemoteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public CDtThereforeAddInRemoteException(string message, Exception innerException, string errorCode)
            : base(message, innerException, errorCode)
        {
        }

        public CDtThereforeAddInRemoteException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        public CDtThereforeAddInRemoteException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }

    /// <summary>
    /// Thereforeアドイン バリデーション例外クラス
    /// </summary>
    [Serializable]
    internal class CDtThereoforeAddInValidateException : CDtThereforeAddInExceptionBase
    {
        /// <summary>
        /// Used for an empty selection and for file-system path failures. renameFile also rethrows
        /// it unchanged so its code survives.
        /// </summary>
        public CDtThereoforeAddInValidateException()
        {
        }

        public CDtThereoforeAddInValidateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Message plus code with no inner exception: the form used for an empty selection and for
        /// an invalid rename path.
        /// </summary>
        public CDtThereoforeAddInValidateException(string message, string errorCode)
            : base(message, errorCode)
        {
        }

        public CDtThereoforeAddInValidateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Keeps the original .NET path exception as the inner exception alongside the mapped
        /// validation code.
        /// </summary>
        public CDtThereoforeAddInValidateException(string message, Exception innerException, string errorCode)
            : base(message, innerException, errorCode)
        {
        }

        public CDtThereoforeAddInValidateException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        public CDtThereoforeAddInValidateException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }

}
