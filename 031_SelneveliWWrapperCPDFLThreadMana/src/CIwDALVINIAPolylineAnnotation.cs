/*
 * Adds vertex access and end-point style handling for a polyline annotation on top of the
 * inherited annotation wrapper. The constructor checks both arguments, attaches the managed
 * polyline as the base managed annotation type and then sets the inherited CIwThread. Every public
 * method follows one pattern. It runs the inherited thread check, makes its managed call in a
 * delegate on CIwThread.Run, logs and stores any exception caught there, and passes it to
 * CIwCommon.verifyWrapperException after Run returns. GetEndPointStyle moves its two ref values
 * through locals so the delegate can read and write them.
 */
using System;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    public class CIwDALVINIAPolylineAnnotation : CIwDALVINIAAnnotation
    {
        /// <summary>
        /// Downcasts the inherited ManagedAnnotation with as, giving null when nothing is attached
        /// or the attached object is not a polyline. Calls through it then throw inside the
        /// delegate and are caught there.
        /// </summary>
        private Managed.CIwDALVINIAPolylineAnnotation ManagedPolylineAnnotation
        {
            get
            {
                return ManagedAnnotation as Managed.CIwDALVINIAPolylineAnnotation; 
            }
        }

        /// <summary>
        /// Performs no attach and sets no thread in this class.
        /// </summary>
        internal CIwDALVINIAPolylineAnnotation()
        {
        }

        /// <summary>
        /// Constructor of the polyline creation class.
        /// </summary>
        /// <param name="Managed.CIwDALVINIAPolylineAnnotation">i_attachPolylineAnnotation(Granted object.)</param>
        /// <param name="CIwSynchronousThread">i_attachThread(I delegate the thread.)</param>
        /// <returns>none.</returns>
        public CIwDALVINIAPolylineAnnotation(Managed.CIwDALVINIAPolylineAnnotation i_attachPolylineAnnotation, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Managed.CIwDALVINIAAnnotation convertedManagedPolylineAnnotation = null;

                #region Entering Check.

                if (null == i_attachPolylineAnnotation)
                {
                    var exception = new ArgumentNullException("i_attachPolylineAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                if (null == i_attachThread)
                {
                    var exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                // Held as the base managed annotation type before it is passed to the inherited
                // Attach.
                convertedManagedPolylineAnnotation = i_attachPolylineAnnotation;

                Attach(convertedManagedPolylineAnnotation);
                
                // Set only after Attach has returned.
                CIwThread = i_attachThread;
            }
            finally
            {

            }
        }

        #region Override

        /// <summary>
        /// Produces "Base : " followed by the text returned by base.ToString().
        /// </summary>
        public override String ToString()
        {
            return String.Format(CultureInfo.CurrentCulture,
                                 "Base : {0}",
                                 base.ToString());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Acquire a vertex of a polyline.
        /// </summary>
        /// <returns>Acquired polyline vertex coordinates.</returns>
        public Common.CIwDALVINIAFixedPoint[] GetVerticesPosition()
        {
            Exception wrapperException = null;
            Common.CIwDALVINIAFixedPoint[] verticesPosition = null;

            try
            {
                // Throws before any managed call when the inherited thread check fails.
                verifyAccessThreadManaged();
 
                CIwThread.Run(delegate
                {
                    try
                    {
                        // The returned array reference is handed back as is, and it stays null if
                        // the delegate did not assign it.
                        verticesPosition = ManagedPolylineAnnotation.GetVerticesPosition();
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
 
            return verticesPosition;
        }

        /// <summary>
        /// Set the vertex of the polyline.
        /// </summary>
        /// <param name="i_verticesData">Set polyline vertex coordinates.</param>
        /// <returns>If the setting is successful TRUE.</returns>
        public Boolean SetVerticesPosition(Common.CIwDALVINIAFixedPoint[] i_verticesData)
        {
            Exception wrapperException = null;
            Boolean operationResult = false;

            try
            {
                verifyAccessThreadManaged();

                CIwThread.Run(delegate
                {
                    try
                    {
                        // Vertex data goes to the managed call unchecked. The result is false
                        // unless the managed call returns true.
                        operationResult = ManagedPolylineAnnotation.SetVerticesPosition(i_verticesData);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return operationResult;
       }

        /// <summary>
        /// Get the edge style of the polyline.
        /// </summary>
        /// <param name="o_startPointStyle">Starting point stems.</param>
        /// <param name="o_endPointStyle">end point stems.</param>
        /// <returns>If the acquisition is successful TRUE.</returns>
        public Boolean GetEndPointStyle(ref Common.IwEndPointStyle o_startPointStyle, ref Common.IwEndPointStyle o_endPointStyle)
        {
            Exception wrapperException = null;
            Boolean resultGetEndPointStyle = false;
            // Ref parameters cannot be captured by the anonymous method, so both styles are copied
            // into locals first. The incoming values reach the managed call as its starting
            // values.
            Common.IwEndPointStyle startPointStyle = o_startPointStyle;
            Common.IwEndPointStyle endPointStyle = o_endPointStyle;
            try
            {
                verifyAccessThreadManaged();

                CIwThread.Run(delegate
                {
                    try
                    {
                        // The managed call receives the locals by ref and may overwrite either
                        // one.
                        resultGetEndPointStyle = ManagedPolylineAnnotation.GetEndPointStyle(ref startPointStyle, ref endPointStyle);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // Both values are copied back only after verifyWrapperException returns. If it
                // throws, the caller's two variables keep their old values.
                o_startPointStyle = startPointStyle;
                o_endPointStyle = endPointStyle;
            }
            finally
            {
            }
 
            // False unless the managed call returned true.
            return resultGetEndPointStyle;
        }

        /// <summary>
        /// Set the edge shape of the polyline.
        /// </summary>
        /// <param name="i_startPointStyle">Starting point stems.</param>
        /// <param name="i_endPointStyle">end point stems.</param>
        /// <returns>If the setting is successful TRUE.</returns>
        public Boolean SetEndPointStyle(Common.IwEndPointStyle i_startPointStyle, Common.IwEndPointStyle i_endPointStyle)
        {            
            Exception wrapperException = null;
            Boolean resultSetEndPointStyle = false;
            try
            {
                verifyAccessThreadManaged();

                CIwThread.Run(delegate
                {
                    try
                    {
                        // Both styles are forwarded unchecked, and the boolean result comes
                        // straight from the managed call.
                        resultSetEndPointStyle = ManagedPolylineAnnotation.SetEndPointStyle(i_startPointStyle, i_endPointStyle);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
 
            return resultSetEndPointStyle;
        }

        /// <summary>
        /// Make the change of the edge style collectively.
        /// </summary>
        /// <param name="i_defaultEndPointSetting">Option setting of end point of polyline annotation.</param>
        /// <returns>If the setting is successful TRUE.</returns>
        public Boolean SetDefaultEndPoint(Common.CIwEndPointSetting i_defaultEndPointSetting)
        {
            Exception wrapperException = null;
            Boolean resultSetDefaultEndPoint = false;
            try
            {
                verifyAccessThreadManaged();

                CIwThread.Run(delegate
                {
                    try
                    {
                        // The setting object is forwarded as is, null included, and the managed
                        // call decides the result.
                        resultSetDefaultEndPoint = ManagedPolylineAnnotation.SetDefaultEndPoint(i_defaultEndPointSetting);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
 
            // Stays false when the delegate did not assign a value.
            return resultSetDefaultEndPoint;
        }

        #endregion
    }
}
