/*
 * Wraps a managed PDF form-field object so that each of its queries runs through a shared
 * CIwSynchronousThread, and supplies the exception type used by these wrappers. A
 * CIwDALVINIAAcroField holds one managed field, set through Attach and released through Detach,
 * plus the thread given at construction. Each query packs the managed call into an
 * ExecuteProcedureHandler delegate passed to the thread's Run. Results and any exception are kept
 * in captured locals, the exception is handed to CIwCommon.verifyWrapperException, and only then
 * are results copied out. Child wrappers such as the signature field reuse the same thread.
 */
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged {
    /// <summary>
    /// Exception tagged with the category "PDT". The message-only constructors pass 1 as the code.
    /// The constructors taking an inner exception copy the inner return code when that exception is
    /// itself a CIwException.
    /// </summary>
    [global::System.CLSCompliantAttribute(false)]
    [global::System.SerializableAttribute()]
    public class CIwAPIException : global::Selnevel.iW.Common.Exception.CIwException {
        private const string IW_MESSAGE = "ManagedCPDFLが例外をスローしました";
        public CIwAPIException() : 
                base("ManagedCPDFLが例外をスローしました", "PDT", 1) {
        }
        public CIwAPIException(global::System.Exception i_exception) : 
                base("ManagedCPDFLが例外をスローしました", i_exception, "PDT") {
            // An inner exception of any other type leaves _returnCode as the base constructor set
            // it, so a return code carries over only along CIwException chains.
            global::Selnevel.iW.Common.Exception.CIwException cIwException = i_exception as global::Selnevel.iW.Common.Exception.CIwException;
            if ((cIwException != null)) {
                this._returnCode = cIwException._ReturnCode;
            }
        }
        public CIwAPIException(string i_message) : 
                base(i_message, "PDT", 1) {
        }
        public CIwAPIException(string i_message, global::System.Exception i_exception) : 
                base(i_message, i_exception, "PDT") {
            global::Selnevel.iW.Common.Exception.CIwException cIwException = i_exception as global::Selnevel.iW.Common.Exception.CIwException;
            if ((cIwException != null)) {
                this._returnCode = cIwException._ReturnCode;
            }
        }
        /// <summary>
        /// Deserialization constructor for the serializable exception; all state is restored by the
        /// base class.
        /// </summary>
        protected CIwAPIException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        [global::System.Security.Permissions.SecurityPermissionAttribute(global::System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
            try {
                // A null info is logged and thrown as ArgumentNullException. The outer catch then
                // logs it again through LogErrorException and rethrows it with a bare throw, which
                // keeps its stack trace.
                if ((info != null)) {
                    base.GetObjectData(info, context);
                }
                else {
                    global::System.ArgumentNullException exception = new global::System.ArgumentNullException("info");
                    global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
            }
            catch (global::System.Exception exception) {
                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogErrorException(exception);
                throw;
            }
        }
        /// <summary>
        /// Formats with the current culture and prefixes the base text, so a base string "X"
        /// becomes "Base: X".
        /// </summary>
        public override string ToString() {
            return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
    /// <summary>
    /// Facade over one managed acro field. Every query on m_managedAcroField is sent through
    /// m_thread; only Attach and Detach touch the field directly.
    /// </summary>
    public class CIwDALVINIAAcroField {
        private global::Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAAcroField m_managedAcroField;
        private global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwSynchronousThread m_thread;
        /// <summary>
        /// Leaves m_thread null, and no other member sets it. An instance built this way throws
        /// InvalidOperationException from every query, though Attach and Detach still work.
        /// </summary>
        internal CIwDALVINIAAcroField() {
        }
        public CIwDALVINIAAcroField(global::Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAAcroField i_attachAcroField, global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwSynchronousThread i_attachThread) {
            try {
                // Each null check logs the message and throws ArgumentNullException naming the
                // parameter. The field is checked before the thread, so a call with both null
                // reports i_attachAcroField.
                if ((i_attachAcroField == null)) {
                    global::System.ArgumentNullException exception = new global::System.ArgumentNullException("i_attachAcroField");
                    global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                if ((i_attachThread == null)) {
                    global::System.ArgumentNullException exception = new global::System.ArgumentNullException("i_attachThread");
                    global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                // Attach cannot reach its already-attached check here, because a new instance
                // holds no field yet.
                this.Attach(i_attachAcroField);
                this.m_thread = i_attachThread;
            }
            finally {
            }
        }
        public override string ToString() {
            return this.GetType().FullName;
        }
        public void Attach(global::Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAAcroField i_attachAcroField) {
            try {
                if ((i_attachAcroField == null)) {
                    global::System.ArgumentNullException exception = new global::System.ArgumentNullException("i_attachAcroField");
                    global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                // A wrapper holds one field at a time. Attaching while a field is held throws
                // InvalidOperationException, so swapping fields needs a Detach first.
                if ((this.m_managedAcroField != null)) {
                    global::System.InvalidOperationException exception = new global::System.InvalidOperationException();
                    global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                this.m_managedAcroField = i_attachAcroField;
            }
            finally {
            }
        }
        /// <summary>
        /// Returns the held field and clears it, so Attach may be called again afterwards. Calling
        /// Detach with nothing attached throws InvalidOperationException.
        /// </summary>
        public global::Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAAcroField Detach() {
            global::Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAAcroField returnValue = null;
            try {
                if ((this.m_managedAcroField == null)) {
                    global::System.InvalidOperationException exception = new global::System.InvalidOperationException();
                    global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                returnValue = this.m_managedAcroField;
                this.m_managedAcroField = null;
            }
            finally {
            }
            return returnValue;
        }
        public global::Selnevel.iW.Wrapper.CPDFL.Common.IwAcroFieldType GetAcroType() {
            global::System.Exception wrapperException = null;
            // s keeps the enum's default value if the delegate fails before assigning it.
            global::Selnevel.iW.Wrapper.CPDFL.Common.IwAcroFieldType s = default(global::Selnevel.iW.Wrapper.CPDFL.Common.IwAcroFieldType);
            try {
                this.verifyAccessThreadManaged();
                // The delegate catches everything raised by the managed call, logs it and stores
                // it in wrapperException, so the exception does not propagate out of the delegate.
                // The stored exception is passed to verifyWrapperException once Run returns.
                this.m_thread.Run(new global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.ExecuteProcedureHandler(delegate {
                            try {
                                s = this.m_managedAcroField.GetAcroType();
                            }
                            catch (global::System.Exception exception) {
                                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogErrorException(exception);
                                wrapperException = exception;
                            }
                        }));
                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwCommon.verifyWrapperException(wrapperException);
            }
            finally {
            }
            global::Selnevel.iW.Wrapper.CPDFL.Common.IwAcroFieldType returnAcroFieldType = s;
            return returnAcroFieldType;
        }
        public global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIASignatureField GetSignatureField() {
            global::System.Exception wrapperException = null;
            global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIASignatureField returnSignatureField = null;
            try {
                this.verifyAccessThreadManaged();
                // Same pattern as GetAcroType: the managed call and the wrapping of its result
                // both happen inside the delegate, so a failure in either is captured in
                // wrapperException.
                this.m_thread.Run(new global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.ExecuteProcedureHandler(delegate {
                            try {
                                global::Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIASignatureField managedSignatureField = null;
                                managedSignatureField = this.m_managedAcroField.GetSignatureField();
                                // A null managed signature field yields a null return rather than
                                // a wrapper. A non-null one is wrapped with this object's
                                // m_thread, so its own calls go through the same thread.
                                if ((managedSignatureField != null)) {
                                    returnSignatureField = new global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIASignatureField(managedSignatureField, this.m_thread);
                                }
                            }
                            catch (global::System.Exception exception) {
                                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogErrorException(exception);
                                wrapperException = exception;
                            }
                        }));
                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwCommon.verifyWrapperException(wrapperException);
            }
            finally {
            }
            global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIASignatureField returnValue = returnSignatureField;
            return returnValue;
        }
        public bool GetRect(ref global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_left, ref global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_top, ref global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_right, ref global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_bottom) {
            global::System.Exception wrapperException = null;
            // Results go into locals because an anonymous method cannot capture ref parameters.
            // Each local starts at zero.
            global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_left_returnVale = ((global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED)(0));
            global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_top_returnVale = ((global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED)(0));
            global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_right_returnVale = ((global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED)(0));
            global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_bottom_returnVale = ((global::Selnevel.iW.Wrapper.CPDFL.Common.IW_DALVINIA_FIXED)(0));
            bool returnGetRect = false;
            try {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(new global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.ExecuteProcedureHandler(delegate {
                            try {
                                // The managed GetRect fills the four locals through ref. If it
                                // throws, the locals keep whatever they held at that point.
                                returnGetRect = this.m_managedAcroField.GetRect(ref o_left_returnVale, ref o_top_returnVale, ref o_right_returnVale, ref o_bottom_returnVale);
                            }
                            catch (global::System.Exception exception) {
                                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogErrorException(exception);
                                wrapperException = exception;
                            }
                        }));
                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwCommon.verifyWrapperException(wrapperException);
                // The caller's variables are written only after verifyWrapperException returns. If
                // that call throws, they keep the values passed in.
                o_left = o_left_returnVale;
                o_top = o_top_returnVale;
                o_right = o_right_returnVale;
                o_bottom = o_bottom_returnVale;
            }
            finally {
            }
            // The bool comes straight from the managed GetRect. The coordinates are copied out
            // whether it is true or false.
            return returnGetRect;
        }
        public bool GetReadOnlyFlag(ref bool o_readOnly) {
            global::System.Exception wrapperException = null;
            // As in GetRect, a local stands in for the ref parameter that the anonymous method
            // cannot capture. The flag starts at false.
            bool o_readOnly_returnVale = false;
            bool returnGetReadOnly = false;
            try {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(new global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.ExecuteProcedureHandler(delegate {
                            try {
                                returnGetReadOnly = this.m_managedAcroField.GetReadOnlyFlag(ref o_readOnly_returnVale);
                            }
                            catch (global::System.Exception exception) {
                                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogErrorException(exception);
                                wrapperException = exception;
                            }
                        }));
                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwCommon.verifyWrapperException(wrapperException);
                // Copied out regardless of the returned bool. The return value reports the managed
                // call's result, while o_readOnly carries the flag itself.
                o_readOnly = o_readOnly_returnVale;
            }
            finally {
            }
            return returnGetReadOnly;
        }
        /// <summary>
        /// Guards against a null m_thread, which happens only for instances made with the internal
        /// constructor. Called first in every query, before anything is queued on the thread.
        /// </summary>
        private void verifyAccessThreadManaged() {
            if ((this.m_thread == null)) {
                global::System.InvalidOperationException exception = new global::System.InvalidOperationException();
                global::Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }
        }
    }
}
