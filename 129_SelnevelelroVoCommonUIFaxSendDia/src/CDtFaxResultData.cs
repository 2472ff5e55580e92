/*
 * Carries the outcome of a fax send dialog step: a result kind, an error category, a message
 * wrapped in a CDtMessageData, and an untyped detail object. The parameterless constructor chains
 * to the other with Success. Construction leaves an empty message holder, ErrorType None and no
 * detail. Assigning Failure through Result while ErrorType is None promotes the category to Error,
 * so later readers see that failure with a category.
 */
using System;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// ???????????????
    /// </summary>
    [Serializable()]
    class CDtFaxResultData
    {
        #region ??????
        /// <summary>
        /// ?????
        /// </summary>
        private CDtFaxResultData.DtResultType m_result;

        #endregion

        #region ??????

        /// <summary>
        /// ??????????
        /// </summary>
        internal CDtFaxResultData.DtResultType Result
        {
            get { return m_result; }
            set
            {
                m_result = value;
                // Only a None category is promoted; an existing Warning or Information stays, so
                // setting Failure after ErrorType = Warning leaves Warning.
                if( m_result == CDtFaxResultData.DtResultType.Failure
                    && this.ErrorType == CDtFaxResultData.DtResultErrorType.None )
                {
                    //????????????????????????????????
                    this.ErrorType = CDtFaxResultData.DtResultErrorType.Error;
                }
            }
        }
        /// <summary>
        /// ?????????????
        /// </summary>
        internal string ErrorMessage
        {
            get
            {
                // With no holder the getter yields an empty string rather than throwing on a null
                // reference.
                if (this.ErrorMessageData == null) return String.Empty;
                return this.ErrorMessageData.Message;
            }
            set
            {
                // Creates the holder on demand, so the message can be set even after
                // ErrorMessageData was assigned null.
                if (this.ErrorMessageData == null)
                    this.ErrorMessageData = new CDtMessageData();
                this.ErrorMessageData.Message = value;
            }
        }
        /// <summary>
        /// ?????????????????
        /// </summary>
        internal CDtMessageData ErrorMessageData
        {
            get;
            set;
        }

        /// <summary>
        /// ??????????
        /// </summary>
        internal CDtFaxResultData.DtResultErrorType ErrorType
        {
            get;
            set;
        }

        /// <summary>
        /// ?????????????
        /// </summary>
        internal Object DetailData
        {
            get;
            set;
        }

        #endregion

        #region ???????
        /// <summary>
        /// ????????
        /// </summary>
        internal CDtFaxResultData() :
            this(CDtFaxResultData.DtResultType.Success)
        {
        }

        /// <summary>
        /// ????????
        /// </summary>
        /// <param name="i_resultType"></param>
        internal CDtFaxResultData(CDtFaxResultData.DtResultType i_resultType)
        {
            // Result is set before ErrorType, so for Failure the setter first promotes ErrorType
            // to Error and the reset just below returns it to None; a Failure built here therefore
            // has ErrorType None until Result or ErrorType is assigned again.
            this.Result = i_resultType;
            this.ErrorMessageData = new CDtMessageData();
            this.ErrorType = CDtFaxResultData.DtResultErrorType.None;
            // DetailData stays null until a caller attaches extra data; its type is not
            // constrained.
            this.DetailData = null;
        }

        #endregion

        #region ???????
        /// <summary>
        /// ??????
        /// </summary>
        internal enum DtResultType
        {
            /// <summary>
            /// ?????
            /// </summary>
            None,
            /// <summary>
            /// ????(OK)
            /// </summary>
            Success,
            /// <summary>
            /// ??????(Cancel)
            /// </summary>
            Cancel,
            /// <summary>
            /// ?????(Failure)
            /// </summary>
            Failure
        }

        /// <summary>
        /// ???????????
        /// </summary>
        internal enum DtResultErrorType
        {
            /// <summary>
            /// ?????????
            /// </summary>
            None,
            /// <summary>
            /// ?????(Error)
            /// </summary>
            Error,
            /// <summary>
            /// ???(Warining)
            /// </summary>
            Warning,
            /// <summary>
            /// ????(Information)
            /// </summary>
            Information
        }
        #endregion
    }
}
