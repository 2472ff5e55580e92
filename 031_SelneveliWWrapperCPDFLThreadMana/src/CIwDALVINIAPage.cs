using System;
using System.Windows;

using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
/// <summary>
/// Thread-managed front for a managed page. Every call on the managed page goes through
/// m_thread.Run. Every wrapper this class returns is built with the same m_thread, so later calls
/// on those objects run on the same worker as the page that created them.
/// </summary>
public class CIwDALVINIAPage
{
        /// <summary>The managed CIwDALVINIAPage instance</summary>
        /// <remarks>m_managedPage</remarks>
        private Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage m_managedPage = null;

        /// <summary>An instance of CIwSynchronousThread</summary>
        /// <remarks>m_thread</remarks>
        private CIwSynchronousThread m_thread = null;

        #region CIwDALVINIAPage (constructor)
        /// <summary>
        /// Leaves both the page and the thread null. m_thread is assigned only by the public
        /// constructor, so every operation on an instance built this way stops in
        /// verifyAccessThreadManaged with InvalidOperationException.
        /// </summary>
        internal CIwDALVINIAPage()
        {

        }

        #region public CIwDALVINIAPage(Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage i_attachPage, CIwSynchronousThread i_attachThread)
        /// <summary>Constructor to acquisition instance of an CIwDALVINIAPage class which attached specified CIwDALVINIAPage</summary>
        /// <param name="i_attachPage">Specify an instance of CIwDALVINIAPage class to use</param>
        /// <param name="i_attachThread">Specify an instance of CIwSynchronousThread class</param>
        /// <exception cref="System.ArgumentNullException">Specified NULL to argument</exception>
        public CIwDALVINIAPage(Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage i_attachPage, CIwSynchronousThread i_attachThread)
        {
            try
            {
                string strTemp = null;
                // The arguments are checked in order and only the first null is reported. When
                // both are null, the exception names i_attachPage.
                if (i_attachPage == null)
                {
                    strTemp = "i_attachPage";
                }
                if ((strTemp == null) && (i_attachThread == null))
                {
                    strTemp = "i_attachThread";
                }

                // The exception is logged before it is thrown, so construction failures reach the
                // log even if the caller swallows them.
                if (strTemp != null)
                {
                    var wrapperException = new ArgumentNullException(strTemp);
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]{wrapperException.Message, wrapperException.InnerException});
                    throw wrapperException;
                }

                // The page is attached before the thread is assigned. If Attach throws, the object
                // is never returned to the caller. On a new instance m_managedPage is still null,
                // so the "already attached" branch of Attach cannot fire here.
                this.Attach(i_attachPage);
                this.m_thread = i_attachThread;
            }
            finally
            {
            }
        }
        #endregion


        #endregion

        #region public override string ToString()
        /// <summary>Output the simple information of CIwDALVINIAPage class</summary>
        /// <returns>The simple information of CIwDALVINIAPage</returns>
        public override string ToString()
        {
            // Returns only the type name and touches neither the page nor the worker thread, so it
            // works on detached instances and from any thread.
            return GetType().FullName;
        }
        #endregion


        #region public void Attach(Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage i_attachPage)
        /// <summary>Acquire an instance of an CIwDALVINIAPage class which attached specified CIwDALVINIAPage</summary>
        /// <param name="i_attachPage">Specify an instance of CIwDALVINIAPage class to use</param>
        /// <exception cref="System.InvalidOperationException">Already exist instance of a dll wrapped</exception>
        /// <exception cref="System.ArgumentNullException">Specified NULL to argument</exception>
        public void Attach(Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage i_attachPage)
        {
            try
            {
                // Runs on the calling thread without going through m_thread. A null argument is
                // rejected, and so is attaching while a page is already held; Detach must be
                // called first. Each rejection is logged before it is thrown.
                if (i_attachPage != null)
                {
                    if (this.m_managedPage != null)
                    {
                            var wrapperException = new InvalidOperationException();
                            CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]{wrapperException.Message, wrapperException.InnerException});
                            throw wrapperException;
                    }
                    // From here on this wrapper holds the managed page, and operations on it are
                    // marshalled to m_thread.
                    this.m_managedPage = i_attachPage;
                }
                else
                {
                    var wrapperException = new ArgumentNullException("i_attachPage");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]{wrapperException.Message, wrapperException.InnerException});
                    throw wrapperException;
                }
            }
            finally
            {
            }
        }
        #endregion

        #region public Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage Detach()
        /// <summary>Separate an instance of an CIwDALVINIAPage class which attached specified CIwDALVINIAPage</summary>
        /// <returns>The CIwDALVINIAPage with which the instance had been separated in the wrapper class</returns>
        /// <exception cref="System.InvalidOperationException">All instances are empty in a dll wrapped</exception>
        public Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage Detach()
        {
            var returnDALVINIAPage = (Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage)null;

            try
            {
                // Detaching when nothing is attached is an error, not a no-op returning null.
                if (this.m_managedPage != null)
                {
                    returnDALVINIAPage = this.m_managedPage;
                    // Ownership passes to the caller. Until Attach is called again, operations
                    // still pass verifyAccessThreadManaged but fail on the worker when they
                    // dereference the null page.
                    this.m_managedPage = null;
                }
                else
                {
                    var wrapperException = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]{wrapperException.Message, wrapperException.InnerException});
                    throw wrapperException;
                }
            }
            finally
            {
            }
            return returnDALVINIAPage;
        }
        #endregion

        #region public void DrawToWindow(Selnevel.iW.Wrapper.CPDFL.Common.CIwDrawingInfo i_pageDrawingInfo, Selnevel.iW.Wrapper.CPDFL.Common.CallBackFunctionHandler i_callBack)
        /// <summary>Restore the page specified to the WPF window</summary>
        /// <param name="i_pageDrawingInfo">The Information for drawing of a page specified with DLL specification of CPDF</param>
        /// <param name="i_callBack">Delegate of callback function</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInvalidDLLStatusException">CallWhisperException(A toolbox other than WPF is used)</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInvalidDataFormatException">Invalid data formatException</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAOutOfBoundsException">OutOfRangeException</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAOutOfMemoryException">InsufficientMemoryException</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInvalidARGException">Parameter range error in the function</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAUnknownException">It was an uncertain exception</exception>
        public void DrawToWindow(Wrapper.CPDFL.Common.CIwDrawingInfo i_pageDrawingInfo, Wrapper.CPDFL.Common.CallBackFunctionHandler i_callBack)
        {
             // Pattern used by every operation below: the delegate catches all exceptions on the
             // worker thread, logs them and stores them in a captured local. Nothing is thrown
             // across the thread boundary from inside Run. The stored exception is read only after
             // Run returns, so this relies on Run not returning before the delegate has finished.
             Exception wrapperException = null;
            try
            {
                // Checked before Run so that no work is queued when no worker thread was assigned.
                // The exception is thrown directly rather than being stored.
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        // All arguments are handed to the managed DrawToWindow unchanged.
                        this.m_managedPage.DrawToWindow(i_pageDrawingInfo, i_callBack);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        // Only the last exception would survive if several were stored, but each
                        // delegate here makes a single managed call, so at most one exception is
                        // recorded.
                        wrapperException = genericEx;
                    }
                });
                // Runs on the calling thread. Any failure recorded by the worker reaches the
                // caller here rather than on the worker. A null value means the managed call
                // completed without an exception.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion
         #region GetSize
        /// <summary>Acquire the size of a page on which the specified data for each processing is stored</summary>
        /// <param name="o_width">The width of the page in the unit of point</param>
        /// <param name="o_height">The height of the page in the unit of point</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        public void GetSize(ref Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_width, ref Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_height)
        {

             Exception wrapperException = null;

             // A state object is needed because ref parameters cannot be captured by a lambda or
             // anonymous method in C#. The ref values are copied into fields, Execute works on
             // those fields by ref on the worker, and the results are copied back afterwards.
             GetSizeState sizeState = new GetSizeState();
             sizeState.this_obj = this;
             sizeState.wrapperException = wrapperException;
             // The caller's current values are copied in first, so the managed GetSize sees them
             // as its starting ref values rather than defaults.
             sizeState.width = o_width;
             sizeState.height = o_height;

            try {
                // Thrown on the calling thread, before the ref values are touched.
                this.verifyAccessThreadManaged();

                // The method group becomes the delegate, so the worker reads and writes
                // sizeState's fields rather than any locals.
                this.m_thread.Run(sizeState.Execute);

                // The ref parameters are written back only after this check returns. If it throws,
                // the caller's o_width and o_height keep the values they had before the call.
                CIwCommon.verifyWrapperException(sizeState.wrapperException);

                // Set ref value to write source
                o_width = sizeState.width;
                o_height = sizeState.height;
            }
            finally {
            }
        }
        #endregion


        #region GetBoundaryBox
        /// <summary>GetBoundaryBox</summary>
        /// <param name="i_boxType">For type boundary box</param>
        /// <param name="i_boxCoordinate">For Coordinate type</param>
        /// <param name="o_left">The coordinates of the left side of the box</param>
        /// <param name="o_top">In box upper box</param>
        /// <param name="o_right">The coordinates on the right side of the box</param>
        /// <param name="o_bottom">The coordinates of the lower side of the box</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        public void GetBoundaryBox(Wrapper.CPDFL.Common.IwPdfBoxType i_boxType, Wrapper.CPDFL.Common.IwCoordinateType i_boxCoordinate, ref Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_left, ref Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_top, ref Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_right, ref Wrapper.CPDFL.Common.IW_DALVINIA_FIXED o_bottom)
        {      
            Exception wrapperException = null;
            
            // Same ref-marshalling scheme as GetSize: in values are copied into BoundaryBoxState,
            // updated on the worker, and copied back on success.
            BoundaryBoxState boxState = new BoundaryBoxState();
            boxState.this_obj = this;
            boxState.i_boxType = i_boxType;
            boxState.i_boxCoordinate = i_boxCoordinate;
            // This copies the null that the local holds at this point. The worker then records any
            // failure in boxState.wrapperException, not in the local.
            boxState.wrapperException = wrapperException;
            boxState.left = o_left;
            boxState.top = o_top;
            boxState.right = o_right;
            boxState.bottom = o_bottom;


            try {
                // Fails before anything is queued, leaving the ref arguments unchanged.
                this.verifyAccessThreadManaged();

                this.m_thread.Run(boxState.Execute);

                // Written back only after the check, so a failed GetBoundaryBox leaves all four
                // ref arguments unchanged.
                CIwCommon.verifyWrapperException(boxState.wrapperException);

                // Set ref value to write source
                o_left = boxState.left;
                o_top = boxState.top;
                o_right = boxState.right;
                o_bottom = boxState.bottom;
            } finally {
            }
        }
        #endregion

        #region SetBoundaryBox
        /// <summary>Set boundary box for page</summary>
        /// <param name="i_boxType">Type you want to set</param>
        /// <param name="i_boxCoordinate">Coordinate type you want to set</param>
        /// <param name="i_left">The coordinates of the left side of the box</param>
        /// <param name="i_top">In box upper box</param>
        /// <param name="i_right">The coordinates on the right side of the box</param>
        /// <param name="i_bottom">The coordinates of the lower side of the box</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public void SetBoundaryBox(   Wrapper.CPDFL.Common.IwPdfBoxType i_boxType
                                    , Wrapper.CPDFL.Common.IwCoordinateType i_boxCoordinate
                                    , Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_left
                                    , Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_top
                                    , Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_right
                                    , Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_bottom)
        {
            // All arguments are passed by value, so the lambda can capture them directly and no
            // state object is needed.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        // Box type, coordinate type and the four edges are passed on unchanged;
                        // their meaning and range are left to the managed page.
                        this.m_managedPage.SetBoundaryBox(i_boxType, i_boxCoordinate, i_left, i_top, i_right, i_bottom);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region RemoveBoundaryBox
        /// <summary>Delete the boundary box for the target page</summary>
        /// <param name="i_boxType">By specify something other than BOX_NONE and BOX_MEDIA you can delete each box</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public void RemoveBoundaryBox(Wrapper.CPDFL.Common.IwPdfBoxType i_boxType)
        {
            // The box type is passed to the managed call as given. Which types can be removed is
            // decided there.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        this.m_managedPage.RemoveBoundaryBox(i_boxType);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }

                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region GetRotate
        /// <summary>Acquire the angle of the target page</summary>
        /// <returns>0 to 359 is based on the current rotation</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInvalidPageException">Nonexistent page</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public int GetRotate()
        {
            // Zero is only the value before the worker runs. It is replaced by the managed result
            // on success.
            int returnRotate = 0;

            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        returnRotate = this.m_managedPage.GetRotate();
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            // Valid only if verifyWrapperException returned without throwing.
            return returnRotate;
        }
        #endregion

        #region SetRotate
        /// <summary>Set the angle of the target page</summary>
        /// <param name="i_rotateAngle">The value you want to set up</param>
        /// <param name="i_absoluteAngle">If true, Angle change from the default value, it becomes a difference from the current value if false</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public void SetRotate(int i_rotateAngle, bool i_absoluteAngle)
        {
            // Whether the angle is taken as absolute or relative is decided by the managed
            // SetRotate from i_absoluteAngle; this wrapper passes both through unchanged.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        this.m_managedPage.SetRotate(i_rotateAngle, i_absoluteAngle);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region ImposePage
        /// <summary>ImposePage1</summary>
        /// <param name="i_sourcePage">As the imposition it applies the page</param>
        /// <param name="io_objectNumber">The object number of XObject that is impose</param>
        /// <param name="i_x">The moving amount in the horizontal axis direction</param>
        /// <param name="i_y">The moving amount in the vertical axis direction</param>
        /// <param name="i_zoom">The value to scaling</param>
        /// <param name="i_rotateAngle">The rotation angle</param>
        /// <param name="i_clipLeft">The cutout position (left)</param>
        /// <param name="i_clipTop">The cutout position (above)</param>
        /// <param name="i_clipRight">The cutout position (right)</param>
        /// <param name="i_clipBottom">The cutout position (bottom)</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public void ImposePage(CIwDALVINIAPage i_sourcePage, ref int? io_objectNumber,   Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_x, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_y, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_zoom, int i_rotateAngle,
                                                                                    Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipLeft, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipTop, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipRight, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipBottom)
        {
            Exception wrapperException = null;

             // ImposePage has a ref parameter, so its arguments travel in a state object for the
             // same reason as in GetSize.
             ImposePageState imposeState = new ImposePageState();
             imposeState.this_obj = this;
             imposeState.i_sourcePage = i_sourcePage;
             imposeState.i_x = i_x;
             imposeState.i_y = i_y;
             imposeState.i_zoom = i_zoom;
             imposeState.i_rotateAngle = i_rotateAngle;
             imposeState.i_clipLeft = i_clipLeft;
             imposeState.i_clipTop = i_clipTop;
             imposeState.i_clipRight = i_clipRight;
             imposeState.i_clipBottom = i_clipBottom;
             // This copies the null that the local holds at this point. Failures are recorded in
             // imposeState.wrapperException by Execute.
             imposeState.wrapperException = wrapperException;
             // io_objectNumber is both input and output. A null is passed through as null, and the
             // value set by the managed ImposePage is returned to the caller.
             imposeState.objectNumber = io_objectNumber;

            try
            {
                this.verifyAccessThreadManaged();

                // The source page is checked on the calling thread before anything is queued. Only
                // a null wrapper is rejected here; a detached source page reaches the worker and
                // passes a null managed page to ImposePage.
                if (imposeState.i_sourcePage != null)
                {
                    this.m_thread.Run(imposeState.Execute);
                }
                else
                {
                    // Named differently because a nested local called wrapperException would clash
                    // with the method's local of the same name in C#.
                    var wrapperException1 = new ArgumentNullException("i_sourcePage");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]{wrapperException1.Message, wrapperException1.InnerException});
                    throw wrapperException1;
                }

                // io_objectNumber is written back only after this check returns, so a failed
                // imposition leaves the caller's value as it was.
                CIwCommon.verifyWrapperException(imposeState.wrapperException);

                // Set ref value to write source
                io_objectNumber = imposeState.objectNumber;
            }
            finally
            {
            }
        }

        /// <summary>ImposePage1</summary>
        /// <param name="i_sourcePage">As the imposition it applies the page</param>
        /// <param name="io_objectNumber">The object number of XObject that is impose</param>
        /// <param name="i_x">The moving amount in the horizontal axis direction</param>
        /// <param name="i_y">The moving amount in the vertical axis direction</param>
        /// <param name="i_zoom">The value to scaling</param>
        /// <param name="i_rotateAngle">The rotation angle</param>
        /// <param name="i_clipLeft">The cutout position (left)</param>
        /// <param name="i_clipTop">The cutout position (above)</param>
        /// <param name="i_clipRight">The cutout position (right)</param>
        /// <param name="i_clipBottom">The cutout position (bottom)</param>
        /// <param name="i_changeToStamp">If true stamps to place to impose on</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public void ImposePage(CIwDALVINIAPage i_sourcePage, ref int? io_objectNumber,   Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_x, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_y, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_zoom, int i_rotateAngle,
                                                                                    Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipLeft, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipTop, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipRight, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipBottom, bool i_changeToStamp)
        {
            Exception wrapperException = null;

             // The stamp overload needs its own state class because the managed call takes the
             // extra i_changeToStamp argument.
             ImposePageStampState imposeState = new ImposePageStampState();
             imposeState.this_obj = this;
             imposeState.i_sourcePage = i_sourcePage;
             imposeState.i_x = i_x;
             imposeState.i_y = i_y;
             imposeState.i_zoom = i_zoom;
             imposeState.i_rotateAngle = i_rotateAngle;
             imposeState.i_clipLeft = i_clipLeft;
             imposeState.i_clipTop = i_clipTop;
             imposeState.i_clipRight = i_clipRight;
             imposeState.i_clipBottom = i_clipBottom;
             imposeState.i_changeToStamp = i_changeToStamp;
             imposeState.wrapperException = wrapperException;
             imposeState.objectNumber = io_objectNumber;

            try
            {
                this.verifyAccessThreadManaged();

                // Same rule as the overload without i_changeToStamp: only a null wrapper is
                // rejected before the worker runs.
                if (imposeState.i_sourcePage != null)
                {
                    this.m_thread.Run(imposeState.Execute);
                }
                else
                {
                    var wrapperException1 = new ArgumentNullException("i_sourcePage");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]{wrapperException1.Message, wrapperException1.InnerException});
                    throw wrapperException1;
                }

                // As in the other overload, the object number is copied back only once the check
                // has returned.
                CIwCommon.verifyWrapperException(imposeState.wrapperException);

                // Set ref value to write source
                io_objectNumber = imposeState.objectNumber;
            }
            finally
            {
            }

        }
        #endregion

         #region AddAcroField
        /// <summary>Register the specified interactive form field for the target page</summary>
        /// <param name="i_acroField">The interactive form field you want to register</param>
        /// <param name="i_shareAcroField">Share interactive form field you want to register (optional)</param>
        /// <returns>If true was successful false otherwise</returns>
        public bool AddAcroField(Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAAcroField i_acroField, Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAAcroField i_shareAcroField)
        {
            Exception wrapperException = null;

            // False is returned only if the managed call reports false. If it threw, the stored
            // exception is passed to verifyWrapperException instead.
            bool returnAddAcroField = false;

            try
            {
                this.verifyAccessThreadManaged();

                 Wrapper.CPDFL.Managed.CIwDALVINIAAcroField acroField = null;
                 Wrapper.CPDFL.Managed.CIwDALVINIAAcroField shareAcroField = null;

                this.m_thread.Run(() =>
                    {
                        try
                        {
                            // Each supplied wrapper gives up its managed field for the duration of
                            // the call, so the managed AddAcroField receives the unwrapped object.
                            // A null wrapper is passed on as null. If Detach throws, the local
                            // stays null and the finally block does not try to reattach it.
                            if (i_acroField != null)
                            {
                                acroField = i_acroField.Detach();
                            }
                            if (i_shareAcroField != null)
                            {
                                shareAcroField = i_shareAcroField.Detach();
                            }
                            // Receives the managed fields detached just above, or null for any
                            // wrapper that was not supplied.
                            returnAddAcroField = this.m_managedPage.AddAcroField(acroField, shareAcroField);
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                        finally{
                            // Reattaching in finally hands each wrapper back its managed field
                            // whether AddAcroField succeeded or threw. The check on the detached
                            // local skips wrappers whose Detach never returned a value.
                            if( i_acroField != null && acroField != null )
                            {
                                i_acroField.Attach(acroField);
                            }
                            if( i_shareAcroField != null && shareAcroField != null )
                            {
                                i_shareAcroField.Attach(shareAcroField);
                            }
                        }
                }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAddAcroField;
        }
        #endregion

        #region DrawToMemory
        /// <summary>To develop the page specified to the memory</summary>
        /// <param name="i_pageDrawingInfo">Webpage specification information bitmap specification information, bitmap restored position designation information, CPDF drawing setting information specified with the DLL of CPDF</param>
        /// <param name="i_callBack">Delegate of callback function</param>
        /// <param name="io_imageBuffer">Output image buffer addresses</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInvalidDataFormatException">Invalid data formatException</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAOutOfBoundsException">OutOfRangeException</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAOutOfMemoryException">InsufficientMemoryException</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInvalidARGException">Parameter range error in the function</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAUnknownException">It was an uncertain exception</exception>
        public void DrawToMemory(Wrapper.CPDFL.Common.CIwDrawingInfo i_pageDrawingInfo, Wrapper.CPDFL.Common.CallBackFunctionHandler i_callBack,
                                ref byte[] io_imageBuffer)
        {
            // DrawToMemory takes the image buffer by ref, so the buffer travels through
            // DrawToMemoryState.
            Exception wrapperException = null;

             DrawToMemoryState drawState = new DrawToMemoryState();
             drawState.this_obj = this;
             drawState.i_pageDrawingInfo = i_pageDrawingInfo;
             drawState.i_callBack = i_callBack;
             drawState.wrapperException = wrapperException;
             // The caller's buffer reference is passed in, so the managed DrawToMemory receives it
             // as its ref argument and may fill it or replace it.
             drawState.imageBuffer = io_imageBuffer;

            try
            {
                // Thrown before the buffer is copied in or out, so io_imageBuffer is left
                // unchanged.
                this.verifyAccessThreadManaged();

                this.m_thread.Run(drawState.Execute);

                // Set ref value to write source
                io_imageBuffer = drawState.imageBuffer;

                // The buffer has already been copied back to io_imageBuffer above, before this
                // check. The caller therefore receives whatever reference the worker left in
                // drawState.imageBuffer even when an error was recorded. This order differs from
                // GetSize and GetBoundaryBox, which write back only after the check.
                CIwCommon.verifyWrapperException(drawState.wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region RemoveAcroField
        /// <summary>Delete the AcroField from the target page</summary>
        /// <param name="i_objectNumber">Target AcroField of the object number</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public void RemoveAcroField(int i_objectNumber)
        {
            // The object number is passed through unchanged; what happens when nothing matches it
            // is decided by the managed page.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        this.m_managedPage.RemoveAcroField(i_objectNumber);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region GetAcroField
        /// <summary>Acquire an instance of AcroField registered on the target page</summary>
        /// <param name="i_objectNumber">Target AcroField of the object number</param>
        /// <returns>The instance of AcroField specified with the argument(null if not already registered)</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAAcroField GetAcroField(int i_objectNumber)
        {
            // The managed field is wrapped with this page's thread, so calls on the returned field
            // run on the same worker.
            Exception wrapperException = null;

            var returnAcroField = (CIwDALVINIAAcroField)null;

            try
            {
                this.verifyAccessThreadManaged();

                 this.m_thread.Run
                (       () =>
                        {
                            try
                            {
                                Wrapper.CPDFL.Managed.CIwDALVINIAAcroField acroField = null;
                                acroField = this.m_managedPage.GetAcroField(i_objectNumber);
                                // Unlike GetPieceInfo and GetAnnotationByID, there is no null
                                // check before wrapping. Whatever the CIwDALVINIAAcroField constructor
                                // does with a null managed field decides the result, and any
                                // exception it raises is caught and stored like one from the
                                // managed call.
                                returnAcroField = new CIwDALVINIAAcroField( acroField
                                                                        , this.m_thread );
                            }
                            catch (Exception genericEx)
                            {
                                CIwDefines.LOGGER.LogErrorException(genericEx);
                                wrapperException = genericEx;
                            }
                        }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAcroField;
        }
        #endregion

        #region GetAcroFieldObjectNumber
        /// <summary>Acquire all the object number of the interactive form field specified type</summary>
        /// <param name="i_acroFieldType">A hexadecimal value recorded types interactive form field we are looking for</param>
        /// <returns>Object numbers of each interactive form field of a certain type an Empty checked next to IwDALVINIACtrlAllIWAcro in Parameter</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public int[] GetAcroFieldObjectNumber(Wrapper.CPDFL.Common.IwAcroFieldType i_acroFieldType)
        {
            // The array from the managed page is returned as it is, with no copy and no wrapping.
            // Null is returned only if the managed call returns null.
            Exception wrapperException = null;

            var returnNumberArray = (int[])null;

            try
            {                
                this.verifyAccessThreadManaged();

                this.m_thread.Run
                (
                    () =>
                    {
                        try
                        {
                            returnNumberArray = this.m_managedPage.GetAcroFieldObjectNumber(i_acroFieldType);
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnNumberArray;
        }
        #endregion

        #region GetNumAnnotations
        /// <summary>Gets number of annotation</summary>
        /// <returns>Number of annotation</returns>
        [CLSCompliant(false)]
        public uint GetNumAnnotations()
        {
            // Zero is the value before the worker runs. On success the managed count replaces it.
            Exception wrapperException = null;

            var returnGetNumAnnotations = 0U;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run
                (
                    () =>
                    {
                        try
                        {
                            returnGetNumAnnotations = this.m_managedPage.GetNumAnnotations();
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnGetNumAnnotations;
        }
        #endregion

        #region GetContentsEditor
        /// <summary>Generate an editor object for editing the text of the specified page</summary>
        /// <param name="io_patternMatchingOption">The option of pattern matching you specify</param>
        /// <returns>The CIwDALVINIAContentsEditor in this document(check "null" when failed)</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAContentsEditor GetContentsEditor(ref Wrapper.CPDFL.Common.IwPatternMatchingOption io_patternMatchingOption)
        {
            Exception wrapperException = null;

            // The result is returned from editorState, which the worker fills. This local keeps
            // its null value.
            var returnContentsEditor = (CIwDALVINIAContentsEditor)null;

             // The pattern-matching option is a ref parameter, so it travels through state
             // objects. editorState carries the result and any exception; editorRunState carries
             // the option and does the work.
             ContentsEditorState editorState = new ContentsEditorState();
             editorState.this_obj = this;
             editorState.wrapperException = wrapperException;
             editorState.returnContentsEditor = returnContentsEditor;

            try
            {
                 ContentsEditorRunState editorRunState = new ContentsEditorRunState();
                 editorRunState.parent = editorState;
                this.verifyAccessThreadManaged();

                // Copied in only after the thread check, so the managed GetContentsEditor receives
                // the caller's option as its starting ref value.
                editorRunState.option = io_patternMatchingOption;

                this.m_thread.Run(editorRunState.Execute);

                // io_pattern MatchingOption is copied back only after this check, so a failed call
                // leaves the caller's option unchanged.
                CIwCommon.verifyWrapperException(editorState.wrapperException);

                // Set ref value to write source
                io_patternMatchingOption = editorRunState.option;
            }
            finally
            {
            }
            // Set on the worker by ContentsEditorRunState.Execute; it stays null if that call
            // threw before assigning it.
            return editorState.returnContentsEditor;

        }
        #endregion

        #region CreatePieceInfo
        /// <summary>Create a PieceInfo data dictionary for the page</summary>
        /// <param name="i_key">Key specified PieceInfo data dictionary creation</param>
        /// <param name="i_inputData">Specify the PieceInfo data created in a DIC format</param>
        /// <returns>If the operation fails you will return a new PieceInfo (null)</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAPieceInfo CreatePieceInfo(string i_key, byte[] i_inputData)
        {
            // The key and the data array are passed to the managed CreatePieceInfo unchanged.
            // Whether they are copied there is not decided here.
            Exception wrapperException = null;

            var returnPieceInfo = (CIwDALVINIAPieceInfo)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try 
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAPieceInfo pieceInfo = null;
                        pieceInfo = this.m_managedPage.CreatePieceInfo(i_key, i_inputData);
                        // Wrapped without a null check, unlike GetPieceInfo. A null result from
                        // CreatePieceInfo goes straight to the CIwDALVINIAPieceInfo constructor.
                        returnPieceInfo = new CIwDALVINIAPieceInfo(pieceInfo
                                                                , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnPieceInfo;
        }
        #endregion

        #region CreatePopupAnnotation
        /// <summary>Popup annotation specified above crate the page</summary>
        /// <param name="i_annotRect">Rectangle of popup annotation to byte unit</param>
        /// <param name="i_parentAnnotation">It indicates the annotation of the popup on the parent</param>
        /// <returns>An instance of the popup annotation that was created(Empty if the creation failed)</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAPopupAnnotation CreatePopupAnnotation(Wrapper.CPDFL.Common.CIwDALVINIAFixedRect i_annotRect, CIwDALVINIAAnnotation i_parentAnnotation)
        {
            Exception wrapperException = null;

            var popupAnnotation = (CIwDALVINIAPopupAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAPopupAnnotation popupAnnotationManaged = null;
                        // The parent annotation is unwrapped on the worker. A null
                        // i_parentAnnotation throws here inside the try and is recorded, not
                        // thrown on the caller's thread.
                        Wrapper.CPDFL.Managed.CIwDALVINIAAnnotation parentAnnotationManaged = i_parentAnnotation.ManagedAnnotation;
                        popupAnnotationManaged = this.m_managedPage.CreatePopupAnnotation(i_annotRect, parentAnnotationManaged);
                        // The popup wrapper shares this page's thread, so later calls on it are
                        // serialised with calls on this page.
                        popupAnnotation = new CIwDALVINIAPopupAnnotation(popupAnnotationManaged
                                                                        , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return popupAnnotation;
        }
        #endregion

        #region GetPieceInfo
        /// <summary>Acquire a PieceInfo data dictionary for the page</summary>
        /// <returns>An instance of the acquired PieceInfo(null if it did not exist)</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAPieceInfo GetPieceInfo()
        {
            Exception wrapperException = null;

            var returnPieceInfo = (CIwDALVINIAPieceInfo)null;
            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAPieceInfo pieceInfo = null;
                        pieceInfo = this.m_managedPage.GetPieceInfo();
                        // A page without PieceInfo returns null to the caller rather than a
                        // wrapper around null.
                        if (pieceInfo != null)
                        {
                            returnPieceInfo = new CIwDALVINIAPieceInfo(pieceInfo, this.m_thread);
                        }
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnPieceInfo;
        }
        #endregion

        #region RemovePieceInfo
        /// <summary>Delete the PieceInfo data dictionary for the page</summary>
        /// <returns>If true it succeeds otherwise to false</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public bool RemovePieceInfo()
        {
            Exception wrapperException = null;

            // False is returned only if the managed RemovePieceInfo reports false. If it threw,
            // the stored exception is handled instead.
            var returnRemovePieceInfo = false;
            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        returnRemovePieceInfo = this.m_managedPage.RemovePieceInfo();
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnRemovePieceInfo;
        }
        #endregion

        #region CreateFreeTextAnnotation
        /// <summary>In the page I want to create a FreeText annotation</summary>
        /// <param name="i_annotRect">Rectangle of FreeText annotation in bite units</param>
        /// <param name="i_pathState">Display state information</param>
        /// <param name="i_calloutPosition">2 call out numbers of elements of an array of type IW_DALVINIA_FIXEDPOINT or three call out array of elements of type IW_DALVINIA_FIXEDPOINT</param>
        /// <param name="i_endStyle">Type of terminal line</param>
        /// <param name="i_endPointSetting">Size of the terminal point</param>
        /// <param name="i_textArray">String array paragraph</param>
        /// <param name="i_stateArray">Set by hypothesis the string information array</param>
        /// <param name="i_fontEmbed">Set to embed the font to a document</param>
        /// <returns>If it succeeds it returns an instance of the FreeText annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAFreeTextAnnotation CreateFreeTextAnnotation(  Wrapper.CPDFL.Common.CIwDALVINIAFixedRect i_annotRect
                                                                , Wrapper.CPDFL.Common.CIwPathState i_pathState
                                                                , Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint[] i_calloutPosition
                                                                , Wrapper.CPDFL.Common.IwEndPointStyle i_endStyle
                                                                , Wrapper.CPDFL.Common.CIwEndPointSetting i_endPointSetting
                                                                , string[] i_textArray
                                                                , Wrapper.CPDFL.Common.CIwCharState[] i_stateArray
                                                                , bool i_fontEmbed)
        {
            // Every argument, including the callout, text and state arrays, is passed to the
            // managed CreateFreeTextAnnotation unchanged. Array lengths and their correspondence
            // are checked, if at all, by the managed page.
            Exception wrapperException = null;

            var returnFreeTextAnnotation = (CIwDALVINIAFreeTextAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAFreeTextAnnotation freeTextAnnotation = null;

                        freeTextAnnotation = this.m_managedPage.CreateFreeTextAnnotation(   i_annotRect
                                                                                            , i_pathState
                                                                                            , i_calloutPosition
                                                                                            , i_endStyle
                                                                                            , i_endPointSetting
                                                                                            , i_textArray
                                                                                            , i_stateArray
                                                                                            , i_fontEmbed );
                        // The managed result is wrapped with this page's thread, whether or not it
                        // is null.
                        returnFreeTextAnnotation = new CIwDALVINIAFreeTextAnnotation( freeTextAnnotation
                                                                                    , this.m_thread );
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnFreeTextAnnotation;
        }
        #endregion

        #region CreateLineAnnotation
        /// <summary>In the page to create a Line annotation</summary>
        /// <param name="i_start">Start point</param>
        /// <param name="i_end">The end point</param>
        /// <param name="i_pathState">Display state information</param>
        /// <param name="i_startStyle">Start type</param>
        /// <param name="i_endStyle">Type of terminal</param>
        /// <param name="i_defaultSetting">Size of terminal points</param>
        /// <returns>If it succeeds it returns an instance of Line annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIALineAnnotation CreateLineAnnotation(  Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint i_start, Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint i_end
                                                            , Wrapper.CPDFL.Common.CIwPathState i_pathState, Wrapper.CPDFL.Common.IwEndPointStyle i_startStyle
                                                            , Wrapper.CPDFL.Common.IwEndPointStyle i_endStyle ,Wrapper.CPDFL.Common.CIwEndPointSetting i_defaultSetting)
        {
            // Start and end styles are passed separately, with one shared end-point setting for
            // both.
            Exception wrapperException = null;

            var returnLineAnnotation = (CIwDALVINIALineAnnotation)null;
            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIALineAnnotation lineAnnotation = null;
                        lineAnnotation = this.m_managedPage.CreateLineAnnotation(   i_start, i_end, i_pathState
                                                                                    , i_startStyle, i_endStyle, i_defaultSetting);
                        // Wrapped with this page's thread, without a null check.
                        returnLineAnnotation = new CIwDALVINIALineAnnotation(lineAnnotation, this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnLineAnnotation;
        }
        #endregion

        #region CreateSquareAnnotation
        /// <summary>In the page to create a Square annotation</summary>
        /// <param name="i_annotRect">Rectangle of annotation in bite units</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns the instance of Square annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIASquareAnnotation CreateSquareAnnotation(Wrapper.CPDFL.Common.CIwDALVINIAFixedRect i_annotRect, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            // Same pattern as CreateCircleAnnotation: the rectangle and path state are passed
            // through, and the result is wrapped with this page's thread.
            Exception wrapperException = null;

            var returnSquareAnnotation = (CIwDALVINIASquareAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIASquareAnnotation squareAnnotation = null;
                        squareAnnotation = this.m_managedPage.CreateSquareAnnotation(i_annotRect, i_pathState);
                        returnSquareAnnotation = new CIwDALVINIASquareAnnotation(squareAnnotation
                                                                                , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnSquareAnnotation;
        }
        #endregion

        #region CreateCircleAnnotation
        /// <summary>Create a Circle annotation to a page</summary>
        /// <param name="i_annotRect">Rectangle of Circle annotation in bite units</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds returns an instance of Circle annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIACircleAnnotation CreateCircleAnnotation(Wrapper.CPDFL.Common.CIwDALVINIAFixedRect i_annotRect, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            // Same pattern as CreateSquareAnnotation, differing only in the managed call and the
            // wrapper type.
            Exception wrapperException = null;

            var returnCircleAnnotation = (CIwDALVINIACircleAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIACircleAnnotation circleAnnotation = null;
                        circleAnnotation = this.m_managedPage.CreateCircleAnnotation(i_annotRect, i_pathState);
                        returnCircleAnnotation = new CIwDALVINIACircleAnnotation(circleAnnotation
                                                                                , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnCircleAnnotation;
        }
        #endregion

        #region CreateStampAnnotation
        /// <summary>In the page to create a Stamp annotation</summary>
        /// <param name="i_annotRect">Rectangle of annotation in bite units</param>
        /// <returns>If it succeeds it returns an instance of Stamp annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAStampAnnotation CreateStampAnnotation(Wrapper.CPDFL.Common.CIwDALVINIAFixedRect i_annotRect)
        {
            // Only a rectangle is passed, no path state. The result is wrapped with this page's
            // thread.
            Exception wrapperException = null;

            var returnStampAnnotation = (CIwDALVINIAStampAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAStampAnnotation stampAnnotation = null;
                        stampAnnotation = this.m_managedPage.CreateStampAnnotation(i_annotRect);
                        returnStampAnnotation = new CIwDALVINIAStampAnnotation(stampAnnotation
                                                                            , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnStampAnnotation;
        }
        #endregion

        #region CreateHighlightAnnotation
        /// <summary>In the page to create a Highlight annotation</summary>
        /// <param name="i_editTextArray">EditText array</param>
        /// <param name="i_charRangeArray">Character range array</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of Highlight annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAHighlightAnnotation CreateHighlightAnnotation(CIwDALVINIAEditText[] i_editTextArray, Wrapper.CPDFL.Common.CIwCharRange[] i_charRangeArray,Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAHighlightAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        // The thread-managed EditText wrappers are unwrapped on the worker. A null
                        // array, or a null element, throws here inside the try and is recorded. An
                        // empty array produces an empty managed array.
                        Wrapper.CPDFL.Managed.CIwDALVINIAEditText[] editTextData = new Wrapper.CPDFL.Managed.CIwDALVINIAEditText[i_editTextArray.Length];
                        for (var i = 0; i < i_editTextArray.Length; i++)
                        {
                            editTextData[i] = i_editTextArray[i].ManagedEditText;
                        }

                        Wrapper.CPDFL.Managed.CIwDALVINIAHighlightAnnotation highliteAnnotation = null;
                        // The char-range array is passed as given and is not checked against the
                        // edit-text array here.
                        highliteAnnotation = this.m_managedPage.CreateHighlightAnnotation(editTextData, i_charRangeArray, i_pathState);
                        returnAnnotation = new CIwDALVINIAHighlightAnnotation(highliteAnnotation
                                                                            , this.m_thread );
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
         #endregion

        #region CreateUnderlineAnnotation
        /// <summary>In the page to create a Underline annotation</summary>
        /// <param name="i_editTextArray">EditText array</param>
        /// <param name="i_charRangeArray">Character range array</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of Underline annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAUnderlineAnnotation CreateUnderlineAnnotation(CIwDALVINIAEditText[] i_editTextArray, Wrapper.CPDFL.Common.CIwCharRange[] i_charRangeArray, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAUnderlineAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        // Same unwrapping as in the edit-text overload of
                        // CreateHighlightAnnotation, with the same handling of null and empty
                        // arrays.
                        Wrapper.CPDFL.Managed.CIwDALVINIAEditText[] editTextData = new Wrapper.CPDFL.Managed.CIwDALVINIAEditText[i_editTextArray.Length];
                        for (var i = 0; i < i_editTextArray.Length; i++)
                        {
                            editTextData[i] = i_editTextArray[i].ManagedEditText;
                        }

                        Wrapper.CPDFL.Managed.CIwDALVINIAUnderlineAnnotation underlineAnnotation = null;
                        underlineAnnotation = this.m_managedPage.CreateUnderlineAnnotation(editTextData, i_charRangeArray, i_pathState);
                        returnAnnotation = new CIwDALVINIAUnderlineAnnotation(underlineAnnotation
                                                                            , this.m_thread );
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
         #endregion

        #region CreateStrikeOutAnnotation
        /// <summary>In the page to create a StrikeOut annotation</summary>
        /// <param name="i_editTextArray">EditText array</param>
        /// <param name="i_charRangeArray">Character range array</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of StrikeOut annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAStrikeOutAnnotation CreateStrikeOutAnnotation(CIwDALVINIAEditText[] i_editTextArray, Wrapper.CPDFL.Common.CIwCharRange[] i_charRangeArray, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAStrikeOutAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        // Same unwrapping as in the edit-text overload of
                        // CreateHighlightAnnotation, with the same handling of null and empty
                        // arrays.
                        Wrapper.CPDFL.Managed.CIwDALVINIAEditText[] editTextData = new Wrapper.CPDFL.Managed.CIwDALVINIAEditText[i_editTextArray.Length];
                        for (var i = 0; i < i_editTextArray.Length; i++)
                        {
                            editTextData[i] = i_editTextArray[i].ManagedEditText;
                        }

                        Wrapper.CPDFL.Managed.CIwDALVINIAStrikeOutAnnotation strikeOutAnnotation = null;
                        strikeOutAnnotation = this.m_managedPage.CreateStrikeOutAnnotation(editTextData, i_charRangeArray, i_pathState);
                        returnAnnotation = new CIwDALVINIAStrikeOutAnnotation(strikeOutAnnotation
                                                                            , this.m_thread );
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
         #endregion

        #region CreatePolygonAnnotation
        /// <summary>In the page to create a Polygon annotation</summary>
        /// <param name="i_verticesData">Data array of vertex</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of Polygon annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAPolygonAnnotation CreatePolygonAnnotation(Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint[] i_verticesData, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            // The vertex array is passed through unchanged; how few vertices are accepted is
            // decided by the managed page.
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAPolygonAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAPolygonAnnotation polygonAnnotation = null;
                        polygonAnnotation = this.m_managedPage.CreatePolygonAnnotation(i_verticesData, i_pathState);
                        returnAnnotation = new CIwDALVINIAPolygonAnnotation(polygonAnnotation
                                                                            , this.m_thread );
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
        #endregion

        #region CreatePolylineAnnotation
        /// <summary>In the page to create a Polyline annotation</summary>
        /// <param name="i_verticesData">Data array of vertex</param>
        /// <param name="i_pathState">Display state information</param>
        /// <param name="i_startStyle">Start type</param>
        /// <param name="i_endStyle">Type of terminal</param>
        /// <param name="i_defaultSetting">Size of terminal points</param>
        /// <returns>If it succeeds it returns an instance of Polyline annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAPolylineAnnotation CreatePolylineAnnotation(Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint[] i_verticesData, Wrapper.CPDFL.Common.CIwPathState i_pathState
                                                                , Wrapper.CPDFL.Common.IwEndPointStyle i_startStyle, Wrapper.CPDFL.Common.IwEndPointStyle i_endStyle
                                                                , Wrapper.CPDFL.Common.CIwEndPointSetting i_defaultSetting)
        {
            // Same vertex handling as CreatePolygonAnnotation, plus the start and end styles and
            // the end-point setting.
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAPolylineAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAPolylineAnnotation polyLineAnnotation = null;
                        polyLineAnnotation = this.m_managedPage.CreatePolylineAnnotation( i_verticesData, i_pathState
                                                                                         , i_startStyle, i_endStyle
                                                                                         , i_defaultSetting );
                        returnAnnotation = new CIwDALVINIAPolylineAnnotation( polyLineAnnotation
                                                                            , this.m_thread );
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
        #endregion

        #region CreateInkAnnotation
        /// <summary>In the page to create a Ink annotation</summary>
        /// <param name="i_verticesData">Data array of vertex</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of Ink annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAInkAnnotation CreateInkAnnotation(Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint[] i_verticesData, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            // Ink takes the same vertex-array form as Polygon and Polyline in this wrapper.
            Exception wrapperException = null;

            var returnInkAnnotation = (CIwDALVINIAInkAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAInkAnnotation inkAnnotation = null;
                        inkAnnotation = this.m_managedPage.CreateInkAnnotation(i_verticesData, i_pathState);
                        returnInkAnnotation = new CIwDALVINIAInkAnnotation(inkAnnotation
                                                                        , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnInkAnnotation;
        }
        #endregion

        #region CreateHighlightAnnotation
        /// <summary>In the page to create a Highlight annotation</summary>
        /// <param name="i_quadInfoArray">I_quad_Info array</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of Highlight annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAHighlightAnnotation CreateHighlightAnnotation(Wrapper.CPDFL.Common.CIwQuadInfo[] i_quadInfoArray, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            // The quad-info overload needs no unwrapping, because CIwQuadInfo comes from the
            // Common namespace and is passed straight through.
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAHighlightAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAHighlightAnnotation highlightAnnotation = null;
                        highlightAnnotation = this.m_managedPage.CreateHighlightAnnotation(i_quadInfoArray, i_pathState);
                        returnAnnotation = new CIwDALVINIAHighlightAnnotation(highlightAnnotation
                                                                            , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
        #endregion

        #region CreateUnderlineAnnotation
        /// <summary>In the page to create a Underline annotation</summary>
        /// <param name="i_quadInfoArray">I_quad_Info array</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of Underline annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAUnderlineAnnotation CreateUnderlineAnnotation(Wrapper.CPDFL.Common.CIwQuadInfo[] i_quadInfoArray, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            // Quad-info overload: the array is passed straight through, with no unwrapping as in
            // the edit-text version.
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAUnderlineAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAUnderlineAnnotation underlineAnnotation = null;
                        underlineAnnotation = this.m_managedPage.CreateUnderlineAnnotation(i_quadInfoArray, i_pathState);
                        returnAnnotation = new CIwDALVINIAUnderlineAnnotation(underlineAnnotation
                                                                            , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
        #endregion

        #region CreateStrikeOutAnnotation
        /// <summary>In the page to create a StrikeOut annotation</summary>
        /// <param name="i_quadInfoArray">I_quad_Info array</param>
        /// <param name="i_pathState">Display state information</param>
        /// <returns>If it succeeds it returns an instance of StrikeOut annotation that was created Empty otherwise</returns>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAInsufficientInformationException">Insufficient information of a document</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIAArgumentNULLException">Specified NULL to argument</exception>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.AllErrorInformation.CIwDALVINIANotSupportedException">It's a protection document</exception>
        public CIwDALVINIAStrikeOutAnnotation CreateStrikeOutAnnotation(Wrapper.CPDFL.Common.CIwQuadInfo[] i_quadInfoArray, Wrapper.CPDFL.Common.CIwPathState i_pathState)
        {
            // Quad-info overload: the array is passed straight through, with no unwrapping as in
            // the edit-text version.
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAStrikeOutAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAStrikeOutAnnotation strikeOutAnnotation = null;
                        strikeOutAnnotation = this.m_managedPage.CreateStrikeOutAnnotation(i_quadInfoArray, i_pathState);
                        returnAnnotation = new CIwDALVINIAStrikeOutAnnotation(strikeOutAnnotation
                                                                            , this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
        #endregion

        #region GetAnnotation
        /// <summary>Gets the annotation instance for the specified index</summary>
        /// <param name="i_index">Index number</param>
        /// <returns>Specifies an instance of the annotation class or an instance that inherits the specified index</returns>
        [CLSCompliant(false)]
        public CIwDALVINIAAnnotation GetAnnotation(uint i_index)
        {
            Exception wrapperException = null;

            var returnAnnotation = (CIwDALVINIAAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                                    {
                                        try
                                        {
                                            Wrapper.CPDFL.Managed.CIwDALVINIAAnnotation annotation = null;
                                            annotation = this.m_managedPage.GetAnnotation(i_index);
                                            // CreateAnnotationInstance builds the wrapper for the
                                            // managed annotation, bound to this page's thread.
                                            // There is no null check here, unlike
                                            // GetAnnotationByID.
                                            returnAnnotation = CIwCommon.CreateAnnotationInstance(annotation
                                                                                                    , this.m_thread);
                                        }
                                        catch(Exception genericEx)
                                        {
                                            CIwDefines.LOGGER.LogErrorException(genericEx);
                                            wrapperException = genericEx;
                                        }
                                    });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
        #endregion

        #region GetAnnotationByID

        /// <summary>Gets the annotation instance for the specified Id</summary>
        /// <param name="i_id">Id serial number</param>
        /// <returns>Find the specified Id and instance</returns>
        [CLSCompliant(false)]
        public CIwDALVINIAAnnotation GetAnnotationByID(uint i_id)
        {
            Exception wrapperException = null;

            CIwDALVINIAAnnotation returnAnnotation = null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                                    {
                                        try
                                        {
                                            Wrapper.CPDFL.Managed.CIwDALVINIAAnnotation annotation = null;
                                            annotation = this.m_managedPage.GetAnnotationByID(i_id);
                                            // An unknown id returns null to the caller without
                                            // calling CreateAnnotationInstance.
                                            if (annotation != null)
                                            {
                                                returnAnnotation = CIwCommon.CreateAnnotationInstance( annotation
                                                                                                        , this.m_thread );
                                            }
                                        }
                                        catch (Exception genericEx)
                                        {
                                            CIwDefines.LOGGER.LogErrorException(genericEx);
                                            wrapperException = genericEx;
                                        }
                                    });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotation;
        }
        #endregion

         #region RemoveAnnotation
        /// <summary>Delete the annotation</summary>
        /// <param name="i_targetIndex">Index number of the target annotation</param>
        /// <returns>If true it deletes successfully otherwise to false</returns>
        [CLSCompliant(false)]
        public bool RemoveAnnotation(uint[] i_targetIndex)
        {
            // The index array is passed through unchanged; indices are interpreted by the managed
            // page. False is returned only if the managed call reports false.
            Exception wrapperException = null;

            bool returnRemoveAnnotation = false;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run
                (
                    () =>
                    {
                        try
                        {
                            returnRemoveAnnotation = this.m_managedPage.RemoveAnnotation(i_targetIndex);
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    }
                );
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnRemoveAnnotation;
        }
        #endregion

        #region MoveAnnotation
        /// <summary>Move an annotation</summary>
        /// <param name="i_targetIndex">An array of index numbers of the target annotation</param>
        /// <param name="i_displacementX">Horizontal amount of movement</param>
        /// <param name="i_displacementY">Vertical amount of movement</param>
        [CLSCompliant(false)]
        public void MoveAnnotation(uint[] i_targetIndex, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_displacementX, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_displacementY)
        {
            // Relative move: the same X and Y displacement applies to every index in
            // i_targetIndex.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(
                    () =>
                    {
                        try                 
                        {
                            this.m_managedPage.MoveAnnotation(i_targetIndex, i_displacementX, i_displacementY );
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region MoveAnnotation
        /// <summary>Move annotation</summary>
        /// <param name="i_targetIndex">An array of index numbers of the target annotation</param>
        /// <param name="i_point">You move to designated coordinates</param>
        /// <param name="i_corner">Corners of the annotation to move</param>
        [CLSCompliant(false)]
        public void MoveAnnotation(uint[] i_targetIndex, Wrapper.CPDFL.Common.CIwDALVINIAFixedPoint i_point, Wrapper.CPDFL.Common.IwCorner i_corner)
        {
            // Absolute move: the chosen corner of the targets is placed at i_point, and the
            // managed overload is selected by the argument types.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(       
                    () =>
                    {
                        try
                        {
                            this.m_managedPage.MoveAnnotation(i_targetIndex, i_point, i_corner);
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region ChangeAnnotationOrder
        /// <summary>Change the depth relationship between an annotation and another</summary>
        /// <param name="i_targetIndex">Array of targets to be deepened index numbers of the annotations</param>
        /// <param name="i_overlapOrder">Forward deepen change annotation or to before</param>
        [CLSCompliant(false)]
        public void ChangeAnnotationOrder(uint[] i_targetIndex, Wrapper.CPDFL.Common.IwOverlapOrder i_overlapOrder)
        {
            // The order value is passed as given, and how it applies to several indices is decided
            // by the managed page.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(
                () =>
                {
                    try
                    {
                        this.m_managedPage.ChangeAnnotationOrder(i_targetIndex, i_overlapOrder);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region CreateRedactAnnotation

        /// <summary>Create an redact annotation</summary>
        /// <param name="hDQuadArray">I_dquad array</param>
        /// <param name="i_RedactColor">Redact of text color</param>
        /// <returns>Return redact annotation instance</returns>
        public CIwDALVINIARedactAnnotation CreateRedactAnnotation(Wrapper.CPDFL.Common.CIwDQuad[] hDQuadArray, int i_RedactColor)
        {
            // The quad array and colour value are passed unchanged, and the result is wrapped with
            // this page's thread without a null check.
            Exception wrapperException = null;

            var redactAnnotation = (CIwDALVINIARedactAnnotation)null;

            try
            {
                this.verifyAccessThreadManaged();
                this.m_thread.Run
                (
                () =>
                {
                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIARedactAnnotation managedAnnotation = null;

                        managedAnnotation = this.m_managedPage.CreateRedactAnnotation(hDQuadArray, i_RedactColor);

                        redactAnnotation = new CIwDALVINIARedactAnnotation(managedAnnotation, this.m_thread);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return redactAnnotation;
        }
        #endregion

        #region CopyAnnotation
        /// <summary>Copy the annotation</summary>
        /// <param name="i_targetIndex">Index number of the target annotation</param>
        [CLSCompliant(false)]
        public void CopyAnnotation(uint[] i_targetIndex)
        {
            // The page is not changed here. What is kept for a later PasteAnnotation is held by
            // the managed page.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(() =>
                {
                    try
                    {
                        this.m_managedPage.CopyAnnotation(i_targetIndex);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region CutAnnotation
        /// <summary>Cut out annotation</summary>
        /// <param name="i_targetIndex">Index number of the target annotation</param>
        [CLSCompliant(false)]

        public void CutAnnotation(uint[] i_targetIndex)
        {
            // Like CopyAnnotation, but the managed page also removes the targets.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(() =>
                {
                    try
                    {
                        this.m_managedPage.CutAnnotation(i_targetIndex);
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region PasteAnnotation
        /// <summary>Paste the annotation to book or other documents</summary>
        /// <param name="i_displacementX">You specify the distance of the move horizontally to set the destination coordinates</param>
        /// <param name="i_displacementY">You specify the distance of the move in the vertical direction to set the destination coordinates</param>
        /// <param name="i_sourceDocument">Copy source CIwDALVINIADocument pass the pass-in case you want to copy the bookend</param>
        /// <returns>CIwDALVINIAAnnotation annotations that you paste and class array</returns>
        [CLSCompliant(false)]

        public CIwDALVINIAAnnotation[] PasteAnnotation(Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_displacementX, Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_displacementY, CIwDALVINIADocument i_sourceDocument)
        {
            // A null i_sourceDocument selects the managed overload without a document; a non-null
            // one is detached for the call and reattached afterwards.
            Exception wrapperException = null;

            var returnAnnotationArray = (CIwDALVINIAAnnotation[])null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(() =>
                {
                    // Declared outside the try so that the finally block can see whether the
                    // source document was detached and give it back.
                    Wrapper.CPDFL.Managed.CIwDALVINIADocument managedDocument = null;

                    try
                    {
                        Wrapper.CPDFL.Managed.CIwDALVINIAAnnotation[] annotationArray = null;
                        // With no source document, the overload without a document runs and
                        // nothing is detached. Otherwise the document's managed object is taken
                        // out of its wrapper for the call.
                        if (i_sourceDocument == null)
                        {
                            annotationArray = this.m_managedPage.PasteAnnotation(i_displacementX, i_displacementY);
                        }
                        else
                        {
                            managedDocument = i_sourceDocument.Detach();

                            annotationArray = this.m_managedPage.PasteAnnotation(i_displacementX, i_displacementY, managedDocument);
                        }

                        // Inheritance status should not copy just change the class
                        returnAnnotationArray = new CIwDALVINIAAnnotation[annotationArray.Length];
                        // Each pasted managed annotation is wrapped through
                        // CreateAnnotationInstance with this page's thread, the same as
                        // GetAnnotation does. If PasteAnnotation returns null, reading Length
                        // throws inside the try, and that exception is stored rather than a null
                        // array being returned.
                        for( int i = 0; i < annotationArray.Length; i++ )
                        {
                            returnAnnotationArray[i] = CIwCommon.CreateAnnotationInstance(annotationArray[i], this.m_thread);
                        }
                    }
                    catch (Exception genericEx)
                    {
                        CIwDefines.LOGGER.LogErrorException(genericEx);
                        wrapperException = genericEx;
                    }
                    finally
                    {
                        // The document's managed object is reattached whether pasting succeeded or
                        // failed, but only if Detach actually returned one.
                        if( managedDocument != null ){
                            i_sourceDocument.Attach(managedDocument);
                        }
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnAnnotationArray;
        }
        #endregion

        #region GetPageNumber
        /// <summary>Acquires the page number of your page</summary>
        /// <returns>Returns the page number of the page</returns>
        public int GetPageNumber()
        {
            // Zero is the value before the worker runs. The returned number comes from the managed
            // page, whose numbering base is not changed here.
            Exception wrapperException = null;

            var returnGetPageNumber = 0;

            try
            {
                 this.verifyAccessThreadManaged();
                 this.m_thread.Run(
                 () =>
                 {
                     try
                     {
                         returnGetPageNumber = this.m_managedPage.GetPageNumber();
                     }
                     catch (Exception genericEx)
                     {
                         CIwDefines.LOGGER.LogErrorException(genericEx);
                         wrapperException = genericEx;
                     }
                 });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnGetPageNumber;
        }
        #endregion

        #region CreateAnnotationGroup
        /// <summary>It generates a GroupArray</summary>
        /// <param name="i_groupIndexList">Group configuration with a Index indicates an array of annotations</param>
        [CLSCompliant(false)]
        public void CreateAnnotationGroup(uint[] i_groupIndexList)
        {
            // The index list is passed through unchanged; how a group is formed from it is decided
            // by the managed page.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.m_thread.Run(() =>
                    {
                        try
                        {
                            this.m_managedPage.CreateAnnotationGroup(i_groupIndexList);
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region CancelAnnotationGroup
        /// <summary>It cancels the GroupArray</summary>
        /// <param name="i_parentIndex">Index specifying the annotation of a parent group</param>
        [CLSCompliant(false)]
        public void CancelAnnotationGroup(uint i_parentIndex)
        {
            // The parent index is passed through unchanged, so which annotation leads the group is
            // set by the caller.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run
                (
                    () =>
                    {

                        try
                        {
                            this.m_managedPage.CancelAnnotationGroup(i_parentIndex);
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }
        #endregion

        #region GetColorType
        /// <summary>Ge the color type</summary>
        /// <param name="i_controlValue">Monochrome discrimination control flag</param>
        /// <returns>Color type</returns>
        [CLSCompliant(false)]
        public Wrapper.CPDFL.Common.IwColorType GetColorType(Wrapper.CPDFL.Common.IwControlFlags i_controlValue)
        {
            Exception wrapperException = null;

            // Zero cast to IwColorType is only a placeholder until the worker assigns the managed
            // result.
            var colorType = (Wrapper.CPDFL.Common.IwColorType)0;

            try
            {
                this.verifyAccessThreadManaged();

                this.m_thread.Run(
                    () =>
                    {
                        try
                        {
                            colorType = this.m_managedPage.GetColorType(i_controlValue);
                        }
                        catch (Exception genericEx)
                        {
                            CIwDefines.LOGGER.LogErrorException(genericEx);
                            wrapperException = genericEx;
                        }
                    }
                );

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return colorType;
        }
        #endregion

        /// <summary>
        /// Checks only that a worker thread was assigned. A page that has been detached still
        /// passes this check; its null m_managedPage is then dereferenced inside the delegate, and
        /// the resulting exception is caught and stored like any other managed failure.
        /// </summary>
        private void verifyAccessThreadManaged()
        {

            if (this.m_thread == null)
            {
                // Built without a message or inner exception. It is logged, then thrown directly
                // on the calling thread, before anything is queued on the worker.
                var wrapperException = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]{wrapperException.Message, wrapperException.InnerException});
                throw wrapperException;
            }
        }

    /// <summary>
    /// Nested so that Execute can read the private m_managedPage of this_obj. Fields are public
    /// because the outer method fills them before Run and reads them after.
    /// </summary>
    private sealed class GetSizeState
    {
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED width;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED height;
        public Exception wrapperException;
        public CIwDALVINIAPage this_obj;
        internal void Execute()
        {
            try
            {
                // Width and height are updated in place through ref on the worker. The outer
                // method copies them back once the error check has passed.
                this_obj.m_managedPage.GetSize(ref width, ref height);
            }
            catch (Exception genericEx)
            {
                CIwDefines.LOGGER.LogErrorException(genericEx);
                // Stored rather than rethrown, so that nothing escapes from Execute on the worker
                // thread.
                wrapperException = genericEx;
            }
        }
    }

    /// <summary>
    /// Holds the two inputs and four ref outputs of GetBoundaryBox across the thread hop.
    /// </summary>
    private sealed class BoundaryBoxState
    {
        public Wrapper.CPDFL.Common.IwPdfBoxType i_boxType;
        public Wrapper.CPDFL.Common.IwCoordinateType i_boxCoordinate;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED left;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED top;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED right;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED bottom;
        public Exception wrapperException;
        public CIwDALVINIAPage this_obj;
        internal void Execute()
        {
            try
            {
                // The four edges are updated in place, in the order left, top, right, bottom.
                this_obj.m_managedPage.GetBoundaryBox(i_boxType, i_boxCoordinate,
                                                    ref left, ref top, ref right, ref bottom);
            }
            catch (Exception genericEx3)
            {
                CIwDefines.LOGGER.LogErrorException(genericEx3);
                wrapperException = genericEx3;
            }
        }
    }

    /// <summary>
    /// Holds the ImposePage arguments so that objectNumber can be passed by ref on the worker.
    /// </summary>
    private sealed class ImposePageState
    {
        public CIwDALVINIAPage i_sourcePage;
        public System.Nullable<int> objectNumber;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_x;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_y;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_zoom;
        public int i_rotateAngle;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipLeft;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipTop;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipRight;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipBottom;
        public Exception wrapperException;
        public CIwDALVINIAPage this_obj;
        internal void Execute()
        {
            try
            {
                // The source page is unwrapped on the worker, so it reads the source's
                // m_managedPage at the time the call runs, which may be null if the source has
                // been detached.
                Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage sourcePage = i_sourcePage.m_managedPage;
                // objectNumber is updated in place, and the outer method copies it back to
                // io_objectNumber after the error check.
                this_obj.m_managedPage.ImposePage(sourcePage, ref objectNumber, i_x, i_y, i_zoom, i_rotateAngle, i_clipLeft, i_clipTop, i_clipRight, i_clipBottom);
            }
            catch (Exception genericEx)
            {
                CIwDefines.LOGGER.LogErrorException(genericEx);
                wrapperException = genericEx;
            }
        }
    }

    /// <summary>
    /// Same as ImposePageState plus i_changeToStamp, which selects the managed overload that takes
    /// it.
    /// </summary>
    private sealed class ImposePageStampState
    {
        public CIwDALVINIAPage i_sourcePage;
        public System.Nullable<int> objectNumber;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_x;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_y;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_zoom;
        public int i_rotateAngle;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipLeft;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipTop;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipRight;
        public Wrapper.CPDFL.Common.IW_DALVINIA_FIXED i_clipBottom;
        public bool i_changeToStamp;
        public Exception wrapperException;
        public CIwDALVINIAPage this_obj;
        internal void Execute()
        {
            try
            {
                // Unwrapped on the worker, as in ImposePageState.
                Wrapper.CPDFL.Managed.NSCIwDALVINIAPage.CIwDALVINIAPage sourcePage = i_sourcePage.m_managedPage;
                this_obj.m_managedPage.ImposePage(sourcePage
                                                 , ref objectNumber
                                                 , i_x, i_y, i_zoom
                                                 , i_rotateAngle
                                                 , i_clipLeft, i_clipTop
                                                 , i_clipRight, i_clipBottom, i_changeToStamp);
            }
            catch (Exception genericEx)
            {
                CIwDefines.LOGGER.LogErrorException(genericEx);
                wrapperException = genericEx;
            }
        }
    }

    /// <summary>
    /// Holds the drawing arguments and the ref buffer for DrawToMemory across the thread hop.
    /// </summary>
    private sealed class DrawToMemoryState
    {
        public Wrapper.CPDFL.Common.CIwDrawingInfo i_pageDrawingInfo;
        public Wrapper.CPDFL.Common.CallBackFunctionHandler i_callBack;
        public byte[] imageBuffer;
        public Exception wrapperException;
        public CIwDALVINIAPage this_obj;
        internal void Execute()
        {
            try
            {
                // imageBuffer may be replaced in place. The outer method copies it back before the
                // error check.
                this_obj.m_managedPage.DrawToMemory(i_pageDrawingInfo, i_callBack, ref imageBuffer);
            }
            catch (Exception genericEx)
            {
                CIwDefines.LOGGER.LogErrorException(genericEx);
                wrapperException = genericEx;
            }
        }
    }

    /// <summary>
    /// Does the GetContentsEditor call on the worker. The option lives here so it can be passed by
    /// ref, while the result and any exception go to parent.
    /// </summary>
    private sealed class ContentsEditorRunState
    {
        public Wrapper.CPDFL.Common.IwPatternMatchingOption option;
        public ContentsEditorState parent;
        internal void Execute()
        {
            try
            {
                Wrapper.CPDFL.Managed.CIwDALVINIAContentsEditor sourceEditor = null;
                // The option is updated in place and copied back to the caller by
                // GetContentsEditor after the error check.
                sourceEditor = this.parent.this_obj.m_managedPage.GetContentsEditor(ref option);
                // The editor wrapper gets the page's thread through parent.this_obj, so later
                // editor calls run on the same worker.
                this.parent.returnContentsEditor = new CIwDALVINIAContentsEditor(sourceEditor
                                                                            , this.parent.this_obj.m_thread);
            }
            catch (Exception genericEx)
            {
                CIwDefines.LOGGER.LogErrorException(genericEx);
                // Recorded on parent, because that is the object the outer method checks.
                this.parent.wrapperException = genericEx;
            }
        }
    }

    /// <summary>
    /// Plain holder for the outcome of ContentsEditorRunState. It has no Execute of its own.
    /// </summary>
    private sealed class ContentsEditorState
    {
        public CIwDALVINIAPage this_obj;
        public Exception wrapperException;
        public CIwDALVINIAContentsEditor returnContentsEditor;
    }
}
}
