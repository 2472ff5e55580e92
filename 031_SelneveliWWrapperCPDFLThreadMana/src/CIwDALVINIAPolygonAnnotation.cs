/*
 * Adds vertex get and set for a polygon annotation on top of the inherited annotation wrapper. The
 * constructor checks both arguments, attaches the managed polygon through the inherited Attach and
 * then sets the inherited CIwThread. Both vertex methods first run the inherited thread check.
 * They then run their managed call inside a delegate on CIwThread.Run, catch and log any exception
 * there, and pass it to CIwCommon.verifyWrapperException after Run returns.
 */
using System;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    public class CIwDALVINIAPolygonAnnotation : CIwDALVINIAAnnotation
    {
        /// <summary>
        /// Downcasts the inherited ManagedAnnotation with as, so it yields null when nothing is
        /// attached or when the attached object is another annotation type. The vertex calls then
        /// throw inside the delegate, where the exception is caught and stored.
        /// </summary>
        private Managed.CIwDALVINIAPolygonAnnotation ManagedPolygonAnnotation
        { 
            get 
            {
                return ManagedAnnotation as Managed.CIwDALVINIAPolygonAnnotation; 
            }
        }

        /// <summary>
        /// Attaches nothing and sets no thread in this class.
        /// </summary>
        internal CIwDALVINIAPolygonAnnotation()
        {            
        }

        /// <summary>
        /// Constructor of the polygon creation class.
        /// </summary>
        /// <param name="CIwDALVINIAPolygonAnnotation">i_attachPolygonAnnotation(Granted object.)</param>
        /// <param name="CIwSynchronousThread">i_attachThread(I delegate the thread.)</param>
        /// <returns>none.</returns>
        public CIwDALVINIAPolygonAnnotation(Managed.CIwDALVINIAPolygonAnnotation i_attachPolygonAnnotation, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Managed.CIwDALVINIAAnnotation convertedManagedPolygonAnnotation = null;

                #region Entering Check.

                if (null == i_attachPolygonAnnotation)
                {
                    var exception = new ArgumentNullException("i_attachPolygonAnnotation");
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

                // The polygon is held as the base managed annotation type before it is handed to
                // the inherited Attach.
                convertedManagedPolygonAnnotation = i_attachPolygonAnnotation;
                Attach(convertedManagedPolygonAnnotation);
                
                // This constructor sets the thread only after Attach has returned.
                CIwThread = i_attachThread;
            }
            finally
            {

            }
        }

        #region Override

        public override String ToString()
        {
            // The result is "Base : " followed by the text of base.ToString().
            return String.Format(CultureInfo.CurrentCulture,
                                 "Base : {0}",
                                 base.ToString());
        }

        #endregion
 
        #region Methods

        /// <summary>
        /// Acquire a vertex of a polygon.
        /// </summary>
        /// <returns>Acquired polygon vertex coordinates.</returns>
        public Common.CIwDALVINIAFixedPoint[] GetVerticesPosition()
        {
            Exception wrapperException = null;
            Common.CIwDALVINIAFixedPoint[] verticesPosition = null;

            try
            {
                verifyAccessThreadManaged();

                // The captured verticesPosition and wrapperException are read after Run returns,
                // so the result depends on Run having completed the delegate.
                CIwThread.Run(delegate
                {
                    try
                    {
                        // The array reference from the managed side is returned unchanged, and it
                        // stays null if the delegate did not assign it.
                        verticesPosition = ManagedPolygonAnnotation.GetVerticesPosition();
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
        /// Set the vertex of the polygon.
        /// </summary>
        /// <param name="i_verticesData">Set polygon vertex coordinates.</param>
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
                        // Vertices are passed to the managed call unchecked. False is returned
                        // unless the managed call returns true.
                        operationResult = ManagedPolygonAnnotation.SetVerticesPosition(i_verticesData);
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

        #endregion
    }
}
