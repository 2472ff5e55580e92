using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System;
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 原稿作業ウィンドウのページビューモデルクラス
    /// </summary>
    public class CDtManuscriptWorkPanePageViewModel : CDtViewModelBase
    {
        #region メンバ変数

        /// <summary>
        /// ページの高さ
        /// </summary>
        private double _height = 0;

        #endregion

        #region プロパティ

        /// <summary>
        /// ページの高さの取得と設定
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                // Notification is raised only on a real change, so setting an equal value does not
                // notify bindings again.
                if (this._height != value)
                {
                    _height = value;
                    UpdatePropertyNotify("Height");
                }
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// ページビューモデルのプロパティ変更のイベント処理
        /// </summary>
        /// <param name="i_sender"> イベントの送信者</param>
        /// <param name="i_args">イベントのデータ</param>
        public void PageViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            if (i_sender == null)
            {
                throw new ArgumentNullException(nameof(i_sender));
            }

            if (i_args == null)
            {
                throw new ArgumentNullException(nameof(i_args));
            }

            // The sender must be a CDtPageViewModel.
            CDtPageViewModel pageViewModel = i_sender as CDtPageViewModel;

            // Only "CropBox" and "Angle" recompute the height; other property names are ignored.
            // At 90 or 270 degrees the crop box width is used, otherwise its height. For example,
            // a 600×800 crop box at 90 gives a Height of 600.
            switch (i_args.PropertyName)
            {
                case "CropBox":
                case "Angle":
                    if (pageViewModel.Angle == 90 || pageViewModel.Angle == 270)
                    {
                        this.Height = pageViewModel.CropBox.Width;
                    }
                    else
                    {
                        this.Height = pageViewModel.CropBox.Height;
                    }

                    break;
            }
        }

        #endregion
    }
}
