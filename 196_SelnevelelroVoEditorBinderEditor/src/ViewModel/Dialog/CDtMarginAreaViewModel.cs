/*
 * Backs the margin settings of a binder editor dialog. An abstract view model holds paper
 * orientation, binding location, six margin value properties and a table of preview images keyed
 * by margin area, and four subclasses decide which images go into that table. Subclasses fill the
 * table by calling ClearMarginImage and then RegisterMarginImage once per area.
 * RegisterMarginImage fetches each image through the binder status view model's resource manager
 * and raises a change notification named after the key plus "Image", which is how the seven image
 * properties reach the view. The one-sided and two-sided models load their images in Initialize
 * and then subscribe to their own PropertyChanged event, so a change of orientation (and, for
 * two-sided, binding location) reloads the set until Terminate removes the subscription; the two
 * booklet models load a fixed set once in Initialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// マージン領域ビューモデル情報（抽象クラス）
    /// </summary>
    public abstract class CDtMarginAreaViewModel : CDtDialogViewModelBase
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMarginAreaViewModel.";

        #region enum
        /// <summary>
        /// マージンイメージキー
        /// </summary>
        protected enum DtMarginImageKey : int
        {
            /// <summary>
            /// 通常
            /// </summary>
            Normal = 0,

            /// <summary>
            /// Top
            /// </summary>
            Top,

            /// <summary>
            /// Bottom
            /// </summary>
            Bottom,

            /// <summary>
            /// Left
            /// </summary>
            Left,

            /// <summary>
            /// Right
            /// </summary>
            Right,

            /// <summary>
            /// OutSide
            /// </summary>
            OutSide,

            /// <summary>
            /// InSide
            /// </summary>
            InSide
        }
        #endregion

        #region member variable
        /// <summary>
        /// イメージテーブル
        /// </summary>
        private Dictionary<DtMarginImageKey, ImageSource> m_currentImageTable;

        /// <summary>
        /// 用紙方向
        /// </summary>
        private DtPaperOrient _paperOrient;

        /// <summary>
        /// 綴じ位置
        /// </summary>
        private DtBindingLocation _bindingLocation;
        #endregion

        #region Property
        /// <summary>
        /// 用紙方向
        /// </summary>
        public DtPaperOrient PaperOrient
        {
            // ----------------------------------------------------
            // PaperOrientプロパティ：Getterメソッド
            // ----------------------------------------------------
            get => _paperOrient;

            // ----------------------------------------------------
            // PaperOrientプロパティ：Setterメソッド
            // ----------------------------------------------------
            set
            {
                // 設定先と設定値が異なる場合
                if (_paperOrient != value)
                {
                    // 値の更新
                    _paperOrient = value;

                    // プロパティの変更を通知
                    NotifyPropertyChanged(nameof(PaperOrient));
                }
            }
        }

        /// <summary>
        /// 綴じ位置
        /// </summary>
        public DtBindingLocation BindingLocation
        {
            // ----------------------------------------------------
            // BindingLocationプロパティ：Getterメソッド
            // ----------------------------------------------------
            get => _bindingLocation;

            // ----------------------------------------------------
            // BindingLocationプロパティ：Setterメソッド
            // ----------------------------------------------------
            set
            {
                // 設定先と設定値が異なる場合
                if (_bindingLocation != value)
                {
                    // 値の更新
                    _bindingLocation = value;

                    // プロパティの変更を通知
                    NotifyPropertyChanged(nameof(BindingLocation));
                }
            }
        }

        /// <summary>
        /// Topマージン
        /// </summary>
        public CDtDecimalNumericControlData TopMargin
        {
            // ----------------------------------------------------
            // TopMarginプロパティ：Getterメソッド
            // ----------------------------------------------------
            get;

            // ----------------------------------------------------
            // TopMarginプロパティ：Setterメソッド
            // ----------------------------------------------------
            set;
        }

        /// <summary>
        /// Bottomマージン
        /// </summary>
        public CDtDecimalNumericControlData BottomMargin
        {
            // ----------------------------------------------------
            // BottomMarginプロパティ：Getterメソッド
            // ----------------------------------------------------
            get;

            // ----------------------------------------------------
            // BottomMarginプロパティ：Setterメソッド
            // ----------------------------------------------------
            set;
        }

        /// <summary>
        /// Leftマージン
        /// </summary>
        public CDtDecimalNumericControlData LeftMargin
        {
            // ----------------------------------------------------
            // LeftMarginプロパティ：Getterメソッド
            // ----------------------------------------------------
            get;

            // ----------------------------------------------------
            // LeftMarginプロパティ：Setterメソッド
            // ----------------------------------------------------
            set;
        }

        /// <summary>
        /// Rightマージン
        /// </summary>
        public CDtDecimalNumericControlData RightMargin
        {
            // ----------------------------------------------------
            // RightMarginプロパティ：Getterメソッド
            // ----------------------------------------------------
            get;

            // ----------------------------------------------------
            // RightMarginプロパティ：Setterメソッド
            // ----------------------------------------------------
            set;
        }

        /// <summary>
        /// OutSideマージン
        /// </summary>
        public CDtDecimalNumericControlData OutSideMargin
        {
            // ----------------------------------------------------
            // OutSideMarginプロパティ：Getterメソッド
            // ----------------------------------------------------
            get;

            // ----------------------------------------------------
            // OutSideMarginプロパティ：Setterメソッド
            // ----------------------------------------------------
            set;
        }

        /// <summary>
        /// InSideマージン
        /// </summary>
        public CDtDecimalNumericControlData InSideMargin
        {
            // ----------------------------------------------------
            // InSideMarginプロパティ：Getterメソッド
            // ----------------------------------------------------
            get;

            // ----------------------------------------------------
            // InSideMarginプロパティ：Setterメソッド
            // ----------------------------------------------------
            set;
        }

        /// <summary>
        /// 通常のイメージ
        /// </summary>
        public ImageSource NormalImage
        {
            // ----------------------------------------------------
            // NormalImageプロパティ：Getterメソッド
            // ----------------------------------------------------
            get
            {
                // The key is checked before indexing because the table holds only the keys the
                // current subclass registered. An absent key gives null instead of a
                // KeyNotFoundException; for example, Normal is absent in the one-sided model when
                // PaperOrient is neither Portrait nor Landscape.
                if (m_currentImageTable.ContainsKey(DtMarginImageKey.Normal))
                {
                    // Returns what RegisterMarginImage stored, which is itself null if the
                    // resource lookup produced null.
                    return m_currentImageTable[DtMarginImageKey.Normal];
                }
                // With nothing registered for Normal, a binding to NormalImage receives null.
                return null;
            }
        }

        /// <summary>
        /// Topイメージ
        /// </summary>
        public ImageSource TopImage
        {
            // ----------------------------------------------------
            // TopImageプロパティ：Getterメソッド
            // ----------------------------------------------------
            get
            {
                // The one-sided, two-sided and landscape booklet models register Top, but the
                // portrait booklet model does not, so its TopImage stays null.
                if (m_currentImageTable.ContainsKey(DtMarginImageKey.Top))
                {
                    // The stored image is replaced only after a ClearMarginImage, because
                    // RegisterMarginImage skips keys already present.
                    return m_currentImageTable[DtMarginImageKey.Top];
                }
                // Null here lets the view show no picture for an area the current model does not
                // offer.
                return null;
            }
        }

        /// <summary>
        /// Bottomイメージ
        /// </summary>
        public ImageSource BottomImage
        {
            // ----------------------------------------------------
            // BottomImageプロパティ：Getterメソッド
            // ----------------------------------------------------
            get
            {
                // Like Top, Bottom is absent in the portrait booklet model, whose Initialize
                // registers Left and Right instead.
                if (m_currentImageTable.ContainsKey(DtMarginImageKey.Bottom))
                {
                    return m_currentImageTable[DtMarginImageKey.Bottom];
                }
                // Returned when the key was never registered or was removed by ClearMarginImage.
                return null;
            }
        }

        /// <summary>
        /// Leftイメージ
        /// </summary>
        public ImageSource LeftImage
        {
            // ----------------------------------------------------
            // LeftImageプロパティ：Getterメソッド
            // ----------------------------------------------------
            get
            {
                // The landscape booklet model registers Top and Bottom in place of Left and Right,
                // so LeftImage is null there.
                if (m_currentImageTable.ContainsKey(DtMarginImageKey.Left))
                {
                    return m_currentImageTable[DtMarginImageKey.Left];
                }
                // Also returned when the one-sided or two-sided model has an orientation other
                // than Portrait or Landscape, because its table is then empty.
                return null;
            }
        }

        /// <summary>
        /// Rightイメージ
        /// </summary>
        public ImageSource RightImage
        {
            // ----------------------------------------------------
            // RightImageプロパティ：Getterメソッド
            // ----------------------------------------------------
            get
            {
                // Right follows the same rule as Left: present in the one-sided, two-sided and
                // portrait booklet models, absent in the landscape booklet model.
                if (m_currentImageTable.ContainsKey(DtMarginImageKey.Right))
                {
                    return m_currentImageTable[DtMarginImageKey.Right];
                }
                return null;
            }
        }

        /// <summary>
        /// OutSideイメージ
        /// </summary>
        public ImageSource OutSideImage
        {
            // ----------------------------------------------------
            // OutSideImageプロパティ：Getterメソッド
            // ----------------------------------------------------
            get
            {
                // Only the two booklet models register OutSide, so OutSideImage is null for the
                // one-sided and two-sided models.
                if (m_currentImageTable.ContainsKey(DtMarginImageKey.OutSide))
                {
                    return m_currentImageTable[DtMarginImageKey.OutSide];
                }
                // A getter that returns null never throws, which keeps ToString usable before
                // Initialize has filled the table.
                return null;
            }
        }

        /// <summary>
        /// InSideイメージ
        /// </summary>
        public ImageSource InSideImage
        {
            // ----------------------------------------------------
            // InSideImageプロパティ：Getterメソッド
            // ----------------------------------------------------
            get
            {
                // InSide follows the same rule as OutSide and is registered only by the booklet
                // models.
                if (m_currentImageTable.ContainsKey(DtMarginImageKey.InSide))
                {
                    return m_currentImageTable[DtMarginImageKey.InSide];
                }
                return null;
            }
        }
        #endregion

        #region public method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Style", "IDE0051:未使用の private メンバーを削除します", Justification = "<保留中>")]
        private CDtMarginAreaViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ編集画面ビューモデル</param>
        protected CDtMarginAreaViewModel(
            CDtBinderStatusViewModel i_binderStatusViewModel) : base(i_binderStatusViewModel)
        {
            // The try/finally keeps the start and end log entries paired even if creating the
            // table throws.
            try
            {
                // Logs the argument before the table is built. The image getters, ClearMarginImage
                // and RegisterMarginImage all use the dictionary without a null check, so it must
                // exist before any subclass Initialize runs.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtMarginAreaViewModel),
                                                      "Argument1 = {0}",
                                                      i_binderStatusViewModel);

                // マージンイメージテーブルの生成
                m_currentImageTable = new Dictionary<DtMarginImageKey, ImageSource>();
            }
            finally
            {
                // Runs whether or not the body threw.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtMarginAreaViewModel));
            }
        }

        /// <summary>
        /// デバッグよう文字列取得メソッド
        /// </summary>
        /// <returns>変換された文字列</returns>
        public override string ToString()
        {
            // Reads every image property, which is harmless for keys that were not registered
            // because those getters return null. Each subclass's ToString wraps this whole string
            // under the name Base.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base", base.ToString(),
                                               "PaperOrient", PaperOrient,
                                               "BindingLocation", BindingLocation,
                                               "TopMargin", TopMargin,
                                               "BottomMargin", BottomMargin,
                                               "LeftMargin", LeftMargin,
                                               "RightMargin", RightMargin,
                                               "OutSideMargin", OutSideMargin,
                                               "InSideMargin", InSideMargin,
                                               "NormalImage", NormalImage,
                                               "TopImage", TopImage,
                                               "BottomImage", BottomImage,
                                               "LeftImage", LeftImage,
                                               "RightImage", RightImage,
                                               "OutSideImage", OutSideImage,
                                               "InSideImage", InSideImage);
        }
        #endregion

        #region protected method
        /// <summary>
        /// イメージ情報のクリアする
        /// </summary>
        protected void ClearMarginImage()
        {
            // Empties the table without raising any change notification. A bound view learns of
            // new images only through the notifications RegisterMarginImage raises for the keys
            // that are added again.
            try
            {
                // Logged under this class's name, even when called from a subclass.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(ClearMarginImage));

                // イメージテーブルのクリア
                m_currentImageTable.Clear();
            }
            finally
            {
                // Pairs with the start entry even if Clear throws.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(ClearMarginImage));
            }
        }

        /// <summary>
        /// マージン領域に対してイメージを追加する
        /// </summary>
        /// <param name="i_imageKey">マージン領域キー</param>
        /// <param name="i_resourceKey">リソースキー</param>
        protected void RegisterMarginImage(DtMarginImageKey i_imageKey, string i_resourceKey)
        {
            // The try/finally keeps the end log even when the resource lookup or the cast below
            // throws.
            try
            {
                // Logs the margin key and resource key before any lookup.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(RegisterMarginImage),
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_imageKey,
                                                   i_resourceKey);

                // A key already in the table is left untouched and raises no notification, so
                // callers must clear first to replace images. For a new key the resource is cast
                // to ImageSource: a resource of another type throws InvalidCastException, and a
                // null result is stored as null. The notification name is the enum name plus
                // "Image"; for example, DtMarginImageKey.OutSide gives "OutSideImage", matching
                // the getter's name. Renaming an enum member or an image property breaks that
                // link.
                if (!m_currentImageTable.ContainsKey(i_imageKey))
                {
                    // 画像の取得
                    ImageSource imageSource = (ImageSource)BinderStatusViewModel.ResourceManager.FindResource(i_resourceKey);

                    // 画像の追加
                    m_currentImageTable.Add(i_imageKey, imageSource);

                    // プロパティの変更を通知
                    NotifyPropertyChanged(i_imageKey.ToString() + "Image");
                }
            }
            finally
            {
                // Closes the log bracket whether the key was added, skipped or failed.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(RegisterMarginImage));
            }
        }
        #endregion
    }

    /// <summary>
    /// 片面マージン領域ビューモデル情報
    /// </summary>
    public class CDtOneSideMarginAreaViewModel : CDtMarginAreaViewModel
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOneSideMarginAreaViewModel.";

        #region public method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Style", "IDE0051:未使用の private メンバーを削除します", Justification = "<保留中>")]
        private CDtOneSideMarginAreaViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ編集画面ビューモデル</param>
        public CDtOneSideMarginAreaViewModel(
            CDtBinderStatusViewModel i_binderStatusViewModel) : base(i_binderStatusViewModel)
        {
            // Only logs. The image table comes from the base constructor and stays empty until
            // Initialize runs.
            try
            {
                // Logs the same argument the base constructor received.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtOneSideMarginAreaViewModel),
                                                      "Argument1 = {0}",
                                                      i_binderStatusViewModel);
            }
            finally
            {
                // Pairs with the start entry even if logging the argument throws.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtOneSideMarginAreaViewModel));
            }
        }

        /// <summary>
        /// デバッグよう文字列取得メソッド
        /// </summary>
        /// <returns>変換された文字列</returns>
        public override string ToString()
        {
            // Delegates to the base string, which already lists orientation, binding location,
            // margins and images, because this class adds no instance fields.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base", base.ToString());
        }
        #endregion

        #region public method
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // Loads images for the current PaperOrient first and only then subscribes, so an
            // orientation set before this call is used by the initial load and later changes are
            // handled by the handler. Each call adds one more subscription, so every Initialize
            // needs its own Terminate.
            try
            {
                // Logs entry before the first image load.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(Initialize));

                // イメージの更新
                updateMarginImage();

                // イベントハンドラの登録
                PropertyChanged += new PropertyChangedEventHandler(propertyChangedEventHandler);
            }
            finally
            {
                // Runs even if a resource lookup in the first load throws, in which case the
                // handler has not been subscribed.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(Initialize));
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void Terminate()
        {
            // Removes the handler added by Initialize. A new delegate over the same instance
            // method compares equal to the one added, so removal succeeds. Afterwards PaperOrient
            // changes no longer reload images, but the table keeps its last contents.
            try
            {
                // Logs entry before the unsubscription.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(Terminate));

                // イベントハンドラの解除
                PropertyChanged -= new PropertyChangedEventHandler(propertyChangedEventHandler);
            }
            finally
            {
                // Pairs with the start entry.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(Terminate));
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// イメージの更新
        /// </summary>
        private void updateMarginImage()
        {
            // The try/finally keeps the local log bracket balanced if a lookup throws partway
            // through, which can leave the table partly filled.
            try
            {
                // Private helpers use the local-function log calls rather than the public ones.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(updateMarginImage));

                // マージンイメージ情報のクリア
                ClearMarginImage();

                // The table is cleared first because RegisterMarginImage skips keys already
                // present; without it, the previous orientation's images would survive. Portrait
                // and Landscape each register the same five keys (Normal, Top, Bottom, Left,
                // Right), and OutSide and InSide are not registered here. For any other
                // PaperOrient value the table stays empty and every image getter returns null.
                if (PaperOrient == DtPaperOrient.Portrait)
                {
                    // Normalイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Normal, "IMG_MARGIN_ONE_PORT_NO");

                    // Topイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Top, "IMG_MARGIN_ONE_PORT_TOP");

                    // Bottomイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Bottom, "IMG_MARGIN_ONE_PORT_BOTTOM");

                    // Leftイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Left, "IMG_MARGIN_ONE_PORT_LEFT");

                    // Rightイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Right, "IMG_MARGIN_ONE_PORT_RIGHT");
                }
                else if (PaperOrient == DtPaperOrient.Landscape)
                {
                    // Normalイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Normal, "IMG_MARGIN_ONE_LAND_NO");

                    // Topイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Top, "IMG_MARGIN_ONE_LAND_TOP");

                    // Bottomイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Bottom, "IMG_MARGIN_ONE_LAND_BOTTOM");

                    // Leftイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Left, "IMG_MARGIN_ONE_LAND_LEFT");

                    // Rightイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Right, "IMG_MARGIN_ONE_LAND_RIGHT");
                }
            }
            finally
            {
                // Pairs with the local start entry.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(updateMarginImage));
            }
        }

        /// <summary>
        /// プロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="i_e">イベントデータ</param>
        private void propertyChangedEventHandler(Object i_sender, PropertyChangedEventArgs i_e)
        {
            // The try/finally keeps the log balanced even when a reload throws; the exception
            // still reaches whoever raised the event.
            try
            {
                // Logs sender and event data before dispatching on the property name.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(propertyChangedEventHandler),
                                                         "Argument1 = {0} : Argument2 = {1}",
                                                         i_sender,
                                                         i_e);

                // Names such as TopImage, raised by RegisterMarginImage during a reload, reach
                // this handler too and fall to the default branch, so a reload does not set off
                // another reload.
                string propertyName = i_e.PropertyName;
                switch (propertyName)
                {
                    // プロパティ：用紙方向
                    case nameof(PaperOrient):
                        // The PaperOrient setter notifies only when the value really changes, so
                        // assigning the same orientation again does not reload. A change from
                        // Portrait to Landscape clears the table and registers the five
                        // IMG_MARGIN_ONE_LAND_ keys, each announced by its own notification.
                        updateMarginImage();
                        break;

                    // BindingLocation and margin changes are ignored because the one-sided image
                    // set depends only on orientation.
                    default:
                        break;
                }
            }
            finally
            {
                // Pairs with the local start entry.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(propertyChangedEventHandler));
            }
        }
        #endregion
    }

    /// <summary>
    /// 両面マージン領域ビューモデル情報
    /// </summary>
    public class CDtBothSidesMarginAreaViewModel : CDtMarginAreaViewModel
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBothSidesMarginAreaViewModel.";

        #region public method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Style", "IDE0051:未使用の private メンバーを削除します", Justification = "<保留中>")]
        private CDtBothSidesMarginAreaViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ編集画面ビューモデル</param>
        public CDtBothSidesMarginAreaViewModel(
            CDtBinderStatusViewModel i_binderStatusViewModel) : base(i_binderStatusViewModel)
        {
            // Only logs; the base constructor creates the empty image table.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtBothSidesMarginAreaViewModel),
                                                      "Argument1 = {0}",
                                                      i_binderStatusViewModel);
            }
            finally
            {
                // Pairs with the start entry.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtBothSidesMarginAreaViewModel));
            }
        }

        /// <summary>
        /// デバッグよう文字列取得メソッド
        /// </summary>
        /// <returns>変換された文字列</returns>
        public override string ToString()
        {
            // Delegates to the base string because this class adds no instance fields.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base", base.ToString());
        }
        #endregion

        #region public method
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // Loads images for the current orientation and binding location, then subscribes so
            // that later changes of either one reload them. As in the one-sided model, each
            // Initialize needs a matching Terminate.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(Initialize));

                // イメージの更新
                updateMarginImage();

                // イベントハンドラの登録
                PropertyChanged += new PropertyChangedEventHandler(propertyChangedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(Initialize));
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void Terminate()
        {
            // Removes the handler by an equal delegate; after this, neither orientation nor
            // binding location changes touch the table, which keeps its last images.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(Terminate));

                // イベントハンドラの解除
                PropertyChanged -= new PropertyChangedEventHandler(propertyChangedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(Terminate));
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// イメージの更新
        /// </summary>
        private void updateMarginImage()
        {
            // The try/finally keeps the log balanced if a lookup throws, which can leave the table
            // partly filled.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(updateMarginImage));

                // マージンイメージ情報のクリア
                ClearMarginImage();

                // The table is cleared first for the same reason as in the one-sided model. Normal
                // is registered for both orientations, while Top, Bottom, Left and Right come from
                // either a LONG or a NARROW set. Any orientation other than Portrait or Landscape
                // leaves the table empty.
                if (PaperOrient == DtPaperOrient.Portrait)
                {
                    // Normalイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Normal, "IMG_MARGIN_BOTH_PORT_NO");

                    // In portrait, Up or Down selects the LONG images and every other binding
                    // location selects the NARROW ones. For example, Portrait with Left registers
                    // IMG_MARGIN_BOTH_PORT_NARROW_TOP for Top.
                    if (BindingLocation == DtBindingLocation.Up || BindingLocation == DtBindingLocation.Down)
                    {
                        // Topイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Top, "IMG_MARGIN_BOTH_PORT_LONG_TOP");

                        // Bottomイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Bottom, "IMG_MARGIN_BOTH_PORT_LONG_BOTTOM");

                        // Leftイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Left, "IMG_MARGIN_BOTH_PORT_LONG_LEFT");

                        // Rightイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Right, "IMG_MARGIN_BOTH_PORT_LONG_RIGHT");
                    }
                    else
                    {
                        // Topイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Top, "IMG_MARGIN_BOTH_PORT_NARROW_TOP");

                        // Bottomイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Bottom, "IMG_MARGIN_BOTH_PORT_NARROW_BOTTOM");

                        // Leftイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Left, "IMG_MARGIN_BOTH_PORT_NARROW_LEFT");

                        // Rightイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Right, "IMG_MARGIN_BOTH_PORT_NARROW_RIGHT");
                    }
                }
                else if (PaperOrient == DtPaperOrient.Landscape)
                {
                    // Normalイメージ情報の追加
                    RegisterMarginImage(DtMarginImageKey.Normal, "IMG_MARGIN_BOTH_LAND_NO");

                    // Landscape reverses the test: Left or Right selects LONG and anything else
                    // selects NARROW. For example, Landscape with Up registers
                    // IMG_MARGIN_BOTH_LAND_NARROW_LEFT for Left, whereas Portrait with Up would
                    // pick the LONG set.
                    if (BindingLocation == DtBindingLocation.Left || BindingLocation == DtBindingLocation.Right)
                    {
                        // Topイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Top, "IMG_MARGIN_BOTH_LAND_LONG_TOP");

                        // Bottomイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Bottom, "IMG_MARGIN_BOTH_LAND_LONG_BOTTOM");

                        // Leftイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Left, "IMG_MARGIN_BOTH_LAND_LONG_LEFT");

                        // Rightイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Right, "IMG_MARGIN_BOTH_LAND_LONG_RIGHT");
                    }
                    else
                    {
                        // Topイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Top, "IMG_MARGIN_BOTH_LAND_NARROW_TOP");

                        // Bottomイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Bottom, "IMG_MARGIN_BOTH_LAND_NARROW_BOTTOM");

                        // Leftイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Left, "IMG_MARGIN_BOTH_LAND_NARROW_LEFT");

                        // Rightイメージ情報の追加
                        RegisterMarginImage(DtMarginImageKey.Right, "IMG_MARGIN_BOTH_LAND_NARROW_RIGHT");
                    }
                }
            }
            finally
            {
                // Pairs with the local start entry.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(updateMarginImage));
            }
        }

        /// <summary>
        /// プロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="i_e">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA2109:SecuritySafeCriticalMethodsShouldBeTransparentOnlyInTransparentAssemblies", Justification = "<保留中>")]
        private void propertyChangedEventHandler(Object i_sender, PropertyChangedEventArgs i_e)
        {
            // Exceptions from a reload propagate to the code that raised PropertyChanged after the
            // finally block logs.
            try
            {
                // Logs the sender and event data.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + nameof(propertyChangedEventHandler),
                                                         "Argument1 = {0} : Argument2 = {1}",
                                                         i_sender,
                                                         i_e);

                // PaperOrient and BindingLocation share one branch through stacked case labels
                // because the chosen images depend on both. Switching BindingLocation from Up to
                // Down in portrait still reloads the table, yet ends with the same LONG images.
                string propertyName = i_e.PropertyName;
                switch (propertyName)
                {
                    // プロパティ：用紙方向
                    case nameof(PaperOrient):

                        // プロパティ：綴じ位置
                    case nameof(BindingLocation):
                        // Each reload clears the table and re-registers all five keys, raising one
                        // notification per image.
                        updateMarginImage();
                        break;

                    // Image-name notifications and margin changes land here and cause no work, so
                    // a reload cannot loop.
                    default:
                        break;
                }
            }
            finally
            {
                // Pairs with the local start entry.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + nameof(propertyChangedEventHandler));
            }
        }
        #endregion
    }

    /// <summary>
    /// 小冊子綴じ（縦綴じ側）マージン領域ビューモデル情報
    /// </summary>
    public class CDtBookletPortraitMarginAreaViewModel : CDtMarginAreaViewModel
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBookletPortraitMarginAreaViewModel.";

        #region public method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Style", "IDE0051:未使用の private メンバーを削除します", Justification = "<保留中>")]
        private CDtBookletPortraitMarginAreaViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ編集画面ビューモデル</param>
        public CDtBookletPortraitMarginAreaViewModel(
            CDtBinderStatusViewModel i_binderStatusViewModel) : base(i_binderStatusViewModel)
        {
            // Only logs; the table stays empty until Initialize runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtBookletPortraitMarginAreaViewModel),
                                                      "Argument1 = {0}",
                                                      i_binderStatusViewModel);
            }
            finally
            {
                // Pairs with the start entry.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtBookletPortraitMarginAreaViewModel));
            }
        }

        /// <summary>
        /// デバッグよう文字列取得メソッド
        /// </summary>
        /// <returns>変換された文字列</returns>
        public override string ToString()
        {
            // Delegates to the base string because this class adds no instance fields.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base", base.ToString());
        }
        #endregion

        #region public method
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // Registers a fixed set of five images: Normal, Left, Right, OutSide and InSide. Top
            // and Bottom are left out, so TopImage and BottomImage stay null. Nothing subscribes
            // to PropertyChanged here, so later PaperOrient or BindingLocation changes do not
            // alter the images; calling Initialize again clears and reloads the same set.
            try
            {
                // Logs entry before the table is cleared.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(Initialize));

                // マージンイメージ情報のクリア
                ClearMarginImage();

                // Normalイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.Normal, "IMG_MARGIN_BOOKLET_PORT_NO");

                // Leftイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.Left, "IMG_MARGIN_BOOKLET_PORT_LEFT");

                // Rightイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.Right, "IMG_MARGIN_BOOKLET_PORT_RIGHT");

                // OutSideイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.OutSide, "IMG_MARGIN_BOOKLET_PORT_OUTSIDE");

                // InSideイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.InSide, "IMG_MARGIN_BOOKLET_PORT_INSIDE");
            }
            finally
            {
                // Runs even if a lookup throws partway, which can leave only some of the five
                // images registered.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(Initialize));
            }
        }
        #endregion
    }

    /// <summary>
    /// 小冊子綴じ（横綴じ側）マージン領域ビューモデル情報
    /// </summary>
    public class CDtBookletLandscapeMarginAreaViewModel : CDtMarginAreaViewModel
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBookletLandscapeMarginAreaViewModel.";

        #region public method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Style", "IDE0051:未使用の private メンバーを削除します", Justification = "<保留中>")]
        private CDtBookletLandscapeMarginAreaViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ編集画面ビューモデル</param>
        public CDtBookletLandscapeMarginAreaViewModel(
            CDtBinderStatusViewModel i_binderStatusViewModel) : base(i_binderStatusViewModel)
        {
            // Only logs; the table stays empty until Initialize runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(CDtBookletLandscapeMarginAreaViewModel),
                                                      "Argument1 = {0}",
                                                      i_binderStatusViewModel);
            }
            finally
            {
                // Pairs with the start entry.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(CDtBookletLandscapeMarginAreaViewModel));
            }
        }

        /// <summary>
        /// デバッグよう文字列取得メソッド
        /// </summary>
        /// <returns>変換された文字列</returns>
        public override string ToString()
        {
            // Delegates to the base string because this class adds no instance fields.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base", base.ToString());
        }
        #endregion

        #region public method
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // Mirrors the portrait booklet model with Top and Bottom in place of Left and Right,
            // so LeftImage and RightImage stay null. The set is fixed and is not reloaded when
            // orientation or binding location changes later.
            try
            {
                // Logs entry before the table is cleared.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + nameof(Initialize));

                // マージンイメージ情報のクリア
                ClearMarginImage();

                // Normalイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.Normal, "IMG_MARGIN_BOOKLET_LAND_NO");

                // Topイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.Top, "IMG_MARGIN_BOOKLET_LAND_TOP");

                // Bottomイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.Bottom, "IMG_MARGIN_BOOKLET_LAND_BOTTOM");

                // OutSideイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.OutSide, "IMG_MARGIN_BOOKLET_LAND_OUTSIDE");

                // InSideイメージ情報の取得
                RegisterMarginImage(DtMarginImageKey.InSide, "IMG_MARGIN_BOOKLET_LAND_INSIDE");
            }
            finally
            {
                // Pairs with the start entry whether or not every image was registered.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + nameof(Initialize));
            }
        }
        #endregion
    }
}
