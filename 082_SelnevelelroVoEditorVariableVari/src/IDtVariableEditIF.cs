using System.Collections.ObjectModel;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;


namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    /// <summary>
    /// 可変情報編集の用途で実装したインターフェースです。
    /// 可変情報編集以外の用途での利用は禁止です。
    /// </summary>
    public interface IDtVariableEditIF
    {
        #region 【BM宣言】

        #endregion

        #region 【プロパティ】

        #endregion

        #region 【公開メソッド コンストラクタ】

        #endregion

        #region 【公開メソッド】

        //
        // Undo/Redo
        //

        /// <summary>
        /// UndoRedo処理を開始します。
        /// </summary>
        void StartUndoRedoGroup();

        /// <summary>
        /// Undo処理を実行します。
        /// </summary>
        /// <returns>Undo処理を適用されたオブジェクトリスト</returns>
        Collection<object> Undo();

        /// <summary>
        /// Redo処理を実行します。
        /// </summary>
        /// <returns>Redo処理を適用されたオブジェクトリスト</returns>
        Collection<object> Redo();

        /// <summary>
        /// UndoRedo処理を終了します。
        /// </summary>
        bool EndUndoRedoGroup();

        /// <summary>
        /// Undoバッファを元に戻します。（UndoRedoの処理は行わない）
        /// </summary>
        /// <returns>Undo処理を適用されたオブジェクトリスト</returns>
        Collection<object> CancelUndoRedoBuffer();

        //
        //文字フィールド操作
        //

        /// <summary>
        /// 文字フィールド情報リプレイス。
        /// </summary>
        /// <param name="i_TextField">文字フィールド</param>
        /// <param name="i_RTBXAMLStr">Xaml文字列</param>
        void SetStringRTBXaml(CDtTextField i_TextField, string i_RTBXAMLStr);

        /// <summary>
        /// 文字フィールド設定のリプレイス処理を行います。
        /// </summary>
        /// <param name="i_TextField">対象文字フィールド</param>
        /// <param name="i_TextPositionSetting">文字フィールド設定情報（文書座標 ポイント単位）</param>
        void SetTextPositionSetting(CDtTextField i_TextField, CDtTextPositionSetting i_TextPositionSetting);

        //
        //画像フィールド操作
        //

        /// <summary>
        /// 画像設定のリプレイス処理を行います。
        /// </summary>
        /// <param name="i_ImageField">対象画像</param>
        /// <param name="i_ImageSetting">画像情報（文書座標 ポイント単位）</param>
        void SetImageSetting(CDtImageField i_ImageField, CDtImageSetting i_ImageSetting);

        //
        //フィールド操作
        //

        /// <summary>
        /// Field名を設定します。
        /// </summary>
        /// <param name="i_Field">対象フィールド</param>
        /// <param name="i_FieldName">設定フィールド名</param>
        void SetFieldName(CDtField i_Field, string i_FieldName);

        /// <summary>
        /// フィールドの飾り罫線設定情報をリプレイスします。
        /// </summary>
        /// <param name="i_Field">対象フィールド</param>
        /// <param name="i_FieldDecorationSetting">フィールド飾り罫線情報</param> 
        void SetFieldDecorationSetting(CDtField i_Field, CDtFieldDecorationSetting i_FieldDecorationSetting);

        /// <summary>
        /// フィールドの位置とサイズのリプレイスします。
        /// </summary>
        /// <param name="pageIndex">対象のページインデックス</param>

        /// <param name="i_Field">対象フィールド</param>
        /// <param name="i_FieldPositionSetting">変更対象のフィールド位置とサイズ情報</param> 
        void SetFieldPositionSetting(int pageIndex, CDtField i_Field, CDtFieldPositionSetting i_FieldPositionSetting);

        //
        //可変文書ページ操作
        //

        /// <summary>
        /// フィールドを追加します。
        /// </summary>
        /// <param name="i_VariablePage">対象可変文書ページ</param>
        /// <param name="i_FieldProperty">フィールド情報</param>
        /// <returns>完了ステータス</returns>
        CDtField AddField(CDtVariablePage i_VariablePage, CDtFieldProperty i_FieldProperty);

        /// <summary>
        /// フィールドを削除します。
        /// </summary>
        /// <param name="i_VariablePage">対象可変文書ページ</param>
        /// <param name="i_Field">対象フィールド情報</param>
        void DeleteField(CDtVariablePage i_VariablePage, CDtField i_Field);

        /// <summary>
        /// ページ内フィールドの順序を変更します。
        /// </summary>
        /// <param name="i_VariablePage">対象可変文書ページ</param>
        /// <param name="i_Field">対象フィールド情報</param>
        /// <param name="i_InsertIndex">順序を変更する挿入Index</param>
        void ChangeFieldOrder(CDtVariablePage i_VariablePage, CDtField i_Field, int i_InsertIndex);

        
        #endregion

        #region 【非公開メソッド】
        #endregion
    }
}
