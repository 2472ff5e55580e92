/*
 * Builds and tracks the icons shown on the work pane for the current page: one collection for
 * signature marks and one for popup text notes. The constructor wraps the view model's signature
 * and annotation source collections in CDtWorkPaneIconCollection instances, each with its own sort
 * comparer. Each collection gets a factory delegate, createSignatureIcon or createTextNoteIcon,
 * that turns a source item into a positioned image, or returns null when the item yields no icon.
 * Both factories read the current page index and page height from the shared common status access
 * object, so it must still be set while icons are built. Two flags, raised through
 * PropertyChanged, control whether each icon canvas is shown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    ///  操作対象のページに存在する注釈情報作業画面表示用のアイコン管理クラス
    /// </summary>
    public class CDtIconManager : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// クラス名を表す定数
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtIconManager";

        /// <summary>
        /// 現在のインスタンスが Dispose 済みかどうかの値
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// IDtCommonStatusAccessインスタンス
        /// </summary>
        private IDtCommonStatusAccess m_commonAccess;

        /// <summary>
        /// 署名用アイコンのコレクション
        /// </summary>
        private CDtWorkPaneIconCollection<CDtSignatureData> _signatureIconCollection;

        /// <summary>
        /// テキスト注釈用アイコンのコレクション
        /// </summary>
        private CDtWorkPaneIconCollection<CDtAbstractAnnotationInfo> _textNoteIconCollection;

        /// <summary>
        /// 署名用アイコンコレクションへのプロパティ通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region プロパティ
        /// <summary>
        /// ページ内に存在する署名用アイコンのコレクションを取得します。
        /// </summary>
        public IEnumerable SignatureIconCollection
        {
            get
            {
                // Exposed only as a non-generic IEnumerable, so consumers can enumerate it but
                // cannot add items. After Dispose the field is null, so this getter returns null.
                return this._signatureIconCollection;
            }
        }

        /// <summary>
        /// ページ内に存在するテキスト注釈アイコンのコレクションを取得します。
        /// </summary>
        public IEnumerable TextNoteIconCollection
        {
            get
            {
                return this._textNoteIconCollection;
            }
        }

        /// <summary>
        /// 署名用アイコンキャンパスの表示状態を取得もしくは設定します。
        /// </summary>
        public bool IsSignatureIconCanvasVisible
        {
            get
            {
                return this._isSignatureIconCanvasVisible;
            }

            set
            {
                // The event is raised only on a real change. Assigning the value the flag already
                // holds raises nothing.
                if (this._isSignatureIconCanvasVisible != value)
                {
                    this._isSignatureIconCanvasVisible = value;
                    this.OnPropertyChanged("IsSignatureIconCanvasVisible");
                }
            }
        }

        /// <summary>
        /// テキスト注釈用アイコンキャンパスの表示状態を取得もしくは設定します。
        /// </summary>
        public bool IsTextNoteIconCanvasVisible
        {
            get
            {
                return this._isTextNoteIconCanvasVisible;
            }

            set
            {
                if (this._isTextNoteIconCanvasVisible != value)
                {
                    this._isTextNoteIconCanvasVisible = value;
                    this.OnPropertyChanged("IsTextNoteIconCanvasVisible");
                }
            }
        }
        #endregion
        #region フィールド

        /// <summary>
        /// 署名用アイコンキャンパスの表示状態を持つフィールド
        /// </summary>
        private bool _isSignatureIconCanvasVisible = true;

        /// <summary>
        /// テキスト注釈用アイコンキャンパスの表示状態を持つフィールド
        /// </summary>
        private bool _isTextNoteIconCanvasVisible = true;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_annttationStatusViewModel">注釈ステータスViewModel</param>
        internal CDtIconManager(CDtAnnotationStatusViewModel i_annttationStatusViewModel)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    new object[] { i_annttationStatusViewModel });

                // Checked before anything else because the very next step dereferences the
                // argument's Common property.
                if (i_annttationStatusViewModel == null)
                {
                    CDtDefines.LOGGER.LogError("i_annttationStatusViewModelにnullは渡せません");
                    throw new System.ArgumentNullException("i_annttationStatusViewModel");
                }

                this.m_commonAccess = i_annttationStatusViewModel.Common;

                //■テキスト注釈初期設定
                //初期表示
                if (!i_annttationStatusViewModel.Common.DisplayedAnnotation)
                {
                    // The text-note canvas follows the DisplayedAnnotation setting at start-up.
                    // The signature canvas keeps its default of visible.
                    this.IsTextNoteIconCanvasVisible = false;
                }
                else
                {
                    this.IsTextNoteIconCanvasVisible = true;
                }
                // Text-note icons are ordered by the annotations' z-order and fed from the view
                // model's annotation source collection. The factory assigned on the next line is
                // what turns each source item into an icon.
                this._textNoteIconCollection = new CDtWorkPaneIconCollection<CDtAbstractAnnotationInfo>(CDtSourceManager.AnnotationComparerByZOrder, i_annttationStatusViewModel.AnnotationSourceCollection);
                this._textNoteIconCollection.CreateIconElement = this.createTextNoteIcon;
                this.OnPropertyChanged("TextNoteIconCollection");

                //■署名初期設定
                this._signatureIconCollection = new CDtWorkPaneIconCollection<CDtSignatureData>(CDtSourceManager.SignatureComparer, i_annttationStatusViewModel.SignatureSourceCollection);
                // Signature icons use the signature comparer and the view model's signature source
                // collection. Their factory is createSignatureIcon.
                this._signatureIconCollection.CreateIconElement = this.createSignatureIcon;
                this.OnPropertyChanged("SignatureIconCollection");
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 公開メソッド（Dispose）
        /// <summary>
        /// インスタンスのリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // publicなDispose()メソッドは必ず呼ばれるので ここに GC.SuppressFinalize(this) を書くのがイディオム。
            Dispose(true);

            // デストラクタは呼ばない
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// インスタンスのリソースを破棄します。
        /// </summary>
        /// <param name="i_disposeManaged">
        /// 現在のインスタンスがマネージ リソースを破棄する場合は true。
        /// アンマネージ リソースによって参照されるオブジェクトのみを破棄する場合は false。
        /// </param>
        private void Dispose(bool i_disposeManaged)
        {
            // This guard makes a second Dispose call a no-op.
            if (m_disposed)
            {
                return;     // すでにDisposeしているなら、何もせず復帰
            }

            // In this class only Dispose() calls this method, and always with true. The false path
            // would only set the disposed flag.
            if (i_disposeManaged)
            {
                //マネージ オブジェクトの場合は Dispose() を呼ぶ
                if (this._signatureIconCollection != null)
                {
                    this._signatureIconCollection.Dispose();
                    // Once Dispose has nulled these fields, ResetIconCollection and
                    // ClearIconCollection must not be called, because both dereference the fields
                    // directly.
                    this._signatureIconCollection = null;
                }
                if (this._textNoteIconCollection != null)
                {
                    this._textNoteIconCollection.Dispose();
                    this._textNoteIconCollection = null;
                }
                if (this.m_commonAccess != null)
                {
                    this.m_commonAccess = null;
                }
            }

            m_disposed = true;
        }
        #endregion
        /// <summary>
        /// 状態を示した文字列を作成します。
        /// </summary>
        /// <returns>状態を示したい文字列</returns>
        public override string ToString()
        {
            // Each collection is appended through its own ToString. A null collection after
            // Dispose appends nothing after its label.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("SignatureIconCollection : ").Append(this.SignatureIconCollection);
            builder.Append(", TextNoteIconCollection : ").Append(this.TextNoteIconCollection);
            builder.Append(", IsSignatureIconCanvasVisible : ").Append(this.IsSignatureIconCanvasVisible);
            builder.Append(", IsTextNoteIconCanvasVisible : ").Append(this.IsTextNoteIconCanvasVisible);
            return builder.ToString();
        }

        /// <summary>
        /// 作業ペインのアイコンキャンパスの表示状態を変更します。
        /// </summary>
        /// <param name="i_isVisible">表示するならtrue、表示しないならfalse</param>
        internal void SetIconVisible(bool i_isVisible)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIconManager.SetIconVisible", "Argument1 = {0}", new object[] { i_isVisible });

                // Showing respects the annotation display setting, but hiding does not. For
                // example, with DisplayedAnnotation false, SetIconVisible(true) makes signatures
                // visible and leaves the text-note flag unchanged. SetIconVisible(false) hides
                // both canvases unconditionally.
                if (i_isVisible)
                {
                    if (this.m_commonAccess.DisplayedAnnotation)
                    {
                        this.IsTextNoteIconCanvasVisible = true;
                    }
                    this.IsSignatureIconCanvasVisible = true;
                }
                else
                {
                    this.IsTextNoteIconCanvasVisible = false;
                    this.IsSignatureIconCanvasVisible = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIconManager.SetIconVisible");
            }
        }
        /// <summary>
        /// アイコンコレクションをリセットします。
        /// </summary>
        internal void ResetIconCollection()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIconManager.ResetIconCollection");

                // Both collections are reset in turn. Each must still exist, so this runs only
                // before Dispose.
                this._signatureIconCollection.ResetIconCollection();
                this._textNoteIconCollection.ResetIconCollection();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIconManager.ResetIconCollection");
            }
        }

        /// <summary>
        /// アイコンコレクションの中身を消去します。
        /// </summary>
        internal void ClearIconCollection()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIconManager.ClearIconCollection");

                // This empties both collections but keeps them and their factories in place,
                // unlike Dispose, which releases them.
                this._signatureIconCollection.Clear();
                this._textNoteIconCollection.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtIconManager.ClearIconCollection");
            }
        }

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        protected void OnPropertyChanged(string i_propertyName)
        {
            // Reading the event field and testing for null means the call is skipped when no
            // handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        #region プライベートメソッド
        /// <summary>
        /// 署名用アイコンを作成します。
        /// </summary>
        /// <param name="i_iconSource">署名用データ</param>
        /// <returns>署名用アイコン</returns>
        private CDtWorkPaneIcon<CDtSignatureData> createSignatureIcon(CDtSignatureData i_iconSource)
        {
            CDtWorkPaneIcon<CDtSignatureData> iconElement = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + "createSignatureIcon",
                    "Argument1 = {0}", i_iconSource);
                // A null source, or one whose PageNumber differs from the current page index, gets
                // no icon. The method then returns null.
                if (i_iconSource != null)
                {
                    if (i_iconSource.PageNumber.Equals(this.m_commonAccess.CurrentPageIndex))
                    {
                        // Digital-stamp certificates always use the stamp icon. For any other
                        // certificate type, Verify decides the key: Valid_INVALID gives Tampered,
                        // Valid_VALID or Valid_UNKNOWN gives NotTampered, and any other state
                        // gives NotVerified.
                        string resourceKey = "ESealStatusIcon_DigitalStamp";
                        if (i_iconSource.CertificateType != SignatureCertificateType.DigitalStamp)
                        {
                            if (i_iconSource.Verify == SignatureValidState.Valid_INVALID)
                            {
                                resourceKey = "ESealStatusIcon_Tampered";
                            }
                            else if (i_iconSource.Verify == SignatureValidState.Valid_VALID || i_iconSource.Verify == SignatureValidState.Valid_UNKNOWN)
                            {
                                resourceKey = "ESealStatusIcon_NotTampered";
                            }
                            else
                            {
                                resourceKey = "ESealStatusIcon_NotVerified";
                            }
                        }
                        iconElement = new CDtWorkPaneIcon<CDtSignatureData>(i_iconSource);
                        // The resource must exist and be an ImageSource, because the next line
                        // reads its Height and Width.
                        iconElement.Source = Application.Current.TryFindResource(resourceKey) as ImageSource;
                        // For a 16x16 image the margin is (0, -16, -16, 0). The top margin lifts
                        // the image by its full height so its bottom edge sits on the anchor. The
                        // right margin removes its width from the layout size.
                        iconElement.Margin = new Thickness(0.0, -iconElement.Source.Height, -iconElement.Source.Width, 0.0);

                        // The icon is anchored at the bottom-left corner of the signature field.
                        double anchorX = i_iconSource.RectField.Left;
                        double anchorY = i_iconSource.RectField.Bottom;
                        // The anchor is adjusted only when the field starts left of 0 but still
                        // reaches past 0. Then the anchor becomes the field's right edge minus the
                        // element's Width, capped at 0.
                        if (anchorX < 0)
                        {
                            if(0 < i_iconSource.RectField.Right)
                            {
                                anchorX = Math.Min(0, i_iconSource.RectField.Right - iconElement.Width);
                            }
                        }
                        // When the field straddles the page's bottom edge, the anchor is clamped
                        // to that edge. For example, with a page height of 800, Top 780 and Bottom
                        // 820, anchorY becomes 800. A field lying wholly below the page keeps its
                        // own Bottom.
                        if (i_iconSource.RectField.Top < this.m_commonAccess.OriginalPageHeight 
                            && this.m_commonAccess.OriginalPageHeight < anchorY)
                        {
                            anchorY = this.m_commonAccess.OriginalPageHeight;
                        }

                        Canvas.SetLeft(iconElement, anchorX);
                        Canvas.SetTop(iconElement, anchorY);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + "createSignatureIcon", "Return = {0}", iconElement);
            }
            return iconElement;
        }
        /// <summary>
        /// テキスト注釈用アイコンを作成します。
        /// </summary>
        /// <param name="i_iconSource">テキスト注釈データ</param>
        /// <returns>テキスト注釈用アイコン</returns>
        private CDtWorkPaneIcon<CDtAbstractAnnotationInfo> createTextNoteIcon(CDtAbstractAnnotationInfo i_iconSource)
        {
            CDtWorkPaneIcon<CDtAbstractAnnotationInfo> iconElement = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + "createTextNoteIcon",
                    "Argument1 = {0}", i_iconSource);

                if (i_iconSource != null)
                {
                    // Only annotations on the current page get icons. Every other annotation
                    // returns null.
                    if (i_iconSource.PageNumber.Equals(this.m_commonAccess.CurrentPageIndex))
                    {
                        // Only Popup annotations whose rich text is non-empty get an icon. A popup
                        // with no text, or any other annotation type, returns null.
                        if (AnnotationTypes.Popup.Equals(i_iconSource.AppAnnotationType) &&
                            i_iconSource.PopupInfo != null &&
                            i_iconSource.PopupInfo.RichTextData != null &&
                            !string.IsNullOrEmpty(i_iconSource.PopupInfo.RichTextData.Text))
                        {
                            // The TextNotePopupIconSource resource must resolve to an ImageSource,
                            // because the margin below reads its size.
                            var imageResource = Application.Current.TryFindResource("TextNotePopupIconSource") as ImageSource;

                            // The icon position comes from the popup info converted from the
                            // annotation, not from the annotation rectangle used for signatures.
                            var popupInfo = CDtAnnotationInfoConverter.ConvertToPopupInfo(i_iconSource);
                            iconElement = new CDtWorkPaneIcon<CDtAbstractAnnotationInfo>(i_iconSource);
                            iconElement.Source = imageResource;
                            iconElement.Margin = new Thickness(0.0, -iconElement.Source.Height, -iconElement.Source.Width, 0.0);

                            Canvas.SetLeft(iconElement, popupInfo.AnchorX);
                            Canvas.SetTop(iconElement, popupInfo.AnchorY);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + "createTextNoteIcon", "Return = {0}", iconElement);
            }

            return iconElement;
        }
        #endregion プライベートメソッド
    }
}
