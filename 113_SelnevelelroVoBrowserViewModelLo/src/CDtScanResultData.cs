/*
 * Carries a scan outcome and the message to show for it. The default constructor means Success,
 * and both constructors prepare an empty message whose caption is the localized application name.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// スキャン処理の結果情報を持つデータ。
    /// </summary>
    public class CDtScanResultData
    {
        public DtScanResultType Result
        {
            get;
            set;
        }

        public Library.UI.CDtMessageData ErrorMessageData
        {
            get;
            set;
        }

        public CDtScanResultData()
            : this(DtScanResultType.Success)
        {
        }

        public CDtScanResultData(DtScanResultType i_resultType)
        {
            Result = i_resultType;
            ErrorMessageData = new elroVo.Library.UI.CDtMessageData();
            // Presetting the caption means any message filled in later already carries the
            // application title.
            ErrorMessageData.Caption = CDtBrowserLocalizeData.Instance.GetProperty("GL_ELROVO_BROWSER_APPNAME");
        }
    }
}
