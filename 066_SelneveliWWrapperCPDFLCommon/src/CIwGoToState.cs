// Remove warning for obsolete functions
#pragma warning disable 0612

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Class that shows the GoTo state.
    /// </summary>
    public partial class CIwGoToState
    {
        /// <summary>
        /// Page number.
        /// </summary>
        protected int m_lPageNum;

        /// <summary>
        /// Fit type.
        /// </summary>
        protected IwFitType m_eFitType;

        /// <summary>
        /// The structure of the rectangle.
        /// </summary>
        protected CIwDALVINIAFixedRect m_stDestination;

        /// <summary>
        /// Zoom factor.
        /// </summary>
        protected IW_DALVINIA_FIXED m_fxZoom;

        /// <summary>
        /// PageDests name.
        /// </summary>
        protected string m_strPageDestsName;

        /// <summary>
        /// Logger instance.
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwGoToState class.
        /// </summary>
        /// <param name="i_unmanagedGoToState">
        /// Unmanaged object.
        /// </param>
        public unsafe CIwGoToState(IW_GO_TO_STATE* i_unmanagedGoToState)
        {
            // The constant gives the start and end log entries the same
            // "CIwGoToState.CIwGoToState" key.
            const string THIS_FUNCTION_NAME = "CIwGoToState";

            try
            {
                // The native address is logged before the structure is read, so a failed read
                // still leaves a start entry.
                s_logger.LogFunctionStart(
                    "CIwGoToState." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedGoToState));

                // All fields, including the destination rectangle and the PageDests name, are
                // filled from the native structure. A throw here aborts construction.
                this.FromUnmanaged(i_unmanagedGoToState);
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                // Exceptions are rethrown without wrapping, so the caller sees the original type.
                throw e;
            }
            finally
            {
                // This runs in finally, so the end entry is written on both success and failure.
                s_logger.LogFunctionEnd(
                    "CIwGoToState." + THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Returns a String representation of this object.
        /// </summary>
        /// <returns>Object string representation</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Confirmed processing is correct.")]
        public override string ToString()
        {
            // The labels follow the native field names (for example pszPageDestsName), not the
            // property names. A null name or destination prints as an empty string.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "lPageNum: {0} " +
                "eFitType: {1} " +
                "stDestination: {2} " +
                "fxZoom: {3} " +
                "pszPageDestsName: {4}",
                this.m_lPageNum,
                this.m_eFitType,
                this.m_stDestination,
                this.m_fxZoom,
                this.m_strPageDestsName);

            return toString;
        }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        public int PageNum
        {
            get
            {
                return this.m_lPageNum;
            }

            set
            {
                // The page number is stored without a bounds check. Zero and negative values are
                // kept.
                this.m_lPageNum = value;
            }
        }

        /// <summary>
        /// Gets or sets the fit type.
        /// </summary>
        public IwFitType FitType
        {
            get
            {
                return this.m_eFitType;
            }

            set
            {
                this.m_eFitType = value;
            }
        }

        /// <summary>
        /// Gets or sets structure of the rectangle.
        /// </summary>
        public CIwDALVINIAFixedRect Destination
        {
            get
            {
                return this.m_stDestination;
            }

            set
            {
                this.m_stDestination = value;
            }
        }

        /// <summary>
        /// Gets or sets the m_fxZoom of zoom factor.
        /// </summary>
        public IW_DALVINIA_FIXED Zoom
        {
            get
            {
                return this.m_fxZoom;
            }

            set
            {
                this.m_fxZoom = value;
            }
        }

        /// <summary>
        /// Gets or sets the PageDests name.
        /// </summary>
        public string PageDestsName
        {
            get
            {
                return this.m_strPageDestsName;
            }

            set
            {
                // Null is accepted and kept. ToString then prints nothing for the name.
                this.m_strPageDestsName = value;
            }
        }        
    }

    /// <summary>
    /// Class that shows the GoToR state.
    /// </summary>
    public partial class CIwGoToRState : CIwGoToState
    {
        /// <summary>
        /// Window Action.
        /// </summary>
        protected IwWindowAction m_eWindowAction;

        /// <summary>
        /// Path of file to show.
        /// </summary>
        protected string m_strFilePath;

        /// <summary>
        /// Logger instance.
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwGoToRState class.
        /// </summary>
        /// <param name="i_unmanagedGoToRState">
        /// Unmanaged object.
        /// </param>
        public unsafe CIwGoToRState(IW_GO_TO_R_STATE* i_unmanagedGoToRState)
        {
            const string THIS_FUNCTION_NAME = "CIwGoToRState";

            try
            {
                // The pointer is logged under the "CIwGoToRState" key, separate from the GoTo
                // state entries.
                s_logger.LogFunctionStart(
                    "CIwGoToRState." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedGoToRState));

                // The GoToR fields are read from the native GoToR structure.
                this.FromUnmanaged(i_unmanagedGoToRState);
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // This runs in finally, so the end entry pairs with the start entry even on
                // failure.
                s_logger.LogFunctionEnd(
                    "CIwGoToRState." + THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Returns a String representation of this object.
        /// </summary>
        /// <returns>Object string representation</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Confirmed processing is correct.")]
        public override string ToString()
        {
            // The base text comes first, so GoTo fields appear before the window action and file
            // path. The leading space in the format separates the two parts.
            string toString = base.ToString();

            toString = toString + string.Format(
                CultureInfo.CurrentCulture,
                " eWindowAction: {0} pszFilePath: {1}",
                this.m_eWindowAction,
                this.m_strFilePath);

            return toString;
        }

        /// <summary>
        /// Gets or sets the window action.
        /// </summary>
        public IwWindowAction WindowAction
        {
            get
            {
                return this.m_eWindowAction;
            }

            set
            {
                this.m_eWindowAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the path of file to show.
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.m_strFilePath;
            }

            set
            {
                // The path is stored as given. It is not checked for existence or format, and null
                // is accepted.
                this.m_strFilePath = value;
            }
        }        
    }

    /// <summary>
    /// Class that shows the GoToE state.
    /// </summary>
    public partial class CIwGoToEState : CIwGoToRState
    {
        /// <summary>
        /// Name of Embedded file or path +Name.
        /// </summary>
        private Collection<CIwEmbFileRelateInfo> m_embFileRelateInfo;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwGoToEState class.
        /// </summary>
        /// <param name="i_unmanagedGoToEState">
        /// Unmanaged object.
        /// </param>
        public unsafe CIwGoToEState(IW_GO_TO_E_STATE* i_unmanagedGoToEState)
        {
            const string THIS_FUNCTION_NAME = "CIwGoToEState";

            try
            {
                s_logger.LogFunctionStart(
                    "CIwGoToEState." + THIS_FUNCTION_NAME,
                    "Argument1 = {0}",
                    new IntPtr(i_unmanagedGoToEState));

                // The embedded-file information collection is filled from the native structure.
                this.FromUnmanaged(i_unmanagedGoToEState);
            }
            catch (CIwMarshalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    "CIwGoToEState." + THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Returns a String representation of this object.
        /// </summary>
        /// <returns>Object string representation</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Confirmed processing is correct.")]
        public override string ToString()
        {
            string toString = base.ToString();

            // Collection<T> does not override ToString, so this prints the collection type name,
            // not its items. A null collection prints as empty.
            toString = toString + string.Format(
                CultureInfo.CurrentCulture,
                " embFileRelateInfo: {0}",
                this.m_embFileRelateInfo);

            return toString;
        }

        /// <summary>
        /// Gets or sets the collcetion of the CIwEmbFileRelateInfo.
        /// </summary>
        public Collection<CIwEmbFileRelateInfo> EmbFileRelateInfo
        {
            get
            {
                // This returns the stored instance, not a copy. Items added or removed by a caller
                // change this object.
                return this.m_embFileRelateInfo;
            }

            set
            {
                // The reference is stored as given, and null is accepted.
                this.m_embFileRelateInfo = value;
            }
        }
    }
}
