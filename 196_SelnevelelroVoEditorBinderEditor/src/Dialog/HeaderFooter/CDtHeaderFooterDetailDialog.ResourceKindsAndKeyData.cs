/*
 * Part of the header/footer detail dialog that defines resource kinds and the data class pairing
 * each kind with its resource key. DtHeaderFooterResourceKind lists preview images for one-sided,
 * two-sided and booklet layouts, plus the labels, radio buttons, check boxes and title.
 * DtImagePosition marks left, center, right or no image. CDtHeaderFooterResourceKeyData bundles a
 * kind, its string key, an optional header/layout flag and an optional image position into one
 * record. Because its properties are typed as plain Enum, readers must cast them back to the
 * specific enum before comparing.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Common.FontManager;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// ヘッダ/フッタ詳細設定ダイアログ
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        #region Consts

        /// <summary>ページ番号設定ダイアログXAMLのリソースのKind</summary>
        private enum DtHeaderFooterResourceKind
        {
            /// <summary>片面のプレビュー画像に対するリソースKeyのKindです</summary>
            PreviewOneSide = 0,
            /// <summary>両面(N-UP)(裏面開き)のプレビュー画像に対するリソースKeyのKindです</summary>
            PreviewTwoSideInsideOut,
            /// <summary>両面(N-UP)(左右にメクル)のプレビュー画像に対するリソースKeyのKindです</summary>
            PreviewTwoSideNotInsideOut,
            /// <summary>小冊子(左右対称印刷)のプレビュー画像に対するリソースKeyのKindです</summary>
            PreviewBookletSymmetry,
            /// <summary>小冊子(左右非対称印刷)のプレビュー画像に対するリソースKeyのKindです</summary>
            PreviewBookletAsymmetry,
            /// <summary>小冊子(上下逆さま印刷)のプレビュー画像に対するリソースKeyのKindです</summary>
            PreviewBookletUpsideDown,
            /// <summary>グループボックスラベルのリソースKeyのKindです</summary>
            GroupBoxLabel,
            /// <summary>ラジオボタン「全ページに挿入」のリソースKeyのKindです</summary>
            AllRadioButton,
            /// <summary>ラジオボタン「章に挿入」のリソースKeyのKindです</summary>
            ChapterRadioButton,
            /// <summary>章番号リストのラベルのリソースKeyのKindです</summary>
            ChapterListLabel,
            /// <summary>章範囲(From-To)のリソースKeyのKindです</summary>
            ChapterFromTo,
            /// <summary>Labelの「全体」に対するリソースKeyのKindです</summary>
            AllLabel,
            /// <summary>Labelのリソースキー用「挿入なし」に対するKindです</summary>
            NoSettingLabel,
            /// <summary>CheckBoxの「両面印刷」に対するリソースKeyのKindです</summary>
            CheckBoxTwoSideLabel,
            /// <summary>ページ関連CheckBoxのラベルに対するリソースKeyのKindです</summary>
            CheckBoxObjectionPageLabel,
            /// <summary>タイトルのリソースKeyのKind</summary>
            Title,
        }

        /// <summary>TextBoxから再描画時に画像位置の判定用の定義です</summary>
        private enum DtImagePosition
        {
            /// <summary>左画像</summary>
            Left = 0,
            /// <summary>中央画像</summary>
            Center,
            /// <summary>右画像</summary>
            Right,
            /// <summary>なし(文章)</summary>
            None,
        }

        #endregion

        #region private class
        /// <summary>
        /// ページ番号設定ダイアログのリソースのKeyを格納するクラスです
        /// </summary>
        private class CDtHeaderFooterResourceKeyData
        {
            /// <summary>
            /// プレビューやコンボボックス文字列のKindを取得または設定します
            /// </summary>
            public Enum ResourceKind { get; set; }
            /// <summary>
            /// リソースStringキーを取得または設定します
            /// </summary>
            public string ResourceKey { get; set; }
            /// <summary>
            /// Header/Footerのリソースフラグを取得または設定します
            /// </summary>
            public bool? IsHeaderOrLayouted { get; set; }
            /// <summary>
            /// TextBoxから再描画時に画像位置の判定用の定義を取得または設定します
            /// </summary>
            public Enum ImagePosition { get; set; }
            /// <summary>
            /// デフォルトコンストラクタ
            /// </summary>
            public CDtHeaderFooterResourceKeyData()
            { }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_resourceKind">プレビューやコンボボックス文字列のリソースKind</param>
            /// <param name="i_resourceKey">リソースStringキー</param>
            /// <param name="i_isHeaderOrLayouted">ヘッダ/フッダ単位のリソースかのフラグ</param>
            /// <param name="i_imagePosition">TextBoxから再描画時に画像位置の判定用の定義</param>
            public CDtHeaderFooterResourceKeyData(
                DtHeaderFooterResourceKind i_resourceKind,
                string i_resourceKey,
                bool? i_isHeaderOrLayouted = null,
                DtImagePosition? i_imagePosition = null)
            {
                // The try/finally pairs the start and end log entries, so the end entry is written
                // even if logging the start or an assignment throws.
                try
                {
                    // Logs constructor entry with every argument. Optional parameters the caller
                    // omitted arrive here as null and are logged that way.
                    CDtDefines.Logger.LogFunctionStart(
                        "CDtHeaderFooterDetailDialog.CDtHeaderFooterResourceKeyData",
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                        i_resourceKind,
                        i_resourceKey,
                        i_isHeaderOrLayouted,
                        i_imagePosition);

                    // The DtHeaderFooterResourceKind value is boxed into the Enum-typed property.
                    // Code reading it back must cast to DtHeaderFooterResourceKind, and equality
                    // checks compare boxed values rather than references.
                    ResourceKind = i_resourceKind;
                    // The key is stored exactly as passed. Null or empty strings are not rejected
                    // here.
                    ResourceKey = i_resourceKey;
                    // The nullable flag keeps three states: true, false, and null when the
                    // argument was omitted. Null is not folded into false.
                    IsHeaderOrLayouted = i_isHeaderOrLayouted;
                    // Converting DtImagePosition? to Enum boxes the value. For example, an omitted
                    // argument (null) yields a null ImagePosition rather than
                    // DtImagePosition.None, while DtImagePosition.Right yields a boxed Right.
                    // Callers must therefore handle null separately from None.
                    ImagePosition = i_imagePosition;
                }
                finally
                {
                    // Runs on both normal completion and exceptions, closing the entry logged at
                    // the start of the constructor under the same name.
                    CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterDetailDialog.CDtHeaderFooterResourceKeyData");
                }
            }
        }

        #endregion
    }
}
