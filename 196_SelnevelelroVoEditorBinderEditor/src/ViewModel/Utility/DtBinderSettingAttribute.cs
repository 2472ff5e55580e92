/*
 * Holds shared enums and interfaces for binder print-setting dialogs. These are a two-value
 * boolean attribute constant, the validation outcomes for custom tab edits, and the kinds of
 * detail print-setting windows. Two bridge interfaces follow: one fetches an alternative item by
 * an int attribute, and one serves custom-tab dialogs. The second chains by type: CreateResultData
 * returns the object that SetResultData fills by key and that Validate checks, yielding None or
 * one of the error values.
 */
using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;


namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    #region "クラス定義"
    /// <summary>属性値定数(Boolean)</summary>
    public enum DtAttributeValueOfBoolean
    {
        /// <summary>
        /// False is declared first, so its underlying value is 0 and it is also
        /// default(DtAttributeValueOfBoolean). Casting to int gives 0 for False and 1 for True.
        /// </summary>
        False,
        /// <summary>
        /// True is 1; swapping these two members would swap their numeric values and change which
        /// one is the default.
        /// </summary>
        True,
    }
    #endregion

    #region "複合属性設定ウインドウ内の状態定義"
    /// <summary>複合属性設定ウインドウの状態を管理する列挙型</summary>
    public enum DtCustomTabValidateError
    {
        /// <summary>有効な値</summary>
        None,
        /// <summary>初期無効な値</summary>
        Error_InvalidTabShape,
        /// <summary>既存の名称と競合している</summary>
        Error_DuplicationTabName,
        /// <summary>名称が空白</summary>
        Error_EmptyTabName,
    }
    #endregion

    #region "詳細設定の種類分け定数"

    /// <summary>詳細設定の列挙型</summary>
    public enum DtDetailPrintSettings
    {
        /// <summary>綴じ代設定</summary>
        BindingMarginSettings,
        /// <summary>見開き設定</summary>
        BookletDetailSettings,
        /// <summary>出力方法設定</summary>
        OutputSettings,
        /// <summary>装飾設定</summary>
        DecorationSettings,
        /// <summary>印刷領域設定</summary>
        PrintAreaSetting,
        /// <summary>カバー1ページ/最終ページ設定</summary>
        FirstPageLastPageSettings,
    }

    /// <summary>詳細設定のプロパティのAlternativesを参照するためのインターフェリース</summary>
    public interface IDtPrintSettingsAlternative
    {
        /// <summary>指定した属性の項目を取得</summary>
        Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items.IDtAlternativeItem GetAlternativeItem(int i_attribute);
    }
    
    /// <summary>複合属性のダイアログとの橋渡しのインターフェース(業務的にはAttributeCompositionと部門スタンプ)</summary>
    public interface IDtCustomTabEditInformation
    {
        /// <summary>キーの値に対応するデータを返す</summary>
        object GetBindingData(DtBindingSourceKey i_key);

        /// <summary>データの受け取りを行う</summary>
        CDtCustomTabShapeResultData CreateResultData();

        /// <summary>バインディングでパブリックプロパティに設定したデータの受け取りを行う</summary>
        void SetResultData(CDtCustomTabShapeResultData io_resutData, DtBindingSourceKey i_key, object i_value);

        /// <summary>データの確認を行う</summary>
        DtCustomTabValidateError Validate(CDtCustomTabShapeResultData i_resultData);

        /// <summary>新規ダイアログかを返す</summary>
        bool IsNewData { get; }

        /// <summary>ヘッダーフッター任意設定で最大の長さを取得する</summary>
        int TabNameGreatestLength { get; }
    }
    #endregion
}
