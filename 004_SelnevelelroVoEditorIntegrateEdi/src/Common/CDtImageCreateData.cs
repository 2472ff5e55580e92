using System.Threading;
using System.Windows.Media;

using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
/// <summary>
/// CDtImageCreateData Class
/// </summary>
	public class CDtImageCreateData
    {
        /// <summary>
        /// 画像
        /// </summary>
        public ImageSource Image { get; set; }

        /// <summary>
        /// 警告
        /// </summary>
        public DtImageWarning Warning { get; set; }

        /// <summary>
        /// キャンセル用
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// スケール
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// 附箋ページサムネイルプレビュー描画用の画像生成時に必要な情報
        /// </summary>
        public CDtStickyNotePagePreviewImageData StickyNotePageImageData { get; set; }

        /// <summary>
        /// ズーム率の変更を伴わないスクロールであるか
        /// </summary>
        public bool IsScrolled { get; set; }
	}
}
