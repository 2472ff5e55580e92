/*
 * Holds the display data of one print template for the dialog. The setters are internal, so only
 * this assembly fills the properties. The parameterless constructor leaves everything unset. The
 * other constructor copies the name, version, preset flag, icons, print settings, file path and
 * setting strings from a CDtPrintTemplate.
 */
namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media.Imaging;

    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.PrintTemplate;

    #region version.4.0拡張
    /// <summary>印刷設定書式設定表示情報クラス</summary>
    public class CDtTemplateItem
    {
        /// <summary>印刷設定書式設定名</summary>
        public string Name { get; internal set; }

        /// <summary>印刷設定書式設定バージョン</summary>
        [CLSCompliant(false)]
        public uint Version { get; internal set; }

        /// <summary>プリセットかどうか</summary>
        public bool IsPreset { get; internal set; }

        /// <summary>アイコンセット</summary>
        public BitmapSource Icon { get; internal set; }

        /// <summary>24×24ピクセル アイコン</summary>
        public BitmapSource Icon24 { get; internal set; }

        /// <summary>印刷設定ハッシュテーブル</summary>
        public System.Collections.Generic.SortedList<int, object> PrintSettings { get; internal set; }

        /// <summary>印刷設定書式設定ファイルパス</summary>
        public string FilePath { get; internal set; }

        /// <summary>文字列格納用ハッシュ情報</summary>
        public IList<CDtSettingString> SettingsString { get; internal set; }

        /// <summary>デフォルトのコンストラクタ</summary>
        public CDtTemplateItem()
        {
        }

        /// <summary>印刷設定書式設定クラスから印刷設定書式設定表示情報クラスを作成するコンストラクタ</summary>
        /// <param name="cdtPrintTempl">印刷設定書式設定クラス</param>
        public CDtTemplateItem(CDtPrintTemplate cdtPrintTempl)
        {
            // A null template is logged and then rejected with ArgumentNullException. The logged
            // InnerException is always null for this newly created exception.
            if (cdtPrintTempl == null)
            {
                ArgumentNullException ex = new ArgumentNullException("cdtPrintTempl");
                DtExDefine.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
                throw ex;
            }

            Name = cdtPrintTempl.Name;
            Version = cdtPrintTempl.Version;
            IsPreset = cdtPrintTempl.IsPreset;

            // Without an IconSet, Icon and Icon24 stay null. With one, the 32-pixel image goes to
            // Icon and the 24-pixel image to Icon24.
            if (cdtPrintTempl.IconSet != null)
            {
                Icon = cdtPrintTempl.IconSet.Icon32.Image;
                Icon24 = cdtPrintTempl.IconSet.Icon24.Image;
            }

            PrintSettings = cdtPrintTempl.PrintSettings;
            // FilePath and SettingsString are taken over as they are for sorting; PrintSettings is
            // assigned the template's own SortedList reference.
            FilePath = cdtPrintTempl.FilePath;  // ソート用
            SettingsString = cdtPrintTempl.SettingsString;  // ソート用
        }
    }
    #endregion
}
