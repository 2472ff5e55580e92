using Selnevel.elroVo.Editor.Variable.VariableLib;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// <para>elroVo Variable Library で管理している汎用フィールドのための DocumentModel のインターフェースを定義します。</para>
    /// </summary>
    public interface IDtVariableDocumentCore
    {
        /// <summary>
        /// 汎用フィールド編集ライブラリの作成（開始処理）
        /// </summary>
        /// <returns>作成結果</returns>
        CDtVariableLib PrepareEditVariableLibrary();

        /// <summary>
        /// 作成したライブラリをドキュメントモデルに反映する（終了処理）
        /// </summary>
        void EndEditVariableLibrary();
    }
}
