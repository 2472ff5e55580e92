using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.CommonUI.Controls.Common
{
    /// <summary>
    /// アイWord出力区分
    /// </summary>
    public class CDtExportTypeItem
    {
        /// <summary>
        /// Initializes a new instance of the CDtExportTypeItem class.
        /// </summary>
        /// <param name="i_outputRangeMode">DtOutputRangeMode</param>
        /// <param name="i_labelName">string</param>
        public CDtExportTypeItem(DtOutputRangeMode i_outputRangeMode, string i_labelName)
        {
            // This pairs a range mode with its display label. The label may be null when the
            // glossary lookup fails.
            this.OutputRangeMode = i_outputRangeMode;
            this.LabelName = i_labelName;
        }

        /// <summary>
        /// Gets or sets DtOutputRangeMode
        /// </summary>
        public DtOutputRangeMode OutputRangeMode { get; set; }

        /// <summary>
        ///  Gets or sets ラベル名称
        /// </summary>
        public string LabelName { get; set; }

    }
}
