/*
 * Holds the outcome of an import or export: a result kind, a message ID, an error code and an
 * optional detail object. The parameterless constructor defaults to Failure with empty strings and
 * no detail, and SetResult overwrites all four values from another instance.
 */
#pragma warning disable 1591


namespace Selnevel.elroVo.DMS {

    public class CDtImportExportResult { 

        public DtImportExportResultKinds Result { get; set; }
        public string ErrorMessageID { get; set; }
        public string ErrorCode { get; set; }
        public object DetailData { get; set; }

        public CDtImportExportResult()
            : this(DtImportExportResultKinds.Failure) {
        }

        /// <summary>
        /// Fills the message ID and error code with empty strings rather than null, so callers can
        /// read them without null checks.
        /// </summary>
        public CDtImportExportResult(DtImportExportResultKinds i_result) {
            this.Result = i_result;
            this.ErrorMessageID = string.Empty;
            this.ErrorCode = string.Empty;
            this.DetailData = null;
        }

        /// <summary>
        /// Stores the arguments as given with no null checks, so the strings may be null here.
        /// </summary>
        public CDtImportExportResult(DtImportExportResultKinds i_result, string i_errorMessageID, string i_errorCode, object i_detailData) {
            this.Result = i_result;
            this.ErrorMessageID = i_errorMessageID;
            this.ErrorCode = i_errorCode;
            this.DetailData = i_detailData;
        }

        /// <summary>
        /// A null argument leaves every value unchanged; DetailData is assigned by reference, so
        /// both results share the same detail object afterward.
        /// </summary>
        public void SetResult(CDtImportExportResult i_result) {
            if (i_result != null) {
                this.Result = i_result.Result;
                this.ErrorMessageID = i_result.ErrorMessageID;
                this.ErrorCode = i_result.ErrorCode;
                this.DetailData = i_result.DetailData;
            }
        }
    }
}
