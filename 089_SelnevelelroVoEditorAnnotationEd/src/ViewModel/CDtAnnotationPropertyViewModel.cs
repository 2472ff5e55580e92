/*
 * Loads the current annotation's settings into five child property view models (base, font, popup
 * font, stamp, shape), sends the annotation type to all of them, and carries user edits from the
 * property panel back into those children. UpdatePropertyPane calls setSettings with the status
 * view model's current settings. setSettings raises m_isSettingProperties so that combo box and
 * font commands fired by the reload do not write values back as edits. Colour changes raised by
 * the children are stored per annotation type and property in m_userColorDictionary. The line type
 * and line end lists are built lazily and get filter predicates that hide entries not offered for
 * the current type. Stamp, image stamp and signature previews are rebuilt along with the settings,
 * and Dispose detaches the handlers and disposes the children.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    #region using宣言
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using Selnevel.elroVo.Common.SystemSettings;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.FileControl;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
    using System.Windows.Controls;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;
    #endregion

    /// <summary>
    /// 注釈プロパティビューモデルクラス
    /// </summary>
    internal class CDtAnnotationPropertyViewModel : CDtViewModelBase, IDisposable
    {
        #region 定数
        /// <summary>
        /// テキストスタンププレビュー領域の幅
        /// </summary>
        private const double TEXT_STAMP_PREVIEW_WIDTH = 180.0;

        /// <summary>
        /// テキストスタンププレビュー領域の高さ
        /// </summary>
        private const double TEXT_STAMP_PREVIEW_HEIGHT = 100.0;

        /// <summary>
        /// 画像スタンププレビュー領域の幅
        /// </summary>
        private const double IMAGE_STAMP_PREVIEW_WIDTH = 146.0;

        /// <summary>
        /// 画像スタンププレビュー領域の高さ
        /// </summary>
        private const double IMAGE_STAMP_PREVIEW_HEIGHT = 146.0;

        /// <summary>
        /// 電子署名プレビュー領域の幅
        /// </summary>
        private const double SIGNATURE_PREVIEW_WIDTH = 180.0;

        /// <summary>
        /// 電子署名プレビュー領域の高さ
        /// </summary>
        private const double SIGNATURE_PREVIEW_HEIGHT = 100.0;

        /// <summary>
        /// 線種見本の線の厚さ
        /// </summary>
        private const double LINE_TYPE_SAMPLE_THICKNESS = 4.0;

        /// <summary>
        /// パレット見本線の長さ
        /// </summary>
        private const double PALLET_SAMPLE_LINELENGTH = 40.0;
        #endregion

        #region 構造体

        /// <summary>
        /// ユーザーカスタムデータクラス
        /// </summary>
        /// <typeparam name="TData">カスタムデータ型</typeparam>
        private sealed class CDtUserCustomData<TData> : Dictionary<CDtUserCustomData<TData>.DtCustomDataKey, TData>
        {
            /// <summary>
            /// コンストラクター
            /// </summary>
            public CDtUserCustomData()
            {
            }

            /// <summary>
            /// indexer
            /// </summary>
            public TData this[AnnotationTypes i_annotationType, DtAnnotationPropertyTypes i_propertyType]
            {
                // Builds a composite key from the two arguments and reads through the base
                // Dictionary indexer, so reading a pair that was never stored throws
                // KeyNotFoundException exactly as a plain Dictionary would; code that may miss,
                // such as getCurrentAnnotationTypeUserColor, goes through TryGetValue instead.
                get
                { return base[new DtCustomDataKey(i_annotationType, i_propertyType)]; }
                // Assigning through the base indexer inserts a new pair or overwrites an existing
                // one, so storing a colour twice for the same annotation type and property
                // replaces the old brush instead of throwing; updateUserColor depends on this
                // overwrite behaviour.
                set
                { base[new DtCustomDataKey(i_annotationType, i_propertyType)] = value; }
            }

            /// <summary>
            /// 追加処理
            /// </summary>
            /// <param name="i_annotationType">注釈タイプ</param>
            /// <param name="i_propertyType">プロパティタイプ</param>
            /// <param name="i_value">カスタムデータ</param>
            public void Add(AnnotationTypes i_annotationType, DtAnnotationPropertyTypes i_propertyType, TData i_value)
            {
                // Unlike the indexer setter, the base Add throws ArgumentException when the same
                // annotation type and property pair is already present, so this overload only
                // suits first-time insertion of a pair.
                base.Add(new DtCustomDataKey(i_annotationType, i_propertyType), i_value);
            }

            /// <summary>
            /// 特定キーを含むかどうかを判定
            /// </summary>
            /// <param name="i_annotationType">注釈タイプ</param>
            /// <param name="i_propertyType">プロパティタイプ</param>
            /// <returns>true：あり false：なし</returns>
            public bool ContainsKey(AnnotationTypes i_annotationType, DtAnnotationPropertyTypes i_propertyType)
            {
                // Wraps the pair in a fresh key struct for each call; the lookup works because
                // DtCustomDataKey overrides Equals and GetHashCode to compare only the two enum
                // fields, not object identity.
                return base.ContainsKey(new DtCustomDataKey(i_annotationType, i_propertyType));
            }

            /// <summary>
            /// 要素の削除
            /// </summary>
            /// <param name="i_annotationType">注釈タイプ</param>
            /// <param name="i_propertyType">プロパティタイプ</param>
            public void Remove(AnnotationTypes i_annotationType, DtAnnotationPropertyTypes i_propertyType)
            {
                // Removing a pair that is not stored is harmless: the base Remove returns false in
                // that case and the result is discarded, so callers get no signal either way.
                base.Remove(new DtCustomDataKey(i_annotationType, i_propertyType));
            }

            /// <summary>
            /// 指定キーに関連付けられている値の取得
            /// </summary>
            /// <param name="i_annotationType">注釈タイプ</param>
            /// <param name="i_propertyType">プロパティタイプ</param>
            /// <param name="o_value">指定キーに関連付けられている値</param>
            /// <returns>true：あり false：なし</returns>
            public bool TryGetValue(AnnotationTypes i_annotationType, DtAnnotationPropertyTypes i_propertyType, out TData o_value)
            {
                // When the pair is absent this returns false and sets o_value to default(TData),
                // which for the Brush instantiation used in this class is null;
                // getCurrentAnnotationTypeUserColor passes that null straight on.
                return base.TryGetValue(new DtCustomDataKey(i_annotationType, i_propertyType), out o_value);
            }

            /// <summary>
            /// ユーザーカスタムデータキー構造体
            /// </summary>
            public struct DtCustomDataKey
            {
                /// <summary>
                /// 注釈タイプ
                /// </summary>
                public readonly AnnotationTypes AnnotationType;

                /// <summary>
                /// プロパティタイプ
                /// </summary>
                public readonly DtAnnotationPropertyTypes PropertyType;

                /// <summary>
                /// コンストラクター
                /// </summary>
                /// <param name="i_annotationType">注釈タイプ</param>
                /// <param name="i_propertyType">プロパティタイプ</param>
                public DtCustomDataKey(AnnotationTypes i_annotationType, DtAnnotationPropertyTypes i_propertyType)
                {
                    // Both fields are readonly and set only here, so a key cannot change after it
                    // has been hashed into the dictionary, which keeps its hash bucket valid for
                    // its whole lifetime.
                    AnnotationType = i_annotationType;
                    PropertyType = i_propertyType;
                }

                /// <summary>
                /// 比較判定
                /// </summary>
                /// <param name="obj">object</param>
                /// <returns>true：等しい false：等しくない</returns>
                public override bool Equals(object obj)
                {
                    // Starting from false means null, boxed values of any other type, and keys
                    // that differ in either field all compare unequal without extra branches.
                    bool result = false;

                    // The is-check also rejects null, because null is never a boxed
                    // DtCustomDataKey, so the unboxing cast on the next line cannot fail.
                    if (obj is DtCustomDataKey)
                    {
                        DtCustomDataKey key = (DtCustomDataKey)obj;
                        // Equality needs both fields to match; for example (ImageStamp, FillColor)
                        // and (ImageStamp, LineColor) are different keys, so each colour property
                        // of an annotation type keeps its own remembered brush.
                        if ((this.AnnotationType == key.AnnotationType) &&
                            (this.PropertyType == key.PropertyType))
                        {
                            result = true;
                        }
                    }

                    return result;
                }

                /// <summary>
                /// ハッシュコードの取得
                /// </summary>
                /// <returns>ハッシュ コード</returns>
                public override int GetHashCode()
                {
                    // Folds the two enum hashes together with XOR starting from zero; a matching
                    // hash alone is not taken as equality, because Dictionary then calls Equals,
                    // which checks both fields.
                    int hash = 0;
                    hash ^= this.AnnotationType.GetHashCode();
                    hash ^= this.PropertyType.GetHashCode();
                    
                    // Calling GetHashCode on an int returns that same int, so the XOR result is
                    // the hash the dictionary uses.
                    return hash.GetHashCode();
                }
            }
        }
        #endregion

        #region フィールド

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 破棄中かどうか
        /// </summary>
        private bool m_disposing;

        /// <summary>
        /// プロパティ設定中かどうか
        /// </summary>
        private bool m_isSettingProperties;

        /// <summary>
        /// ブラシ比較
        /// </summary>
        CDtBrushComparer m_brushComparer = new CDtBrushComparer();

        /// <summary>
        /// アプリ終了まで保持を継続するユーザー指定色のために新規ブラシ作成を行わないようにする。
        /// キーは、注釈タイプとプロパティの組み合わせ。
        /// </summary>
        private CDtUserCustomData<Brush> m_userColorDictionary = new CDtUserCustomData<Brush>();

        /// <summary>
        /// 注釈管理ビューモデル
        /// </summary>
        private CDtAnnotationStatusViewModel _annotationStatusViewModel;

        /// <summary>
        /// 注釈設定
        /// </summary>
        private CDtAbstractAnnotationSettings _annotationSettings;

        /// <summary>
        /// プロパティパネルの操作可能かどうか
        /// </summary>
        private bool _isPropertyPanelEnabled;

        /// <summary>
        /// プロパティパネルの表示制御
        /// </summary>
        private Visibility _propertyPanelVisibility = Visibility.Hidden;

        /// <summary>
        /// 太さ欄の操作可能かどうか
        /// </summary>
        private bool _isLineThicknessPanelEnabled;

        /// <summary>
        /// 注釈タイプ
        /// </summary>
        private AnnotationTypes _annotationType;

        /// <summary>
        /// 線種選択データソース
        /// </summary>
        private ObservableCollection<CDtLineTypeData> _lineTypeDataCollection;

        /// <summary>
        /// 始点線種選択データソース
        /// </summary>
        private ObservableCollection<CDtLineEndTypeData> _lineStartTypeCollection;

        /// <summary>
        /// 終点線種選択データソース
        /// </summary>
        private ObservableCollection<CDtLineEndTypeData> _lineEndTypeCollection;

        /// <summary>
        /// スタンププレビューのソース
        /// </summary>
        private ObservableCollection<UIElement> _stampPreviewCollection;

        /// <summary>
        /// 画像スタンププレビュー
        /// </summary>
        private ImageSource _imageStampPreviewSource;

        /// <summary>
        /// 画像スタンププレビューの透明度
        /// </summary>
        private double _imageStampPreviewOpacity;

        /// <summary>
        /// 署名プレビュー
        /// </summary>
        private ObservableCollection<UIElement> _signaturePreviewCollection;

        /// <summary>
        /// 透明度スピンボックス入力確定コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _transparencySpinBoxValueFixedCommand;

        /// <summary>
        /// 透明度スライダーキーアップコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _sliderKeyUpCommand;

        /// <summary>
        /// 透明度スライダーマウスボタン解放コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _sliderPreviewMouseLeftButtonUpCommand;

        /// <summary>
        /// 太さスピンボックス入力確定コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _lineThicknessSpinBoxValueFixedCommand;

        /// <summary>
        /// テキストスタンプ編集コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _textStampEditCommand;

        /// <summary>
        /// 日付編集コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _dateTimeEditCommand;

        /// <summary>
        /// 署名編集コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _signatureEditCommand;

        /// <summary>
        /// スタンプ初期設定に戻すコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _imageStampResetCommand;

        /// <summary>
        /// テキストスタンプ初期設定に戻すコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _textStampResetCommand;

        /// <summary>
        /// 署名初期設定に戻すコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _signatureResetCommand;

        /// <summary>
        /// 線種コンボボックスデータソースの変更コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _lineTypeComboBoxItemsSourceChangedCommand;

        /// <summary>
        /// 線種コンボボックス選択変更コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _lineTypeComboBoxSelectionChangedCommand;

        /// <summary>
        /// フォントサイズ入力確定（フォントサイズコンボボックスの選択変更）コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _fontSizeComboBoxSelectedFontSizeChanged;

        /// <summary>
        /// フォントタイプ入力確定（フォントコンボボックスの選択変更）コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _fontTypeComboBoxSelectionChangedCommand;
        #endregion

        #region プロパティ
        /// <summary>
        /// テキストスタンププレビューの幅
        /// </summary>
        public static double TextStampPreviewWidth
        {
            // Exposes the constant as a static property so the view can size the text stamp
            // preview area by binding; the same 180 wide by 100 high values are passed to the date
            // and text stamp preview factories in updateTextDateStampPreviewSource.
            get { return TEXT_STAMP_PREVIEW_WIDTH; }
        }

        /// <summary>
        /// テキストスタンププレビューの高さ
        /// </summary>
        public static double TextStampPreviewHeight
        {
            get { return TEXT_STAMP_PREVIEW_HEIGHT; }
        }

        /// <summary>
        /// 画像スタンププレビューの幅
        /// </summary>
        public static double ImageStampPreviewWidth
        {
            // The 146 by 146 image preview area is also the threshold in
            // updateImageStampPreviewSource: an image wider or taller than this is decoded again
            // at a reduced size.
            get { return IMAGE_STAMP_PREVIEW_WIDTH; }
        }

        /// <summary>
        /// 画像スタンププレビューの高さ
        /// </summary>
        public static double ImageStampPreviewHeight
        {
            get { return IMAGE_STAMP_PREVIEW_HEIGHT; }
        }

        /// <summary>
        /// 署名プレビューの幅
        /// </summary>
        public static double SignaturePreviewWidth
        {
            // The 180 by 100 signature area is used by updateSignaturePreviewSource both to decide
            // whether to shrink the image and to pick which side limits the shrinking.
            get { return SIGNATURE_PREVIEW_WIDTH; }
        }

        /// <summary>
        /// 署名プレビューの高さ
        /// </summary>
        public static double SignaturePreviewHeight
        {
            get { return SIGNATURE_PREVIEW_HEIGHT; }
        }

        /// <summary>
        /// 注釈管理ビューモデルを保持するプロパティです。
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            // Read-only; the reference is stored by the internal constructor and set to null in
            // Dispose, so after disposal this returns null.
            get { return _annotationStatusViewModel; }
        }

        /// <summary>
        /// 基本プロパティビューモデルを保持するプロパティです。
        /// </summary>
        public CDtBasePropertyViewModel BasePropertyViewModel
        {
            // Assigned once in the constructor and set back to null in Dispose; the AnnotationType
            // setter, setSettings and clearAnnotationProperties dereference it without a null
            // check, so they rely on it existing between those two points.
            get;
            private set;
        }

        /// <summary>
        /// フォントプロパティビューモデルを保持するプロパティです。
        /// </summary>
        public CDtFontPropertyViewModel FontPropertyViewModel
        {
            // Created with DtFontViewModelType.Font; fontPropertyViewModelPropertyChanged uses
            // that type to store its colour under FontColor rather than PopupFontColor.
            get;
            private set;
        }

        /// <summary>
        /// ポップアップフォントプロパティビューモデルを保持するプロパティです。
        /// </summary>
        public CDtFontPropertyViewModel PopupFontPropertyViewModel
        {
            // Created with DtFontViewModelType.PopupFont and filled in setSettings only when the
            // settings derive from CDtAbstractUsePopupAnnotationSettings; for other types it keeps
            // what it last held or what clearAnnotationProperties reset it to.
            get;
            private set;
        }

        /// <summary>
        /// スタンププロパティビューモデルを保持するプロパティです。
        /// </summary>
        public CDtStampPropertyViewModel StampPropertyViewModel
        {
            // The stamp child also serves the text stamp, date and signature edit and reset
            // commands, which pass it the current settings cast to the type each operation needs.
            get;
            private set;
        }

        /// <summary>
        /// 図形プロパティビューモデルを保持するプロパティです。
        /// </summary>
        public CDtShapePropertyViewModel ShapePropertyViewModel
        {
            // Holds the line type, thickness and line start and end types that the combo box
            // filter predicates compare against, so its values decide which list entries are
            // visible.
            get;
            private set;
        }

        /// <summary>
        /// 注釈設定を提供するプロパティです。
        /// </summary>
        internal CDtAbstractAnnotationSettings AnnotationSettings
        {
            // Holds the settings last accepted by setSettings; clearAnnotationProperties sets it
            // back to null, and the edit and reset commands cast it to the concrete settings class
            // they need, which gives null when the class differs.
            get { return _annotationSettings; }
        }

        /// <summary>
        /// プロパティパネルの操作可能かどうか
        /// </summary>
        public bool IsPropertyPanelEnabled
        {
            get
            { 
                return _isPropertyPanelEnabled; 
            }

            private set
            {
                // PropertyChanged is raised only on a real change, so UpdateIsProperyPaneEnabled
                // can be called on every settings load without sending redundant notifications to
                // bindings.
                if (this._isPropertyPanelEnabled != value)
                {
                    this._isPropertyPanelEnabled = value;
                    NotifyPropertyChanged("IsPropertyPanelEnabled");
                }
            }
        }

        /// <summary>
        /// プロパティパネルの表示非表示
        /// </summary>
        public Visibility PropertyPanelVisibility
        {
            get
            {
                return _propertyPanelVisibility;
            }

            // Private: UpdatePropertyPane is the only writer, choosing Hidden in protection mode
            // and Visible otherwise; the field starts as Hidden, so the panel stays hidden until
            // the first update.
            private set
            {
                if (this._propertyPanelVisibility != value)
                {
                    this._propertyPanelVisibility = value;
                    NotifyPropertyChanged("PropertyPanelVisibility");
                }
            }
        }

        /// <summary>
        /// 太さ欄の操作可能かどうか
        /// </summary>
        public bool IsLineThicknessPanelEnabled
        {
            get
            {
                return _isLineThicknessPanelEnabled;
            }

            // Set from ShapePropertyViewModel.IsLineThicknessPropertyEditable only when
            // setSettings loads settings that carry ShapeSettings; for settings without them the
            // previous value is kept.
            private set
            {
                if (this._isLineThicknessPanelEnabled != value)
                {
                    this._isLineThicknessPanelEnabled = value;
                    NotifyPropertyChanged("IsLineThicknessPanelEnabled");
                }
            }
        }

        /// <summary>
        /// 注釈タイプを取得・設定するプロパティです。
        /// </summary>
        public AnnotationTypes AnnotationType
        {
            get
            {
                return _annotationType;
            }

            set
            {
                // The new type is pushed to every child view model before AnnotationType is
                // announced, so listeners reacting to the notification already find the children
                // in agreement; assigning the current value again skips both the push and the
                // notification.
                if (this._annotationType != value)
                {
                    this._annotationType = value;
                    // Relies on all five child view models existing, which holds from the
                    // constructor until Dispose sets them to null.
                    this.BasePropertyViewModel.AnnotationType = this._annotationType;
                    this.FontPropertyViewModel.AnnotationType = this._annotationType;
                    this.PopupFontPropertyViewModel.AnnotationType = this._annotationType;
                    this.StampPropertyViewModel.AnnotationType = this._annotationType;
                    this.ShapePropertyViewModel.AnnotationType = this._annotationType;

                    NotifyPropertyChanged("AnnotationType");
                }
            }
        }

        /// <summary>
        /// 線種選択データソースを保持するプロパティです。
        /// </summary>
        public IEnumerable LineTypeDataCollection
        {
            get
            {
                // The list is built on first read; initializeLineTypeCollection raises its own
                // change notification, which is why this getter does not raise one itself.
                if (this._lineTypeDataCollection == null)
                {
                    this.initializeLineTypeCollection();
                }

                // Returned as IEnumerable; entries are never removed for filtering, instead the
                // predicates attached to the default collection view decide visibility.
                return this._lineTypeDataCollection;
            }
        }

        /// <summary>
        /// 始点線種選択データソースを保持するプロパティです。
        /// </summary>
        public IEnumerable LineStartTypeCollection
        {
            get
            {
                // The start and end lists are separate instances, each from its own
                // getLineEndTypeCollectionSource call, so each has its own default collection view
                // and its own filter predicate.
                if (this._lineStartTypeCollection == null)
                {
                    this._lineStartTypeCollection = getLineEndTypeCollectionSource();
                    // Raised from inside the getter so bindings learn that the backing list now
                    // exists; later reads return the cached instance without any notification.
                    NotifyPropertyChanged("LineStartTypeCollection");
                }

                return this._lineStartTypeCollection;
            }
        }

        /// <summary>
        /// 終点線種選択データソースを保持するプロパティです。
        /// </summary>
        public IEnumerable LineEndTypeCollection
        {
            get
            {
                if (this._lineEndTypeCollection == null)
                {
                    // Built and notified on first read exactly like the start list, but
                    // setSettings attaches its filter only when an end type is present.
                    this._lineEndTypeCollection = getLineEndTypeCollectionSource();
                    NotifyPropertyChanged("LineEndTypeCollection");
                }

                return this._lineEndTypeCollection;
            }
        }

        /// <summary>
        /// スタンププレビューのソースを保持するプロパティです。
        /// </summary>
        public ObservableCollection<UIElement> StampPreviewCollection
        {
            get
            {
                // Once disposal has started or finished the lazy creation is skipped, so the
                // getter returns whatever the field holds, which is null if the collection was
                // never created.
                if ((this._stampPreviewCollection == null) &&
                    (this.m_disposing == false) &&
                    (this.m_disposed == false))
                {
                    this._stampPreviewCollection = new ObservableCollection<UIElement>();
                }

                return this._stampPreviewCollection;
            }
        }

        /// <summary>
        /// 画像スタンププレビューを保持するプロパティです。
        /// </summary>
        public ImageSource ImageStampPreviewSource
        {
            get
            {
                return _imageStampPreviewSource;
            }

            private set
            {
                // No equality check: every assignment raises PropertyChanged, so the final
                // assignment in updateImageStampPreviewSource always refreshes the bound image,
                // even when it assigns null.
                _imageStampPreviewSource = value;
                NotifyPropertyChanged("ImageStampPreviewSource");
            }
        }

        /// <summary>
        /// 画像スタンププレビューの透明度を取得・設定するプロパティです。
        /// </summary>
        public double ImageStampPreviewOpacity
        {
            get
            {
                return _imageStampPreviewOpacity;
            }

            private set
            {
                // Also notifies on every assignment; setSettings copies the settings' ColorOpacity
                // here for image stamps, updateStampPreviewOpacity copies
                // BasePropertyViewModel.ColorOpacity, and clearAnnotationProperties sets 0.0.
                _imageStampPreviewOpacity = value;
                NotifyPropertyChanged("ImageStampPreviewOpacity");
            }
        }

        /// <summary>
        /// 署名プレビューのソースを保持するプロパティです。
        /// </summary>
        public ObservableCollection<UIElement> SignaturePreviewCollection
        {
            get
            {
                // Same guard as the stamp preview list: creation stops once disposal has started,
                // and after that the getter returns the field as it stands.
                if ((this._signaturePreviewCollection == null) &&
                    (this.m_disposing == false) &&
                    (this.m_disposed == false))
                {
                    this._signaturePreviewCollection = new ObservableCollection<UIElement>();
                }

                return this._signaturePreviewCollection;
            }
        }
        #endregion

        #region コンストラクタ・デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtAnnotationPropertyViewModel()
        {
            // Unknown is the no-annotation state: updateUserColor records no custom colours while
            // the type is Unknown, and clearAnnotationProperties returns the type to this value.
            this._annotationType = AnnotationTypes.Unknown;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtAnnotationPropertyViewModel(CDtAnnotationStatusViewModel i_statusViewModel)
            : this()
        {
            // Every child view model is built around the same status view model, and each
            // PropertyChanged subscription made here is removed in Dispose before that child is
            // disposed.
            this._annotationStatusViewModel = i_statusViewModel;
            this.BasePropertyViewModel = new CDtBasePropertyViewModel(this._annotationStatusViewModel);
            this.BasePropertyViewModel.PropertyChanged += basePropertyViewModelPropertyChanged;
            this.FontPropertyViewModel = new CDtFontPropertyViewModel(DtFontViewModelType.Font, this._annotationStatusViewModel);
            this.FontPropertyViewModel.PropertyChanged += fontPropertyViewModelPropertyChanged;
            // Both font view models share fontPropertyViewModelPropertyChanged; the handler reads
            // ViewModelType from the sender to decide between FontColor and PopupFontColor.
            this.PopupFontPropertyViewModel = new CDtFontPropertyViewModel(DtFontViewModelType.PopupFont, this._annotationStatusViewModel);
            this.PopupFontPropertyViewModel.PropertyChanged += fontPropertyViewModelPropertyChanged;
            this.StampPropertyViewModel = new CDtStampPropertyViewModel(this._annotationStatusViewModel);
            this.StampPropertyViewModel.PropertyChanged += stampPropertyViewModelPropertyChanged;
            this.ShapePropertyViewModel = new CDtShapePropertyViewModel(this._annotationStatusViewModel);
            this.ShapePropertyViewModel.PropertyChanged += shapePropertyViewModelPropertyChanged;
        }

        /// <summary>
        /// 基本プロパティビューモデルのプロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント引数</param>
        private void basePropertyViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A sender that is not a base property view model is ignored.
            var baseVM = sender as CDtBasePropertyViewModel;
            if (baseVM == null)
            {
                return;
            }

            // Only ColorOpacity is acted on: it is forwarded to the text, date or image stamp
            // preview so the preview shows the transparency being edited; other base properties
            // pass through without effect.
            if (e.PropertyName == "ColorOpacity")
            {
                // 透明度変更

                updateStampPreviewOpacity();
            }
        }

        /// <summary>
        /// フォント設定プロパティビューモデルのプロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント引数</param>
        private void fontPropertyViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A sender that is not a font property view model is ignored, which keeps the
            // ViewModelType checks below safe.
            var fontVM = sender as CDtFontPropertyViewModel;
            if (fontVM == null)
            {
                return;
            }

            // Stores a newly chosen font colour under the current annotation type, then writes the
            // remembered brush back as UserFontColorBrush; for example, with a Text annotation
            // updateUserColor stores nothing, so the lookup yields null.
            if (e.PropertyName == "FontColorBrush")
            {
                // 文字列色

                DtAnnotationPropertyTypes colorPropertyType = DtAnnotationPropertyTypes.FontColor;
                // The FontColor value set just above is overwritten in both branches; a font view
                // model of any other ViewModelType falls through and nothing is stored or written
                // back.
                if (fontVM.ViewModelType == DtFontViewModelType.Font)
                {
                    colorPropertyType = DtAnnotationPropertyTypes.FontColor;
                    updateUserColor(colorPropertyType, fontVM.FontColorBrush);

                    // この時点でUI上の選択状態を修正。
                    fontVM.UserFontColorBrush = getCurrentAnnotationTypeUserColor(colorPropertyType);
                }
                else if (fontVM.ViewModelType == DtFontViewModelType.PopupFont)
                {
                    // Popup colours use their own PopupFontColor slot, so a custom popup font
                    // colour never replaces the remembered main font colour of the same annotation
                    // type.
                    colorPropertyType = DtAnnotationPropertyTypes.PopupFontColor;
                    updateUserColor(colorPropertyType, fontVM.FontColorBrush);

                    // この時点でUI上の選択状態を修正。
                    fontVM.UserFontColorBrush = getCurrentAnnotationTypeUserColor(colorPropertyType);
                }
            }
        }

        /// <summary>
        /// スタンププロパティビューモデルのプロパティ変更のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント引数</param>
        private void stampPropertyViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var stampVM = sender as CDtStampPropertyViewModel;
            if (stampVM == null)
            {
                return;
            }

            // The stamp base colour follows the same pattern as the font colour: it is stored
            // under the current type and BaseColor, then the remembered brush is copied to
            // UserBaseColorBrush.
            if (e.PropertyName == "BaseColorBrush")
            {
                // 基本色：現状タイムスタンプのみ

                DtAnnotationPropertyTypes colorPropertyType = DtAnnotationPropertyTypes.BaseColor;
                updateUserColor(colorPropertyType, stampVM.BaseColorBrush);

                // この時点でUI上の選択状態を修正。
                stampVM.UserBaseColorBrush = getCurrentAnnotationTypeUserColor(colorPropertyType);
            }
        }

        /// <summary>
        /// 図形プロパティビューモデルのプロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント引数</param>
        private void shapePropertyViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var shapeVM = sender as CDtShapePropertyViewModel;
            if (shapeVM == null)
            {
                return;
            }

            // Fill and line colours are stored in separate slots, FillColor and LineColor, and
            // each is copied back to its own User property on the shape view model.
            if (e.PropertyName == "FillColorBrush")
            {
                // 塗りつぶし色
                DtAnnotationPropertyTypes colorPropertyType = DtAnnotationPropertyTypes.FillColor;
                updateUserColor(colorPropertyType, shapeVM.FillColorBrush);

                // この時点でUI上の選択状態を修正。
                shapeVM.UserFillColorBrush = getCurrentAnnotationTypeUserColor(colorPropertyType);
            }
            else if (e.PropertyName == "LineColorBrush")
            {
                // 線色
                DtAnnotationPropertyTypes colorPropertyType = DtAnnotationPropertyTypes.LineColor;
                updateUserColor(colorPropertyType, shapeVM.LineColorBrush);

                // この時点でUI上の選択状態を修正。
                shapeVM.UserLineColorBrush = getCurrentAnnotationTypeUserColor(colorPropertyType);
            }
        }
        #endregion

        #region コマンド
        /// <summary>
        /// 透明度スピンボックス入力確定コマンドを取得するプロパティです。
        /// </summary>
        public ICommand TransparencySpinBoxValueFixedCommand
        {
            get
            {
                if (this._transparencySpinBoxValueFixedCommand == null)
                {
                    // Created on first access and cached, so the view always binds to the same
                    // instance; only an execute delegate is passed, with no can-execute delegate
                    // from this class.
                    this._transparencySpinBoxValueFixedCommand = new CDtIntegrateRelayCommand(this.transparencySpinBoxValueFixedExecute);
                }

                return this._transparencySpinBoxValueFixedCommand;
            }
        }

        /// <summary>
        /// 透明度スピンボックス入力確定コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void transparencySpinBoxValueFixedExecute(object i_parameter)
        {
            // All three transparency triggers, spin box confirm, slider key up and slider mouse
            // up, commit through this same FixColorTransparent call, each passing the MethodBase
            // of its own handler.
            this.BasePropertyViewModel.FixColorTransparent(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// 透明度スライダーキーアップコマンドを取得するプロパティです。
        /// </summary>
        public ICommand SliderKeyUpCommand
        {
            get
            {
                if (this._sliderKeyUpCommand == null)
                {
                    this._sliderKeyUpCommand = new CDtIntegrateRelayCommand(this.sliderKeyUpExecute);
                }

                return this._sliderKeyUpCommand;
            }
        }

        /// <summary>
        /// 透明度スライダーキーアップコマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void sliderKeyUpExecute(object i_parameter)
        {
            RoutedEventArgs eventArgs = CDtTriggerActionUtility.GetEventArgs<RoutedEventArgs>(i_parameter);
            // The transparency is committed only when the key event passes
            // isDownFunctionKeyOnSlider; a missing event argument or any other key leaves the
            // value uncommitted.
            if ((eventArgs != null) && this.isDownFunctionKeyOnSlider(eventArgs))
            {
                this.BasePropertyViewModel.FixColorTransparent(MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// 透明度スライダーマウスボタン解放コマンドを取得するプロパティです。
        /// </summary>
        public ICommand SliderPreviewMouseLeftButtonUpCommand
        {
            get
            {
                if (this._sliderPreviewMouseLeftButtonUpCommand == null)
                {
                    this._sliderPreviewMouseLeftButtonUpCommand = new CDtIntegrateRelayCommand(this.sliderPreviewMouseLeftButtonUpExecute);
                }

                return this._sliderPreviewMouseLeftButtonUpCommand;
            }
        }

        /// <summary>
        /// 透明度スライダーマウスボタン解放コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void sliderPreviewMouseLeftButtonUpExecute(object i_parameter)
        {
            // Releasing the left mouse button on the slider always commits, with no key check,
            // unlike the key up path.
            this.BasePropertyViewModel.FixColorTransparent(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// 太さスピンボックス入力確定コマンドを取得するプロパティです。
        /// </summary>
        public ICommand LineThicknessSpinBoxValueFixedCommand
        {
            get
            {
                if (this._lineThicknessSpinBoxValueFixedCommand == null)
                {
                    this._lineThicknessSpinBoxValueFixedCommand = new CDtIntegrateRelayCommand(this.lineThicknessSpinBoxValueFixedExecute);
                }

                return this._lineThicknessSpinBoxValueFixedCommand;
            }
        }

        /// <summary>
        /// 太さスピンボックス入力確定コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void lineThicknessSpinBoxValueFixedExecute(object i_parameter)
        {
            // The trigger parameter must carry RoutedPropertyChangedEventArgs<double>; if it does
            // not, nothing is committed.
            RoutedPropertyChangedEventArgs<double> eventArgs = CDtTriggerActionUtility.GetEventArgs<RoutedPropertyChangedEventArgs<double>>(i_parameter);

            if (eventArgs != null)
            {
                // Only the previous value from the event args is passed; FixLineThickness receives
                // OldValue, not NewValue.
                this.ShapePropertyViewModel.FixLineThickness(eventArgs.OldValue);
            }
        }

        /// <summary>
        /// テキストスタンプ編集コマンドを取得するプロパティです。
        /// </summary>
        public ICommand TextStampEditCommand
        {
            get
            {
                if (this._textStampEditCommand == null)
                {
                    // Built as CDtShowDialogEditRelayCommand with the status view model, the
                    // Annotation edit subject and the Edit function, and guarded by
                    // canTextStampEditExecute.
                    this._textStampEditCommand = new CDtShowDialogEditRelayCommand(
                        this.textStampEditExecute,
                        this.canTextStampEditExecute,
                        this._annotationStatusViewModel,
                        DtEditSubject.Annotation,
                        DtEditRelayCommandFunction.Edit);
                }

                return this._textStampEditCommand;
            }
        }

        /// <summary>
        /// テキストスタンプ編集コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void textStampEditExecute(object i_parameter)
        {
            try
            {
                // Entry and exit are logged, the exit in the finally block so it is written even
                // when EditTextStamp throws; the exception itself is not caught here.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationPropertyViewModel.textStampEditExecute", "i_parameter={0}", i_parameter);

                Window parentWindow = null;

                var parentProvider = i_parameter as DependencyObject;
                // The command parameter is expected to be an element inside a window, and that
                // window becomes the owner passed to EditTextStamp; any other parameter leaves the
                // owner null.
                if (parentProvider != null)
                {
                    parentWindow = Window.GetWindow(parentProvider);
                }

                this.StampPropertyViewModel.EditTextStamp(this._annotationSettings, parentWindow);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationPropertyViewModel.textStampEditExecute");
            }
        }

        /// <summary>
        /// テキストスタンプ編集コマンドの実行可能確認動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool canTextStampEditExecute(object i_parameter)
        {
            // Enabled only for the two V410 text stamp types and only while the property panel is
            // enabled; every other annotation type returns false.
            bool result = false;

            // 注釈タイプの確認
            if (this.AnnotationType == AnnotationTypes.HorizontalTextStampV410 ||
                this.AnnotationType == AnnotationTypes.VerticalTextStampV410)
            {
                if (this.IsPropertyPanelEnabled == true)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 日付編集コマンドを取得するプロパティです。
        /// </summary>
        public ICommand DateTimeEditCommand
        {
            get
            {
                if (this._dateTimeEditCommand == null)
                {
                    // Unlike the dialog commands, this is a plain relay command that also receives
                    // the status view model's ParameterForRelayCommandCanExecute as a third
                    // argument.
                    this._dateTimeEditCommand = new CDtIntegrateRelayCommand(
                        this.dateTimeEditExecute,
                        this.canDateTimeEditExecute,
                        this._annotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }

                return this._dateTimeEditCommand;
            }
        }

        /// <summary>
        /// 日付編集コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void dateTimeEditExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationPropertyViewModel.dateTimeEditExecute", "i_parameter={0}", i_parameter);

                Window parentWindow = null;

                var parentProvider = i_parameter as DependencyObject;
                if (parentProvider != null)
                {
                    parentWindow = Window.GetWindow(parentProvider);
                }

                // Both the date and text stamp paths open their editors through
                // StampPropertyViewModel with the current settings and the owner window found from
                // the parameter.
                this.StampPropertyViewModel.EditDateTime(this._annotationSettings, parentWindow);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationPropertyViewModel.dateTimeEditExecute");
            }
        }

        /// <summary>
        /// 日付編集コマンドの実行可能確認動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool canDateTimeEditExecute(object i_parameter)
        {
            // Date stamps are always accepted; text stamps defer to IsDateTimeEditableSettings;
            // Signature and ESeal defer to it only in InsertTemporarySignature mode; any other
            // type stays false.
            bool result = false;

            // 注釈タイプが日付の場合は編集可能
            if (this._annotationType == AnnotationTypes.DateStamp)
            {
                result = true;
            }
            // 注釈タイプがスタンプの場合は設定を確認
            else if ((this._annotationType == AnnotationTypes.HorizontalTextStampV410) ||
                     (this._annotationType == AnnotationTypes.VerticalTextStampV410))
            {
                result = CDtStampPropertyViewModel.IsDateTimeEditableSettings(_annotationSettings);
            }
            // 注釈タイプが電子署名の場合は選択モードを確認
            else if ((this._annotationType == AnnotationTypes.Signature) ||
                     (this._annotationType == AnnotationTypes.ESeal))
            {
                // 電子署名の追加モードの場合のみ編集可能
                if (this._annotationStatusViewModel.CurrentEditMode == DtEditMode.InsertTemporarySignature)
                {
                    result = CDtStampPropertyViewModel.IsDateTimeEditableSettings(_annotationSettings);
                }
                else
                {
                    result = false;
                }
            }

            // A true result is finally replaced by IsPropertyPanelEnabled; for example, a
            // DateStamp with the panel disabled ends up false.
            if (result == true)
            {
                result = this.IsPropertyPanelEnabled;
            }

            return result;
        }

        /// <summary>
        /// 署名編集コマンドを取得するプロパティです。
        /// </summary>
        public ICommand SignatureEditCommand
        {
            get
            {
                if (this._signatureEditCommand == null)
                {
                    this._signatureEditCommand = new CDtShowDialogEditRelayCommand(
                        this.signatureEditExecute,
                        this.canSignatureEditExecute,
                        this._annotationStatusViewModel,
                        DtEditSubject.Annotation,
                        DtEditRelayCommandFunction.Edit);
                }

                return this._signatureEditCommand;
            }
        }

        /// <summary>
        /// 署名編集コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void signatureEditExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationPropertyViewModel.signatureEditExecute", "i_parameter={0}", i_parameter);

                Window parentWindow = null;

                var parentProvider = i_parameter as DependencyObject;
                if (parentProvider != null)
                {
                    parentWindow = Window.GetWindow(parentProvider);
                }

                // The as-cast gives null when the current settings are not signature settings, and
                // that null is what EditSignature receives.
                this.StampPropertyViewModel.EditSignature(this._annotationSettings as CDtSignatureAnnotationSettings, parentWindow);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationPropertyViewModel.signatureEditExecute");
            }
        }

        /// <summary>
        /// 署名編集コマンドの実行可能確認動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool canSignatureEditExecute(object i_parameter)
        {
            bool result = false;

            // 注釈タイプの確認
            if ((this._annotationType == AnnotationTypes.Signature) ||
                (this._annotationType == AnnotationTypes.ESeal))
            {
                // 電子署名の追加モードの確認
                if (this._annotationStatusViewModel.CurrentEditMode == DtEditMode.InsertTemporarySignature)
                {
                    var settings = this._annotationSettings as CDtSignatureAnnotationSettings;
                    // Requires signature settings whose ESeal type is not ImageESeal; for example,
                    // a Signature in InsertTemporarySignature mode with ImageESeal data stays
                    // disabled whatever the panel state.
                    if ((settings != null) &&
                        (settings.ESealData.ESealType != ESealTypes.ImageESeal))
                    {
                        result = this.IsPropertyPanelEnabled;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 画像スタンプ初期設定に戻すコマンドを取得するプロパティです。
        /// </summary>
        public ICommand ImageStampResetCommand
        {
            get
            {
                if (this._imageStampResetCommand == null)
                {
                    this._imageStampResetCommand = new CDtIntegrateRelayCommand(
                        this.imageStampResetExecute,
                        this.canImageStampResetExecute,
                        this._annotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }

                return this._imageStampResetCommand;
            }
        }

        /// <summary>
        /// 画像スタンプ初期設定に戻すコマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void imageStampResetExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationPropertyViewModel.imageStampResetExecute", "i_parameter={0}", i_parameter);

                // Resets through the stamp view model; the as-cast hands null to
                // ResetImageStampSetting when the current settings are not image settings.
                this.StampPropertyViewModel.ResetImageStampSetting(this._annotationSettings as CDtImageAnnotationSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationPropertyViewModel.imageStampResetExecute");
            }
        }

        /// <summary>
        /// 画像スタンプ初期設定に戻すコマンドの実行可能確認動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool canImageStampResetExecute(object i_parameter)
        {
            bool result = false;

            // Requires an image stamp, InsertAnnotation edit mode and an enabled panel, so in any
            // other edit mode the reset is unavailable.
            if (this.AnnotationType == AnnotationTypes.ImageStamp &&
                this.AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertAnnotation && 
                this.IsPropertyPanelEnabled)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// テキストスタンプ初期設定に戻すコマンドを取得するプロパティです。
        /// </summary>
        public ICommand TextStampResetCommand
        {
            get
            {
                if (this._textStampResetCommand == null)
                {
                    this._textStampResetCommand = new CDtIntegrateRelayCommand(
                        this.textStampResetExecute,
                        this.canTextStampResetExecute,
                        this._annotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }

                return this._textStampResetCommand;
            }
        }

        /// <summary>
        /// テキストスタンプ初期設定に戻すコマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void textStampResetExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationPropertyViewModel.textStampResetExecute", "i_parameter={0}", i_parameter);

                // The text stamp reset is gated by canTextStampResetExecute, which requires one of
                // the two V410 types in InsertAnnotation mode.
                this.StampPropertyViewModel.ResetTextStampSetting(this._annotationSettings as CDtTextStampAnnotationSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationPropertyViewModel.textStampResetExecute");
            }
        }

        /// <summary>
        /// テキストスタンプ初期設定に戻すコマンドの実行可能確認動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool canTextStampResetExecute(object i_parameter)
        {
            bool result = false;

            // 注釈タイプの確認
            if (this.AnnotationType == AnnotationTypes.HorizontalTextStampV410 ||
                this.AnnotationType == AnnotationTypes.VerticalTextStampV410)
            {
                // 追加モードかつプロパティ操作可能
                if (this.AnnotationStatusViewModel.CurrentEditMode == DtEditMode.InsertAnnotation &&
                    this.IsPropertyPanelEnabled)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 署名初期設定に戻すコマンドを取得するプロパティです。
        /// </summary>
        public ICommand SignatureResetCommand
        {
            get
            {
                if (this._signatureResetCommand == null)
                {
                    this._signatureResetCommand = new CDtIntegrateRelayCommand(
                        this.signatureResetExecute,
                        this.canSignatureResetExecute,
                        this._annotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }

                return this._signatureResetCommand;
            }
        }

        /// <summary>
        /// 署名初期設定に戻すコマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void signatureResetExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationPropertyViewModel.signatureResetExecute", "i_parameter={0}", i_parameter);

                this.StampPropertyViewModel.ResetSignatureSetting(this._annotationSettings as CDtSignatureAnnotationSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationPropertyViewModel.signatureResetExecute");
            }
        }

        /// <summary>
        /// 署名初期設定に戻すコマンドの実行可能確認動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool canSignatureResetExecute(object i_parameter)
        {
            bool result = false;

            // 追加モードの確認
            if (this._annotationStatusViewModel.CurrentEditMode == DtEditMode.InsertTemporarySignature)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 線種コンボボックスデータソースの変更コマンドを取得するプロパティです。
        /// </summary>
        public ICommand LineTypeComboBoxItemsSourceChangedCommand
        {
            get
            {
                if (this._lineTypeComboBoxItemsSourceChangedCommand == null)
                {
                    this._lineTypeComboBoxItemsSourceChangedCommand = new CDtIntegrateRelayCommand(
                        this.lineTypeComboBoxItemsSourceChangedExecute);
                }

                return this._lineTypeComboBoxItemsSourceChangedCommand;
            }
        }

        /// <summary>
        /// 線種コンボボックスデータソースの変更コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void lineTypeComboBoxItemsSourceChangedExecute(object i_parameter)
        {
            // Works out which list the combo box shows by asking for CDtLineTypeData items first
            // and falling back to CDtLineEndTypeData; isLineTypeComboBox records which one
            // matched.
            CDtSelectionChangedHelper helper = CDtTriggerActionUtility.GetSelectionChangedHelper(i_parameter);
            if (helper != null)
            {
                IEnumerable source = helper.GetItemsSource<CDtLineTypeData>();
                bool isLineTypeComboBox = (source != null);
                if (!isLineTypeComboBox)
                {
                    source = helper.GetItemsSource<CDtLineEndTypeData>();
                }

                if (source != null)
                {
                    // Attaches the right predicate to the new source's default view; removing
                    // before adding keeps exactly one subscription even if the items source
                    // changes repeatedly for the same view.
                    CDtAnnotationUIUtility.FetchCollectionView(source, defaultView =>
                    {
                        if (isLineTypeComboBox == true)
                        {
                            defaultView.Filter -= this.lineTypeFilterPredicate;
                            defaultView.Filter += this.lineTypeFilterPredicate;
                        }
                        else
                        {
                            // Start and end lists share the item class, so the trigger parameter,
                            // LineStartType or LineEndType, picks the predicate; any other
                            // parameter attaches none.
                            DtAnnotationPropertyTypes propretyType = CDtTriggerActionUtility.GetParameter<DtAnnotationPropertyTypes>(i_parameter);

                            if (propretyType == DtAnnotationPropertyTypes.LineStartType)
                            {
                                defaultView.Filter -= this.lineStartTypeFilterPredicate;
                                defaultView.Filter += this.lineStartTypeFilterPredicate;
                            }
                            else if (propretyType == DtAnnotationPropertyTypes.LineEndType)
                            {
                                defaultView.Filter -= this.lineEndTypeFilterPredicate;
                                defaultView.Filter += this.lineEndTypeFilterPredicate;
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 線種コンボボックス選択変更コマンドを取得するプロパティです。
        /// </summary>
        public ICommand LineTypeComboBoxSelectionChangedCommand
        {
            get
            {
                if (this._lineTypeComboBoxSelectionChangedCommand == null)
                {
                    this._lineTypeComboBoxSelectionChangedCommand = new CDtIntegrateRelayCommand(
                        this.lineTypeComboBoxSelectionChangedExecute);
                }

                return this._lineTypeComboBoxSelectionChangedCommand;
            }
        }

        /// <summary>
        /// 線種コンボボックス選択変更コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void lineTypeComboBoxSelectionChangedExecute(object i_parameter)
        {
            CDtSelectionChangedHelper helper = CDtTriggerActionUtility.GetSelectionChangedHelper(i_parameter);
            if (helper != null)
            {
                IEnumerable source = helper.GetItemsSource<CDtLineTypeData>();
                bool isLineTypeComboBox = (source != null);
                if (!isLineTypeComboBox)
                {
                    source = helper.GetItemsSource<CDtLineEndTypeData>();
                }

                if (source != null)
                {
                    // A null IsUpdateTarget is set to false, so an unset flag is handled like
                    // false in the check below.
                    if (helper.IsUpdateTarget == null)
                    {
                        helper.IsUpdateTarget = false;
                    }

                    // When IsUpdateTarget is true the whole block is skipped: no property write,
                    // no binding update and no view refresh.
                    if (helper.IsUpdateTarget.Value == false)
                    {
                        // While setSettings or clearAnnotationProperties is loading values,
                        // selection changes caused by that reload are not written back; the
                        // binding update and view refresh further down still run.
                        if (this.m_isSettingProperties == false)
                        {
                            CDtSetPropertyDataResult result = null;

                            if (isLineTypeComboBox == true)
                            {
                                CDtLineTypeData newSelectedItem = helper.GetNewSelectedItem<CDtLineTypeData>();
                                // Writes only when the chosen line type differs from the shape
                                // view model's current type, so selecting the same entry again
                                // produces no result and nothing is settled.
                                if ((newSelectedItem != null) &&
                                    (newSelectedItem.LineType != this.ShapePropertyViewModel.LineType))
                                {
                                    result = this.ShapePropertyViewModel.SetAnnotationPropertyData(
                                        newSelectedItem.LineType, DtAnnotationPropertyTypes.LineType);
                                }
                            }
                            else
                            {
                                CDtLineEndTypeData newSelectedItem = helper.GetNewSelectedItem<CDtLineEndTypeData>();
                                if (newSelectedItem != null)
                                {
                                    DtAnnotationPropertyTypes propretyType = CDtTriggerActionUtility.GetParameter<DtAnnotationPropertyTypes>(i_parameter);

                                    // Both locals start as Unknown and isNeedSupply as false; a
                                    // parameter other than LineStartType or LineEndType leaves
                                    // nothing to compare and nothing is written.
                                    LineEndTypes supplyTypeSource = LineEndTypes.Unknown;
                                    LineEndTypes compareTarget = LineEndTypes.Unknown;

                                    bool isNeedSupply = false;
                                    if (propretyType == DtAnnotationPropertyTypes.LineStartType)
                                    {
                                        isNeedSupply = true;
                                        supplyTypeSource = newSelectedItem.LineEndType;
                                        compareTarget = this.ShapePropertyViewModel.LineStartType;
                                    }
                                    else if (propretyType == DtAnnotationPropertyTypes.LineEndType)
                                    {
                                        isNeedSupply = true;
                                        supplyTypeSource = newSelectedItem.LineEndType;
                                        compareTarget = this.ShapePropertyViewModel.LineEndType;
                                    }

                                    if (isNeedSupply == true)
                                    {
                                        // The write happens only when the chosen end type differs
                                        // from the current start or end value; for example,
                                        // choosing Triangle when LineEndType is already Triangle
                                        // does nothing.
                                        if (supplyTypeSource != compareTarget)
                                        {
                                            result = this.ShapePropertyViewModel.SetAnnotationPropertyData(
                                                newSelectedItem.LineEndType, propretyType);
                                        }
                                    }
                                }
                            }

                            // SettleChanging receives no rollback action and no old value here,
                            // unlike the font size path, which passes both.
                            if (result != null)
                            {
                                // 必要であるならUndoRedo用の注釈履歴を登録する。
                                result.SettleChanging<object>(
                                    null,
                                    null);
                            }
                        }

                        // Refreshing the view runs the filter predicates again, and they read the
                        // current LineType, LineStartType and LineEndType; for example, the
                        // Unknown entry disappears once a concrete type has been chosen.
                        helper.UpdateSelectedBinding();

                        CDtAnnotationUIUtility.RefreshCollectionView(source);
                    }
                }
            }
        }

        /// <summary>
        /// フォントサイズ入力確定（フォントサイズコンボボックスの選択変更）コマンドを取得するプロパティです。
        /// </summary>
        public ICommand FontSizeComboBoxSelectedFontSizeChangedCommand
        {
            get
            {
                if (this._fontSizeComboBoxSelectedFontSizeChanged == null)
                {
                    this._fontSizeComboBoxSelectedFontSizeChanged = new CDtIntegrateRelayCommand(
                        this.fontSizeComboBoxSelectedFontSizeChangedExecute);
                }

                return this._fontSizeComboBoxSelectedFontSizeChanged;
            }
        }

        /// <summary>
        /// フォントサイズ入力確定（フォントサイズコンボボックスの選択変更）コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void fontSizeComboBoxSelectedFontSizeChangedExecute(object i_parameter)
        {
            // Returns at once when the parameter carries no CDtValueChangedEventArgs<double>.
            CDtValueChangedEventArgs<double> eventArgs = CDtTriggerActionUtility.GetEventArgs<CDtValueChangedEventArgs<double>>(i_parameter);
            if (eventArgs == null)
            {
                return;
            }

            double newValue = eventArgs.NewValue;
            double oldValue = eventArgs.OldValue;
            DtAnnotationPropertyTypes annotationPropertyType = CDtTriggerActionUtility.GetParameter<DtAnnotationPropertyTypes>(i_parameter);

            // Nothing is written while properties are being loaded, when the value did not change,
            // or when the new value is NaN; for example, an old and new value of 12 does nothing.
            if ((this.m_isSettingProperties == false) &&
                (oldValue != newValue) &&
                (double.IsNaN(newValue) == false))
            {
                CDtFontPropertyViewModel fontViewModel = null;

                // The trigger parameter, FontSize or PopupFontSize, decides which font view model
                // receives the new value.
                if (annotationPropertyType == DtAnnotationPropertyTypes.FontSize)
                {
                    fontViewModel = this.FontPropertyViewModel;
                }
                else if (annotationPropertyType == DtAnnotationPropertyTypes.PopupFontSize)
                {
                    fontViewModel = this.PopupFontPropertyViewModel;
                }

                CDtSetPropertyDataResult result = fontViewModel.SetAnnotationPropertyData(newValue, annotationPropertyType);
                if (result != null)
                {
                    // 必要であるならUndoRedo用の注釈履歴を登録する。
                    Action<double> rollbackAction = a => fontViewModel.FontSize = a;
                    result.SettleChanging<double>(rollbackAction, oldValue);
                }
            }
        }

        /// <summary>
        /// フォントタイプ入力確定（フォントコンボボックスの選択変更）コマンドを取得するプロパティです。
        /// </summary>
        public ICommand FontTypeComboBoxSelectionChangedCommand
        {
            get
            {
                if (this._fontTypeComboBoxSelectionChangedCommand == null)
                {
                    this._fontTypeComboBoxSelectionChangedCommand = new CDtIntegrateRelayCommand(
                        this.fontTypeComboBoxSelectionChangedExecute);
                }

                return this._fontTypeComboBoxSelectionChangedCommand;
            }
        }

        /// <summary>
        /// フォントタイプ入力確定（フォントコンボボックスの選択変更）コマンドの実行動作です。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void fontTypeComboBoxSelectionChangedExecute(object i_parameter)
        {
            CDtSelectionChangedHelper helper = CDtTriggerActionUtility.GetSelectionChangedHelper(i_parameter);
            if (helper != null)
            {
                if (helper.IsUpdateTarget == null)
                {
                    helper.IsUpdateTarget = false;
                }

                // Same IsUpdateTarget handling as the line type combo box: null counts as false,
                // and true skips both the write and the binding update.
                if (helper.IsUpdateTarget.Value == false)
                {
                    if (this.m_isSettingProperties == false)
                    {
                        CDtFontTypeComboBoxData newSelectedItem = helper.GetNewSelectedItem<CDtFontTypeComboBoxData>();
                        if (newSelectedItem != null)
                        {
                            // プロパティを設定
                            string fontName = newSelectedItem.SelectedFontName;
                            DtAnnotationPropertyTypes annotationPropertyType = CDtTriggerActionUtility.GetParameter<DtAnnotationPropertyTypes>(i_parameter);

                            CDtFontPropertyViewModel fontViewModel = null;
                            if (annotationPropertyType == DtAnnotationPropertyTypes.FontName)
                            {
                                fontViewModel = this.FontPropertyViewModel;
                            }
                            else if (annotationPropertyType == DtAnnotationPropertyTypes.PopupFontName)
                            {
                                fontViewModel = this.PopupFontPropertyViewModel;
                            }

                            CDtSetPropertyDataResult result = fontViewModel.SetAnnotationPropertyData(fontName, annotationPropertyType);
                            if (result != null)
                            {
                                // 必要であるならUndoRedo用の注釈履歴を登録する。
                                result.SettleChanging<object>(
                                    null,
                                    null);
                            }
                        }
                    }

                    // Runs even while properties are being loaded; only the property write above
                    // is suppressed in that case.
                    helper.UpdateSelectedBinding();
                }
            }
        }
        #endregion

        #region メソッド
        #region パブリックメソッド

        /// <summary>
        /// オブジェクトの破棄メソッド
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: the public Dispose passes true, and SuppressFinalize tells
            // the runtime this object needs no finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトの破棄メソッド
        /// </summary>
        /// <param name="i_disposing">disposingかどうか</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // m_disposed makes a second Dispose a no-op; a call with i_disposing false does
            // nothing and leaves m_disposed false.
            if (!m_disposed)
            {
                // マネージャリソースの解放処理
                if (i_disposing)
                {
                    // m_disposing is raised first, so during teardown the lazy preview getters
                    // stop creating lists and setSettings and updateUserColor return early.
                    m_disposing = i_disposing;

                    if (this._lineStartTypeCollection != null)
                    {
                        this._lineStartTypeCollection.Clear();
                        this._lineStartTypeCollection = null;
                    }

                    if (this._lineEndTypeCollection != null)
                    {
                        this._lineEndTypeCollection.Clear();
                        this._lineEndTypeCollection = null;
                    }

                    if (this._lineTypeDataCollection != null)
                    {
                        this._lineTypeDataCollection.Clear();
                        this._lineTypeDataCollection = null;
                    }

                    // The colour dictionary is cleared and set to null; setSettings creates a new
                    // one if it finds it null.
                    if (this.m_userColorDictionary != null)
                    {
                        this.m_userColorDictionary.Clear();
                        this.m_userColorDictionary = null;
                    }

                    // 描画属性
                    if (this.FontPropertyViewModel != null)
                    {
                        // Each child is unsubscribed before it is disposed, so any PropertyChanged
                        // it raises while disposing no longer reaches this instance, whose colour
                        // dictionary is already gone.
                        this.FontPropertyViewModel.PropertyChanged -= this.fontPropertyViewModelPropertyChanged;
                        this.FontPropertyViewModel.Dispose();
                        this.FontPropertyViewModel = null;
                    }

                    // ポップアップ描画属性
                    if (this.PopupFontPropertyViewModel != null)
                    {
                        this.PopupFontPropertyViewModel.PropertyChanged -= this.fontPropertyViewModelPropertyChanged;
                        this.PopupFontPropertyViewModel.Dispose();
                        this.PopupFontPropertyViewModel = null;
                    }

                    // スタンプ属性
                    if (this.StampPropertyViewModel != null)
                    {
                        this.StampPropertyViewModel.PropertyChanged -= this.stampPropertyViewModelPropertyChanged;
                        this.StampPropertyViewModel.Dispose();
                        this.StampPropertyViewModel = null;
                    }

                    // 図形属性
                    if (this.ShapePropertyViewModel != null)
                    {
                        this.ShapePropertyViewModel.PropertyChanged -= this.shapePropertyViewModelPropertyChanged;
                        this.ShapePropertyViewModel.Dispose();
                        this.ShapePropertyViewModel = null;
                    }

                    // 基本設定
                    if (this.BasePropertyViewModel != null)
                    {
                        // The base view model is disposed last among the children, after the font,
                        // popup font, stamp and shape view models.
                        this.BasePropertyViewModel.PropertyChanged -= this.basePropertyViewModelPropertyChanged;
                        this.BasePropertyViewModel.Dispose();
                        this.BasePropertyViewModel = null;
                    }

                    if (this._annotationStatusViewModel != null)
                    {
                        // 参照解除
                        _annotationStatusViewModel = null;
                    }

                    // m_disposed is set and m_disposing lowered only after every resource above
                    // has been released.
                    m_disposed = true;
                    m_disposing = false;
                }
            }
        }

        /// <summary>
        /// プロパティパネルの更新を行います。
        /// </summary>
        internal void UpdatePropertyPane()
        {
            // In protection mode the panel is hidden and no settings are loaded, so the child view
            // models keep their previous values.
            if (this._annotationStatusViewModel.Common.IsProtectionMode == true)
            {
                this.PropertyPanelVisibility = Visibility.Hidden; // System.Windows.Visibility.Collapsed だとレイアウトサイズが変わるので採用しない。
                return;
            }

            this.PropertyPanelVisibility = Visibility.Visible;

            // Loads the status view model's current settings; when these are null, setSettings
            // sets the type to Unknown and clears everything.
            setSettings(this._annotationStatusViewModel.CurrentAnnotationSettings);
        }

        /// <summary>
        /// プロパティパネルの操作可能判定結果の更新を行います。
        /// </summary>
        internal void UpdateIsProperyPaneEnabled()
        {
            // The value comes from isPropertyPanelEnabled, and the setter notifies only when it
            // actually changes.
            this.IsPropertyPanelEnabled = isPropertyPanelEnabled();
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 注釈設定から描画属性値を設定します。
        /// </summary>
        /// <param name="i_annotationSettings">編集対象注釈</param>
        private void setSettings(CDtAbstractAnnotationSettings i_annotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogComment(15u, "START:{0}, {1}", "CDtAnnotationPropertyViewModel.SetSettings",
                                       string.Format(CultureInfo.CurrentCulture, "i_annotationSettings: {0}", i_annotationSettings)
                                      );

                // No work once disposal has started or finished; the finally block still lowers
                // m_isSettingProperties and writes the end log.
                if ((this.m_disposing == true) || (this.m_disposed == true))
                {
                    return;
                }

                // With no settings, the type becomes Unknown and all child properties and previews
                // are cleared; passing false keeps write-back suppressed during that reset.
                if (i_annotationSettings == null)
                {
                    this.AnnotationType = AnnotationTypes.Unknown;
                    this.clearAnnotationProperties(false);

                    return;
                }

                // The cancellation uses the type of the settings loaded before, so only a text
                // stamp preview that was started earlier is stopped.
                if (this._annotationSettings != null)
                {
                    cancelUpdatePreviewAsync(this._annotationSettings.AnnotationType);
                }

                // 操作可能判定
                UpdateIsProperyPaneEnabled();

                // 注釈タイプが替わったら、いったん全部のプロパティをクリアして状況の変更に備える。
                if (i_annotationSettings.AnnotationType != this.AnnotationType)
                {
                    this.clearAnnotationProperties(false);
                    // The preview slot of the incoming type is cleared, not the one of the
                    // outgoing type.
                    this.clearPreviewSource(i_annotationSettings.AnnotationType);
                }

                this._annotationSettings = i_annotationSettings;

                // Raised before any child is filled, so selection-changed and font commands fired
                // by the reload are not written back; the outer finally lowers it again on every
                // path.
                m_isSettingProperties = true;

                // 基本カラーリストを構築する。
                if (m_userColorDictionary == null)
                {
                    // Creates a new colour dictionary when none exists.
                    m_userColorDictionary = new CDtUserCustomData<Brush>();
                }

                // Pushes the new type to all children before they are filled, so their loading
                // code already sees the right type.
                this.AnnotationType = this._annotationSettings.AnnotationType;

                // 基本プロパティの設定
                this.BasePropertyViewModel.SetBaseProperty(this._annotationSettings);

                // 図形プロパティの設定
                if (this._annotationSettings.ShapeSettings != null)
                {
                    // 表示される線種自体が変わるので、色々消す。
                    clearLineTypeFilter();

                    // 図形設定のクローンを設定し、線種フィルターを掛け直す。
                    this.ShapePropertyViewModel.SetShapeProperty(this._annotationSettings.ShapeSettings.Clone());
                    // The line type filter is removed before SetShapeProperty and attached again
                    // afterwards, so the view re-applies its visibility rules to the new line type
                    // and annotation type.
                    setLineTypeFilter();
                    // Thickness editing is re-evaluated only on this shape-settings path.
                    this.IsLineThicknessPanelEnabled = this.ShapePropertyViewModel.IsLineThicknessPropertyEditable();
                }

                // 描画属性の設定

                CDtTextPropertySettings textProperty = null;
                // NaN and null are the no-value defaults passed to SetFontProperty when the
                // settings carry no text properties.
                double textLineHeight = Double.NaN;
                TextAlignment? textAlignment = null;

                // スタンプ設定の場合
                CDtStampAnnotationSettings stampSettings = this._annotationSettings as CDtStampAnnotationSettings;
                if (stampSettings != null)
                {
                    // Stamp text comes from the merged block setting of the stamp settings, not
                    // from a TextProperty on the settings themselves.
                    textProperty = CDtAnnotationSettingsMerger.GetMergedBlockSetting(stampSettings).TextProperty;
                    this.StampPropertyViewModel.SetStampProperty(stampSettings);
                }

                // 以下２つはTextProperty、TextLineHeight、TextAlignmentのみ。
                CDtTextAnnotationSettings textAnnotationSettings = this._annotationSettings as CDtTextAnnotationSettings;
                // Text and text memo settings assign after the stamp branch, so if a settings
                // object matches more than one cast, the later assignment is the one used.
                if (textAnnotationSettings != null)
                {
                    // The font view model receives a clone of the text properties, not the
                    // settings' own instance.
                    textProperty = textAnnotationSettings.TextProperty.Clone();
                    textLineHeight = textAnnotationSettings.TextLineHeight;
                    textAlignment = textAnnotationSettings.TextAlignment;
                }

                CDtTextMemoAnnotationSettings textMemoAnnotationSettings = this._annotationSettings as CDtTextMemoAnnotationSettings;
                if (textMemoAnnotationSettings != null)
                {
                    textProperty = textMemoAnnotationSettings.TextProperty.Clone();
                    textLineHeight = textMemoAnnotationSettings.TextLineHeight;
                    textAlignment = textMemoAnnotationSettings.TextAlignment;
                }

                // Always called, so annotation types without text reset the font view model to
                // null, NaN and null.
                this.FontPropertyViewModel.SetFontProperty(textProperty, textLineHeight, textAlignment);

                // 線種設定の線始点、終点
                LineEndTypes? lineStartType = null;
                LineEndTypes? lineEndType = null;
                // Line settings supply both start and end types; text memo settings supply only
                // the start; every other type leaves both null.
                CDtLineAnnotationSettings lineAnnotationSettings = this._annotationSettings as CDtLineAnnotationSettings;
                if (lineAnnotationSettings != null)
                {
                    lineStartType = lineAnnotationSettings.LineStartType;
                    lineEndType = lineAnnotationSettings.LineEndType;
                }
                else if (textMemoAnnotationSettings != null)
                {
                    // 引出し線に関しては、線始点が必要。
                    // 線終点の設定は必要でない。
                    lineStartType = textMemoAnnotationSettings.LineStartType;
                }

                // The start and end filters are removed before the new values are set and attached
                // again after, so the conditional Unknown entry follows the new values.
                clearLineEndTypeFilter();
                this.ShapePropertyViewModel.SetLineStartEndProperty(lineStartType, lineEndType);
                setLineStartTypeFilter();

                // 終点がない場合はNullになっているので無条件に掛けない。
                if (lineEndType.HasValue == true)
                {
                    setLineEndTypeFilter();
                }

                CDtAbstractUsePopupAnnotationSettings popupSettings = this._annotationSettings as CDtAbstractUsePopupAnnotationSettings;
                // The popup font is updated only for popup-capable settings; otherwise it keeps
                // its last values, which were cleared if the type changed.
                if (popupSettings != null)
                {
                    CDtTextPropertySettings popupTextProperty = popupSettings.PopupTextProperty.Clone();
                    double popupTextLineHeight = popupSettings.PopupTextLineHeight;
                    TextAlignment? popupTextAlignment = popupSettings.PopupTextAlignment;

                    this.PopupFontPropertyViewModel.SetFontProperty(popupTextProperty, popupTextLineHeight, popupTextAlignment);
                }

                // プレビュー生成まわり
                try
                {
                    // Preview failures are logged and caught by the inner catch, so a failing
                    // preview does not reach the outer handler that clears the selection.
                    if ((this._annotationType == AnnotationTypes.DateStamp) ||
                        (this._annotationType == AnnotationTypes.HorizontalTextStampV410) ||
                        (this._annotationType == AnnotationTypes.VerticalTextStampV410))
                    {
                        // 日付スタンプ、テキストスタンプ（横・縦）のプレビュー作成
                        this.updateTextDateStampPreviewSource(stampSettings);
                    }
                    else if (this._annotationType == AnnotationTypes.ImageStamp)
                    {
                        // 画像スタンプ
                        this.updateImageStampPreviewSource(this._annotationSettings as CDtImageAnnotationSettings);
                        // The image preview opacity starts from the settings' ColorOpacity; later
                        // opacity edits come through basePropertyViewModelPropertyChanged.
                        this.ImageStampPreviewOpacity = this._annotationSettings.ColorOpacity;
                    }
                    else if ((this._annotationType == AnnotationTypes.Signature) ||
                             (this._annotationType == AnnotationTypes.ESeal) ||
                             (this._annotationType == AnnotationTypes.TemporaryESeal))
                    {
                        // 電子署名
                        CDtSignatureAnnotationSettings settings = this._annotationSettings as CDtSignatureAnnotationSettings;
                        // Signature, ESeal and TemporaryESeal share the signature preview, and the
                        // as-cast gives null for other settings classes, which
                        // updateSignaturePreviewSource then ignores.
                        updateSignaturePreviewSource(settings);
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                }
            }
            catch (Exception ex)
            {
                // Any other failure while loading is logged and then the whole selection is
                // cleared with UnSelectAll(true).
                CDtDefines.LOGGER.LogErrorException(ex);

                // 例外発生時は選択を解除する。
                AnnotationStatusViewModel.Selection.UnSelectAll(true);
            }
            finally
            {
                // Runs on every path, including the early returns, so write-back is never left
                // suppressed after setSettings ends.
                m_isSettingProperties = false;
                CDtDefines.LOGGER.LogComment(15u, "END:{0}", "CDtAnnotationPropertyViewModel.SetSettings");
            }
        }

        /// <summary>
        /// 現在のスタンプの設定を修正した場合に、前回のプレビューの生成を停止する。
        /// </summary>
        /// <param name="i_annotationType"></param>
        private void cancelUpdatePreviewAsync(AnnotationTypes i_annotationType)
        {
            // Only the V410 text stamp types are cancelled; for date stamps and other types
            // nothing is stopped.
            if ((i_annotationType == AnnotationTypes.HorizontalTextStampV410) ||
                (i_annotationType == AnnotationTypes.VerticalTextStampV410))
            {
                StampPropertyViewModel.CancelUpdatePreviewAsync();
            }
        }

        /// <summary>
        /// 線種コレクションの初期化メソッド。
        /// リソースから取得した表示名との関連付けは、コレクション作成と一緒に行う。
        /// </summary>
        private void initializeLineTypeCollection()
        {
            // Fourteen entries, ending with Unknown, which lineTypeFilterPredicate shows only
            // while the shape's current line type is Unknown. Names come from application
            // resources by key; TryFindResource returns null for a missing key, leaving a null
            // name.
            this._lineTypeDataCollection = new ObservableCollection<CDtLineTypeData>()
            {
                new CDtLineTypeData(LineTypes.Solid, Application.Current.TryFindResource("GL_ANO_8000_0004") as string),
                new CDtLineTypeData(LineTypes.Dash, Application.Current.TryFindResource("GL_ANO_8000_0005") as string),
                new CDtLineTypeData(LineTypes.Dot, Application.Current.TryFindResource("GL_ANO_8000_0006") as string),
                new CDtLineTypeData(LineTypes.Cloud, Application.Current.TryFindResource("GL_ANO_8000_0007") as string),
                new CDtLineTypeData(LineTypes.LargeCloud, Application.Current.TryFindResource("GL_ANO_8000_0008") as string),
                new CDtLineTypeData(LineTypes.DashDot, Application.Current.TryFindResource("GL_ANO_8000_0009") as string),
                new CDtLineTypeData(LineTypes.DotLongDash, Application.Current.TryFindResource("GL_ANO_8000_0010") as string),
                new CDtLineTypeData(LineTypes.DashDotLarge, Application.Current.TryFindResource("GL_ANO_8000_0011") as string),
                new CDtLineTypeData(LineTypes.DashDotDot, Application.Current.TryFindResource("GL_ANO_8000_0012") as string),
                new CDtLineTypeData(LineTypes.DotLarge, Application.Current.TryFindResource("GL_ANO_8000_0013") as string),
                new CDtLineTypeData(LineTypes.DotMiddle, Application.Current.TryFindResource("GL_ANO_8000_0014") as string),
                new CDtLineTypeData(LineTypes.DashDotMiddle, Application.Current.TryFindResource("GL_ANO_8000_0015") as string),
                new CDtLineTypeData(LineTypes.DashDotDotMiddle, Application.Current.TryFindResource("GL_ANO_8000_0016") as string),
                new CDtLineTypeData(LineTypes.Unknown, Application.Current.TryFindResource("GL_ANO_8000_0017") as string)
            };

            // The notification tells bindings that read the property before the list existed to
            // fetch the new instance.
            NotifyPropertyChanged("LineTypeDataCollection");
        }

        /// <summary>
        /// 線種コレクションの作成
        /// </summary>
        /// <returns>線種コレクション</returns>
        private static ObservableCollection<CDtLineEndTypeData> getLineEndTypeCollectionSource()
        {
            // Returns a new list of eleven entries on each call, ending with Unknown, so the start
            // and end lists never share item instances or views.
            return new ObservableCollection<CDtLineEndTypeData>()
            {
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0020") as string,
                    LineEndTypes.None),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0021") as string,
                    LineEndTypes.Allow),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0022") as string,
                    LineEndTypes.Triangle),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0023") as string,
                    LineEndTypes.Circle),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0024") as string,
                    LineEndTypes.Diamond),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0025") as string,
                    LineEndTypes.ReverseArrow),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0026") as string,
                    LineEndTypes.Square),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0027") as string,
                    LineEndTypes.ReverseTriangle),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0028") as string,
                    LineEndTypes.Butt),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0029") as string,
                    LineEndTypes.Slash),
                new CDtLineEndTypeData(
                    Application.Current.TryFindResource("GL_ANO_8000_0030") as string,
                    LineEndTypes.Unknown)
            };
        }

        /// <summary>
        /// ユーザーカラーの更新処理
        /// </summary>
        /// <param name="i_propertyType"></param>
        /// <param name="i_targetColorBrush"></param>
        private void updateUserColor(DtAnnotationPropertyTypes i_propertyType, Brush i_targetColorBrush)
        {
            // Colours are not recorded during or after disposal, when the dictionary may already
            // be null.
            if ((m_disposing == true) ||
                (m_disposed == true))
            {
                return;
            }

            // Unknown and Text annotation types never record custom colours, so reading their
            // colours back always yields null.
            if ((this.AnnotationType == AnnotationTypes.Unknown) ||
                (this.AnnotationType == AnnotationTypes.Text))
            {
                return;
            }

            // Only non-null brushes that are neither transparent nor a standard colour are stored,
            // overwriting the earlier brush for that pair; picking a standard colour therefore
            // keeps the previously remembered custom colour.
            if ((i_targetColorBrush != null) && isUserColor(i_targetColorBrush))
            {
                m_userColorDictionary[this.AnnotationType, i_propertyType] = i_targetColorBrush;
            }
        }

        /// <summary>
        /// ユーザーカラーを取得する。無い場合はnull。
        /// </summary>
        /// <param name="i_propertyType"></param>
        /// <returns></returns>
        private Brush getCurrentAnnotationTypeUserColor(DtAnnotationPropertyTypes i_propertyType)
        {
            Brush result = null;

            // Looks up the current annotation type; result stays null when nothing is stored for
            // that type and property.
            m_userColorDictionary.TryGetValue(AnnotationType, i_propertyType, out result);

            return result;
        }

        /// <summary>
        /// スタンププレビューの透明度更新
        /// </summary>
        private void updateStampPreviewOpacity()
        {
            // For text and date stamps each preview element gets its Opacity set directly from
            // ColorOpacity; the elements are not rebuilt.
            if ((this.AnnotationType == AnnotationTypes.HorizontalTextStampV410) ||
                (this.AnnotationType == AnnotationTypes.VerticalTextStampV410) ||
                (this.AnnotationType == AnnotationTypes.DateStamp))
            {
                if (_stampPreviewCollection != null)
                {
                    foreach (UIElement stamp in _stampPreviewCollection)
                    {
                        // 本来色と表示透明度の調整。
                        stamp.Opacity = this.BasePropertyViewModel.ColorOpacity;
                    }
                }
            }
            else if ((this.AnnotationType == AnnotationTypes.ImageStamp) &&
                (_imageStampPreviewSource != null))
            {
                this.ImageStampPreviewOpacity = this.BasePropertyViewModel.ColorOpacity;
            }
        }

        /// <summary>
        /// 前回のスタンププレビューのソースをクリア
        /// </summary>
        /// <param name="i_annotationType"></param>
        private void clearPreviewSource(AnnotationTypes i_annotationType)
        {
            // Text and date stamps clear the stamp list, image stamps drop the source field
            // without a notification, and Signature and TemporaryESeal clear the signature list;
            // any other type, ESeal included, clears nothing here.
            if ((i_annotationType == AnnotationTypes.HorizontalTextStampV410) ||
                (i_annotationType == AnnotationTypes.VerticalTextStampV410) ||
                (i_annotationType == AnnotationTypes.DateStamp))
            {
                StampPreviewCollection.Clear();
            }
            else if (i_annotationType == AnnotationTypes.ImageStamp)
            {
                this._imageStampPreviewSource = null;
            }
            else if ((i_annotationType == AnnotationTypes.Signature) ||
                    (i_annotationType == AnnotationTypes.TemporaryESeal))
            {
                this.SignaturePreviewCollection.Clear();
            }
        }

        /// <summary>
        /// テキスト・日付スタンププレビューのソースを更新
        /// </summary>
        /// <param name="i_stampAnnotationSettings"></param>
        private void updateTextDateStampPreviewSource(CDtStampAnnotationSettings i_stampAnnotationSettings)
        {
            // スタンププレビューの更新
            if (i_stampAnnotationSettings != null)
            {
                // スレッドアクセスできない場合例外が発生する。
                StampPreviewCollection.Clear();
                // The view is refreshed right after Clear so bound controls drop the old element
                // before a new one is added.
                CDtAnnotationUIUtility.RefreshCollectionView(StampPreviewCollection);

                // When CanPreview is false the list stays empty, so no preview is shown.
                if (i_stampAnnotationSettings.CanPreview == true)
                {
                    UIElement data = null;

                    CDtTextStampAnnotationSettings textStampSettings = i_stampAnnotationSettings as CDtTextStampAnnotationSettings;

                    if (this._annotationType == AnnotationTypes.DateStamp)
                    {
                        // The date stamp preview uses the font view model's current text property
                        // settings, which setSettings has just filled from the merged stamp
                        // setting.
                        data = CDtStampPropertyViewModel.CreateDateStampPreview(
                            i_stampAnnotationSettings,
                            this.FontPropertyViewModel.TextPropertySettings,
                            TEXT_STAMP_PREVIEW_WIDTH,
                            TEXT_STAMP_PREVIEW_HEIGHT);
                    }
                    else if (this._annotationType == AnnotationTypes.HorizontalTextStampV410)
                    {
                        if (textStampSettings != null)
                        {
                            data = CDtStampPropertyViewModel.CreateTextStampPreview(
                                textStampSettings,
                                TEXT_STAMP_PREVIEW_WIDTH,
                                TEXT_STAMP_PREVIEW_HEIGHT);
                        }
                    }
                    else if (this._annotationType == AnnotationTypes.VerticalTextStampV410)
                    {
                        if (textStampSettings != null)
                        {
                            // Vertical stamps are created asynchronously: the result arrives later
                            // through updateStampPreview, data stays null and nothing is added
                            // here.
                            StampPropertyViewModel.CreateVerticalStampPreview(
                                textStampSettings,
                                TEXT_STAMP_PREVIEW_WIDTH,
                                TEXT_STAMP_PREVIEW_HEIGHT,
                                updateStampPreview);
                        }
                    }

                    // data is null for vertical stamps and for text stamps whose settings are not
                    // CDtTextStampAnnotationSettings, so nothing is added for them here.
                    if (data != null)
                    {
                        StampPreviewCollection.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// 縦書きスタンプのプレビュー作成完了を受けて、プレビューの更新を行います
        /// </summary>
        /// <param name="i_data"></param>
        private void updateStampPreview(UIElement i_data)
        {
            // スレッドアクセスできない場合例外が発生する。
            StampPreviewCollection.Clear();
            // Replaces whatever the list held with the finished vertical preview, refreshing the
            // view between the Clear and the Add.
            CDtAnnotationUIUtility.RefreshCollectionView(StampPreviewCollection);
            StampPreviewCollection.Add(i_data);
        }

        /// <summary>
        /// 画像スタンププレビューのソースを更新
        /// </summary>
        /// <param name="i_imageAnnotationSettings"></param>
        private void updateImageStampPreviewSource(CDtImageAnnotationSettings i_imageAnnotationSettings)
        {
            // Null settings leave the previous preview untouched.
            if (i_imageAnnotationSettings != null)
            {
                // 前回のプレビューをクリア
                this._imageStampPreviewSource = null;

                // 新規プレビューの作成
                BitmapImage imageSourcePreview = null;
                // An in-memory ImageSource is preferred and the file is read only when there is
                // none; either way the as-cast gives null for anything other than a BitmapImage.
                if (i_imageAnnotationSettings.ImageSource != null)
                {
                    imageSourcePreview = i_imageAnnotationSettings.ImageSource as BitmapImage;
                }
                else
                {
                    imageSourcePreview = CDtImageDataUtility.GetImageSource(i_imageAnnotationSettings.SourceFile) as BitmapImage;
                }

                if (imageSourcePreview != null)
                {
                    // 元画像が定義したプレビュー幅より大きかった場合
                    if (IMAGE_STAMP_PREVIEW_WIDTH < imageSourcePreview.Width ||
                        IMAGE_STAMP_PREVIEW_HEIGHT < imageSourcePreview.Height)
                    {
                        int pixelWidth = 0;
                        bool isAdjustedHeight = false;

                        // For a 300 by 200 image the differences are 154 and 54, so the width
                        // branch runs; for 100 by 400 they are -46 and 254, so the height branch
                        // runs with isAdjustedHeight true.
                        double dWidth = imageSourcePreview.Width - IMAGE_STAMP_PREVIEW_WIDTH;
                        double dHegiht = imageSourcePreview.Height - IMAGE_STAMP_PREVIEW_HEIGHT;
                        if (dWidth < dHegiht)
                        {
                            // 高さの差のほうが大きいので、高さがIMAGE_STAMP_PREVIEW_HEIGHTに納まるようにpixelWidthを決める。
                            pixelWidth = System.Convert.ToInt32(IMAGE_STAMP_PREVIEW_HEIGHT * (imageSourcePreview.DpiY / 96));
                            isAdjustedHeight = true;
                        }
                        else
                        {
                            // 幅の差のほうが大きいので、幅がIMAGE_STAMP_PREVIEW_WIDTHに納まるようにpixelWidthを決める。
                            pixelWidth = System.Convert.ToInt32(IMAGE_STAMP_PREVIEW_WIDTH * (imageSourcePreview.DpiX / 96));
                        }
                        // The smaller image is decoded again from SourceFile at the computed pixel
                        // size, together with isAdjustedHeight.
                        imageSourcePreview = CDtImageDataUtility.GetDecodedBitmapImage(i_imageAnnotationSettings.SourceFile, pixelWidth, isAdjustedHeight);

                    }
                }

                // Assigned through the property so the view is notified; a null here leaves the
                // image preview empty.
                ImageStampPreviewSource = imageSourcePreview;
            }
        }

        /// <summary>
        ///  電子署名プレビューを更新
        /// </summary>
        /// <param name="io_signatureAnnotationSettings">電子署名設定</param>
        private void updateSignaturePreviewSource(CDtSignatureAnnotationSettings io_signatureAnnotationSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationPropertyViewModel.updateSignaturePreviewSource");

                // Null settings, meaning a non-signature settings class, return early, but the
                // finally block still logs the exit.
                if (io_signatureAnnotationSettings == null)
                {
                    return;
                }

                // The old signature preview is removed and the view refreshed before the new image
                // is loaded.
                this.SignaturePreviewCollection.Clear();
                CDtAnnotationUIUtility.RefreshCollectionView(this.SignaturePreviewCollection);

                // 署名画像のパスの取得
                string path = io_signatureAnnotationSettings.ESealDataImagePath;

                // プレビューを生成する
                BitmapImage imageSourcePreview = CDtImageDataUtility.GetImageSource(path) as BitmapImage;
                if (imageSourcePreview != null)
                {
                    // 元画像が定義したプレビュー幅より大きかった場合
                    if (SIGNATURE_PREVIEW_WIDTH < imageSourcePreview.Width || SIGNATURE_PREVIEW_HEIGHT < imageSourcePreview.Height)
                    {
                        int pixelWidth = 0;
                        bool isAdjustedHeight = false;

                        // Uses scale ratios instead of differences: a 360 by 100 image gives 0.5
                        // and 1.0, so width limits; a 200 by 400 image gives 0.9 and 0.25, so
                        // height limits with isAdjustedHeight true.
                        double dWidth = SIGNATURE_PREVIEW_WIDTH / imageSourcePreview.Width;
                        double dHegiht = SIGNATURE_PREVIEW_HEIGHT / imageSourcePreview.Height;

                        // プレビュー描画範囲の縦横比ベースで計算する。
                        if (dHegiht < dWidth)
                        {
                            // 高さの比率のほうが小さいので、高さがSIGNATURE_PREVIEW_HEIGHTに納まるようにpixelWidthを決める。
                            pixelWidth = Convert.ToInt32(SIGNATURE_PREVIEW_HEIGHT * (imageSourcePreview.DpiY / 96));
                            isAdjustedHeight = true;
                        }
                        else
                        {
                            // 幅の比率のほうが小さいので、幅がSIGNATURE_PREVIEW_WIDTHに納まるようにpixelWidthを決める。
                            pixelWidth = Convert.ToInt32(SIGNATURE_PREVIEW_WIDTH * (imageSourcePreview.DpiX / 96));
                        }

                        imageSourcePreview = CDtImageDataUtility.GetDecodedBitmapImage(path, pixelWidth, isAdjustedHeight);
                    }

                    // Stretch.None shows the decoded image at its own size, so the reduced decode,
                    // not the layout, decides the preview size.
                    var image = new System.Windows.Controls.Image()
                    {
                        Source = imageSourcePreview,
                        Stretch = Stretch.None
                    };

                    this.SignaturePreviewCollection.Add(image);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationPropertyViewModel.updateSignaturePreviewSource");
            }
        }

        /// <summary>
        /// ユーザーカラー判定処理
        /// </summary>
        /// <param name="i_targetBrush"></param>
        /// <returns></returns>
        private bool isUserColor(Brush i_targetBrush)
        {
            bool result = false;

            // A transparent brush is never a user colour; any other brush is one only when the
            // standard colour check rejects it.
            if (this.m_brushComparer.Equals(Brushes.Transparent, i_targetBrush))
            {
                result = false;
            }
            else
            {
                result = (false == CDtRibbonColorControl.IsStandardColor(i_targetBrush));
            }
            return result;
        }

        /// <summary>
        /// 透明度コントロールのキー操作判定です。
        /// </summary>
        /// <param name="i_args">イベントデータ</param>
        /// <returns>判定結果</returns>
        private bool isDownFunctionKeyOnSlider(RoutedEventArgs i_args)
        {
            bool result = false;

            // Keys form two groups, Up, Right and PageUp, and Down, Left and PageDown. A key
            // counts only if the other two keys of its group are not still down, so releasing Up
            // while Right is held yields false.
            if (AnnotationStatusViewModel.UI.IsKeyDownUp(i_args))
            {
                if ((AnnotationStatusViewModel.UI.IsKeyDownPageUp(null) == false) &&
                    (AnnotationStatusViewModel.UI.IsKeyDownRight(null) == false))
                {
                    result = true;
                }
            }
            else if (AnnotationStatusViewModel.UI.IsKeyDownDown(i_args))
            {
                if ((AnnotationStatusViewModel.UI.IsKeyDownPageDown(null) == false) &&
                    (AnnotationStatusViewModel.UI.IsKeyDownLeft(null) == false))
                {
                    result = true;
                }
            }
            else if (AnnotationStatusViewModel.UI.IsKeyDownLeft(i_args))
            {
                if ((AnnotationStatusViewModel.UI.IsKeyDownDown(null) == false) &&
                     (AnnotationStatusViewModel.UI.IsKeyDownPageDown(null) == false))
                {
                    result = true;
                }
            }
            else if (AnnotationStatusViewModel.UI.IsKeyDownRight(i_args))
            {
                if ((AnnotationStatusViewModel.UI.IsKeyDownUp(null) == false) &&
                    (AnnotationStatusViewModel.UI.IsKeyDownPageUp(null) == false))
                {
                    result = true;
                }
            }
            else if (AnnotationStatusViewModel.UI.IsKeyDownPageUp(i_args))
            {
                if ((AnnotationStatusViewModel.UI.IsKeyDownUp(null) == false) &&
                    (AnnotationStatusViewModel.UI.IsKeyDownRight(null) == false))
                {
                    result = true;
                }
            }
            else if (AnnotationStatusViewModel.UI.IsKeyDownPageDown(i_args))
            {
                if ((AnnotationStatusViewModel.UI.IsKeyDownDown(null) == false) &&
                    (AnnotationStatusViewModel.UI.IsKeyDownLeft(null) == false))
                {
                    result = true;
                }
            }

            // Keys outside the six handled here fall through every branch and return false.
            return result;
        }

        /// <summary>
        /// プロパティのクリア処理
        /// </summary>
        private void clearAnnotationProperties(bool i_doNotifyToStatusViewModel)
        {
            try
            {
                // The flag is the inverse of the argument; every call in this class passes false,
                // so write-back stays suppressed during the reset.
                this.m_isSettingProperties = !i_doNotifyToStatusViewModel;

                // Assigning Unknown also sends Unknown to every child view model through the
                // AnnotationType setter.
                this.AnnotationType = AnnotationTypes.Unknown;
                this._annotationSettings = null;

                // All five children are reset with null values, and both font view models receive
                // NaN for the line height.
                this.BasePropertyViewModel.SetBaseProperty(null);
                this.ShapePropertyViewModel.SetShapeProperty(null);
                this.ShapePropertyViewModel.SetLineStartEndProperty(null, null);
                this.FontPropertyViewModel.SetFontProperty(null, Double.NaN, null);
                this.StampPropertyViewModel.SetStampProperty(null);
                this.PopupFontPropertyViewModel.SetFontProperty(null, Double.NaN, null);

                // The preview lists are reached through their lazy getters, and the image preview
                // is cleared with a notification and its opacity set to 0.0.
                this.StampPreviewCollection.Clear();
                this.ImageStampPreviewSource = null;
                this.ImageStampPreviewOpacity = 0.0;
                this.SignaturePreviewCollection.Clear();
            }
            finally
            { m_isSettingProperties = false; }
        }

        /// <summary>
        /// プロパティパネルの操作可能なタイミングかを判定を行います。
        /// </summary>
        /// <returns>判定結果</returns>
        private bool isPropertyPanelEnabled()
        {
            // Checks run in order and the first match decides: no editable document or no current
            // settings disables; insert mode enables; otherwise IsSameTypeSelected(false) decides.
            bool result = true;

            // 文書を開いていない場合、表示非表示に関係なく有効にならない。
            if (this.AnnotationStatusViewModel.Common.IsEditableDocument == false)
            {
                result = false;
            }
            // 注釈設定が無い場合有効にならない
            else if (this.AnnotationStatusViewModel.CurrentAnnotationSettings == null)
            {
                result = false;
            }
            // 注釈追加モードの時は、有効にする
            else if (this.AnnotationStatusViewModel.IsCurrentInsertMode == true)
            {
                result = true;
            }
            else
            {
                // 選択されているのが全部プロパティ編集可能なタイプかどうか
                result = this.AnnotationStatusViewModel.Selection.IsSameTypeSelected(false);
            }

            return result;
        }

        /// <summary>
        /// 線種一覧でのフィルター適用を行います・
        /// </summary>
        private void setLineTypeFilter()
        {
            // The collection view is fetched from the lazy list, and the predicate is removed
            // before it is added so repeated calls never stack it.
            CDtAnnotationUIUtility.FetchCollectionView(
                this.LineTypeDataCollection,
                lineTypeCollection =>
                {
                    lineTypeCollection.Filter -= this.lineTypeFilterPredicate;
                    lineTypeCollection.Filter += this.lineTypeFilterPredicate;
                });
        }

        /// <summary>
        /// 始点線種一覧でのフィルター適用を行います・
        /// </summary>
        private void setLineStartTypeFilter()
        {
            CDtAnnotationUIUtility.FetchCollectionView(
                this.LineStartTypeCollection,
                lineStartTypeCollection =>
                {
                    lineStartTypeCollection.Filter -= this.lineStartTypeFilterPredicate;
                    lineStartTypeCollection.Filter += this.lineStartTypeFilterPredicate;
                });
        }

        /// <summary>
        /// 終点線種一覧でのフィルター適用を行います・
        /// </summary>
        private void setLineEndTypeFilter()
        {
            CDtAnnotationUIUtility.FetchCollectionView(
                this.LineEndTypeCollection,
                lineEndTypeCollection =>
                {
                    lineEndTypeCollection.Filter -= this.lineEndTypeFilterPredicate;
                    lineEndTypeCollection.Filter += this.lineEndTypeFilterPredicate;
                });
        }

        /// <summary>
        /// 線種一覧のフィルターの解除を行います。
        /// </summary>
        private void clearLineTypeFilter()
        {
            // Only removes the predicate; setSettings calls setLineTypeFilter afterwards to attach
            // it again.
            CDtAnnotationUIUtility.FetchCollectionView(
                this.LineTypeDataCollection,
                lineTypeCollection => lineTypeCollection.Filter -= this.lineTypeFilterPredicate);
        }

        /// <summary>
        /// 始点・終点線種一覧のフィルターの解除を行います。
        /// </summary>
        private void clearLineEndTypeFilter()
        {
            CDtAnnotationUIUtility.FetchCollectionView(
                this.LineStartTypeCollection,
                lineStartTypeCollection => lineStartTypeCollection.Filter -= this.lineStartTypeFilterPredicate);
            CDtAnnotationUIUtility.FetchCollectionView(
                this.LineEndTypeCollection,
                lineEndTypeCollection => lineEndTypeCollection.Filter -= this.lineEndTypeFilterPredicate);
        }

        /// <summary>
        /// 線種フィルター判定
        /// </summary>
        /// <param name="i_item"></param>
        /// <returns></returns>
        private bool lineTypeFilterPredicate(object i_item)
        {
            // Dash is never hidden. Arrow and MaskRectAngle hide Solid, DashDotMiddle and
            // DashDotDotMiddle; Callout hides only Solid; Ellipse and Stamp hide every patterned
            // type and keep Solid and Dash.
            bool isVisible = true;

            CDtLineTypeData item = i_item as CDtLineTypeData;
            if (item == null)
            {
                isVisible = false;
            }
            else if (item.LineType == LineTypes.Solid)
            {
                if ((this.AnnotationType == AnnotationTypes.Arrow) ||
                    (this.AnnotationType == AnnotationTypes.MaskRectAngle) ||
                    (this.AnnotationType == AnnotationTypes.Callout))
                {
                    isVisible = false;
                }
            }
            else if ((item.LineType == LineTypes.DashDotMiddle) ||
                     (item.LineType == LineTypes.DashDotDotMiddle))
            {
                // 該当線種設定が存在しないモードの選択の確認

                if ((this.AnnotationType == AnnotationTypes.Arrow) ||
                     (this.AnnotationType == AnnotationTypes.MaskRectAngle) ||
                     (this.AnnotationType == AnnotationTypes.Ellipse) ||
                     (this.AnnotationType == AnnotationTypes.Stamp))
                {
                    isVisible = false;
                }
            }
            else if ((item.LineType == LineTypes.Dot) ||
                     (item.LineType == LineTypes.DashDot) ||
                     (item.LineType == LineTypes.DotLongDash) ||
                     (item.LineType == LineTypes.DotMiddle) ||
                     (item.LineType == LineTypes.Cloud) ||
                     (item.LineType == LineTypes.LargeCloud) ||
                     (item.LineType == LineTypes.DashDotLarge) ||
                     (item.LineType == LineTypes.DashDotDot) ||
                     (item.LineType == LineTypes.DotLarge))
            {
                // 一部の線種設定が存在しないモードの選択の確認

                if ((this.AnnotationType == AnnotationTypes.Ellipse) ||
                    (this.AnnotationType == AnnotationTypes.Stamp))
                {
                    isVisible = false;
                }
            }
            else if (item.LineType == LineTypes.Unknown)
            {
                // Unknown is visible only while the shape's current line type is Unknown; once a
                // concrete type is set, the entry drops out on the next refresh.
                if (this.ShapePropertyViewModel.LineType == LineTypes.Unknown)
                {
                    isVisible = true;
                }
                else
                {
                    isVisible = false;
                }
            }

            return isVisible;
        }

        /// <summary>
        /// 始点線種フィルター判定
        /// </summary>
        /// <param name="i_item"></param>
        /// <returns></returns>
        private bool lineStartTypeFilterPredicate(object i_item)
        {
            // Every real end type is visible; items of another class are hidden, and Unknown is
            // shown only while the current start type is Unknown.
            bool isVisible = true;

            CDtLineEndTypeData item = i_item as CDtLineEndTypeData;
            if (item == null)
            {
                isVisible = false;
            }
            else if (item.LineEndType == LineEndTypes.Unknown)
            {
                if (this.ShapePropertyViewModel.LineStartType == LineEndTypes.Unknown)
                {
                    isVisible = true;
                }
                else
                {
                    isVisible = false;
                }
            }

            return isVisible;
        }

        /// <summary>
        /// 終点線種フィルター判定
        /// </summary>
        /// <param name="i_item"></param>
        /// <returns></returns>
        private bool lineEndTypeFilterPredicate(object i_item)
        {
            // Mirrors the start predicate but compares against LineEndType, so the two lists can
            // show Unknown independently.
            bool isVisible = true;

            CDtLineEndTypeData item = i_item as CDtLineEndTypeData;
            if (item == null)
            {
                isVisible = false;
            }
            else if (item.LineEndType == LineEndTypes.Unknown)
            {
                if (this.ShapePropertyViewModel.LineEndType == LineEndTypes.Unknown)
                {
                    isVisible = true;
                }
                else
                {
                    isVisible = false;
                }
            }

            return isVisible;
        }

        #endregion
        #endregion

        #region 内部クラス

        /// <summary>
        /// 線始点・終点タイプデータ
        /// </summary>
        private class CDtLineEndTypeData : INotifyPropertyChanged
        {
            #region フィールド
            /// <summary>
            /// 線始点・終点タイプ名称
            /// </summary>
            private string _name;

            /// <summary>
            /// 線始点・終点タイプ
            /// </summary>
            private LineEndTypes _lineEndType;
            #endregion

            #region プロパティ
            /// <summary>
            /// 始点・線終点タイプ名称を取得・設定するプロパティです。
            /// </summary>
            public string Name
            {
                get
                {
                    return _name;
                }

                set
                {
                    // String.Equals performs an ordinal comparison and handles nulls, so setting
                    // the same name again raises no notification.
                    if (!String.Equals(_name, value))
                    {
                        _name = value;
                        onPropertyChanged("Name");
                    }
                }
            }

            /// <summary>
            /// 線始点・終点線終点タイプを取得・設定するプロパティです。
            /// </summary>
            public LineEndTypes LineEndType
            {
                get
                {
                    return _lineEndType;
                }
                set
                {
                    // Object.Equals compares the boxed enum values, so assigning the current type
                    // again raises no notification.
                    if (!Object.Equals(_lineEndType, value))
                    {
                        _lineEndType = value;
                        onPropertyChanged("LineEndType");
                    }
                }
            }
            #endregion

            #region コンストラクタ・デストラクタ
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtLineEndTypeData()
            {
                try
                {
                    // The default instance has an empty name and the None end type.
                    CDtDefines.LOGGER.LogFunctionStart("CDtLineEndTypeData.CDtLineEndTypeData");
                    this._name = string.Empty;
                    this._lineEndType = LineEndTypes.None;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtLineEndTypeData.CDtLineEndTypeData");
                }
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_name">始点・名称</param>
            /// <param name="i_lineEndType">線始点・終点タイプ</param>
            public CDtLineEndTypeData(string i_name, LineEndTypes i_lineEndType)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtLineEndTypeData.CDtLineEndTypeData", "i_name={0}, i_lineEndType={1}", i_name, i_lineEndType);

                    // Stores the values directly, bypassing the setters, so construction raises no
                    // PropertyChanged.
                    this._name = i_name;
                    this._lineEndType = i_lineEndType;
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLineEndTypeData.CDtLineEndTypeData");
                }
            }
            #endregion

            #region パブリックメソッド

            /// <summary>
            /// プロパティ変更イベントハンドラ
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// 文字列に変換します。
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                // base.ToString() gives the type name, since object's ToString is not overridden
                // higher up, followed by the name and end type.
                return string.Format(
                    CultureInfo.CurrentCulture,
                    "Base: {0}, Name: {1}, LineEndType: {2} ",
                    base.ToString(),
                    this.Name,
                    this.LineEndType);
            }

            #endregion

            #region プライベートメソッド

            /// <summary>
            /// プロパティ変更イベントを発生させます。
            /// </summary>
            /// <param name="i_propertyName">プロパティ名</param>
            private void onPropertyChanged(string i_propertyName)
            {
                // The event is raised only when at least one handler is subscribed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
                }
            }

            #endregion
        }
        #endregion
    }
}
