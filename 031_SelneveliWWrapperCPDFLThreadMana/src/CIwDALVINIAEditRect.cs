/*
 * Typed wrapper for a managed CIwDALVINIAEditRect that adds no operations of its own. The
 * constructor checks the rectangle and the thread, attaches the rectangle through the base Attach
 * and stores the thread. All later calls use the base class's thread-routed methods.
 */
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged {
    using System;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.Managed;

    /// <summary>
    /// DALVINIA 矩形クラス
    /// </summary>
    public class CIwDALVINIAEditRect : CIwDALVINIAEditObject {

        /// <summary>
        /// Leaves the wrapper with no object or thread, through the implicit call to the base's
        /// internal constructor.
        /// </summary>
        internal CIwDALVINIAEditRect()
        {
        }
        /// <summary>
        /// アタッチコンストラクタ
        /// </summary>
        /// <param name="i_attachEditRect"></param>
        /// <param name="i_attachThread"></param>
        public CIwDALVINIAEditRect(iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditRect i_attachEditRect,
                               CIwSynchronousThread i_attachThread)
        {
            try {
                // The rectangle is held in a base-typed local because Attach takes a managed
                // CIwDALVINIAEditObject.
                iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject attach = null;
                // The rectangle is checked before the thread, so when both are null the exception
                // names i_attachEditRect.
                if (i_attachEditRect == null) {
                    ArgumentNullException argumentNullException
                        = new ArgumentNullException("i_attachEditRect");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                               argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }
                if (i_attachThread == null) {
                    ArgumentNullException argumentNullException
                        = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                               argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                attach = i_attachEditRect;
                // The implicit base constructor left nothing attached, so this Attach call cannot
                // hit the already-attached error.
                this.Attach(attach);
                this.CIwThread = i_attachThread;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// ハネムーン防止用ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the runtime full type name, the same value the base override would give.
            return this.GetType().FullName;
        }
    }
}
