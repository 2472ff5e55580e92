/*
 * Holds one selectable row of the dialog: its ID, name, thumbnail, on-demand preview, and a flag
 * for preview work in progress. IsSelected and Preview raise change notifications, while Id, Name,
 * Image and IsProcessing are plain properties that never notify.
 */
using System;
using System.Globalization;
using System.Windows.Media;

using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// サムネイルアイテム情報。
    /// </summary>
    public class CDtThumbnailItemData : CDtViewModelBase
    {
        /// <summary>アイテム選択状態。</summary>
        private bool _isSelected;

        /// <summary>プレビューイメージハンドル。</summary>
        private ImageSource _preview;

        /// <summary>
        /// アイテムの選択状態。
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The guard suppresses notification when the same value is set again, so the view
                // model recounts its tri-state AllSelect only on real changes.
                if (_isSelected != value)
                {
                    // IsSelectedが更新されたので通知する
                    _isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        #region デフォルトコンストラクタ

        /// <summary>
        /// <see cref="CDtThumbnailItemData" />クラスのインスタンスを初期化する。
        /// </summary>
        public CDtThumbnailItemData()
        {
            IsProcessing = false;
        }

        /// <summary>
        /// 文字列へ変換する。
        /// </summary>
        /// <returns>文字列。</returns>
        public override String ToString()
        {
            return ((FormattableString)
                $"Base:{base.ToString()} Id:{Id} Name:{Name} IsSelected:{IsSelected} Image:{Image} IsProcessing:{IsProcessing} Preview:{Preview}").ToString(CultureInfo.CurrentCulture);
        }

        #endregion
        
        public string Id { get; set; }

        public string Name { get; set; }

        public ImageSource Image { get; set; }

        /// <summary>
        /// The view model sets this to true before starting a preview thread and back to false
        /// afterwards, so a second thread is not started for the same item.
        /// </summary>
        public bool IsProcessing { get; set; }

        public ImageSource Preview
        {
            get { return _preview; }
            set
            {
                if (_preview != value)
                {
                    // プレビューが更新されたので通知する
                    _preview = value;
                    NotifyPropertyChanged("Preview");
                }
            }
        }
    }
}
