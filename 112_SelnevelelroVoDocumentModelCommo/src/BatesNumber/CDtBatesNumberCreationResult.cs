using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// Result of creating bates number operation.
    /// </summary>
#pragma warning disable CS3003
    public class CDtBatesNumberCreationResult
#pragma warning restore CS3003
    {
        /// <summary>
        /// Gets the export file list.
        /// </summary>
        /// <value>The export file list</value>
        public IList<CDtBatesNumberFileExportResult> ExportFileList
        {
            // The list is created in the constructor and is never null. Its private setter means
            // callers change only its contents, never the list itself.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the bates number creation result.
        /// </summary>
        /// <value>The bates number creation result</value>
        public DtBatesNumberCreationResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBatesNumberCreationResult"/> class.
        /// </summary>
        public CDtBatesNumberCreationResult()
        {
            // The result stays None until a caller sets it, so None also means no outcome has been
            // recorded yet.
            Result = DtBatesNumberCreationResult.None;
            ExportFileList = new List<CDtBatesNumberFileExportResult>();
        }

        /// <summary>
        /// Adds the file export result.
        /// </summary>
        /// <param name="i_result">The file export result.</param>
        public void AddFileExportResult(CDtBatesNumberFileExportResult i_result)
        {
            // Results are appended in call order without checks, so null entries and duplicates
            // are kept.
            ExportFileList.Add(i_result);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // The export file list is not part of this text. Only the type name and Result appear.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Result: {0}", this.Result);
            return sb.ToString();
        }
    }
}
