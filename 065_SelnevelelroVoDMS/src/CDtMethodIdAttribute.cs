using System;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// This class is added to the constructor or the method that throws the error Exception.
    /// It's a class to manage method ID of these methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class CDtMethodIdAttribute : Attribute
    {
        /// <summary>
        /// Member variable 
        /// </summary>
        private byte m_methodId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="methodId">Method Id</param>

        public CDtMethodIdAttribute(byte methodId)
        {
            // The ID is one byte, 0 to 255. The attribute may go on constructors, methods and
            // properties, at most one per member.
            this.m_methodId = methodId;
        }

        /// <summary>
        /// This is a reference destination of a member variable text m_methodId.
        /// </summary>
        public byte MethodId
        {
            get { return this.m_methodId; }
        }
    } // CDtMethodIdAttribute
}
