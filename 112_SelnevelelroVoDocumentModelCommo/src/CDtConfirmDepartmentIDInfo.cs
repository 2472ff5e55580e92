using System;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// Holds the outcome of a department ID check. The values are set once, since the setters are
    /// private.
    /// </summary>
    public class CDtConfirmDepartmentIDInfo
    {
        #region Enum

        /// <summary>
        /// Stand for the confirm type in account info
        /// </summary>
        public enum DtResultType
        {
            /// <summary>
            /// The id confirm result DtResult
            /// </summary>
            ConfirmID,

            /// <summary>
            /// Access check and confirm Device is change
            /// </summary>
            CheckDeviceChangeAndConfirm,

            /// <summary>
            /// Not confirm
            /// </summary>
            NotConfirm
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the confirm result of Id
        /// </summary>
        public DtResultType ConfirmType { get; private set; }

        /// <summary>
        /// Gets the inputted account ID by user
        /// </summary>
        public string AccountID { get; private set; }

        /// <summary>
        /// Gets the inputted password by user
        /// </summary>
        public string PassWord { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtConfirmDepartmentIDInfo" /> class.
        /// </summary>
        public CDtConfirmDepartmentIDInfo()
        {
            // The default matches what the other constructor builds for NotConfirm: no
            // confirmation, with an empty account ID and password.
            this.ConfirmType = DtResultType.NotConfirm;
            this.AccountID = string.Empty;
            this.PassWord = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtConfirmDepartmentIDInfo" /> class.
        /// </summary>
        /// <param name="i_confirmType">Type of the i_confirm.</param>
        /// <param name="i_accountID">The i_account identifier.</param>
        /// <param name="i_passWord">The i_pass word.</param>
        public CDtConfirmDepartmentIDInfo(DtResultType i_confirmType, string i_accountID, string i_passWord)
        {
            this.ConfirmType = i_confirmType;
            // Only a confirmed result keeps the inputs, and they are stored as given, null
            // included. With NotConfirm, both are always empty whatever was passed.
            if (i_confirmType != DtResultType.NotConfirm)
            {
                this.AccountID = i_accountID;
                this.PassWord = i_passWord;
            }
            else
            {
                this.AccountID = String.Empty;
                this.PassWord = String.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Do the string formatting for class object
        /// </summary>
        /// <returns>formatting string</returns>
        public override string ToString()
        {
            // Both the account ID and password slots get string.Empty, so this text only ever
            // shows the confirm type and never the user's credentials.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                "ConfirmType: {0} " +
                                "AccountID: {1} " +
                                "PassWord: {2}",
                                this.ConfirmType,
                                string.Empty,
                                string.Empty);
        }
    }
}
