/*
 * An exception that carries a module ID and a numeric return code alongside the usual message and
 * inner exception. The constructors that take these values also prefix them to the message as
 * semicolon-ended "ModuleID:=" and "ReturnCode:=" fields. ToString appends both values, and
 * GetObjectData and the protected constructor write and read them under shared keys so they
 * survive serialization.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;


namespace Selnevel.iW.Common.Exception

{
    [Serializable()]
    [CLSCompliant(false)]

    public class CIwException : System.Exception
    {
        private string m_moduleId;
        /// <summary>
        /// Protected, so derived exceptions can set the return code directly; it stays 0 unless a
        /// constructor or subclass assigns it.
        /// </summary>
        protected Int32 _returnCode;

        /// <summary>
        /// The constructors without a module ID leave it null and the return code at 0.
        /// </summary>
        public CIwException()
        {
        }


        public CIwException(string message)
            : base(message)
        {
        }


        public CIwException(string message, System.Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// With message "failed" and module "M1", the base message becomes "ModuleID:=M1;failed".
        /// </summary>
        public CIwException(string message, string i_moduleId)
            : base("ModuleID:=" + i_moduleId + ";" + message)
        {
            m_moduleId = i_moduleId;
        }

        public CIwException(string message, System.Exception innerException, string i_moduleId)
        : base("ModuleID:=" + i_moduleId + ";" + message, innerException)
        {
            m_moduleId = i_moduleId;
        }

        /// <summary>
        /// With message "x", module "M1" and code 5, the base message becomes
        /// "ModuleID:=M1;ReturnCode:=5;x".
        /// </summary>
        public CIwException(string message, string i_moduleId, Int32 i_returnCode)
            : base("ModuleID:=" + i_moduleId + ";" + "ReturnCode:=" + i_returnCode + ";" + message)
        {
            m_moduleId = i_moduleId;
            _returnCode = i_returnCode;
        }

        public CIwException(string message, System.Exception innerException, string i_moduleId,Int32 i_returnCode)
        : base("ModuleID:=" + i_moduleId + ";" + "ReturnCode:=" + i_returnCode + ";" + message, innerException)
        {
            m_moduleId = i_moduleId;
            _returnCode = i_returnCode;
        }

        /// <summary>
        /// Restores an exception written by GetObjectData (the variable DB helper sends its exceptions over a pipe this
        /// way): the standard exception fields, the module ID and the return code, under the keys GetObjectData uses.
        /// </summary>
        protected CIwException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_moduleId = info.GetString("Module ID");
            // This key must stay character-for-character the same as the one written in
            // GetObjectData, or reading it throws a SerializationException.
            _returnCode = info.GetInt32("Retuen Code");
        }

      


        public string _ModuleId
        {
            get { return m_moduleId; }
            
        }

        public Int32 _ReturnCode
        {
            get { return _returnCode; }


        }

        public override string ToString()
        {
            // A null module ID prints as nothing after its label.
            return (base.ToString()
                + Environment.NewLine
                + "Module ID : "
                + m_moduleId
                + Environment.NewLine + "Return Code : " + _returnCode);
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Module ID", m_moduleId);
            info.AddValue("Retuen Code", _returnCode);
        }
    }

}
