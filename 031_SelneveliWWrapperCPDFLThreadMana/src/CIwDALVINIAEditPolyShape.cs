/*
 * Typed wrapper for a managed CIwDALVINIAEditPolyShape that adds no operations of its own. Its
 * constructor checks the shape and the thread, attaches the shape through the base Attach and
 * stores the thread. After that, every call goes through the base class's thread-routed methods.
 */
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged {
    using System;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.Managed;

    /// <summary>
    /// CNPL多角形（折れ線・閉じた図形）
    /// </summary>
    public class CIwDALVINIAEditPolyShape : CIwDALVINIAEditObject {
        /// <summary>
        /// Leaves the wrapper with no object or thread, like the base's internal constructor that
        /// it calls implicitly.
        /// </summary>
        internal CIwDALVINIAEditPolyShape()
        {
        }
        /// <summary>
        /// アタッチコンストラクタ
        /// </summary>
        /// <param name="i_attachEditPolyShape"></param>
        /// <param name="i_attachThread"></param>
        public CIwDALVINIAEditPolyShape(iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditPolyShape i_attachEditPolyShape,
                                    CIwSynchronousThread i_attachThread)
        {
            try {
                // The shape is held in a base-typed local because Attach takes a managed
                // CIwDALVINIAEditObject.
                iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject attach = null;
                // Checks run in the same order as in the base constructor: shape first, then
                // thread.
                if (i_attachEditPolyShape == null) {
                    ArgumentNullException argumentNullException
                        = new ArgumentNullException("i_attachEditPolyShape");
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

                attach = i_attachEditPolyShape;
                // With no explicit base call, the base's parameterless constructor ran first and
                // nothing is attached yet, so Attach succeeds here.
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
