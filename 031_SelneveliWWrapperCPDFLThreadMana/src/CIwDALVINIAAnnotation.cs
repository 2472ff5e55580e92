/*
 * Wraps one attached Managed.CIwDALVINIAAnnotation and runs each of its operations on a
 * CIwSynchronousThread instead of directly on the caller's thread. Every forwarding method follows
 * the same path. It checks that a thread is set and passes an anonymous delegate to CIwThread.Run.
 * The delegate calls the managed annotation and stores either the result or a caught exception in
 * captured locals. The method then passes that exception to CIwCommon.verifyWrapperException, and
 * only after that copies results into return values or ref parameters. The managed annotation is
 * taken in through Attach and handed back through Detach, so the instance holds at most one at a
 * time; the public constructor sets both annotation and thread, while derived classes such as
 * CIwDALVINIACircleAnnotation start from the internal parameterless constructor and set both
 * themselves.
 */
using System;
using System.Text;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Common = Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// A class for inheriting the annotation class.
    /// CIwDALVINIAAnnotation deals with this class.
    /// </summary>
    public class CIwDALVINIAAnnotation
    {
        #region Member Variable

        /// <summary>
        /// Annotation class.
        /// </summary>
        internal Managed.CIwDALVINIAAnnotation ManagedAnnotation { get; private set; }

        /// <summary>
        /// thread for this instance.
        /// </summary>
        protected CIwSynchronousThread CIwThread { get; set; }
        #endregion ////Member Variable

        #region Constructor and others

        /// <summary>
        /// Initializes a new instance of the <see cref="CIwDALVINIAAnnotation"/> class.
        /// </summary>
        internal CIwDALVINIAAnnotation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CIwDALVINIAAnnotation"/> class.
        /// </summary>
        /// <param name="i_attachAnnotation">The attach annotation.</param>
        /// <param name="i_attachThread">The attach thread.</param>
        public CIwDALVINIAAnnotation(Managed.CIwDALVINIAAnnotation i_attachAnnotation, CIwSynchronousThread i_attachThread)
        {
            try
            {
                // Both arguments are checked before anything is stored, so a null thread throws
                // before Attach runs and the half-built instance never holds an annotation.
                if (null == i_attachAnnotation)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachAnnotation");
                    // A freshly constructed exception has no inner exception, so the second
                    // placeholder formats as empty text; every throw in this class logs in this
                    // same form just before throwing.
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                if (null == i_attachThread)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                // Attach is used rather than assigning the property directly, so its null and
                // already-attached checks apply. On a new instance ManagedAnnotation is still
                // null, so the already-attached branch cannot fire from here.
                this.Attach(i_attachAnnotation);
                this.CIwThread = i_attachThread;
            }
            finally
            {
            }
        }
        #endregion ////Constructor and others

        #region Public Methods

        /// <summary>
        /// Converts to string
        /// </summary>
        /// <returns> FullName</returns>
        public override string ToString()
        {
            // base.GetType() selects System.Object.GetType, not the annotation-type GetType
            // declared further down, so this returns the runtime type's full name; for a
            // CIwDALVINIACircleAnnotation instance that is
            // "Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIACircleAnnotation", not the base
            // class name.
            return base.GetType().FullName;
        }

        /// <summary>
        /// Attaching annotation
        /// </summary>
        /// <param name="i_attachAnnotation">The i_attach annotation.</param>
        public void Attach(Managed.CIwDALVINIAAnnotation i_attachAnnotation)
        {
            try
            {
                // A null argument is refused here as well as in the constructor, because derived
                // classes and outside callers reach Attach directly.
                if (null == i_attachAnnotation)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                // Attaching over an existing annotation is refused with InvalidOperationException.
                // To swap annotations a caller must call Detach first, which returns the old one,
                // and then call Attach with the new one.
                if (null != this.ManagedAnnotation)
                {
                    InvalidOperationException invalidOperationException = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                    throw invalidOperationException;
                }

                // This is the only place ManagedAnnotation becomes non-null, because its setter is
                // private and Detach only ever clears it.
                this.ManagedAnnotation = i_attachAnnotation;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Detaches this instance.
        /// </summary>
        /// <returns>annotation</returns>
        public Managed.CIwDALVINIAAnnotation Detach()
        {
            Managed.CIwDALVINIAAnnotation returnAnnotation = null;
            try
            {
                // Detaching when nothing is attached throws. A second Detach in a row therefore
                // fails instead of returning null.
                if (null == this.ManagedAnnotation)
                {
                    InvalidOperationException invalidOperationException = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                    throw invalidOperationException;
                }

                // The reference is read before it is cleared, so the caller receives the object.
                // Afterwards the instance holds none, and any forwarding call reaches its delegate
                // with a null ManagedAnnotation. The resulting NullReferenceException is caught
                // and recorded there like any other failure.
                returnAnnotation = this.ManagedAnnotation;
                this.ManagedAnnotation = null;
            }
            finally
            {
            }

            return returnAnnotation;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>Title</returns>
        public string GetTitle()
        {
            // wrapperException stays null unless the delegate catches something, and
            // returnGetTitle stays null unless the managed GetTitle assigns it.
            Exception wrapperException = null;
            string returnGetTitle = null;

            try
            {
                // Checked on the calling thread before dispatch, so an instance without a thread
                // fails with InvalidOperationException here instead of a null dereference on
                // CIwThread.Run.
                this.verifyAccessThreadManaged();
                // The anonymous delegate captures returnGetTitle and wrapperException as shared
                // variables, so whatever it writes on the dispatch side is what this method reads
                // afterwards. Reading them right after Run relies on Run having completed the
                // delegate by the time it returns.
                this.CIwThread.Run(
                delegate
                {
                    // Exceptions are caught inside the delegate rather than left to escape from
                    // Run. Each one is logged on the dispatch side and kept in wrapperException
                    // for the check that follows on the calling side.
                    try
                    {
                        returnGetTitle = this.ManagedAnnotation.GetTitle();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                // Runs on the calling thread once Run has returned. It receives null when the
                // managed call succeeded, and otherwise the exception the delegate recorded.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnGetTitle;
        }

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <param name="i_annotationTitle">The i_annotation title.</param>
        /// <returns>Result to set</returns>
        public bool SetTitle(string i_annotationTitle)
        {
            Exception wrapperException = null;
            // false remains the result unless the managed SetTitle assigns one.
            bool returnSetTitle = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The title is passed through as given, null included; this layer does not
                        // validate it.
                        returnSetTitle = this.ManagedAnnotation.SetTitle(i_annotationTitle);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnSetTitle;
        }

        /// <summary>
        /// Gets the author.
        /// </summary>
        /// <returns>Author</returns>
        public string GetAuthor()
        {
            Exception wrapperException = null;
            // null remains the result unless the managed GetAuthor assigns a value.
            string returnGetAuthor = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        returnGetAuthor = this.ManagedAnnotation.GetAuthor();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnGetAuthor;
        }

        /// <summary>
        /// Sets the author.
        /// </summary>
        /// <param name="i_author">The i_author.</param>
        /// <returns>Result to set</returns>
        public bool SetAuthor(string i_author)
        {
            Exception wrapperException = null;
            bool returnSetAuthor = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The author string is forwarded unchanged; any rules on its content
                        // belong to the managed SetAuthor.
                        returnSetAuthor = this.ManagedAnnotation.SetAuthor(i_author);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnSetAuthor;
        }

        /// <summary>
        /// Gets the rect.
        /// </summary>
        /// <param name="o_left">The o_left.</param>
        /// <param name="o_top">The o_top.</param>
        /// <param name="o_right">The o_right.</param>
        /// <param name="o_bottom">The o_bottom.</param>
        /// <returns>Result of getting Rect</returns>
        public bool GetRect(
            ref IW_DALVINIA_FIXED o_left,
            ref IW_DALVINIA_FIXED o_top,
            ref IW_DALVINIA_FIXED o_right,
            ref IW_DALVINIA_FIXED o_bottom)
        {
            Exception wrapperException = null;
            bool returnGetRect = false;
            // Anonymous methods cannot use ref parameters, so the four coordinates are copied into
            // plain locals that the delegate can capture. Because the incoming values are copied,
            // the managed GetRect receives whatever the caller put in them.
            IW_DALVINIA_FIXED left = o_left;
            IW_DALVINIA_FIXED top = o_top;
            IW_DALVINIA_FIXED right = o_right;
            IW_DALVINIA_FIXED bottom = o_bottom;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The managed call fills the captured locals through its own ref
                        // parameters; they only reach the caller when copied back below.
                        returnGetRect = this.ManagedAnnotation.GetRect(
                            ref left,
                            ref top,
                            ref right,
                            ref bottom);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                // The values are written back only after the exception check returns, so if that
                // check throws, the caller's four variables keep their old contents. Otherwise all
                // four are copied back together, whether GetRect returned true or false.
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
            }
            finally
            {
            }

            return returnGetRect;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <returns>Annotation type</returns>
        public IwAnnotationType GetType()
        {
            Exception wrapperException = null;
            // Starts as the enum value cast from -1, which stays the result whenever the delegate
            // does not reach the assignment.
            IwAnnotationType returnGetType = (IwAnnotationType)(-1);

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // Inside the delegate, GetType on ManagedAnnotation is the managed
                        // wrapper's own method returning an IwAnnotationType, not
                        // System.Object.GetType.
                        returnGetType = this.ManagedAnnotation.GetType();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnGetType;
        }

        /// <summary>
        /// Retrieves date of annotation creation.
        /// </summary>
        /// <param name="o_date">The o_date.</param>
        /// <returns>Date and time the annotation was created.</returns>
        public bool GetCreationDate(ref Common.CIwDate o_date)
        {
            Exception wrapperException = null;
            bool returnGetCreationDate = false;
            // A new CIwDate is built and passed instead of o_date, so the caller's incoming value
            // is never read. o_date is replaced by this local after the check, holding whatever
            // the managed GetCreationDate left in it.
            Common.CIwDate date = new Common.CIwDate();

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        returnGetCreationDate = this.ManagedAnnotation.GetCreationDate(ref date);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                // Assigned only after the exception check returns; if that check throws, the
                // caller's o_date is left as it was.
                o_date = date;
            }
            finally
            {
            }

            return returnGetCreationDate;
        }

        /// <summary>
        /// Gets the date of annotation modification.
        /// </summary>
        /// <param name="o_date">The o_date.</param>
        /// <returns>Date and time the annotation was modified.</returns>
        public bool GetModifiedDate(ref Common.CIwDate o_date)
        {
            Exception wrapperException = null;
            bool returnGetModifiedDate = false;
            // As in GetCreationDate, a fresh CIwDate is used, so the incoming o_date is ignored
            // and then replaced once the check passes.
            Common.CIwDate date = new Common.CIwDate();

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        returnGetModifiedDate = this.ManagedAnnotation.GetModifiedDate(ref date);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                o_date = date;
            }
            finally
            {
            }

            return returnGetModifiedDate;
        }

        /// <summary>
        /// Moves the annotation.
        /// </summary>
        /// <param name="i_displacementX">The i_displacement X.</param>
        /// <param name="i_displacementY">The i_displacement Y.</param>
        /// <returns>
        /// Result of moving annotation
        /// </returns>
        public bool MoveAnnotation(IW_DALVINIA_FIXED i_displacementX, IW_DALVINIA_FIXED i_displacementY)
        {
            Exception wrapperException = null;
            bool returnMoveAnnotation = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // Both displacements are forwarded as given, with no range or sign check
                        // at this layer; false remains the result unless the managed call assigns
                        // one.
                        returnMoveAnnotation = this.ManagedAnnotation.MoveAnnotation(
                            i_displacementX,
                            i_displacementY);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnMoveAnnotation;
        }

        /// <summary>
        /// Sets the private data.
        /// </summary>
        /// <param name="i_privateData">The i_private data.</param>
        /// <returns>
        /// Results of setting private data
        /// </returns>
        public bool SetPrivateData(string i_privateData)
        {
            Exception wrapperException = null;
            bool returnSetPrivateData = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The private data string goes through unchanged, null included.
                        returnSetPrivateData = this.ManagedAnnotation.SetPrivateData(i_privateData);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnSetPrivateData;
        }

        /// <summary>
        /// Gets the private data.
        /// </summary>
        /// <returns>
        /// Annotation private data
        /// </returns>
        public string GetPrivateData()
        {
            Exception wrapperException = null;
            // null remains the result unless the managed GetPrivateData assigns a value.
            string returnGetPrivateData = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        returnGetPrivateData = this.ManagedAnnotation.GetPrivateData();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnGetPrivateData;
        }

        /// <summary>
        /// Gets the state of the path.
        /// </summary>
        /// <param name="i_getStateFlag">The i_get state flag.</param>
        /// <param name="o_pathState">State of the o_path.</param>
        /// <returns>
        /// Result of getting PathState
        /// </returns>
        public bool GetPathState(
            IwValidPathStateFlag i_getStateFlag,
            ref CIwPathState o_pathState)
        {
            Exception wrapperException = null;
            bool resultGetPathState = false;
            // A fresh CIwPathState is passed rather than o_pathState, so the incoming value is not
            // consulted. Only i_getStateFlag and this new object reach the managed call.
            CIwPathState pathState = new CIwPathState();

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        resultGetPathState = this.ManagedAnnotation.GetPathState(
                            i_getStateFlag,
                            ref pathState);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                // Copied back only after the exception check returns, in the same order as the
                // other ref getters.
                o_pathState = pathState;
            }
            finally
            {
            }

            return resultGetPathState;
        }

        /// <summary>
        /// Gets the popup.
        /// </summary>
        /// <returns>
        /// popup annotation
        /// </returns>
        public CIwDALVINIAPopupAnnotation GetPopup()
        {
            Exception wrapperException = null;
            // null is both the default and the answer when the managed layer reports no popup.
            CIwDALVINIAPopupAnnotation popupAnnotation = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The managed popup is fetched and wrapped inside the same delegate, so
                        // the wrapper is constructed on the dispatch side of Run.
                        Managed.CIwDALVINIAPopupAnnotation managedPopupAnnotation = null;
                        managedPopupAnnotation = this.ManagedAnnotation.GetPopup();

                        // A null popup from the managed layer is not wrapped; wrapping it would
                        // hit the popup constructor's null check, assuming that constructor
                        // follows this class's pattern.
                        if (managedPopupAnnotation != null)
                        {
                            // The new wrapper is given this instance's CIwThread, so the popup is
                            // bound to the same thread as the annotation it came from.
                            popupAnnotation = new CIwDALVINIAPopupAnnotation(managedPopupAnnotation, CIwThread);
                        }
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return popupAnnotation;
        }

        /// <summary>
        /// Determines whether the coordinate is on the annotation or note.
        /// </summary>
        /// <param name="i_positionX">The i_position X.</param>
        /// <param name="i_positionY">The i_position Y.</param>
        /// <param name="i_margin">The i_margin.</param>
        /// <returns>
        /// Result of hit
        /// </returns>
        public bool IsHit(
            IW_DALVINIA_FIXED i_positionX,
            IW_DALVINIA_FIXED i_positionY,
            IW_DALVINIA_FIXED i_margin)
        {
            // The two IsHit overloads take the same IW_DALVINIA_FIXED type and differ only in count.
            // Three values mean a point plus a margin; four values mean a rectangle.
            Exception wrapperException = null;
            // false remains the result unless the managed IsHit assigns one.
            bool isHit = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // Point and margin go to the managed three-argument IsHit unchanged; this
                        // layer does not check that the margin is non-negative.
                        isHit = this.ManagedAnnotation.IsHit(
                            i_positionX,
                            i_positionY,
                            i_margin);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return isHit;
        }

        /// <summary>
        /// Determines whether the coordinate is on the annotation or note.
        /// </summary>
        /// <param name="i_left">The i_left.</param>
        /// <param name="i_top">The i_top.</param>
        /// <param name="i_right">The i_right.</param>
        /// <param name="i_bottom">The i_bottom.</param>
        /// <returns>
        /// Result of hit
        /// </returns>
        public bool IsHit(
            IW_DALVINIA_FIXED i_left,
            IW_DALVINIA_FIXED i_top,
            IW_DALVINIA_FIXED i_right,
            IW_DALVINIA_FIXED i_bottom)
        {
            Exception wrapperException = null;
            bool isHit = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The four edges are forwarded in left, top, right, bottom order, matching
                        // the managed four-argument IsHit; no ordering check between left and
                        // right or top and bottom is made here.
                        isHit = this.ManagedAnnotation.IsHit(
                            i_left,
                            i_top,
                            i_right,
                            i_bottom);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return isHit;
        }

        /// <summary>
        /// Gets the cloud bezier points.
        /// </summary>
        /// <returns>Cloud points.</returns>
        public CIwDALVINIAFixedPoint[] GetCloudBezierPoints()
        {
            Exception wrapperException = null;
            // null remains the result unless the managed call assigns an array.
            CIwDALVINIAFixedPoint[] cloudBezierPoints = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                    {
                    try
                    {
                        // The array reference is returned exactly as the managed call produced it;
                        // no copy is made at this layer.
                        cloudBezierPoints = this.ManagedAnnotation.GetCloudBezierPoints();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return cloudBezierPoints;
        }

        /// <summary>
        /// Sets the state of the path.
        /// </summary>
        /// <param name="i_pathState">State of the i_path.</param>
        /// <returns>
        /// Result of setting PathState
        /// </returns>
        public bool SetPathState(CIwPathState i_pathState)
        {
            Exception wrapperException = null;
            bool isSetPathState = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The path state object is passed through as the caller gave it.
                        isSetPathState = this.ManagedAnnotation.SetPathState(i_pathState);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return isSetPathState;
        }

        /// <summary>
        /// Extends or shrinks the rectangle of the annotation by the corner of the annotation.
        /// </summary>
        /// <param name="i_ptPosition">The i_position.</param>
        /// <param name="i_eCorner">The i_e corner.</param>
        /// <returns>
        /// Result of resize Rect
        /// </returns>
        public bool ResizeRect(CIwDALVINIAFixedPoint i_ptPosition, IwCorner i_eCorner)
        {
            Exception wrapperException = null;
            bool isResizeRect = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The position and corner go straight to the managed ResizeRect; which
                        // edges move for each IwCorner value is decided there, not here.
                        isResizeRect = this.ManagedAnnotation.ResizeRect(i_ptPosition, i_eCorner);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return isResizeRect;
        }

        /// <summary>
        /// Sets the rect of the annotation by using FIXED type.
        /// </summary>
        /// <param name="i_fxLeft">The i_fx left.</param>
        /// <param name="i_fxTop">The i_fx top.</param>
        /// <param name="i_fxRight">The i_fx right.</param>
        /// <param name="i_fxBottom">The i_fx bottom.</param>
        /// <returns>
        /// Result of SetRect
        /// </returns>
        public bool SetRect(IW_DALVINIA_FIXED i_fxLeft, IW_DALVINIA_FIXED i_fxTop, IW_DALVINIA_FIXED i_fxRight, IW_DALVINIA_FIXED i_fxBottom)
        {
            Exception wrapperException = null;
            bool isSetRect = false;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The four FIXED values are passed in left, top, right, bottom order
                        // without reordering or validation.
                        isSetRect = this.ManagedAnnotation.SetRect(
                            i_fxLeft,
                            i_fxTop,
                            i_fxRight,
                            i_fxBottom);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return isSetRect;
        }

        /// <summary>
        /// Sets the modified date.
        /// </summary>
        /// <param name="i_Date">The i_ date.</param>
        public void SetModifiedDate(CIwDate i_Date)
        {
            // This method returns nothing, so at this layer the recorded exception is the only
            // signal that the call failed.
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        this.ManagedAnnotation.SetModifiedDate(i_Date);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines whether this instance can edit the specified annotation.
        /// </summary>
        /// <param name="i_eCommand">The i_ command.</param>
        /// <param name="o_canEdit">if set to <c>true</c> [o_can edit].</param>
        public void CanEdit(IwEditAnnotationCommand i_eCommand, ref bool o_canEdit)
        {
            Exception wrapperException = null;
            // Unlike the date and path-state getters, the incoming o_canEdit value is copied in.
            // The managed CanEdit therefore starts from the caller's value, and if it never
            // assigns one, that same value comes back.
            bool canEdit = o_canEdit;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // Runs with the captured copy, because the ref parameter itself cannot be
                        // used inside the delegate.
                        this.ManagedAnnotation.CanEdit(i_eCommand, ref canEdit);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                // Written back only after the exception check returns.
                o_canEdit = canEdit;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <param name="o_index">The o_index.</param>
        [System.CLSCompliant(false)]
        public void GetIndex(ref uint o_index)
        {
            Exception wrapperException = null;
            // The caller's starting value is copied in, so it is what comes back if the managed
            // GetIndex leaves the ref argument untouched.
            uint index = o_index;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        this.ManagedAnnotation.GetIndex(ref index);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                // Copied back after the check, as in the other ref getters.
                o_index = index;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the rotate.
        /// </summary>
        /// <param name="o_rotateAngle">The o_rotate angle.</param>
        public void GetRotate(ref int o_rotateAngle)
        {
            Exception wrapperException = null;
            // As with GetIndex, the incoming angle is copied in and returned unchanged if the
            // managed call does not assign one.
            int rotateAngle = o_rotateAngle;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        this.ManagedAnnotation.GetRotate(ref rotateAngle);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                o_rotateAngle = rotateAngle;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sets the rotate.
        /// </summary>
        /// <param name="i_rotateAngle">The i_rotate angle.</param>
        public void SetRotate(int i_rotateAngle)
        {
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The angle is forwarded as given; this layer does not normalise or
                        // range-check it.
                        this.ManagedAnnotation.SetRotate(i_rotateAngle);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the state of the char.
        /// </summary>
        /// <param name="i_getStateFlag">The i_get state flag.</param>
        /// <param name="i_startIndex">Index of the i_start.</param>
        /// <param name="i_endIndex">Index of the i_end.</param>
        /// <returns>
        /// arrary of CharState
        /// </returns>
        [System.CLSCompliant(false)]
        public CIwCharState[] GetCharState(IwValidCharStateFlag i_getStateFlag, int i_startIndex, int i_endIndex)
        {
            Exception wrapperException = null;
            // null remains the result unless the managed call assigns an array.
            CIwCharState[] charStateArray = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // Start and end indexes pass through unchecked, so any range or ordering
                        // rules between them are those of the managed GetCharState.
                        charStateArray = this.ManagedAnnotation.GetCharState(i_getStateFlag, i_startIndex, i_endIndex);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return charStateArray;
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <returns>String</returns>
        public string GetString()
        {
            Exception wrapperException = null;
            // Starts as string.Empty rather than null, unlike the other string getters in this
            // class, so an unassigned result here reads as empty text.
            string resultString = string.Empty;
            
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                    {
                    try
                    {
                        resultString = this.ManagedAnnotation.GetString();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return resultString;
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="i_textArray">The i_text array.</param>
        /// <param name="i_charStateArray">The i_char state array.</param>
        public void SetProperty(string[] i_textArray, CIwCharState[] i_charStateArray)
        {
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // Both arrays are passed as the same references the caller supplied; this
                        // layer checks neither their nulls nor whether their lengths agree.
                        this.ManagedAnnotation.SetProperty(i_textArray, i_charStateArray);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the index of the group.
        /// </summary>
        /// <returns>annotation's index assigned as group</returns>
        [System.CLSCompliant(false)]
        public uint[] GetGroupIndex()
        {
            // null remains the result unless the managed call assigns an array.
            uint[] groupIndex = null;
            Exception wrapperException = null;
        
            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // The managed array is returned as is, with no copy made here.
                        groupIndex = this.ManagedAnnotation.GetGroupIndex();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return groupIndex;
        }

        /// <summary>
        /// Gets the group parent.
        /// </summary>
        /// <param name="o_existParent">if set to <c>true</c> [o_exist parent].</param>
        /// <param name="o_parentIndex">Index of the o_parent.</param>
        [System.CLSCompliant(false)]
        public void GetGroupParent(ref bool o_existParent, ref uint o_parentIndex)
        {
            Exception wrapperException = null;
            // Both incoming values are copied in, so whatever the managed GetGroupParent does not
            // assign comes back as the caller sent it.
            bool existParent = o_existParent;
            uint parentIndex = o_parentIndex;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        // One managed call fills both captured locals, so the flag and the index
                        // always come from the same call.
                        this.ManagedAnnotation.GetGroupParent(ref existParent, ref parentIndex);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
                // Both outputs are written back together and only after the check, so the caller
                // never sees the flag from one call paired with the index from another.
                o_existParent = existParent;
                o_parentIndex = parentIndex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the annotation id.
        /// </summary>
        /// <returns>The annotation ID to identify.</returns>
        [System.CLSCompliant(false)]
        public uint GetAnnotationID()
        {
            // 0 remains the result unless the managed GetAnnotationID assigns an ID.
            uint returnID = 0;
            Exception wrapperException = null;

            try
            {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(
                delegate
                {
                    try
                    {
                        returnID = this.ManagedAnnotation.GetAnnotationID();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnID;
        }

        #endregion ////Public Methods

        #region Private Methods

        /// <summary>
        /// Verifies the access thread managed annotation.
        /// </summary>
        protected void verifyAccessThreadManaged()
        {
            // Only the thread is checked, not ManagedAnnotation. A detached instance passes here,
            // and its failure shows up inside the delegate instead.
            if(this.CIwThread == null)
            {
                InvalidOperationException invalidOperationException = new InvalidOperationException();

                CIwDefines.LOGGER.LogError(
                    "{0}, InnerException : {1}",
                    invalidOperationException.Message,
                    invalidOperationException.InnerException);

                // Thrown on the calling thread before anything is queued, so nothing reaches
                // CIwThread.Run when this fails.
                throw invalidOperationException;
            }
        }
        #endregion ////private Methods
    }
}
