/*
 * Holds the six print conditions used to look up an alternative resource key: paper orient, page
 * layout, print style, folding, output offset and output rotate. Each is a plain settable enum
 * property, and ToString is provided for debug output.
 */
using System;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.Binder.Common;


namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility
{
    /// <summary>
    /// 代替リソースキー取得話法解条件
    /// </summary>
    internal class CDtAlternativeResourceConvertCondition
    {
        /// <summary>
        /// 用紙綴じ位置
        /// </summary>
        /// <value>用紙綴じ位置</value>
        public DtPaperOrient PaperOrient
        {
            get;
            set;
        }

        /// <summary>
        /// ページレイアウト区分
        /// </summary>
        /// <value>ページレイアウト区分</value>
        public DtPageLayout PageLayout
        {
            get;
            set;
        }

        /// <summary>
        /// 出力方法
        /// </summary>
        /// <value>出力方法</value>
        public DtPrintStyle PrintStyle
        {
            get;
            set;
        }

        /// <summary>
        /// 折り
        /// </summary>
        /// <value>折り</value>
        public DtFolding Folding
        {
            get;
            set;
        }

        /// <summary>
        /// 出力オフセット
        /// </summary>
        /// <value>出力オフセット</value>
        public DtOutputOffset OutputOffset
        {
            get;
            set;
        }

        /// <summary>
        /// 出力回転
        /// </summary>
        /// <value>出力回転</value>
        public DtOutputRotate OutputRotate
        {
            get; 
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAlternativeResourceConvertCondition()
        {
            //  未指定値設定
            this.PaperOrient = DtPaperOrient.None;
            // Every property starts at its unspecified value: orient None, layout OneUp, folding
            // Off, one-sided printing, and False for offset and rotate. A condition created
            // without further setting therefore carries exactly these values.
            this.PageLayout = DtPageLayout.OneUp;
            this.Folding = DtFolding.Off;
            this.PrintStyle = DtPrintStyle.OneSide;
            this.OutputOffset = DtOutputOffset.False;
            this.OutputRotate = DtOutputRotate.False;
        }

        /// <summary>
        /// デバッグ向け文字列情報取得処理
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            String resultString = string.Empty;
            try
            {
                // Each label is appended directly after the previous value with no separator.
                // base.ToString() contributes the type name, and CurrentCulture has no effect on
                // enum names.
                StringBuilder buffer = new StringBuilder();
                buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                buffer.AppendFormat(CultureInfo.CurrentCulture, "PaperOrient: {0}", this.PaperOrient);
                buffer.AppendFormat(CultureInfo.CurrentCulture, "PageLayout: {0}", this.PageLayout);
                buffer.AppendFormat(CultureInfo.CurrentCulture, "PrintStyle: {0}", this.PrintStyle);
                buffer.AppendFormat(CultureInfo.CurrentCulture, "Folding: {0}", this.Folding);
                buffer.AppendFormat(CultureInfo.CurrentCulture, "OutputOffset: {0}", this.OutputOffset);
                buffer.AppendFormat(CultureInfo.CurrentCulture, "OutputRotate: {0}", this.OutputRotate);
                resultString = buffer.ToString();
            }
            catch (Exception)
            {
                resultString = string.Empty;
                throw;
            }
            // Reached only on success, because the catch block rethrows.
            return resultString;
        }
    }
}
