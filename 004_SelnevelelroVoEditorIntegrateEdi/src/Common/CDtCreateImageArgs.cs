using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using System;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ページイメージ作成引数情報クラス
    /// </summary>
    public class CDtCreateImageArgs
    {
        /// <summary>
        /// 作成したBitmapImage
        /// </summary>
        public ImageSource Image { get; set; }

        /// <summary>
        /// イメージの表示位置
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// イメージを作成する際のズーム率 (目的ズーム率/自然サイズ)
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// アノテーションを重畳するかどうかのフラグ
        /// </summary>
        public bool IsOutputAnnotation { get; set; }

        /// <summary>
        /// 変数を重畳するかどうかのフラグ
        /// </summary>
        public bool IsOutputVariable { get; set; }

        /// <summary>
        /// キャンセル管理クラス
        /// </summary>
        public System.Threading.CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// 完了デリゲート。ページイメージ作成完了の処理。
        /// </summary>
        /// <remarks>
        /// 引数にCDtImageCreateDataを持つデリゲート
        /// </remarks>
        public CompleteCreateImageDelegate CompleteCreateImageAction { get; set; }

        /// <summary>
        /// イメージ生成元ドキュメント情報
        /// </summary>
        public CDtDesktopDocumentModel DocumentModel { get; set; }

        /// <summary>
        /// イメージ取得時の警告情報を保持するプロパティ。
        /// </summary>
        public DtImageWarning Warning { get; set; }

        /// <summary>
        /// ドキュメント外付箋アノテーション重畳フラグ
        /// </summary>
        public bool IsOutputOutsideStickyNote { get; set; }

        /// <summary>
        /// プレビュー付箋アノテーションページデータ保持領域
        /// </summary>
        public CDtStickyNotePagePreviewImageData StickyNotePageImageData { get; set; }

        /// <summary>
        /// スクロール中かどうか
        /// </summary>
        public bool IsScrolled { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCreateImageArgs()
        {
            // Warning starts at None, and getImage only ORs flags into it, never clearing them, so
            // a reused args object keeps a flag from an earlier page. Scale is the target zoom
            // divided by the natural size, so 1.0 draws at natural size and 2.0 at twice that.
            this.Warning = DtImageWarning.None;
        }
    }
}
