/*
 * Event data for output-setting handling: a setting type, paper-size name, a DevMode pointer, a
 * settable maximum value, out-of-area header/footer info, a continue flag, a job name and a
 * DevMode file path. Every property has a public setter, and the constructor gives each a defined
 * starting value. ToString joins them into one log line and rethrows any error that occurs while
 * formatting.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// Output Setting Event Args
    /// </summary>
    public class CDtOutputSettingEventArgs : EventArgs
    {
        #region プロパティ

        /// <summary>
        /// 出力時設定情報処理種別
        /// </summary>
        public DtOutputSettingType OutputSettingType { get; set; }

        /// <summary>
        /// デフォルトの用紙サイズ名称
        /// </summary>
        public string DefaultPaperSizeName { get; set; }

        /// <summary>
        /// 用紙サイズ名称を設定済のDevMode（構造体ポインタ）
        /// </summary>
        public IntPtr DevMode { get; set; }

        /// <summary>
        /// 設定可能な限界を示す値（文字列）
        /// </summary>
        public string SettableMaximumValue { get; set; }

        /// <summary>
        /// 領域外ヘッダフッタ情報
        /// </summary>
        public CDtOutOfAreaHeaderFooterInfo OutOfAreaHeaderFooterInfo { get; set; }

        /// <summary>
        /// 印刷ジョブ開始時点で、ジョブ開始してよいか
        /// </summary>
        public bool Continue { get; set; }

        /// <summary>
        /// ジョブ名
        /// </summary>
        public string JobName { get; set; }

        /// <summary>
        /// Devmodeファイルパス
        /// </summary>
        public string DevmodeFilePath { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 生成
        /// </summary>
        public CDtOutputSettingEventArgs()
        {
            // The setting type starts as None until a caller assigns one.
            OutputSettingType = DtOutputSettingType.None;
            DefaultPaperSizeName = String.Empty;
            // IntPtr.Zero stands for no DevMode pointer; this object only holds the pointer value.
            DevMode = System.IntPtr.Zero;
            // Continue is the one property that starts as true; the strings start empty and the
            // header/footer info starts null.
            Continue = true;
            JobName = String.Empty;
            DevmodeFilePath = String.Empty;
            SettableMaximumValue = String.Empty;
            // The header/footer info stays null until it is set, and ToString then prints it as
            // empty.
            OutOfAreaHeaderFooterInfo = null;
        }

        /// <summary>
        /// メンバ情報文字列取得
        /// </summary>
        /// <returns>情報</returns>
        public override string ToString()
        {
            string strRtn = String.Empty;
            try
            {
                // Properties are written with a leading ", " in a fixed order, after the base type
                // name.
                StringBuilder strBuild = new StringBuilder();
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OutputSettingType: {0}", OutputSettingType);
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DefaultPaperSizeName: {0}", DefaultPaperSizeName);
                // IntPtr formats as the numeric address, not the contents of the structure it
                // points to.
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DevMode: {0}", DevMode);
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Continue: {0}", Continue);
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", JobName: {0}", JobName);
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DevmodeFilePath: {0}", DevmodeFilePath);
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", SettableMaximumValue: {0}", SettableMaximumValue);
                // This calls CDtOutOfAreaHeaderFooterInfo.ToString, which adds that object's own
                // fields.
                strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OutOfAreaHeaderFooterInfo: {0}", OutOfAreaHeaderFooterInfo);

                strRtn = strBuild.ToString();
            }
            catch (Exception)
            {
                // ログ書込なので何もしない
                strRtn = String.Empty;
                // The exception is rethrown, so the empty string is not what callers receive.
                throw;
            }
            return strRtn;
        }
        #endregion
    } // End Of Class CDtOutputSettingEventArgs
}
