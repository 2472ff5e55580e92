/*
 * Stands for an annotation whose type has no dedicated drawing data. It adds no state to the base
 * and answers no to each editing check it overrides: no resize handles, no grouping and no
 * ungrouping. Calls that consult these checks therefore cannot resize, group or ungroup it.
 */
using System;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// 不明なアノテーションの描画情報クラス
    /// </summary>
    public sealed class CDtUnknownAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        /// <summary>
        /// このクラスの初期化を行う非公開コンストラクタです。
        /// </summary>
        private CDtUnknownAnnotationDrawingInfo()
        {
        }

        /// <summary>
        /// このクラスの初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="i_annotationType">アノテーションの種類</param>
        /// <param name="i_ID">アノテーションの一意のID</param>
        [CLSCompliant(false)]
        public CDtUnknownAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : base(i_annotationType, i_ID)
        {
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            // Logs only the base values, since this type adds none.
            return new StringBuilder().Append("Base:{").Append(base.ToString()).Append("}").ToString();
        }

        #region IDtAnnotationDrawingInfo メンバ

        /// <summary>
        /// ハンドル表示可否を取得する
        /// </summary>
        /// <returns></returns>
        public override bool IsResizable()
        {
            // 表示しない
            return false;
        }
        #endregion

        #region CDtAbstractAnnotationDrawingInfo のオーバーライド
        /// <summary>
        /// グループ化可能かを返す。
        /// </summary>
        /// <returns></returns>
        public override bool CanGroup()
        {
            // Reports false whatever the base class rule would return.
            return false;
        }

        /// <summary>
        /// グループ化解除可能かを返す。
        /// </summary>
        /// <returns></returns>
        public override bool CanGroupCancel()
        {
            // Also false, so ungrouping is refused as well.
            return false;
        }
        #endregion
    } // クラスの終了
}
