/*
 * Undo/redo edit result of kind ImageCorrect that also carries the image correction engine's
 * return value and a skip-page flag. Callers set both properties after construction, since neither
 * constructor assigns them. The public constructor requires the mode key. The private
 * parameterless one uses an empty key and cannot be called from outside.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.ImageModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// カラー補正クラスにUndo,Redo用パラメータを付加するクラス。
    /// </summary>
    public class CDtImageCorrectUndoRedoResult : CDtUndoRedoEditResult
    {
        /// <summary>
        /// デフォルトコンストラクター。
        /// </summary>
        private CDtImageCorrectUndoRedoResult()
            : base(string.Empty, DtCommandKind.ImageCorrect)
        {}

        /// <summary>
        /// モードキー指定付きコンストラクター。
        /// </summary>
        /// <param name="i_modeKey">編集実行エディタ。</param>
        public CDtImageCorrectUndoRedoResult(string i_modeKey)
            :base(i_modeKey, DtCommandKind.ImageCorrect)
        { }

        /// <summary>
        /// イメージ補正エンジン戻り値を取得/設定します。
        /// </summary>
        public DtCorrectImageResult ImageCorrectResult
        {
            get;
            set;
        }

        /// <summary>
        /// Deleteが付いているページがあるかどうかをObjectDataCollectionから参照して取得/設定します。
        /// </summary>
        public bool IsExistSkipPage
        {
            // Stays false until a caller sets it.
            get;
            set;
        }

        /// <summary>
        /// このインスタンスのオブジェクトの文字列形式を返します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式。</returns>
        public override string ToString()
        {
            // Appends the two correction values, as name/value pairs, to the base result's text.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                new object[]
                {
                    "Base", base.ToString(),
                    "ImageCorrectResult", this.ImageCorrectResult,
                    "IsExistSkipPage", this.IsExistSkipPage,
                });
        }
    }
}
