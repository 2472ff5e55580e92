using System;
using System.Linq;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// This object provide functions of editing PDF contents by edit object unit.
    /// First, a target object is selected, then edit function is executed.
    /// Then, it reflects in the display screen by the update function.
    /// </summary>
    public class CIwDALVINIAContentsEditor
    {
        //===================================
        //
        //    Attribute
        //
        //===================================
        #region Attribute

        private Managed.CIwDALVINIAContentsEditor m_managedContentsEditor;      // <!-- C++ Wrapper Class Attribute

        /// <summary>
        /// Set only by the two-argument constructor and never changed afterwards. Every engine call
        /// is marshalled through this thread. An instance from the internal parameterless
        /// constructor keeps it null, so verifyAccessThreadManaged rejects all threaded calls on
        /// it.
        /// </summary>
        private CIwSynchronousThread m_thread;                                    // <!-- SynchronousThread Object

        #endregion

        //===================================
        //
        //    Constructor/Destructor
        //
        //===================================
        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        internal CIwDALVINIAContentsEditor() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_attachContentsEditor">[IN] Attach target content editor.</param>
        /// <param name="i_attachThread">[IN] Thread to attach</param>
        /// <exception cref="System.InvalidOperationException">
        /// Managed object attach in constructor is executed.
        /// </exception>
        public CIwDALVINIAContentsEditor(Managed.CIwDALVINIAContentsEditor i_attachContentsEditor, CIwSynchronousThread i_attachThread)
        {
            // Both arguments are checked before anything is stored, so a failed construction
            // leaves neither field set. The editor is checked first, so when both are null the
            // exception names i_attachContentsEditor.
            try
            {
                if (null == i_attachContentsEditor)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachContentsEditor");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                if (null == i_attachThread)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                // On a fresh instance the managed field is still null, so Attach cannot hit its
                // already-attached check here. Its null check was already done above.
                this.Attach(i_attachContentsEditor);

                // The thread is stored only after Attach succeeds. If Attach throws, no thread is
                // kept and every threaded call fails in verifyAccessThreadManaged.
                m_thread = i_attachThread;
            }
            finally
            {
            }
        }

        #endregion

        //===================================
        //
        //    Public
        //
        //===================================
        #region Method

        /// <summary>
        /// Obtain a type name string.
        /// </summary>
        /// <returns>Name of this type</returns>
        public override String ToString()
        {
            return this.GetType().FullName;
        }

        /// <summary>
        /// Attach C++/CLI Wrapper Class
        /// This method create C# Wrapper,C++/CLI Managed, and C++(Native) in many cases.
        /// </summary>
        /// <param name="i_attachContentsEditor">[IN]Attach targeted ContentsEditor.</param>
        /// <exception cref="System.ArgumentNullException">
        /// i_attachContentsEditor is Null
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// m_managedContentsEditor is not Null
        /// </exception>
        public void Attach(Managed.CIwDALVINIAContentsEditor i_attachContentsEditor)
        {
            try
            {
                // A null argument is rejected before the attached-state check, so Attach(null)
                // reports ArgumentNullException even when an editor is already attached.
                if (null == i_attachContentsEditor)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachContentsEditor");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }
                // Attach is one-shot. A second Attach without an intervening Detach throws and
                // keeps the current managed editor, so call Detach first to swap it.
                if (null != m_managedContentsEditor)
                {
                    InvalidOperationException invalidOperationException = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                    throw invalidOperationException;
                }

                m_managedContentsEditor = i_attachContentsEditor;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Detach the attached C++ wrapper.
        /// This method discard C# Wrapper, C++/CLI Managed, and C++(Native) in many cases.
        /// This method calls when C++/CLI Managed is referred to the end of.
        /// </summary>
        /// <returns>C++/CLI Managed that detached</returns>
        /// <exception cref="System.InvalidOperationException">
        /// m_managedContentsEditor is Null
        /// </exception>
        public Managed.CIwDALVINIAContentsEditor Detach()
        {
            // Detach hands the managed editor back to the caller and clears the field. A second
            // Detach in a row throws InvalidOperationException.
            Managed.CIwDALVINIAContentsEditor i_detachContentsEditor = null;

            try
            {
                if (null == m_managedContentsEditor)
                {
                    InvalidOperationException invalidOperationException = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                    throw invalidOperationException;
                }

                i_detachContentsEditor = m_managedContentsEditor;

                // Clearing the field lets a later Attach succeed. Until then, calls on this
                // wrapper reach a null managed editor inside the worker delegate, and that
                // exception is captured like any engine error.
                m_managedContentsEditor = null;

            }
            finally
            {
            }

            return i_detachContentsEditor;
        }

       /// <summary>
        /// Get the DALVINIA EditObject number(DALVINIA Text, DALVINIA Line, DALVINIA Image)
        /// included in a page contents.<br />
        /// In case of number 0, it is the object in foremost plane.
        /// </summary>
        /// <returns>
        /// DALVINIA EditObject number included in the contents of a page
        /// </returns>
        public int GetLength()
        {
            // Every threaded method uses this pattern. The delegate runs on the worker through
            // m_thread.Run and writes its result and any exception into captured locals. The
            // caller reads them after Run returns, which depends on Run finishing the delegate
            // before it returns.
            Exception wrapperException = null;
            // int.MinValue remains only if the engine call never assigns length; a real count is 0
            // or more.
            int length = int.MinValue;

            try
            {
                // This check comes before Run because with no thread there is nowhere to marshal
                // the call. It fails here, on the caller's thread, with InvalidOperationException.
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        length = m_managedContentsEditor.GetLength();
                    }
                    catch (Exception e)
                    {
                        // Exceptions are caught on the worker rather than escaping the delegate.
                        // The captured one is handed to verifyWrapperException once control is
                        // back on the calling thread.
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return length;
        }

        /// <summary>
        /// Get the edit object of the specified index.<br />
        /// The object can be operated as an instance of the class of
        /// DALVINIAEditText/DALVINIAEditImage/DALVINIAEditLine.
        /// </summary>
        /// <param name="i_objectIndex">
        /// PageContents Index<br />
        /// Effective value range -> 0 &lt;= IndexStart &lt;= PageContentsLength
        /// </param>
        /// <returns>
        /// DALVINIAEditObject generated, null if it fails
        /// </returns>
        [CLSCompliant(false)]
        public CIwDALVINIAEditObject GetObject(uint i_objectIndex)
        {
            // The index is uint here, while RemoveObject, CancelGroup and the other index methods
            // take int. The CLSCompliant(false) attribute is needed because uint appears in this
            // public signature.
            Exception wrapperException = null;
            CIwDALVINIAEditObject retEditObject = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // <!-- Get EditObject
                        Managed.CIwDALVINIAEditObject managedEditObject = null;

                        // The index is not range-checked at this layer; the engine decides, and
                        // any exception it raises is captured below.
                        managedEditObject = m_managedContentsEditor.GetObject(i_objectIndex);
                        // The engine object's type tag picks the wrapper subclass, so callers can
                        // downcast the result to CIwDALVINIAEditText, CIwDALVINIAEditImage and the other
                        // listed types.
                        switch (managedEditObject.GetObjectType())
                        {
                            case IwEditObjectType.Text:
                                // Each new wrapper gets the same m_thread, so its own calls run on
                                // the same worker as this editor. The "as" cast gives null if the
                                // engine object is not the matching managed subclass.
                                retEditObject = new CIwDALVINIAEditText(managedEditObject as Managed.CIwDALVINIAEditText, m_thread);
                                break;
                            case IwEditObjectType.Image:
                                retEditObject = new CIwDALVINIAEditImage(managedEditObject as Managed.CIwDALVINIAEditImage, m_thread);
                                break;
                            case IwEditObjectType.Line:
                                retEditObject = new CIwDALVINIAEditLine(managedEditObject as Managed.CIwDALVINIAEditLine, m_thread);
                                break;
                            case IwEditObjectType.Group:
                                retEditObject = new CIwDALVINIAEditGroup(managedEditObject as Managed.CIwDALVINIAEditGroup, m_thread);
                                break;
                            case IwEditObjectType.BatesNumber:
                                retEditObject = new CIwDALVINIAEditBatesNumber(managedEditObject as Managed.CIwDALVINIAEditBatesNumber, m_thread);
                                break;
                            // Any type tag not listed above still gets a base CIwDALVINIAEditObject
                            // wrapper instead of an error.
                            default:
                                retEditObject = new CIwDALVINIAEditObject(managedEditObject, m_thread);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return retEditObject;
        }

        /// <summary>
        /// Delete edit objects in the contents of a page<br /> 
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_objectIndex">
        /// Page contents index<br />
        /// Effective value range -> 0 &lt;= IndexStart &lt;= PageContentsLength
        /// </param>
        /// <returns>
        /// Returns "true" when the object deletion succeeds, and returns "false" when it fails.
        /// </returns>
        public bool RemoveObject(int i_objectIndex)
        {
            Exception wrapperException = null;
            // false also remains if the delegate throws before assigning result.
            bool result = false;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // false is the engine's own failure result. Exceptions travel separately
                        // through wrapperException.
                        result = m_managedContentsEditor.RemoveObject(i_objectIndex);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return result;
        }

        /// <summary>
        /// Delete two or more edit objects in the contents of a page.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_objectIndexArray">
        /// Page contents index. Maximum value of index number array -> (Page contents length - 1)<br />
        /// Effective value range -> 0 &lt;= IndexData &lt;= PageContentsLength
        /// </param>
        /// <returns>
        /// Returns "true" when the object deletion succeeds, and returns "false" when it fails.
        /// </returns>
        public bool RemoveObjects(int[] i_objectIndexArray)
        {
            Exception wrapperException = null;
            bool result = false;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // The array is passed through unchanged. Empty, duplicate or out-of-range
                        // indices are not checked at this layer.
                        result = m_managedContentsEditor.RemoveObjects(i_objectIndexArray);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return result;
        }

        /// <summary>
        /// Move the edit objects in the contents of a page.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_TargetObjects">
        /// Index array of the editing object used as first...Wish<br />
        /// Final index sentinel -1
        /// </param>
        /// <param name="i_fxDisplacementX">Displacement in x direction in fixed-pt form</param>
        /// <param name="i_fxDisplacementY">Displacement in y direction in fixed-pt form</param>
        /// <returns>
        /// "True" if it moved normally and returns "false" when it fails.
        /// </returns>
        public bool MoveObjects(int[] i_TargetObjects, IW_DALVINIA_FIXED i_fxDisplacementX, IW_DALVINIA_FIXED i_fxDisplacementY)
        {
            Exception wrapperException = null;
            bool result = false;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // Per the parameter doc, the index array ends with a -1 sentinel. This
                        // layer neither appends nor checks it, so the caller must supply it. Both
                        // displacements go to the engine as IW_DALVINIA_FIXED values without
                        // conversion.
                        result = m_managedContentsEditor.MoveObjects(i_TargetObjects, i_fxDisplacementX, i_fxDisplacementY);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return result;
        }

        /// <summary>
        /// Set up manual updating the page contents.
        /// note:<br />
        /// Effectuate before load file<br />
        /// </summary>
        /// <param name="bUpdatepageContentsByManual">
        /// true : As UpdatePageContents internal processing separates from the processing of other APIs and the application starts this process, this is a setting that will not be carried out updating automatically in the processing of other APIs
        /// false : UpdatePageContents internal processing carries out those APIs automatically and the page contents are carried out renewal automatically only.
        /// </param>
        public void SetManualUpdate(bool bUpdatepageContentsByManual)
        {
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // Per the doc comment, this must be set before a file is loaded. With
                        // true, edit calls no longer refresh the page, and UpdatePageContents has
                        // to be called explicitly.
                        m_managedContentsEditor.SetManualUpdate(bUpdatepageContentsByManual);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
        }

        /// <summary>
        /// Create an straight line of the specified coordinate and style.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_startX">
        /// Straight line starting point x coordinate in fixed-pt form
        /// </param>
        /// <param name="i_startY">Straight line starting point y coordinate in fixed-pt form</param>
        /// <param name="i_endX">Straight line endpoint x coordinate in fixed-pt form</param>
        /// <param name="i_endY">Straight line endpoint y coordinate in fixed-pt form</param>
        /// <param name="i_pathState">Store a setup value to color or a graphical plotting value.</param>
        /// <returns>DALVINIAEditLine generated</returns>
        public CIwDALVINIAEditLine CreateLine(IW_DALVINIA_FIXED i_startX, IW_DALVINIA_FIXED i_startY, IW_DALVINIA_FIXED i_endX, IW_DALVINIA_FIXED i_endY, CIwPathState i_pathState)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditLine returnEditLine = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditLine managedEditLine = null;

                        // If the engine throws here, no wrapper is built and returnEditLine stays
                        // null.
                        managedEditLine = m_managedContentsEditor.CreateLine(i_startX, i_startY, i_endX, i_endY, i_pathState);

                        // The line is wrapped with the same thread, so the returned object's
                        // methods also marshal onto this worker.
                        returnEditLine = new CIwDALVINIAEditLine(managedEditLine, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            { }
            return returnEditLine;
        }

        /// <summary>
        /// Create an rectangle of the specified coordinate and style.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_left">left coordinate of rectangle in fixed-pt form</param>
        /// <param name="i_top">top coordinate of rectangle in fixed-pt form</param>
        /// <param name="i_right">right coordinate of rectangle in fixed-pt form</param>
        /// <param name="i_bottom">bottom coordinate of rectangle in fixed-pt form</param>
        /// <param name="i_state">Store a setup value to color or a graphical plotting value.</param>
        /// <returns>DALVINIAEditRect generated</returns>
        public CIwDALVINIAEditRect CreateRect(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, CIwPathState i_state)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditRect returnEditRect = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditRect managedEditRect = null;

                        // The four coordinates go to the engine in left, top, right, bottom order,
                        // unchecked and unconverted.
                        managedEditRect = m_managedContentsEditor.CreateRect(i_left, i_top, i_right, i_bottom, i_state);

                        // Same wrap-with-shared-thread step as CreateLine.
                        returnEditRect = new CIwDALVINIAEditRect(managedEditRect, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            { }
            return returnEditRect;
        }

        /// <summary>
        /// Create an round rectangle of the specified coordinate and style.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_left">left coordinate of round rectangle in fixed-pt form</param>
        /// <param name="i_top">top coordinate of round rectangle in fixed-pt form</param>
        /// <param name="i_right">right coordinate of round rectangle in fixed-pt form</param>
        /// <param name="i_bottom">bottom coordinate of round rectangle in fixed-pt form</param>
        /// <param name="i_radiusX">the radius for round edge x direction</param>
        /// <param name="i_radiusY">the ratius for round edge y direction</param>
        /// <param name="i_state">Store a setup value to color or a graphical plotting value.</param>
        /// <returns>DALVINIAEditRoundRect generated</returns>
        public CIwDALVINIAEditRoundRect CreateRoundRect(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom,
                                                    IW_DALVINIA_FIXED i_radiusX, IW_DALVINIA_FIXED i_radiusY, CIwPathState i_state)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditRoundRect returnEditRoundRect = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditRoundRect managedEditRoundRect = null;

                        // The corner radii are passed separately for x and y, so the corners can
                        // be elliptical.
                        managedEditRoundRect = m_managedContentsEditor.CreateRoundRect(i_left, i_top, i_right, i_bottom, i_radiusX, i_radiusY, i_state);

                        returnEditRoundRect = new CIwDALVINIAEditRoundRect(managedEditRoundRect, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            { }
            return returnEditRoundRect;
        }

        /// <summary>
        /// Create an ellipse of the specified coordinate and style.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_left">left coordinate of ellipse in fixed-pt form</param>
        /// <param name="i_top">top coordinate of ellipse in fixed-pt form</param>
        /// <param name="i_right">right coordinate of ellipse in fixed-pt form</param>
        /// <param name="i_bottom">bottom coordinate of ellipse in fixed-pt form</param>
        /// <param name="i_state">Store a setup value to color or a graphical plotting value.</param>
        /// <returns>DALVINIAEditEllipse generated</returns>
        public CIwDALVINIAEditEllipse CreateEllipse(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, CIwPathState i_state)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditEllipse returnEditEllipse = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditEllipse managedEditEllipse = null;

                        // If the engine throws, returnEditEllipse stays null.
                        managedEditEllipse = m_managedContentsEditor.CreateEllipse(i_left, i_top, i_right, i_bottom, i_state);

                        returnEditEllipse = new CIwDALVINIAEditEllipse(managedEditEllipse, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            { }
            return returnEditEllipse;
        }

        /// <summary>
        /// Create a poly shape of the specified coordinate and style.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_dataNumber">Points data number supplied in i_pointData. Pass that i_dataNumber is set to 2(1 points).</param>
        /// <param name="i_pointData">The coordinate to store is represented by the fixed-pt form of each coordinate value.</param>
        /// <param name="i_closedFigure">true : Draws line between the first plot point and the last plot point.
        /// false : Does not draws line between the first plot point and the last plot point.</param>
        /// <param name="i_state">Store a setup value to color or a graphical plotting value.Pathstate contains information regarding how the control characters are painted on a page.</param>
        /// <returns>DALVINIAEditPolyShape generated</returns>
        public CIwDALVINIAEditPolyShape CreatePolyShape(int i_dataNumber, IW_DALVINIA_FIXED[] i_pointData, bool i_closedFigure, CIwPathState i_state)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditPolyShape returnEditPolyShape = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditPolyShape managedEditPolyShape = null;

                        // i_dataNumber counts coordinate values, not points, per the doc: 2 means
                        // one point. A triangle therefore needs 6, with i_pointData holding x1,
                        // y1, x2, y2, x3, y3. Nothing here checks it against i_pointData.Length.
                        managedEditPolyShape = m_managedContentsEditor.CreatePolyShape(i_dataNumber, i_pointData, i_closedFigure, i_state);

                        returnEditPolyShape = new CIwDALVINIAEditPolyShape(managedEditPolyShape, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            { }
            return returnEditPolyShape;
        }

        /// <summary>
        /// Create an image of the specified coordinate and style.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_left">left coordinate of image in fixed-pt form</param>
        /// <param name="i_top">top coordinate of image in fixed-pt form</param>
        /// <param name="i_right">right coordinate of image in fixed-pt form</param>
        /// <param name="i_bottom">bottom coordinate of image in fixed-pt form</param>
        /// <param name="i_filePath">The image files supplied</param>
        /// <param name="i_imageState">Store a setup value to JPEG Combine Quality value(IW_JPEG_COMBINE_QUALITY) or a graphical plotting value.</param>
        /// <returns>DALVINIAEditImage generated</returns>
        public CIwDALVINIAEditImage CreateImage(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom, String i_filePath, CIwImageState i_imageState)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditImage returnEditImage = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditImage managedEditImage = null;

                        // The file path goes to the engine as given. Whether the file exists or is
                        // readable is not checked at this layer.
                        managedEditImage = m_managedContentsEditor.CreateImage(i_left, i_top, i_right, i_bottom, i_filePath, i_imageState);

                        returnEditImage = new CIwDALVINIAEditImage(managedEditImage, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);

            }
            finally
            { }
            return returnEditImage;
        }

        /// <summary>
        /// Create an image of the specified coordinate and style.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_left">left coordinate of image in fixed-pt form</param>
        /// <param name="i_top">top coordinate of image in fixed-pt form</param>
        /// <param name="i_right">right coordinate of image in fixed-pt form</param>
        /// <param name="i_bottom">bottom coordinate of image in fixed-pt form</param>
        /// <param name="i_imageBuffer">holding image imformation</param>
        /// <param name="i_imageFormat">image format</param>
        /// <param name="i_imageState">Store a setup value to JPEG Combine Quality value(IW_JPEG_COMBINE_QUALITY) or a graphical plotting value.</param>
        /// <returns>DALVINIAEditImage generated</returns>
        public CIwDALVINIAEditImage CreateImage(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom,
                                            ref byte[] i_imageBuffer, IwImageFormat i_imageFormat, CIwImageState i_imageState)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditImage returnEditImage = null;

            // C# does not allow a ref parameter to be captured by a lambda. The reference is
            // copied to this local so the delegate can pass it by ref to the engine.
            byte[] imageBuffer = i_imageBuffer;
            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditImage managedEditImage = null;

                        managedEditImage = m_managedContentsEditor.CreateImage(i_left, i_top, i_right, i_bottom, ref imageBuffer, i_imageFormat, i_imageState);

                        returnEditImage = new CIwDALVINIAEditImage(managedEditImage, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }

            return returnEditImage;
        }

        /// <summary>
        /// Create an Text of the specified coordinate and style.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_baselineX">base line start point of string x coordinate in fixed-pt form</param>
        /// <param name="i_baselineY">base line start point of string y coordinate in fixed-pt form</param>
        /// <param name="i_text">created text to draw page</param>
        /// <param name="i_state">Store a setup value to stroke color/fill color like a setup value of a font/size of text ,and a graphical plotting value.</param>
        /// <param name="i_bFontEmbed">Whether font embed to text. TRUE : Font embed to text, FALSE : Font not embed to text</param>
        /// <returns>DALVINIAEditText generated</returns>
        public CIwDALVINIAEditText CreateText(IW_DALVINIA_FIXED i_baselineX, IW_DALVINIA_FIXED i_baselineY, string i_text, CIwTextState i_state, bool i_bFontEmbed)
        {
            CIwDALVINIAEditText retText = null;
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditText managedEditText = null;

                        // i_bFontEmbed is passed straight through and decides whether the font is
                        // embedded with the text.
                        managedEditText = m_managedContentsEditor.CreateText(i_baselineX, i_baselineY, i_text, i_state, i_bFontEmbed);

                        retText = new CIwDALVINIAEditText(managedEditText, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }

            return retText;
        }

        /// <summary>
        /// Combines the specified edit object to one.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_pstTargetObject">
        /// Track the acquisition object of an arbitrary number of ... wish, requirement[-1] terminating.<br />
        /// The object which exists in the foremost plane operates first. The subsequent object is processed in order<br />
        /// [ Effective Range ] Other than -1 : 0 <br />=edit Object Index < = edit Object Count
        /// </param>
        /// <returns>
        /// DALVINIAEditGroup generated, null if it fails.
        /// </returns>
        public CIwDALVINIAEditGroup CreateGroup(int[] i_pstTargetObject)
        {
            CIwDALVINIAEditGroup returnEditGroup = null;
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditGroup managedEditGroup = null;

                        // Per the doc, the index array must end with -1, and objects in the
                        // foremost plane are processed first. Neither rule is checked here.
                        managedEditGroup = m_managedContentsEditor.CreateGroup(i_pstTargetObject);

                        // The group wrapper shares m_thread like every other object this editor
                        // creates.
                        returnEditGroup = new CIwDALVINIAEditGroup(managedEditGroup, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }

            return returnEditGroup;
        }

        /// <summary>
        ///  Changes the group having the specified index into a normal object.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.<br />
        /// [ Effective range ] 0 &lt;= edit Object Index &lt; = edit Object Count
        /// </summary>
        /// <param name="i_index">
        /// Corresponds to GetHandle of the edit group to be operated.<br />
        /// [ Effective Range ] 0 &lt;=edit Object Index &lt; = edit Object Count
        /// </param>
        /// <returns>
        /// Returns "true" when it succeeds in conversion, and returns "false" when it fails.
        /// </returns>
        public bool CancelGroup(int i_index)
        {
            bool result = false;
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // i_index names the group to dissolve. A false result is the engine's
                        // refusal, not an exception.
                        result = m_managedContentsEditor.CancelGroup(i_index);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }

            return result;
        }

        /// <summary>
        /// Edit the superimposition order of the specified object.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_index">
        /// Corresponds to GetHandle of control character to be operated.<br />
        /// [Effective Range] 0 &lt;= edit Object Index &lt; = edit Object Count
        /// </param>
        /// <param name="i_OverlapOrder">Order to superimpose edit objects</param>
        public void ChangeOverlapOrder(int i_index, IwOverlapOrder i_OverlapOrder)
        {
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // There is no return value, so a failure reaches the caller only through
                        // the captured exception.
                        m_managedContentsEditor.ChangeOverlapOrder(i_index, i_OverlapOrder);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
        }

        /// <summary>
        /// Copy an edit object in the contents of a page.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_TargetObjects">
        /// Acquisition object of an arbitrary number of Tsu track ... It is necessary<br />
        /// Index of an edit object. Maximum value of index number array -> -1 (terminating symbol)<br />
        /// Arbitrary number of index which should copy, storing it in the required array[-1] (termination) will be ended.<br />
        /// Effective value / used value -> 0 &lt;= IndexData &lt;= PageContentsLength <br />
        /// Refer by Annotation IW_GENERAL.hpp
        /// </param>
        /// <returns>
        /// Returns "true" when the copy succeeds, and returns "false" when it fails.
        /// </returns>
        public bool CopyObject(int[] i_TargetObjects)
        {
            Exception wrapperException = null;
            bool result = false;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // The index array follows the -1-terminated convention described above,
                        // unchecked here. Only the engine's success flag comes back.
                        result = m_managedContentsEditor.CopyObject(i_TargetObjects);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return result;
        }

        /// <summary>
        /// Cut an edit object in the contents of a page.<br />
        /// The object number of the last object can change after cutting<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_TargetObjects">
        /// Acquisition object of an arbitrary number of Tsu track ... It is necessary<br />
        /// Index of an edit object. Maximum value of index number array -> -1 (terminating symbol)<br />
        /// Arbitrary number of index which should copy, storing it in the required array[-1] (termination) will be ended.<br />
        /// Effective value / used value -> 0 &lt;= IndexData &lt;= PageContentsLength <br />
        /// Refer by Annotation IW_GENERAL.hpp
        /// </param>
        /// <returns>
        /// Returns "true" when the cut succeeds, and returns "false" when it fails.
        /// </returns>
        public bool CutObject(int[] i_TargetObjects)
        {
            Exception wrapperException = null;
            bool result = false;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // Per the doc, the number of the last object can change after a cut, so
                        // indices read before the cut may no longer name the same objects.
                        result = m_managedContentsEditor.CutObject(i_TargetObjects);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return result;
        }

        /// <summary>
        /// Paste an edit object in the contents of a page.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_dx">Displacement in x direction of reproduction object</param>
        /// <param name="i_dy">Displacement in y direction of reproduction object</param>
        /// <param name="i_sourceDocument">Document object target for reproduction</param>
        /// <returns>
        /// Pasted objects added to the page. You can Operate pasted objects using this value.<br />
        /// In the case of genuine editing data, it turns into an array NULL.
        /// </returns>
        public CIwDALVINIAEditObject[] PasteObject(IW_DALVINIA_FIXED i_dx, IW_DALVINIA_FIXED i_dy, CIwDALVINIADocument i_sourceDocument)
        {
            Exception wrapperException = null;
            CIwDALVINIAEditObject[] resultEditObjectArray = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    // Declared outside the try so the finally block can tell whether Detach
                    // succeeded and the document must be reattached.
                    Managed.CIwDALVINIADocument sourceDocument = null;
                    try
                    {
                        Managed.CIwDALVINIAEditObject[] managedresultEditObjectArray = null;
                        // A null source document selects the engine overload that takes no
                        // document.
                        if (null != i_sourceDocument)
                        {
                            // The engine call needs the bare managed document, so it is taken out
                            // of its wrapper for the duration of the paste. If Detach itself
                            // throws, sourceDocument stays null and nothing is reattached.
                            sourceDocument = i_sourceDocument.Detach();
                            managedresultEditObjectArray = m_managedContentsEditor.PasteObject(i_dx, i_dy, sourceDocument);
                        }
                        else
                        {
                            managedresultEditObjectArray = m_managedContentsEditor.PasteObject(i_dx, i_dy);
                        }

                        // One wrapper is built per pasted engine object, in the engine's order.
                        // For example, 3 pasted objects give a 3-element array.
                        resultEditObjectArray = new CIwDALVINIAEditObject[managedresultEditObjectArray.Length];

                        for (int i = 0; i < managedresultEditObjectArray.Length; i++)
                        {
                            // Each element is wrapped as the base CIwDALVINIAEditObject. The type
                            // switch used in GetObject is not applied here.
                            resultEditObjectArray[i] = new CIwDALVINIAEditObject(managedresultEditObjectArray[i], m_thread);
                        }
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                    finally
                    {
                        // This runs whether or not the paste threw, so the source document wrapper
                        // gets its managed object back before Run returns.
                        if (null != sourceDocument)
                        {
                            i_sourceDocument.Attach(sourceDocument);
                        }
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            // Null when the paste failed before the array was built.
            return resultEditObjectArray;
        }

        /// <summary>
        /// Reflect edit content of the page contents.
        /// </summary>
        public void UpdatePageContents()
        {
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // Applies pending edits to the page. With SetManualUpdate(true) this is
                        // the only call that refreshes the contents.
                        m_managedContentsEditor.UpdatePageContents();
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
        }

        /// <summary>
        /// The specified edit object is combined and changed into a Form Group.<br />
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.
        /// </summary>
        /// <param name="i_pstTargetObject">
        /// The button to Track Index ... Be operated sequentially, the objects in the foreground will be processed in the first place.
        /// Maximum value of index number array -> -1 (terminating symbol)<br />
        /// Arbitrary number of index which should copy, storing it in the required array[-1] (termination) will be ended.<br />
        /// Effective value ・ used value -> 0 &lt;= IndexData value &lt;= PageContentsLength<br />
        /// </param>
        public CIwDALVINIAEditGroup CreateFormGroup(int[] i_pstTargetObject)
        {
            CIwDALVINIAEditGroup returnEditGroup = null;
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditGroup managedEditGroup = null;

                        // Uses the same -1-terminated index array as CreateGroup. The result is
                        // wrapped as CIwDALVINIAEditGroup.
                        managedEditGroup = m_managedContentsEditor.CreateFormGroup(i_pstTargetObject);

                        returnEditGroup = new CIwDALVINIAEditGroup(managedEditGroup, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }

            return returnEditGroup;
        }

        /// <summary>
        /// The specified edit object is combined and changed into a Bates Number.
        /// </summary>
        /// <param name="i_targetObjects">
        /// The button to Track Index ... Be operated sequentially, the objects in the foreground will be processed in the first place.
        /// Maximum value of index number array -> -1 (terminating symbol)<br />
        /// Arbitrary number of index which should copy, storing it in the required array[-1] (termination) will be ended.<br />
        /// Effective value ・ used value -> 0 &lt;= IndexData value &lt;= PageContentsLength<br />
        /// </param>
        /// <param name="i_state">The state value of the Bates Number</param>
        /// <returns>
        /// Bates Number generated.
        /// </returns>
        public CIwDALVINIAEditBatesNumber CreateBatesNumber(int[] i_targetObjects, CIwBatesNumberState i_state)
        {
            CIwDALVINIAEditBatesNumber returnEditBatesNumber = null;
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEditBatesNumber managedEditBatesNumber = null;

                        // The index array follows the -1-terminated convention. i_state is handed
                        // to the engine without checks.
                        managedEditBatesNumber = m_managedContentsEditor.CreateBatesNumber(i_targetObjects, i_state);

                        returnEditBatesNumber = new CIwDALVINIAEditBatesNumber(managedEditBatesNumber, m_thread);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }

            return returnEditBatesNumber;
        }

        /// <summary>
        /// Changes the Bates Number having the specified index into a normal object.
        /// Once it is executed, UpdatePageContents is executed, and a page is updated.<br />
        /// </summary>
        /// <param name="i_index">
        /// Corresponds to GetHandle of the edit group to be operated.<br />
        /// [ Effective Range ] 0 &lt;=edit Object Index &lt; = edit Object Count
        /// </param>
        /// <returns>
        /// Returns "true" when it succeeds in conversion, and returns "false" when it fails.
        /// </returns>
        public bool CancelBatesNumber(int i_index)
        {
            bool result = false;
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // i_index names the Bates Number to turn back into normal objects. false
                        // is the engine's refusal.
                        result = m_managedContentsEditor.CancelBatesNumber(i_index);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }

            return result;
        }

        #endregion

        //===================================
        //
        //    Private
        //
        //===================================
        #region Method
        private void verifyAccessThreadManaged()
        {
            // Only the thread is guarded here. A detached managed editor is not detected at this
            // point and instead surfaces as an exception inside the worker delegate.
            if (null == m_thread)
            {
                InvalidOperationException invalidOperationException = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                throw invalidOperationException;
            }
        }
        #endregion
    }
}
