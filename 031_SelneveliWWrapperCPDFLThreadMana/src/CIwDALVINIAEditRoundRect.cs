/*
 * Wraps a managed rounded rectangle and adds one query, GetRoundRadius, to the base operations.
 * The constructor checks the arguments, attaches the managed rectangle and stores the thread, as
 * the other shape wrappers do. GetRoundRadius follows the base pattern: check the thread, run a
 * lambda through CIwThread, pass any caught exception to CIwCommon.verifyWrapperException, then
 * copy the results back. Unlike the base methods, it calls through ManagedEditRoundRect, a cast
 * view of the attached object.
 */
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged {
    using System;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.Managed;

    /// <summary>
    /// DALVINIA 角丸矩形クラス
    /// </summary>
    public class CIwDALVINIAEditRoundRect : CIwDALVINIAEditObject {
        /// <summary>
        /// CIwDALVINIAEditRoundRect プロパティ
        /// </summary>
        /// <value></value>
        private iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditRoundRect ManagedEditRoundRect
        {
            // `as` gives null when the attached managed object is not a CIwDALVINIAEditRoundRect.
            // Attach accepts any managed edit object after a Detach, so this can happen.
            // GetRoundRadius would then hit NullReferenceException inside the delegate, which is
            // caught and recorded like any other failure.
            get { return this.ManagedEditObject as iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditRoundRect; }
        }

        /// <summary>
        /// Leaves the wrapper with no object or thread, through the implicit call to the base's
        /// internal constructor.
        /// </summary>
        internal CIwDALVINIAEditRoundRect()
        {
        }
        /// <summary>
        /// アタッチコンストラクタ
        /// </summary>
        /// <param name="i_attachEditRoundRect"></param>
        /// <param name="i_attachThread"></param>
        public CIwDALVINIAEditRoundRect(iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditRoundRect i_attachEditRoundRect,
                                    CIwSynchronousThread i_attachThread)
        {
            try {
                // The rounded rectangle is held in a base-typed local because Attach takes a
                // managed CIwDALVINIAEditObject.
                iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject attach = null;
                if (i_attachEditRoundRect == null) {
                    ArgumentNullException argumentNullException
                        = new ArgumentNullException("i_attachEditRoundRect");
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

                attach = i_attachEditRoundRect;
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

        /// <summary>
        /// [ GetRoundRadius ]
        /// 現在の角丸の半径を得る
        /// </summary>
        /// <param name="o_radiusX">[OUT]半径</param>
        /// <param name="o_radiusY">[OUT]半径</param>
        public void GetRoundRadius(ref IW_DALVINIA_FIXED o_radiusX, ref IW_DALVINIA_FIXED o_radiusY)
        {
            Exception tmpWrapperException = null;
            try {
                // The thread is checked before the radius copies are made, so a missing thread
                // throws before either ref value is read.
                this.verifyAccessThreadManaged();
                // These copies of the ref parameters exist for the lambda. The incoming radii are
                // passed to the managed call, which may overwrite them.
                IW_DALVINIA_FIXED radiusX = o_radiusX;
                IW_DALVINIA_FIXED radiusY = o_radiusY;
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // Goes through the cast property rather than ManagedEditObject, because
                        // GetRoundRadius is called on the rounded-rectangle type.
                        this.ManagedEditRoundRect.GetRoundRadius(ref radiusX, ref radiusY);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));
                // Both radii are written back together, and only after this check returns.
                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                o_radiusX = radiusX;
                o_radiusY = radiusY;
            }
            finally {
            }
            return;
        }
    }
}
