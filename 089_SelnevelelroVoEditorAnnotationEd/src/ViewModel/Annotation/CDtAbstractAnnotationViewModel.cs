/*
 * Wraps one annotation's drawing-info model, m_drawingInfo, which must be assigned before any
 * member reads it. It exposes the model's geometry, permissions and popup state as
 * change-notifying properties. Resizing runs StartResize, then repeated ResizeAnnotation calls,
 * then CompleteResize or CancelResize, all sharing the saved before-rectangle and m_resizableArea.
 * Popup move and resize follow the same start, drag, complete-or-cancel order on view-only popup
 * coordinates, which reach the model only on completion. Redrawing goes through the abstract
 * UpdateRenderData with a mode, and the text helpers merge rich-text paragraph and run settings
 * and forward popup formatting to the rich-text box view model.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;

#endregion Using Directives

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// アノテーションViewModel抽象クラスです。
    /// </summary>
    internal abstract class CDtAbstractAnnotationViewModel
        : CDtAbstractViewModel
    {
        #region Type Definitions

        /// <summary>
        /// アノテーションの描画モード種別
        /// </summary>
        protected enum DtRenderMode
        {
            /// <summary>
            /// ダミー値
            /// </summary>
            None = 0,

            /// <summary>
            /// 移動モード
            /// </summary>
            MoveMode = 1,

            /// <summary>
            /// リサイズモード
            /// </summary>
            ResizeMode = 2,
        };

        /// <summary>
        /// 文字プロパティ値のみ送付する
        /// </summary>
        protected class CDtRichTextPropertySettings
        {
            #region Constructor & Destructor

            /// <summary>
            /// コンストラクター
            /// </summary>
            public CDtRichTextPropertySettings()
            {
                // Null and NaN serve as the "no single value" markers. ConvertTextPropertySettings
                // stops scanning paragraphs once alignment is null and line height is NaN, so a
                // fresh instance starts with nothing known.
                this.TextFontPropertySettings = null;
                this.TextAlignment = null;
                this.LineHeight = double.NaN;
            }

            #endregion Constructor & Destructor

            #region Public Property

            /// <summary>
            /// プロパティ: 文字プロパティ
            /// </summary>
            public CDtTextPropertySettings TextFontPropertySettings { get; set; }

            /// <summary>
            /// プロパティ: 文字揃え
            /// </summary>
            public TextAlignment? TextAlignment { get; set; }

            /// <summary>
            /// プロパティ: 行間隔
            /// </summary>
            public double LineHeight { get; set; }

            #endregion Public Property
        };

        #endregion Type Definitions

        #region Constant Field

        #region Public Constant Field

        #region for base

        /// <summary>
        /// Propertyの名前: AnnotationType
        /// </summary>
        internal const string PROPERTY_NAME_ANNOTATION_TYPE = "AnnotationType";

        #endregion for base

        #region for popup

        /// <summary>
        /// Propertyの名前: PopupViewX
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_VIEW_X = "PopupViewX";

        /// <summary>
        /// Propertyの名前: PopupViewY
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_VIEW_Y = "PopupViewY";

        /// <summary>
        /// Propertyの名前: PopupWidth
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_WIDTH = "PopupWidth";

        /// <summary>
        /// Propertyの名前: PopupHeight
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_HEIGHT = "PopupHeight";

        /// <summary>
        /// Propertyの名前: PopupParagraph
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_PARAGRAPH = "PopupParagraph";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextFontFamily
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_FAMILY = "PopupSelectedTextFontFamily";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextFontSize
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_SIZE = "PopupSelectedTextFontSize";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextFontIsItalic
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISITALIC = "PopupSelectedTextFontIsItalic";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextFontIsBold
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISBOLD = "PopupSelectedTextFontIsBold";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextFontIsUnderLine
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISUNDERLINE = "PopupSelectedTextFontIsUnderLine";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextFontColor
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_COLOR = "PopupSelectedTextFontColor";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextFontIsStrikethrough
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISSTRIKETHROUGH = "PopupSelectedTextFontIsStrikethrough";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextAlignment
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_ALIGNMENT = "PopupSelectedTextAlignment";

        /// <summary>
        /// Propertyの名前: PopupSelectedTextLineHeight
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_SELECTED_TEXT_LINE_HEIGHT = "PopupSelectedTextLineHeight";

        /// <summary>
        /// Propertyの名前: PopupIcon
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_ICON = "PopupIcon";

        /// <summary>
        /// Propertyの名前: IsPopupReadOnly
        /// </summary>
        internal const string PROPERTY_NAME_IS_POPUP_READ_ONLY = "IsPopupReadOnly";

        /// <summary>
        /// Propertyの名前: IsPopupMoving
        /// </summary>
        internal const string PROPERTY_NAME_IS_POPUP_MOVING = "IsPopupMoving";

        /// <summary>
        /// Propertyの名前: IsPopupResizing
        /// </summary>
        internal const string PROPERTY_NAME_IS_POPUP_RESIZING = "IsPopupResizing";

        /// <summary>
        /// Propertyの名前: IsPopupVisible
        /// </summary>
        internal const string PROPERTY_NAME_IS_POPUP_VISIBLE = "IsPopupVisible";
        #endregion for popup

        /// <summary>
        /// Propertyの名前: RenderDrawing
        /// </summary>
        internal const string PROPERTY_NAME_RENDER_DRAWING = "RenderDrawing";

        /// <summary>
        /// Propertyの名前: Opacity
        /// </summary>
        internal const string PROPERTY_NAME_OPACITY = "Opacity";

        /// <summary>
        /// Propertyの名前： PopupLinePath
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_LINE_PATH_X = "PopupLinePathX";

        /// <summary>
        /// Propertyの名前： PopupLinePath
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_LINE_PATH_Y = "PopupLinePathY";

        /// <summary>
        /// Propertyの名前： PopupLinePath
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_LINE_PATH_HEIGHT = "PopupLinePathHeight";

        /// <summary>
        /// Propertyの名前： PopupLinePath
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_LINE_PATH_WIDTH = "PopupLinePathWidth";

        /// <summary>
        /// Propertyの名前： PopupLinePath
        /// </summary>
        internal const string PROPERTY_NAME_POPUP_LINE_PATH_GEOMETRY = "PopupLinePathGeometry";

        /// <summary>
        /// ポップアップ 線パス 底の幅
        /// </summary>
        internal const Double POPUP_LINE_PATH_BOTTOM_WIDTH = 30d;

        #endregion Public Constant Field

        #endregion Constant Field

        #region Protected Field

        #region for draw info

        /// <summary>
        /// 図形情報
        /// </summary>
        protected CDtAbstractAnnotationDrawingInfo m_drawingInfo;

        #endregion for draw info

        #region for move/resize

        /// <summary>
        /// 変更前の幅
        /// </summary>
        protected double m_beforeWidth;

        /// <summary>
        /// 変更前の高さ
        /// </summary>
        protected double m_beforeHeight;

        #endregion for move/resize

        #region for font property

        /// <summary>
        /// Field for "PopupSelectedTextFontSize" プロパティ
        /// </summary>
        protected double _popupSelectedTextFontSize;

        /// <summary>
        /// Field for "PopupSelectedTextFontFamily" プロパティ
        /// </summary>
        protected FontFamily _popupSelectedTextFontFamily;

        /// <summary>
        /// Field for "PopupSelectedTextFontIsItalic" プロパティ
        /// </summary>
        protected bool _popupSelectedTextFontIsItalic;

        /// <summary>
        /// Field for "PopupSelectedTextFontIsBold" プロパティ
        /// </summary>
        protected bool _popupSelectedTextFontIsBold;

        /// <summary>
        /// Field for "PopupSelectedTextFontIsUnderLine" プロパティ
        /// </summary>
        protected bool _popupSelectedTextFontIsUnderLine;

        /// <summary>
        /// Field for "PopupSelectedTextFontIsStrikethrough" プロパティ
        /// </summary>
        protected bool _popupSelectedTextFontIsStrikethrough;

        /// <summary>
        /// Field for "PopupSelectedTextFontColor" プロパティ
        /// </summary>
        protected SolidColorBrush _popupSelectedTextFontColor;

        /// <summary>
        /// Field for "PopupSelectedTextAlignment" プロパティ
        /// </summary>
        protected TextAlignment _popupSelectedTextAlignment;

        /// <summary>
        /// Field for "PopupSelectedTextLineHeight" プロパティ
        /// </summary>
        protected double _popupSelectedTextLineHeight;

        #endregion for font property

        #region for popup

        /// <summary>
        /// 変更前のポップアップのX座標
        /// </summary>
        protected Double m_beforePopupX;

        /// <summary>
        /// 変更前のポップアップのY座標
        /// </summary>
        protected Double m_beforePopupY;

        /// <summary>
        /// 変更前のポップアップのViewX座標
        /// </summary>
        protected Double m_beforePopupViewX;

        /// <summary>
        /// 変更前のポップアップのViewY座標
        /// </summary>
        protected Double m_beforePopupViewY;

        /// <summary>
        /// 変更前のポップアップの幅
        /// </summary>
        protected Double m_beforePopupWidth;

        /// <summary>
        /// 変更前のポップアップの高さ
        /// </summary>
        protected Double m_beforePopupHeight;

        #endregion for popup

        /// <summary>
        /// リサイズ領域
        /// </summary>
        protected Rect m_resizableArea;

        #endregion Protected Field

        #region Private Field

        /// <summary>
        /// Field for IsMoving プロパティ
        /// </summary>
        private bool _isMoving;

        /// <summary>
        /// Field for IsResizing プロパティ
        /// </summary>
        private bool _isResizing;

        /// <summary>
        /// Field for IsPopupMoving プロパティ
        /// </summary>
        private bool _isPopupMoving;

        /// <summary>
        /// Field for IsPopupResizing プロパティ
        /// </summary>
        private bool _isPopupResizing;

        /// <summary>
        /// Field for IsUnSelectReserved プロパティ
        /// </summary>
        private Boolean _isUnSelectReserved;

        /// <summary>
        /// Field for RenderDrawing プロパティ
        /// </summary>
        private Drawing _renderDrawing;

        /// <summary>
        /// Field for IsDuplicating プロパティ
        /// </summary>
        private bool _isDuplicating;

        /// <summary>
        /// Field for Cursor プロパティ
        /// </summary>
        private Cursor _cursor;

        /// <summary>
        /// Field for PopupViewX プロパティ
        /// </summary>
        private Double _popupViewX;

        /// <summary>
        /// Field for PopupViewY プロパティ
        /// </summary>
        private Double _popupViewY;

        /// <summary>
        /// Field for PopupLinePathX プロパティ
        /// </summary>
        private double _popupLinePathX;

        /// <summary>
        /// Field for PopupLinePathY プロパティ
        /// </summary>
        private double _popupLinePathY;

        /// <summary>
        /// Field for PopupLinePathHeight プロパティ
        /// </summary>
        private double _popupLinePathHeight;

        /// <summary>
        /// Field for PopupLinePathWidth プロパティ
        /// </summary>
        private double _popupLinePathWidth;

        /// <summary>
        /// Field for PopupLinePathGeometry プロパティ
        /// </summary>
        private Geometry _popupLinePathGeometry;

        /// <summary>
        /// Field for PopupRichTextBoxViewModel プロパティ
        /// </summary>
        private CDtRichTextBoxViewModel _popupRichTextBoxViewModel;

        /// <summary>
        /// Field for PopupInnerTextHeight プロパティ
        /// </summary>
        private Double _popupInnerTextHeight;

        /// <summary>
        /// Field for PopupInnerTextWidth プロパティ
        /// </summary>
        private Double _popupInnerTextWidth;

        /// <summary>
        /// Field for PopupRichTextDrawData プロパティ
        /// </summary>
        private CDtRichTextDrawData _popupRichTextDrawData;

        #endregion Private Field

        #region Abstract Method

        /// <summary>
        /// アノテーション設定を取得する。
        /// </summary>
        /// <param name="i_isAdjustInvlidProperty">無効プロパティを除外するかどうか</param>
        /// <returns>アノテーション設定</returns>
        internal abstract CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvlidProperty);

        /// <summary>
        /// 描画データを更新する。
        /// </summary>
        /// <param name="i_renderMode">描画モードの種別。</param>
        protected abstract void UpdateRenderData(DtRenderMode i_renderMode);

        #endregion Abstract Method

        #region Public Property

        #region for base

        #region Interface Required Implement

        /// <summary>
        /// 作成者プロパティをゲットする。
        /// </summary>
        public string Author
        {
            // Every member of this class that reads m_drawingInfo dereferences it without a null
            // check, so it has to be assigned before any property is read, ToString included.
            // Author and UpdateDate are passed through exactly as the model stores them.
            get { return this.m_drawingInfo.Author; }
        }

        /// <summary>
        /// 最終更新日時プロパティをゲットする。
        /// </summary>
        public string UpdateDate
        {
            get { return this.m_drawingInfo.UpdateDate; }
        }

        /// <summary>
        /// ID固定プロパティをゲットする。
        /// </summary>
        public override uint ID
        {
            // ID and ZIndex come straight from the model and have no setter in this class. When
            // the model changes them, no change notification is raised from here.
            get { return this.m_drawingInfo.ID; }
        }

        /// <summary>
        /// ZIndex固定プロパティをゲットする。
        /// </summary>
        public override int ZIndex
        {
            get { return this.m_drawingInfo.ZIndex; }
        }

        /// <summary>
        /// 図形アノテーション種別プロパティをゲットする。
        /// </summary>
        public AnnotationTypes AnnotationType
        {
            get { return this.m_drawingInfo.AnnotationType; }
        }

        /// <summary>
        /// X座標プロパティ <para/>
        /// セット処理では、モデルから受け取った座標をセットする。
        /// </summary>
        public override Double X
        {
            get
            {
                return m_drawingInfo.X;
            }
            protected set
            {
                // object.Equals boxes both doubles and compares them with Double.Equals, so NaN
                // counts as equal to NaN and an unchanged value raises no notification. Unlike
                // Width and Height, changing X or Y does not call UpdateRenderData, so a pure move
                // leaves RenderDrawing as it is.
                if (object.Equals(m_drawingInfo.X, value) == false)
                {
                    // モデルのX座標を差し替える
                    m_drawingInfo.X = value;

                    // 変更通知(X=)
                    OnPropertyChanged(PROPERTY_NAME_X);
                }
            }
        }

        /// <summary>
        /// Y座標プロパティ <para/>
        /// セット処理では、モデルから受け取った座標をセットする。
        /// </summary>
        public override Double Y
        {
            get
            {
                return m_drawingInfo.Y;
            }
            protected set
            {
                if (object.Equals(m_drawingInfo.Y, value) == false)
                {
                    // モデルのY座標を差し替える
                    m_drawingInfo.Y = value;

                    // 変更通知(Y=)
                    OnPropertyChanged(PROPERTY_NAME_Y);
                }
            }
        }

        /// <summary>
        /// 幅プロパティ
        /// </summary>
        public override Double Width
        {
            get
            {
                return m_drawingInfo.Width;
            }
            protected set
            {
                if (object.Equals(m_drawingInfo.Width, value) == false)
                {
                    // モデルの幅を差し替える
                    m_drawingInfo.Width = value;

                    // 変更通知(幅変更)
                    OnPropertyChanged(PROPERTY_NAME_WIDTH);

                    // Any real width change requests a redraw with DtRenderMode.None, whatever
                    // interaction is in progress. Resize and CancelResize assign X, Width, Y and
                    // Height in turn, so each size assignment redraws once and sees the values
                    // assigned so far.
                    UpdateRenderData(DtRenderMode.None);
                }
            }
        }

        /// <summary>
        /// 高さプロパティ
        /// </summary>
        public override Double Height
        {
            get
            {
                return m_drawingInfo.Height;
            }
            protected set
            {
                if (object.Equals(m_drawingInfo.Height, value) == false)
                {
                    // モデルの高さを差し替える
                    m_drawingInfo.Height = value;

                    // 変更通知(高さ変更)
                    OnPropertyChanged(PROPERTY_NAME_HEIGHT);

                    // Same as Width: the model is updated and notified before UpdateRenderData
                    // runs, so the subclass already sees the new height when it redraws.
                    UpdateRenderData(DtRenderMode.None);
                }
            }
        }

        #endregion Interface Required Implement

        #endregion for base

        #region for popup
        #region Interface Required Implement

        /// <summary>
        /// プロパティ PopupX (get only)
        /// </summary>
        public Double PopupX
        {
            get
            {
                // With no popup info, PopupX, PopupY, PopupWidth and PopupHeight all read as 0
                // instead of throwing. This is the model position, which lags behind PopupViewX
                // while a popup drag is in progress.
                Double l_x = 0;

                // ポップアップ情報に値があれば、処理を行う。
                if (null != m_drawingInfo.PopupInfo)
                {
                    l_x = m_drawingInfo.PopupInfo.X;
                }

                return l_x;
            }
        }

        /// <summary>
        /// プロパティ PopupY (get only)
        /// </summary>
        public Double PopupY
        {
            get
            {
                Double l_y = 0;

                // ポップアップ情報に値があれば、処理を行う。
                if (null != m_drawingInfo.PopupInfo)
                {
                    l_y = m_drawingInfo.PopupInfo.Y;
                }

                return l_y;
            }
        }

        /// <summary>
        /// プロパティ PopupViewX
        /// </summary>
        public Double PopupViewX
        {
            get
            {
                return this._popupViewX;
            }
            set
            {
                // PopupViewX and PopupViewY live only in this view model. MovePopup and
                // ResizePopup change them during a drag, CompletePopupMove and CompletePopupResize
                // copy them into PopupInfo.X and Y, and the cancel methods put back the values
                // saved at drag start.
                if (object.Equals(this._popupViewX, value) == false)
                {
                    // ViewX座標を差し替える
                    this._popupViewX = value;

                    // 変更通知(ViewX=)
                    OnPropertyChanged(PROPERTY_NAME_POPUP_VIEW_X);
                }
            }
        }

        /// <summary>
        /// プロパティ PopupViewY
        /// </summary>
        public Double PopupViewY
        {
            get
            {
                return this._popupViewY;
            }
            set
            {
                if (object.Equals(this._popupViewY, value) == false)
                {
                    // ViewY座標を差し替える
                    this._popupViewY = value;

                    // 変更通知(ViewY=)
                    OnPropertyChanged(PROPERTY_NAME_POPUP_VIEW_Y);
                }
            }
        }

        /// <summary>
        /// プロパティ PopupWidth
        /// </summary>
        public Double PopupWidth
        {
            get
            {
                Double l_width = 0;

                // ポップアップ情報に値があれば、処理を行う。
                if (null != m_drawingInfo.PopupInfo)
                {
                    l_width = m_drawingInfo.PopupInfo.Width;
                }

                return l_width;
            }

            set
            {
                // Width goes straight into the model, unlike the view coordinates, so
                // PopupInfo.Width changes as soon as ResizePopup runs; CancelPopupResize undoes it
                // by setting the saved width back. Without PopupInfo the assignment is dropped
                // silently and nothing is notified.
                if ((null != m_drawingInfo.PopupInfo) &&
                    (false == object.Equals(m_drawingInfo.PopupInfo.Width, value)))
                {
                    // モデルのポップアップ幅を差し替える
                    m_drawingInfo.PopupInfo.Width = value;

                    // 変更通知(ポップアップ幅変更)
                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_WIDTH);
                }
            }
        }

        /// <summary>
        /// プロパティ PopupHeight
        /// </summary>
        public Double PopupHeight
        {
            get
            {
                Double l_height = 0;

                // ポップアップ情報に値があれば、処理を行う。
                if (null != m_drawingInfo.PopupInfo)
                {
                    l_height = m_drawingInfo.PopupInfo.Height;
                }

                return l_height;
            }

            set
            {
                // Same rules as PopupWidth: the value is written to the model immediately and
                // ignored when there is no popup info.
                if ((null != m_drawingInfo.PopupInfo) &&
                    (false == object.Equals(m_drawingInfo.PopupInfo.Height, value)))
                {
                    // モデルのポップアップ高さを差し替える
                    m_drawingInfo.PopupInfo.Height = value;

                    // 変更通知(ポップアップ高さ変更)
                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_HEIGHT);
                }
            }
        }

        /// <summary>
        /// プロパティ PopupInnerTextHeight
        /// </summary>
        public double PopupInnerTextHeight
        {
            get
            {
                return this._popupInnerTextHeight;
            }
            set
            {
                // The notification name is a string literal rather than one of the PROPERTY_NAME
                // constants, so renaming the property means editing this string as well.
                if (object.Equals(this._popupInnerTextHeight, value) == false)
                {
                    this._popupInnerTextHeight = value;

                    this.OnPropertyChanged("PopupInnerTextHeight");
                }
            }
        }

        /// <summary>
        /// プロパティ PopupInnerTextWidth
        /// </summary>
        public double PopupInnerTextWidth
        {
            get
            {
                return this._popupInnerTextWidth;
            }
            set
            {
                if (object.Equals(this._popupInnerTextWidth, value) == false)
                {
                    this._popupInnerTextWidth = value;

                    this.OnPropertyChanged("PopupInnerTextWidth");
                }
            }
        }

        /// <summary>
        /// プロパティ PopupParagraph
        /// </summary>
        public object PopupParagraph
        {
            get
            {
                object l_paragraphList = null;

                // ポップアップ情報、テキスト情報に値があれば、処理を行う。
                if ((null != m_drawingInfo.PopupInfo) &&
                    (null != m_drawingInfo.PopupInfo.RichTextInfo))
                {
                    // Returns RichTextInfo.ParagraphList typed as object, or null when either the
                    // popup info or its rich-text info is missing.
                    l_paragraphList = m_drawingInfo.PopupInfo.RichTextInfo.ParagraphList;
                }
                return l_paragraphList;
            }

            // The 'as' cast passes null to SetParagraphList for any value that is not an IList of
            // CDtRichTextParagraphInfo. A value equal to the current list is ignored, and a
            // missing popup or rich-text info drops the assignment without notice.
            set
            {
                // ポップアップ情報、テキスト情報に値があり、かつモデルの段落リストと違う場合
                if ((null != m_drawingInfo.PopupInfo) &&
                    (null != m_drawingInfo.PopupInfo.RichTextInfo) &&
                    (false == object.Equals(m_drawingInfo.PopupInfo.RichTextInfo.ParagraphList, value)))
                {
                    // モデルの段落リストを値で差し替える
                    m_drawingInfo.PopupInfo.RichTextInfo.SetParagraphList(value as IList<CDtRichTextParagraphInfo>);

                    // 変更通知(段落リスト変更)
                    OnPropertyChanged(PROPERTY_NAME_POPUP_PARAGRAPH);
                }
            }
        }

        /// <summary>
        /// ポップアップ用の描画データプロパティ
        /// </summary>
        public CDtRichTextDrawData PopupRichTextDrawData
        {
            get { return this._popupRichTextDrawData; }
            set
            {
                // Plain storage with no equality check and no change notification, so bindings are
                // not refreshed when the draw data is replaced.
                this._popupRichTextDrawData = value;
            }
        }

        /// <summary>
        /// ポップアップの選択文字のサイズプロパティ
        /// </summary>
        public double PopupSelectedTextFontSize
        {
            get
            {
                return this._popupSelectedTextFontSize;
            }
            set
            {
                // The != comparison on doubles treats NaN as different from NaN, so assigning NaN
                // repeatedly raises a notification each time, unlike the object.Equals checks in
                // other setters.
                if (this._popupSelectedTextFontSize != value)
                {
                    // Subclasses can write the protected backing fields of these selected-text
                    // properties directly, which skips both the check and the notification. Only
                    // assignments made through the property reach bindings.
                    this._popupSelectedTextFontSize = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_SIZE);
                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字のフォントファミリプロパティ
        /// </summary>
        public FontFamily PopupSelectedTextFontFamily
        {
            get
            {
                return this._popupSelectedTextFontFamily;
            }
            set
            {
                if (object.Equals(this._popupSelectedTextFontFamily, value) == false)
                {
                    this._popupSelectedTextFontFamily = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_FAMILY);
                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字の斜体かどうかプロパティ
        /// </summary>
        public bool PopupSelectedTextFontIsItalic
        {
            get
            {
                return this._popupSelectedTextFontIsItalic;
            }
            set
            {
                if (this._popupSelectedTextFontIsItalic != value)
                {
                    this._popupSelectedTextFontIsItalic = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISITALIC);
                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字の太字かどうかプロパティ
        /// </summary>
        public bool PopupSelectedTextFontIsBold
        {
            get
            {
                return this._popupSelectedTextFontIsBold;
            }
            set
            {
                if (this._popupSelectedTextFontIsBold != value)
                {
                    this._popupSelectedTextFontIsBold = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISBOLD);
                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字の下線付きかどうかプロパティ
        /// </summary>
        public bool PopupSelectedTextFontIsUnderLine
        {
            get
            {
                return this._popupSelectedTextFontIsUnderLine;
            }
            set
            {
                if (this._popupSelectedTextFontIsUnderLine != value)
                {
                    this._popupSelectedTextFontIsUnderLine = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISUNDERLINE);

                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字の取り消し線かどうかプロパティ
        /// </summary>
        public bool PopupSelectedTextFontIsStrikethrough
        {
            get
            {
                return this._popupSelectedTextFontIsStrikethrough;
            }
            set
            {
                if (this._popupSelectedTextFontIsStrikethrough != value)
                {
                    this._popupSelectedTextFontIsStrikethrough = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_ISSTRIKETHROUGH);
                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字の色プロパティ
        /// </summary>
        public SolidColorBrush PopupSelectedTextFontColor
        {
            get
            {
                return this._popupSelectedTextFontColor;
            }
            set
            {
                // Brushes are compared through CDtRichTextBoxHelper.EqualsSolidColorBrush instead
                // of object.Equals. A new brush that the helper judges equal raises no
                // notification, and the stored instance is kept.
                if (CDtRichTextBoxHelper.EqualsSolidColorBrush(this._popupSelectedTextFontColor, value) == false)
                {
                    this._popupSelectedTextFontColor = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_FONT_COLOR);
                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字の配置種別プロパティ
        /// </summary>
        public TextAlignment PopupSelectedTextAlignment
        {
            get
            {
                return this._popupSelectedTextAlignment;
            }
            set
            {
                if (object.Equals(this._popupSelectedTextAlignment, value) == false)
                {
                    this._popupSelectedTextAlignment = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_ALIGNMENT);
                }
            }
        }

        /// <summary>
        /// ポップアップの選択文字の行間隔プロパティ
        /// </summary>
        public double PopupSelectedTextLineHeight
        {
            get
            {
                return this._popupSelectedTextLineHeight;
            }
            set
            {
                // Another double compared with !=, so NaN, which ConvertTextPropertySettings uses
                // for an undetermined line height, is re-notified on every assignment.
                if (this._popupSelectedTextLineHeight != value)
                {
                    this._popupSelectedTextLineHeight = value;

                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_SELECTED_TEXT_LINE_HEIGHT);
                }
            }
        }

        /// <summary>
        /// プロパティ IsPopupTextReadOnly
        /// </summary>
        public bool IsPopupTextReadOnly
        {
            get
            {
                bool l_IsReadOnly = false;

                // ポップアップ情報に値があれば、処理を行う。
                if (null != m_drawingInfo.PopupInfo)
                {
                    l_IsReadOnly = m_drawingInfo.PopupInfo.IsReadOnly;
                }

                return l_IsReadOnly;
            }

            set
            {
                // The read-only state is stored on the popup model. Without PopupInfo the getter
                // reports false and the setter does nothing.
                if ((null != m_drawingInfo.PopupInfo) &&
                    (object.Equals(m_drawingInfo.PopupInfo.IsReadOnly, value) == false))
                {
                    // モデルのポップアップの読み取り専用フラグを差し替える
                    m_drawingInfo.PopupInfo.IsReadOnly = value;

                    // 変更通知(ポップアップの読み取り専用フラグ変更)
                    OnPropertyChanged(PROPERTY_NAME_IS_POPUP_READ_ONLY);
                }
            }
        }

        /// <summary>
        /// プロパティ IsPopupMoving
        /// </summary>
        public bool IsPopupMoving
        {
            get
            {
                return this._isPopupMoving;
            }
            set
            {
                // MovePopup raises this flag on each drag step, and CompletePopupMove or
                // CancelPopupMove clears it. CompletePopupMove produces change data only while the
                // flag is true.
                if (object.Equals(this._isPopupMoving, value) == false)
                {
                    // ポップアップの移動中かどうかを差し替える
                    this._isPopupMoving = value;

                    // 変更通知(ポップアップ移動中)
                    this.OnPropertyChanged(PROPERTY_NAME_IS_POPUP_MOVING);
                }
            }
        }

        /// <summary>
        /// プロパティ IsPopupResizing
        /// </summary>
        public bool IsPopupResizing
        {
            get
            {
                return this._isPopupResizing;
            }
            set
            {
                // ResizePopup raises this flag, and CompletePopupResize or CancelPopupResize
                // clears it. Like IsPopupMoving it lives only in this view model, not in
                // m_drawingInfo.
                if (object.Equals(this._isPopupResizing, value) == false)
                {
                    // ポップアップのサイズ変更中かどうかを差し替える
                    this._isPopupResizing = value;

                    // 変更通知(ポップアップサイズ変更中)
                    this.OnPropertyChanged(PROPERTY_NAME_IS_POPUP_RESIZING);
                }
            }
        }

        /// <summary>
        /// プロパティ IsPopupVisible
        /// </summary>
        public bool IsPopupVisible
        {
            get
            {
                bool l_IsPopupVisible = false;

                // ポップアップ情報に値があれば、処理を行う。
                if (null != m_drawingInfo.PopupInfo)
                {
                    l_IsPopupVisible = m_drawingInfo.PopupInfo.IsVisible;
                }

                return l_IsPopupVisible;
            }

            set
            {
                // Visibility is part of the popup model in m_drawingInfo, unlike the moving and
                // resizing flags held only here. Without PopupInfo it reads false and the setter
                // ignores the value.
                if ((null != m_drawingInfo.PopupInfo) &&
                    (object.Equals(m_drawingInfo.PopupInfo.IsVisible, value) == false))
                {
                    // モデルのポップアップの表示可否を差し替える
                    m_drawingInfo.PopupInfo.IsVisible = value;

                    // 変更通知(ポップアップの表示可否変更)
                    this.OnPropertyChanged(PROPERTY_NAME_IS_POPUP_VISIBLE);
                }
            }
        }

        /// <summary>
        /// プロパティ IsPopupLastEditedAnnotationEditor
        /// </summary>
        public bool IsPopupLastEditedAnnotationEditor
        {
            get
            {
                bool l_IsPopupLastEditedAnnotationEditor = false;

                // ポップアップ情報に値があれば、処理を行う。
                if (null != m_drawingInfo.PopupInfo)
                {
                    // Read-only mirror of PopupInfo.IsLastEditedAnnotationEditor, false when no
                    // popup exists. Nothing in this class sets it.
                    l_IsPopupLastEditedAnnotationEditor = m_drawingInfo.PopupInfo.IsLastEditedAnnotationEditor;
                }

                return l_IsPopupLastEditedAnnotationEditor;
            }
        }
        #endregion Interface Required Implement
        #endregion for popup

        #region Additional public Property

        #region Interface Required Implement

        /// <summary>
        /// 透明度プロパティ
        /// </summary>
        public Double Opacity
        {
            get
            {
                return m_drawingInfo.Opacity;
            }
            protected set
            {
                // Opacity is stored on the model and can only be set from this class or
                // subclasses. Unlike Width and Height, a change does not call UpdateRenderData.
                if (object.Equals(m_drawingInfo.Opacity, value) == false)
                {
                    // モデルの透明度を差し替える
                    m_drawingInfo.Opacity = value;

                    // 変更通知(透明度変更)
                    OnPropertyChanged(PROPERTY_NAME_OPACITY);
                }
            }
        }

        /// <summary>
        /// 線パスプロパティ PopupLinePathX
        /// </summary>
        public double PopupLinePathX
        {
            get
            {
                return this._popupLinePathX;
            }
            set
            {
                // The popup line path values are held only in this view model. Within this class
                // only these setters assign them; the base CalculatePopupLinePath leaves them
                // untouched.
                if (object.Equals(this._popupLinePathX, value) == false)
                {
                    // 線パスの X座標を差し替える
                    this._popupLinePathX = value;
                    // 変更通知(線パスの座標)
                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_LINE_PATH_X);
                }
            }
        }

        /// <summary>
        /// 線パスプロパティ PopupLinePathY
        /// </summary>
        public double PopupLinePathY
        {
            get
            {
                return this._popupLinePathY;
            }
            set
            {
                if (object.Equals(this._popupLinePathY, value) == false)
                {
                    // 線パスの Y座標を差し替える
                    this._popupLinePathY = value;
                    // 変更通知(線パスの座標)
                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_LINE_PATH_Y);
                }
            }
        }

        /// <summary>
        /// 線パスプロパティ PopupLinePathHeight
        /// </summary>
        public double PopupLinePathHeight
        {
            get
            {
                return this._popupLinePathHeight;
            }
            set
            {
                if (object.Equals(this._popupLinePathHeight, value) == false)
                {
                    this._popupLinePathHeight = value;

                    // 変更通知(線パスの高さ)
                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_LINE_PATH_HEIGHT);
                }
            }
        }

        /// <summary>
        /// 線パスプロパティ PopupLinePathWidth
        /// </summary>
        public double PopupLinePathWidth
        {
            get
            {
                return this._popupLinePathWidth;
            }
            set
            {
                if (object.Equals(this._popupLinePathWidth, value) == false)
                {
                    this._popupLinePathWidth = value;

                    // 変更通知(線パスの幅)
                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_LINE_PATH_WIDTH);
                }
            }
        }

        /// <summary>
        /// 線パスプロパティ PopupLinePathGeometry
        /// </summary>
        public Geometry PopupLinePathGeometry
        {
            get
            {
                return this._popupLinePathGeometry;
            }
            set
            {
                if (object.Equals(this._popupLinePathGeometry, value) == false)
                {
                    this._popupLinePathGeometry = value;

                    // 変更通知(線パスの幾何学モデル)
                    this.OnPropertyChanged(PROPERTY_NAME_POPUP_LINE_PATH_GEOMETRY);
                }
            }
        }

        /// <summary>
        /// カーソルプロパティ
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return _cursor;
            }
            protected set
            {
                // A null cursor stands for the default cursor. Within this class, updateCursor is
                // the only code that assigns this property.
                if (object.Equals(_cursor, value) == false)
                {
                    _cursor = value;

                    // 変更通知
                    OnPropertyChanged(PROPERTY_NAME_CURSOR);
                }
            }
        }

        /// <summary>
        /// 複製中プロパティ
        /// </summary>
        public override Boolean IsDuplicating
        {
            get { return _isDuplicating; }

            set
            {
                if (object.Equals(_isDuplicating, value) == false)
                {
                    _isDuplicating = value;

                    // The notification is raised before updateCursor runs. updateCursor reads
                    // IsResizing, IsDuplicating and IsMoving together, so the combination of those
                    // three flags decides the cursor.
                    OnPropertyChanged(PROPERTY_NAME_IS_DUPLICATING);
                    updateCursor();
                }
            }
        }

        /// <summary>
        /// Field for IsMoving プロパティ
        /// </summary>
        public override Boolean IsMoving
        {
            get { return this._isMoving; }
            protected set
            {
                if (Object.Equals(this._isMoving, value) == false)
                {
                    // セット
                    this._isMoving = value;

                    // 変更通知
                    this.OnPropertyChanged(PROPERTY_NAME_IS_MOVING);
                    // Each change of the moving flag re-evaluates the cursor, provided no resize
                    // is running. Entering a move shows SizeAll unless duplication is active, and
                    // leaving it restores null.
                    updateCursor();
                }
            }
        }

        /// <summary>
        /// Field for IsResizing プロパティ
        /// </summary>
        public override Boolean IsResizing
        {
            get { return this._isResizing; }
            protected set
            {
                if (Object.Equals(this._isResizing, value) == false)
                {
                    // セット
                    this._isResizing = value;

                    // 変更通知
                    this.OnPropertyChanged(PROPERTY_NAME_IS_RESIZING);
                    // While resizing is true, updateCursor leaves the cursor alone. When resizing
                    // ends, the cursor is recomputed from the duplicate and move flags.
                    updateCursor();
                }
            }
        }

        /// <summary>
        /// Field for IsUnSelectReserved プロパティ
        /// </summary>
        public override Boolean IsUnSelectReserved
        {
            get
            {
                return this._isUnSelectReserved;
            }
            set
            {
                // Plain flag with change notification; nothing in this class acts on it.
                if (Object.Equals(this._isUnSelectReserved, value) == false)
                {
                    // セット
                    this._isUnSelectReserved = value;

                    // 変更告知
                    this.OnPropertyChanged(PROPERTY_NAME_IS_UN_SELECT_RESERVED);
                }
            }
        }

        /// <summary>
        /// Field for RenderDrawing プロパティ
        /// </summary>
        public Drawing RenderDrawing
        {
            get { return this._renderDrawing; }
            protected set
            {
                // object.Equals means assigning the same Drawing instance again raises nothing.
                // Only this class and subclasses can replace the drawing.
                if (Object.Equals(this._renderDrawing, value) == false)
                {
                    // セット
                    this._renderDrawing = value;

                    // 変更通知
                    this.OnPropertyChanged(PROPERTY_NAME_RENDER_DRAWING);
                }
            }
        }

        /// <summary>
        /// 移動可能フラグ
        /// </summary>
        public override Boolean IsMovable
        {
            get
            {
                // Permission checks are delegated to the model on every read. Their value follows
                // the model, but no change notification is raised for them.
                return m_drawingInfo.IsMovable();
            }
        }

        /// <summary>
        /// リサイズ可能フラグ
        /// </summary>
        public override Boolean IsResizable
        {
            get
            {
                return m_drawingInfo.IsResizable();
            }
        }

        #region for context menu

        /// <summary>
        /// コピー可能フラグ
        /// </summary>
        internal override Boolean CanCopy
        {
            get
            {
                // Context-menu permissions are recomputed from the model on every read. They are
                // not cached and carry no change notification.
                return m_drawingInfo.CanCopy();
            }
        }

        /// <summary>
        /// Zオーダー変更可能フラグ
        /// </summary>
        internal override Boolean CanChangeZindex
        {
            get
            {
                return m_drawingInfo.CanChangeZindex();
            }
        }

        /// <summary>
        /// 削除可能フラグ
        /// </summary>
        internal override Boolean CanRemove
        {
            get
            {
                return m_drawingInfo.CanRemove();
            }
        }

        /// <summary>
        /// グループ化可能フラグ
        /// </summary>
        internal override Boolean CanGroup
        {
            get
            {
                return m_drawingInfo.CanGroup();
            }
        }

        /// <summary>
        /// グループ化解除可能フラグ
        /// </summary>
        internal override Boolean CanGroupCancel
        {
            get
            {
                return m_drawingInfo.CanGroupCancel();
            }
        }

        /// <summary>
        /// 線種
        /// </summary>
        internal LineTypes LineType
        {
            get
            {
                LineTypes l_lineType = default(LineTypes);

                // Annotations without shape settings report default(LineTypes) instead of
                // throwing.
                if (null != m_drawingInfo.ShapeSettings)
                {
                    l_lineType = m_drawingInfo.ShapeSettings.LineType;
                }

                return l_lineType;
            }
        }

        #endregion for context menu

        #region for rotate

        /// <summary>
        /// 回転角度プロパティ
        /// </summary>
        internal double RotateRatio
        {
            get
            {
                // Returns m_drawingInfo.RotateAngle unchanged. ResizeAnnotation floors this same
                // value and tests it against multiples of 90.
                return m_drawingInfo.RotateAngle;
            }
        }

        #endregion for rotate

        /// <summary>
        /// グループに属しているか否かのプロパティ
        /// </summary>
        internal Boolean BelongsToGroup
        {
            get
            {
                // True whenever the model has group info. GetGroupID returns that group's ID, and
                // 0 otherwise.
                return (null != m_drawingInfo.GroupInfo);
            }
        }

        #endregion Interface Required Implement

        #endregion Additional public Property

        #region for popup

        #region Additional Property

        /// <summary>
        /// ポップアップのリッチテキストボックスのビューモデル
        /// </summary>
        public CDtRichTextBoxViewModel PopupRichTextBoxViewModel
        {
            get
            {
                // The view model is created on first access, so SetPopupTextProperty and
                // setPopupTextPropertyForRun always find an instance. ToString reads the field
                // instead and so never creates one.
                if (null == this._popupRichTextBoxViewModel)
                {
                    this._popupRichTextBoxViewModel = new CDtRichTextBoxViewModel();
                }

                return this._popupRichTextBoxViewModel;
            }
        }

        #endregion Additional Property
        #endregion for popup

        #endregion Public Property

        #region Public Method

        #region Override Method

        /// <summary>
        /// 情報を文字列で返します。
        /// </summary>
        /// <returns>Objectの情報</returns>
        public override String ToString()
        {
            // Every value is formatted with the invariant culture, so numbers use a period as the
            // decimal separator whatever the user's locale. Several of these properties
            // dereference m_drawingInfo, so calling ToString before it is assigned throws.
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "Base: {0} ", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, "Author: {0} ", this.Author)
                .AppendFormat(CultureInfo.InvariantCulture, "UpdateDate: {0} ", this.UpdateDate)
                .AppendFormat(CultureInfo.InvariantCulture, "ID: {0} ", this.ID)
                .AppendFormat(CultureInfo.InvariantCulture, "ZIndex: {0} ", this.ZIndex)
                .AppendFormat(CultureInfo.InvariantCulture, "AnnotationType: {0} ", this.AnnotationType)
                .AppendFormat(CultureInfo.InvariantCulture, "X: {0} ", this.X)
                .AppendFormat(CultureInfo.InvariantCulture, "Y: {0} ", this.Y)
                .AppendFormat(CultureInfo.InvariantCulture, "Width: {0} ", this.Width)
                .AppendFormat(CultureInfo.InvariantCulture, "Height: {0} ", this.Height)

                .AppendFormat(CultureInfo.InvariantCulture, "PopupX: {0} ", this.PopupX)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupY: {0} ", this.PopupY)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupViewX: {0} ", this.PopupViewX)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupViewY: {0} ", this.PopupViewY)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupWidth: {0} ", this.PopupWidth)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupHeight: {0} ", this.PopupHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextFontSize: {0} ", this.PopupSelectedTextFontSize)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextFontFamily: {0} ", this.PopupSelectedTextFontFamily)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextFontIsItalic: {0} ", this.PopupSelectedTextFontIsItalic)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextFontIsBold: {0} ", this.PopupSelectedTextFontIsBold)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextFontIsUnderLine: {0} ", this.PopupSelectedTextFontIsUnderLine)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextFontIsStrikethrough: {0} ", this.PopupSelectedTextFontIsStrikethrough)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextFontColor: {0} ", this.PopupSelectedTextFontColor)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextAlignment: {0} ", this.PopupSelectedTextAlignment)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupSelectedTextLineHeight: {0} ", this.PopupSelectedTextLineHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "IsPopupTextReadOnly: {0} ", this.IsPopupTextReadOnly)
                .AppendFormat(CultureInfo.InvariantCulture, "IsPopupMoving: {0} ", this.IsPopupMoving)
                .AppendFormat(CultureInfo.InvariantCulture, "IsPopupResizing: {0} ", this.IsPopupResizing)
                .AppendFormat(CultureInfo.InvariantCulture, "IsPopupVisible: {0} ", this.IsPopupVisible)
                .AppendFormat(CultureInfo.InvariantCulture, "IsPopupLastEditedAnnotationEditor: {0} ", this.IsPopupLastEditedAnnotationEditor)

                .AppendFormat(CultureInfo.InvariantCulture, "Opacity: {0} ", this.Opacity)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupLinePathX: {0} ", this.PopupLinePathX)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupLinePathY: {0} ", this.PopupLinePathY)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupLinePathHeight: {0} ", this.PopupLinePathHeight)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupLinePathWidth: {0} ", this.PopupLinePathWidth)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupLinePathGeometry: {0} ", this.PopupLinePathGeometry)
                .AppendFormat(CultureInfo.InvariantCulture, "Cursor: {0} ", this.Cursor)
                .AppendFormat(CultureInfo.InvariantCulture, "IsDuplicating: {0} ", this.IsDuplicating)
                .AppendFormat(CultureInfo.InvariantCulture, "IsMoving: {0} ", this.IsMoving)
                .AppendFormat(CultureInfo.InvariantCulture, "IsResizing: {0} ", this.IsResizing)
                .AppendFormat(CultureInfo.InvariantCulture, "IsUnSelectReserved: {0} ", this.IsUnSelectReserved)
                .AppendFormat(CultureInfo.InvariantCulture, "RenderDrawing: {0} ", this.RenderDrawing)
                .AppendFormat(CultureInfo.InvariantCulture, "IsMovable: {0} ", this.IsMovable)
                .AppendFormat(CultureInfo.InvariantCulture, "IsResizable: {0} ", this.IsResizable)
                .AppendFormat(CultureInfo.InvariantCulture, "CanCopy: {0} ", this.CanCopy)
                .AppendFormat(CultureInfo.InvariantCulture, "CanChangeZindex: {0} ", this.CanChangeZindex)
                .AppendFormat(CultureInfo.InvariantCulture, "CanRemove: {0} ", this.CanRemove)
                .AppendFormat(CultureInfo.InvariantCulture, "CanGroup: {0} ", this.CanGroup)
                .AppendFormat(CultureInfo.InvariantCulture, "CanGroupCancel: {0} ", this.CanGroupCancel)
                .AppendFormat(CultureInfo.InvariantCulture, "LineType: {0} ", this.LineType)
                .AppendFormat(CultureInfo.InvariantCulture, "RotateRatio: {0} ", this.RotateRatio)
                .AppendFormat(CultureInfo.InvariantCulture, "BelongsToGroup: {0} ", this.BelongsToGroup)
                .AppendFormat(CultureInfo.InvariantCulture, "PopupRichTextBoxViewModel: {0} ", this._popupRichTextBoxViewModel)
                .ToString();
        }
        #endregion Override Method

        #region Additional public Method

        #region for edit

        /// <summary>
        /// 図形情報を取得する。
        /// </summary>
        /// <returns>図形情報</returns>
        internal CDtAbstractAnnotationDrawingInfo GetAnnotationDrawingInfo()
        {
            // Returns the m_drawingInfo field as held, with no logging or conversion.
            // GetAnnotationSettings is the separate abstract route to a settings object.
            return m_drawingInfo;
        }

        /// <summary>
        /// グループIDを取得する。<para/>
        /// 矩形図以外はこの処理では取得できないので、0を返す。
        /// </summary>
        /// <returns>グループID</returns>
        internal UInt32 GetGroupID()
        {
            // Starts at 0 and keeps it when the model has no group info, so 0 also means "not
            // grouped". The function-end log records the value returned.
            UInt32 l_groupID = 0;

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null != m_drawingInfo.GroupInfo)
                {
                    l_groupID = m_drawingInfo.GroupInfo.ID;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_groupID);
            }

            return l_groupID;
        }

        #endregion for edit

        #region for move

        /// <summary>
        /// 移動開始処理。
        /// </summary>
        internal override void StartMove()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The base StartMove runs first, so the IsMoving test below sees whatever state it
                // left.
                base.StartMove();

                // The redraw in MoveMode happens only for a movable annotation that is not already
                // flagged as moving. An immovable one keeps its current drawing.
                if ((true == this.IsMovable) &&
                    (false == this.IsMoving))
                {
                    // 移動スケールで再描画する
                    UpdateRenderData(DtRenderMode.MoveMode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ポップアップ移動開始処理。
        /// </summary>
        internal void StartedPopupMove()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // 現状態を保存しておく
                this.m_beforePopupX = this.PopupX;
                // Both the model position and the view position are saved. CompletePopupMove
                // measures the move against m_beforePopupX and Y, and CancelPopupMove restores the
                // view pair, so this must run before the first MovePopup of a drag.
                this.m_beforePopupY = this.PopupY;
                this.m_beforePopupViewX = this.PopupViewX;
                this.m_beforePopupViewY = this.PopupViewY;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ポップアップ移動処理
        /// </summary>
        /// <param name="i_horizontalChange">ドラッグの移動量X</param>
        /// <param name="i_verticalChange">ドラッグの移動量Y</param>
        /// <param name="i_movableArea">移動可能領域</param>
        /// <param name="i_viewingRatio">表示倍率</param>
        internal void MovePopup(double i_horizontalChange, double i_verticalChange, Rect i_movableArea, double i_viewingRatio)
        {

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}",
                    i_horizontalChange, i_verticalChange, i_movableArea, i_viewingRatio);

                // フラグ更新
                this.IsPopupMoving = true;

                // Drag deltas and popup size are divided by the viewing ratio so they can be
                // compared with PopupViewX and i_movableArea; a zero ratio would give infinities.
                // Example: at ratio 2, a 40-pixel drag moves the popup 20 units, and a PopupWidth
                // of 300 counts as 150 units.
                Double l_offsetLeft = i_horizontalChange / i_viewingRatio;
                Double l_offsetTop = i_verticalChange / i_viewingRatio;
                Double l_width = this.PopupWidth / i_viewingRatio;
                Double l_height = this.PopupHeight / i_viewingRatio;

                // x軸
                // ポップアップアノテーション幅が移動可能の幅より大きい場合、移動可能な領域から外れないように、最も左か右に固定する。
                if (i_movableArea.Width < l_width)
                {
                    // A popup wider than the movable area cannot fit, so it is pinned. A rightward
                    // drag aligns its right edge with the area's right edge; any other drag,
                    // including zero, aligns its left edge with the area's left edge.
                    if (0 < l_offsetLeft)
                    {
                        this.PopupViewX = i_movableArea.Right - l_width;
                    }
                    else
                    {
                        this.PopupViewX = i_movableArea.X;
                    }
                }
                // 移動できる幅より大きい移動量は設定させない。
                else if (this.PopupViewX + l_offsetLeft < i_movableArea.X)
                {
                    // A drag that would push the left edge past the area snaps to the boundary
                    // instead of adding the offset. Example: area X 0, PopupViewX 10 and offset
                    // -30 give -20, so PopupViewX becomes 0.
                    this.PopupViewX = i_movableArea.X;
                }
                else if (i_movableArea.Right < this.PopupViewX + l_width + l_offsetLeft)
                {
                    // Right-edge clamp. Example: area right 500, PopupViewX 340, width 150 and
                    // offset 20 give a right edge of 510, so PopupViewX becomes 500 - 150 = 350.
                    this.PopupViewX = i_movableArea.Right - l_width;
                }
                else
                {
                    // 移動量分足す。
                    this.PopupViewX += l_offsetLeft;
                }

                // y軸
                // 移動可能な領域を超えるときは、移動可能な台数に合わせる。
                if (this.PopupViewY + l_offsetTop < i_movableArea.Y)
                {
                    // The top clamp is tested before the bottom clamp, so if both would apply the
                    // top boundary wins. The vertical axis has no separate case for a popup taller
                    // than the area.
                    this.PopupViewY = i_movableArea.Y;
                }
                else
                {
                    if (i_movableArea.Bottom < this.PopupViewY + l_height + l_offsetTop)
                    {
                        // Bottom clamp: the popup's bottom edge is placed on the area's bottom
                        // edge. Example: area bottom 400 and height 100 give PopupViewY 300.
                        this.PopupViewY = i_movableArea.Bottom - l_height;
                    }
                    else
                    {
                        // 移動量分足す。
                        this.PopupViewY += l_offsetTop;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 完了移動処理
        /// </summary>
        /// <returns>移動変更データ</returns>
        internal CDtMoveChangeData CompletePopupMove()
        {
            CDtMoveChangeData l_changeData = null;

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The view position is copied into the model first, so PopupX and PopupY below
                // already read the new position. PopupInfo must be non-null here because it is
                // dereferenced without a check.
                this.m_drawingInfo.PopupInfo.X = this.PopupViewX;
                this.m_drawingInfo.PopupInfo.Y = this.PopupViewY;

                if (this.IsPopupMoving)
                {
                    // The delta is the new model position minus the one saved by StartedPopupMove;
                    // for example, 130 - 100 gives 30. If no MovePopup ran since the last
                    // completion or cancel, null is returned, though the view position is still
                    // written to the model.
                    l_changeData = new CDtMoveChangeData(this.PopupX - this.m_beforePopupX, this.PopupY - this.m_beforePopupY);
                }

                // フラグ更新
                this.IsPopupMoving = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_changeData);
            }

            return l_changeData;
        }

        /// <summary>
        /// 移動キャンセルする
        /// </summary>
        internal void CancelPopupMove()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only the view position is restored, because the model position was not touched
                // during the drag. Clearing the flag first means a later CompletePopupMove returns
                // null.
                this.IsPopupMoving = false;
                this.PopupViewX = m_beforePopupViewX;
                this.PopupViewY = m_beforePopupViewY;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion for move

        #region for resize

        /// <summary>
        /// リサイズ開始処理。
        /// </summary>
        /// <param name="i_resizableArea">リサイズ可能領域</param>
        internal virtual void StartResize(Rect i_resizableArea)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_resizableArea);

                // A non-resizable annotation skips everything, including saving the
                // before-rectangle and the area, and the later resize calls do nothing for it
                // either. The saved values feed CancelResize, GetBeforeResizeRect and the
                // aspect-ratio reference in ResizeFixingAspectRatio.
                if (this.IsResizable)
                {
                    // 現在状態を保持しておく
                    this.m_beforeX = this.X;
                    this.m_beforeY = this.Y;
                    this.m_beforeWidth = this.Width;
                    this.m_beforeHeight = this.Height;

                    // The area is stored as given; ResizeAnnotation narrows it once, on the first
                    // drag step.
                    this.m_resizableArea = i_resizableArea;

                    // サイズ変更におけるライブラリ再描画
                    UpdateRenderData(DtRenderMode.ResizeMode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アノテーションをリサイズ(移動モード用)。
        /// </summary>
        /// <param name="i_horizontalChange">x軸変更量</param>
        /// <param name="i_verticalChange">y軸変更量</param>
        /// <param name="i_resizingHandle">リサイズハンドルの種別</param>
        /// <param name="i_isShiftKeyDown">Shiftキーが押下されているか否か</param>
        internal virtual void ResizeAnnotation(double i_horizontalChange, double i_verticalChange, DtResizeHandleType i_resizingHandle, Boolean i_isShiftKeyDown)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_isShiftKeyDown);

                if (this.IsResizable)
                {
                    // Only on the first step of a drag, while IsResizing is still false, is the
                    // area narrowed by GetResizableArea from the view rectangle, the handle and
                    // the minimum size. IsResizing is raised right after, so later steps reuse the
                    // narrowed area until CompleteResize or CancelResize clears it to Rect.Empty.
                    if (false == this.IsResizing)
                    {
                        // 移動可能な領域に移動量と描画領域のサイズ変動を考慮した領域をセットする
                        m_resizableArea = CDtAbstractViewModel.GetResizableArea(this.m_resizableArea, this.GetMovingViewRect(), i_resizingHandle, m_drawingInfo.MinimumAnnotationSize);
                    }

                    // フラグ立てる
                    this.IsResizing = true;

                    // 変更方向により
                    switch (i_resizingHandle)
                    {
                        // 左上変更
                        case DtResizeHandleType.LeftTop:
                        // 左下変更
                        case DtResizeHandleType.LeftBottom:
                        // 右上変更
                        case DtResizeHandleType.RightTop:
                        // 右下変更
                        case DtResizeHandleType.RightBottom:
                            //回転角度が90°単位の場合のみ、Shiftキーの押下に応じてアスペクト比を考慮する
                            if (Math.Floor(m_drawingInfo.RotateAngle) % 90 == 0)
                            {
                                // Math.Floor(angle) % 90 == 0 accepts 0, 90.7 (floored to 90) or
                                // -90, and only then does the Shift key choose between free
                                // resizing and keeping the aspect ratio. Any other angle, such as
                                // 45, always keeps the aspect ratio.
                                if (!i_isShiftKeyDown)
                                {
                                    // アスペクト比を考慮せず変更
                                    this.Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                                }
                                else
                                {
                                    // Shiftキー押下（アスペクト比を考慮して変更）
                                    this.ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                                }
                            }
                            else
                            {
                                // 回転している場合は常にアスペクト比を考慮して変更
                                this.ResizeFixingAspectRatio(i_horizontalChange, i_verticalChange, i_resizingHandle, m_resizableArea);
                            }
                            // Only the four corner handles have cases here. For an edge handle the
                            // flag and the area are still set, but this base implementation
                            // changes no size.
                            break;
                    }   // switch (i_resizingHandle)
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リサイズ終了処理。
        /// </summary>
        internal virtual void CompleteResize()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The flag is cleared only for resizable annotations; for others, ResizeAnnotation
                // never raised it.
                if (this.IsResizable)
                {
                    // リサイズ終了
                    IsResizing = false;
                }
            }
            finally
            {
                // Clearing the area in finally ensures the next drag's first ResizeAnnotation
                // recomputes it, even when an exception escapes.
                this.m_resizableArea = Rect.Empty;

                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リサイズ後キャンセル処理。
        /// </summary>
        internal virtual void CancelResize()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (this.IsResizable)
                {
                    // リサイズ前の状態に戻す。
                    this.X = this.m_beforeX;
                    // Restoring goes through the setters, so each value that differs raises a
                    // notification. The Width and Height assignments also request redraws with
                    // DtRenderMode.None.
                    this.Y = this.m_beforeY;
                    this.Width = this.m_beforeWidth;
                    this.Height = this.m_beforeHeight;
                }

                // Unlike CompleteResize, the flag is cleared even for non-resizable annotations.
                IsResizing = false;
            }
            finally
            {
                this.m_resizableArea = Rect.Empty;

                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion for resize

        #region for popup resize
        /// <summary>
        /// ポップアップリサイズ開始処理
        /// </summary>
        internal void StartedPopupResize()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // 現状態を保存しておく(ポップアップ開始時の X座標と Y座標は保存しているので、ここでは座標を保存する必要はない)
                this.m_beforePopupViewX = this.PopupViewX;
                // Only the view position and size are saved; the model pair m_beforePopupX and Y
                // is left over from StartedPopupMove. CancelPopupResize restores from these four
                // values.
                this.m_beforePopupViewY = this.PopupViewY;
                this.m_beforePopupWidth = this.PopupWidth;
                this.m_beforePopupHeight = this.PopupHeight;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ポップアップリサイズ処理
        /// </summary>
        /// <param name="i_horizontalChange">ドラッグの移動量X</param>
        /// <param name="i_verticalChange">ドラッグの移動量Y</param>
        /// <param name="i_viewingRatio">表示倍率</param>
        /// <param name="i_resizeHandleType">リサイズ方向</param>
        /// <param name="i_resizableArea">リサイズ可能領域</param>
        /// <param name="i_viewArea">画面可能領域</param>
        internal void ResizePopup(
            double i_horizontalChange,
            double i_verticalChange,
            double i_viewingRatio,
            DtResizeHandleType i_resizeHandleType,
            Rect i_resizableArea,
            Rect i_viewArea)
        {

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}, {4}, {5}",
                    i_horizontalChange, i_verticalChange, i_viewingRatio, i_resizeHandleType, i_resizableArea, i_viewArea);

                // フラグ更新
                this.IsPopupResizing = true;

                // As in MovePopup, offsets and the current size are divided by the ratio to put
                // them in view units. The final size is multiplied back before it is stored in
                // PopupWidth and PopupHeight.
                Double l_offsetLeft = i_horizontalChange / i_viewingRatio;
                Double l_offsetTop = i_verticalChange / i_viewingRatio;

                // Get Information
                Double l_curX = this.PopupViewX;
                Double l_curY = this.PopupViewY;
                Double l_width = this.PopupWidth / i_viewingRatio;
                Double l_height = this.PopupHeight / i_viewingRatio;
                // The minimum is fixed in stored units, 135 by 105 divided by the ratio, so after
                // the final multiplication the minimum branches store exactly 135 and 105. At
                // ratio 1.5 the working minimum is 90 by 70.
                Size l_minSize = new Size(135d / i_viewingRatio, 105d / i_viewingRatio);   // 画面表示倍率に応じた最小サイズに変換

                // カーソルの移動方向によって処理を分岐する。
                switch (i_resizeHandleType)
                {
                    // 左上
                    case DtResizeHandleType.LeftTop:
                        // x軸
                        // 縮小する分がresizable Areaの領域より右の場合は、最大縮小幅を最小サイズにする。
                        if (((l_curX + l_offsetLeft) < (i_resizableArea.X)))
                        {
                            // 制限の範囲より足してしまう値を減算する。
                            double l_differenceValue = i_resizableArea.Left - l_curX;
                            // Left-edge clamp for a left-side handle: the edge moves to the area's
                            // left and the width grows by the distance moved. Example: curX 50,
                            // area left 20, width 100 and offset -40 give 10 < 20, so the
                            // difference is -30, the width becomes 130 and curX becomes 20.
                            l_width -= l_differenceValue;
                            l_curX = i_resizableArea.Left;
                        }
                        // 縮小する幅がviewingArea幅より大きい場合、最大縮小値を設定しなおす。
                        // ※縮小する前のサイズが0以下だったときに使用。
                        else if (i_viewArea.Width < (l_width - l_offsetLeft))
                        {
                            // If the widened popup would exceed the view area's width, the width
                            // is capped at that width and curX stays where it was.
                            l_width = i_viewArea.Width;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_width - l_offsetLeft < l_minSize.Width)
                        {
                            // Shrinking below the minimum pins the width at the minimum and moves
                            // curX so the right edge stays put. Example: curX 50, width 150,
                            // minimum 90 and offset 80 give 70 < 90, so curX becomes 110, the
                            // width 90, and the right edge stays at 200.
                            double l_differenceValue = l_width - l_minSize.Width;
                            l_width = l_minSize.Width;
                            l_curX += l_differenceValue;
                        }
                        // 通常時
                        else
                        {
                            // 入力値の分だけウィンドウサイズを変更する。
                            l_curX = l_curX + l_offsetLeft;
                            // Normal case: the left edge follows the drag and the width changes by
                            // the opposite amount, so the right edge stays fixed.
                            l_width -= l_offsetLeft;
                        }

                        // y軸
                        // 縮小する分がresizable Areaの領域より右の場合は、最大縮小幅を最小サイズにする。
                        if (((l_curY + l_offsetTop) < (i_resizableArea.Y)))
                        {
                            // 制限の範囲より足してしまう値を減算する。
                            double l_differenceValue = i_resizableArea.Top - l_curY;
                            // Top-edge counterpart of the left clamp: the top moves to the area's
                            // top and the height grows by the distance moved.
                            l_height -= l_differenceValue;
                            l_curY = i_resizableArea.Top;
                        }
                        // 縮小する幅がviewingArea幅より大きい場合、最大縮小値を設定しなおす。
                        // ※縮小する前のサイズが0以下だったときに使用。
                        else if (i_viewArea.Height < (l_height - l_offsetTop))
                        {
                            l_height = i_viewArea.Height;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_height - l_offsetTop < l_minSize.Height)
                        {
                            // The height becomes the minimum, and curY keeps its value in this
                            // branch.
                            l_height = l_minSize.Height;
                        }
                        // 通常時
                        else
                        {
                            // 入力値の分だけウィンドウサイズを変更する。
                            l_curY = l_curY + l_offsetTop;
                            // Normal case: the top follows the drag and the height changes by the
                            // opposite amount, so the bottom edge stays fixed.
                            l_height -= l_offsetTop;
                        }
                        break;

                    // 左下
                    case DtResizeHandleType.LeftBottom:
                        // x軸
                        // 縮小する分がresizable Areaの領域より右の場合は、最大縮小幅を最小サイズにする。
                        if (((l_curX + l_offsetLeft) < (i_resizableArea.X)))
                        {
                            // 制限の範囲より足してしまう値を減算する。
                            double l_differenceValue = i_resizableArea.Left - l_curX;
                            // LeftBottom's x axis repeats LeftTop's left-edge rules; only the y
                            // axis differs, working on the bottom edge.
                            l_width -= l_differenceValue;
                            l_curX = i_resizableArea.Left;
                        }
                        // 縮小する幅がviewingArea幅より大きい場合、最大縮小値を設定しなおす。
                        // ※縮小する前のサイズが0以下だったときに使用。
                        else if (i_viewArea.Width < (l_width - l_offsetLeft))
                        {
                            l_width = i_viewArea.Width;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_width - l_offsetLeft < l_minSize.Width)
                        {
                            double l_differenceValue = l_width - l_minSize.Width;
                            l_width = l_minSize.Width;
                            l_curX += l_differenceValue;
                        }
                        // 通常時
                        else
                        {
                            // 入力値の分だけウィンドウサイズを変更する。
                            l_curX = l_curX + l_offsetLeft;
                            l_width -= l_offsetLeft;
                        }

                        // y軸
                        // 縮小する分がresizable Areaの領域より右の場合は、最大縮小幅を最小サイズにする。
                        if (i_resizableArea.Bottom < (l_curY + l_height + l_offsetTop))
                        {
                            // Bottom-edge clamp: the height stops where the bottom would cross the
                            // area's bottom. Example: curY 100, area bottom 400, height 250 and
                            // offset 80 give 430 > 400, so the height becomes 300.
                            l_height = i_resizableArea.Bottom - l_curY;
                        }
                        // 拡大する値がViewingAreaの領域より上の場合は、最大縮小幅を最小サイズにする。
                        else if (i_viewArea.Height < (l_height + l_offsetTop))
                        {
                            l_height = i_viewArea.Height;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_height + l_offsetTop < l_minSize.Height)
                        {
                            // Bottom handles never move curY, so the minimum branch only sets the
                            // height.
                            l_height = l_minSize.Height;
                        }
                        // 通常時
                        else
                        {
                            // 入力値の分だけウィンドウサイズを変更する。
                            l_height += l_offsetTop;
                        }
                        break;

                    // 右上
                    case DtResizeHandleType.RightTop:
                        // x軸
                        // 拡張する分がresizableAreaの領域を超える場合、最大拡大値を設定する。
                        if (i_resizableArea.Right < (l_curX + l_width + l_offsetLeft))
                        {
                            // Right-edge clamp for right-side handles: the width becomes the
                            // distance from curX to the area's right edge. Example: curX 100, area
                            // right 500, width 350 and offset 80 give 530 > 500, so the width
                            // becomes 400.
                            l_width = i_resizableArea.Right - l_curX;
                        }
                        // 拡大する値がViewingAreaの領域より左の場合は、最大縮小幅を最小サイズにする。
                        else if (i_viewArea.Width < (l_width + l_offsetLeft))
                        {
                            l_width = i_viewArea.Width;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_width + l_offsetLeft < l_minSize.Width)
                        {
                            // Right-side handles never move curX, so pinning the width at the
                            // minimum keeps the left edge in place.
                            l_width = l_minSize.Width;
                        }
                        // 通常時
                        else
                        {
                            l_width += l_offsetLeft;
                        }

                        // y軸
                        // 縮小する分がresizable Areaの領域より上の場合は、最大縮小幅を最小サイズにする。
                        if (((l_curY + l_offsetTop) < (i_resizableArea.Y)))
                        {
                            // 制限の範囲より足してしまう値を減算する。
                            double l_differenceValue = i_resizableArea.Top - l_curY;
                            // RightTop's y axis repeats LeftTop's top-edge rules.
                            l_height -= l_differenceValue;
                            l_curY = i_resizableArea.Top;
                        }
                        // 縮小する幅がviewingArea幅より大きい場合、最大縮小値を設定しなおす。
                        // ※縮小する前のサイズが0以下だったときに使用。
                        else if (i_viewArea.Height < (l_height - l_offsetTop))
                        {
                            l_height = i_viewArea.Height;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_height - l_offsetTop < l_minSize.Height)
                        {
                            l_height = l_minSize.Height;
                        }
                        // 通常時
                        else
                        {
                            // 入力値の分だけウィンドウサイズを変更する。
                            l_curY = l_curY + l_offsetTop;
                            l_height -= l_offsetTop;
                        }
                        break;

                    // 右下
                    case DtResizeHandleType.RightBottom:
                        // x軸
                        // 拡張する分がresizableAreaの領域を超える場合、最大拡大値を設定する。
                        if (i_resizableArea.Right < (l_curX + l_width + l_offsetLeft))
                        {
                            // RightBottom changes only the width and height; curX and curY pass
                            // through unchanged.
                            l_width = i_resizableArea.Right - l_curX;
                        }
                        // 拡大する値がViewingAreaの領域より左の場合は、最大縮小幅を最小サイズにする。
                        else if (i_viewArea.Width < (l_width + l_offsetLeft))
                        {
                            l_width = i_viewArea.Width;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_width + l_offsetLeft < l_minSize.Width)
                        {
                            l_width = l_minSize.Width;
                        }
                        // 通常時
                        else
                        {
                            l_width += l_offsetLeft;
                        }

                        // y軸
                        // 拡張する分がresizableAreaの領域を超える場合、最大拡大値を設定する。
                        if (i_resizableArea.Bottom < (l_curY + l_height + l_offsetTop))
                        {
                            l_height = i_resizableArea.Bottom - l_curY;
                        }
                        // 拡大する値がViewingAreaの領域より上の場合は、最大縮小幅を最小サイズにする。
                        else if (i_viewArea.Height < (l_height + l_offsetTop))
                        {
                            l_height = i_viewArea.Height;
                        }
                        // 最小サイズであった場合、もしくはキャプチャした場合、移動量を0にし、最小サイズに設定する。
                        else if (l_height + l_offsetTop < l_minSize.Height)
                        {
                            l_height = l_minSize.Height;
                        }
                        // 通常時
                        else
                        {
                            l_height += l_offsetTop;
                        }
                        break;
                }

                // Results are written back at the end: the view position as computed, and the size
                // multiplied by the ratio into stored units. The size setters write straight into
                // PopupInfo, so the model size changes on every drag step while the position stays
                // view-only until completion.
                this.PopupViewX = l_curX;
                this.PopupViewY = l_curY;
                this.PopupWidth = l_width * i_viewingRatio;
                this.PopupHeight = l_height * i_viewingRatio;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ポップアップリサイズ完了処理。
        /// </summary>
        internal void CompletePopupResize()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // ポップアップサイズ変更終了処理
                this.IsPopupResizing = false;

                // Only the position needs committing, since ResizePopup already wrote the width
                // and height into the model. PopupInfo must exist here because it is dereferenced
                // without a check.
                this.m_drawingInfo.PopupInfo.X = this.PopupViewX;
                this.m_drawingInfo.PopupInfo.Y = this.PopupViewY;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ポップアップリサイズキャンセル処理
        /// </summary>
        internal void CancelPopupResize()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // ポップアップサイズ変更終了処理
                this.IsPopupResizing = false;

                // 現座標を元に戻す(ポップアップ開始時の X座標と Y座標は保存しているので、ここでは座標を保存する必要はない)
                this.PopupViewX = this.m_beforePopupViewX;
                // Setting the saved values back through the setters undoes the model size written
                // during the drag and restores the view position. The model position was never
                // changed, so it needs no restore.
                this.PopupViewY = this.m_beforePopupViewY;
                this.PopupWidth = this.m_beforePopupWidth;
                this.PopupHeight = this.m_beforePopupHeight;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion for popup resize

        #region for rotate

        /// <summary>
        /// 部分座標を返す。<para/>
        /// 矩形図以外は共通処理だけだと一部しか取得できないので、明示的にこの関数を上書きする必要がある。
        /// </summary>
        /// <param name="i_resizeHandleType">調べたい座標</param>
        /// <returns>その部分の座標</returns>
        internal virtual Point GetResizePosition(DtResizeHandleType i_resizeHandleType)
        {
            Point l_position = default(Point);
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_resizeHandleType);

                // Handle points come from the unrotated rectangle. Example: X 10, Y 20, Width 100
                // and Height 50 give RightCenter (110, 45) and BottomCenter (60, 70).
                switch (i_resizeHandleType)
                {
                    case DtResizeHandleType.LeftTop:
                        l_position.X = this.X;
                        l_position.Y = this.Y;

                        break;
                    case DtResizeHandleType.RightTop:
                        l_position.X = this.X + this.Width;
                        l_position.Y = this.Y;

                        break;
                    case DtResizeHandleType.LeftBottom:
                        l_position.X = this.X;
                        l_position.Y = this.Y + this.Height;

                        break;
                    case DtResizeHandleType.RightBottom:
                        l_position.X = this.X + this.Width;
                        l_position.Y = this.Y + this.Height;

                        break;
                    case DtResizeHandleType.LeftCenter:
                        l_position.X = this.X;
                        l_position.Y = this.Y + this.Height / 2;

                        break;
                    case DtResizeHandleType.TopCenter:
                        l_position.X = this.X + this.Width / 2;
                        l_position.Y = this.Y;

                        break;
                    case DtResizeHandleType.RightCenter:
                        l_position.X = this.X + this.Width;
                        l_position.Y = this.Y + this.Height / 2;

                        break;
                    case DtResizeHandleType.BottomCenter:
                        l_position.X = this.X + this.Width / 2;
                        l_position.Y = this.Y + this.Height;

                        break;
                    // Any other handle value leaves the default point (0, 0).
                    default:
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_position);
            }

            return l_position;
        }
        #endregion for rotate

        /// <summary>
        /// リサイズ前の矩形を取得する。
        /// </summary>
        /// <returns>リサイズ前の矩形</returns>
        internal Rect GetBeforeResizeRect()
        {
            Rect l_result = Rect.Empty;

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The rectangle is built from the values saved by the last StartResize of a
                // resizable annotation. WPF's Rect constructor throws ArgumentException for a
                // negative width or height.
                l_result = new Rect(this.m_beforeX, this.m_beforeY, this.m_beforeWidth, this.m_beforeHeight);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// ポップアップ線情報を計算する。
        /// </summary>
        /// <param name="i_ratio">表示倍率</param>
        /// <param name="i_isPopupLinePathVisible">ポップアップ線パスの表示可否</param>
        internal virtual void CalculatePopupLinePath(
            Double i_ratio,
            bool i_isPopupLinePathVisible)
        {
        }
        #endregion Additional public Method
        #region for popup

        #region Additional public Method

        /// <summary>
        /// 子ウィンドウのリッチテキストボックスコントロールのプロパティを設定する。
        /// </summary>
        /// <param name="i_setProperty">設定するプロパティ値</param>
        /// <param name="i_propertyType">設定対象のアノテーションプロパティ種別。</param>
        /// <returns>true:プロパティ値設定成功、false:プロパティ値設定失敗</returns>
        internal Boolean SetPopupTextProperty(object i_setProperty, DtAnnotationPropertyTypes i_propertyType)
        {
            Boolean l_result = false;
            try
            {
                s_logger.LogFunctionStart(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_setProperty, i_propertyType);

                // A null value is rejected up front with a logged ArgumentNullException, before
                // any property type is examined.
                if (null == i_setProperty)
                {
                    // 設定値がnullの場合は例外を送出する。
                    ArgumentNullException l_exception = new ArgumentNullException("i_setProperty");
                    CDtDefines.LOGGER.LogError("{0}", l_exception.Message);

                    throw l_exception;
                }

                switch (i_propertyType)
                {

                    // Font name, bold and italic go through setPopupTextPropertyForRun, which
                    // rewrites each selected run's typeface. These cases leave l_result false, so
                    // the method returns false for them.
                    case DtAnnotationPropertyTypes.PopupFontName:
                    case DtAnnotationPropertyTypes.IsPopupBold:
                    case DtAnnotationPropertyTypes.IsPopupItalic:
                        setPopupTextPropertyForRun(i_setProperty, i_propertyType);
                        break;

                    case DtAnnotationPropertyTypes.PopupFontSize:
                        if (null != this.PopupRichTextBoxViewModel.ChangeSelectionFontSizeAction)
                        {
                            // The cast needs a boxed Double, so any other type throws
                            // InvalidCastException. The point value is converted to device pixels
                            // before it reaches the rich-text box action.
                            Double l_size = CDtDataConvertCommon.ConvertPointToDevPixel(
                                (Double)i_setProperty);
                            this.PopupRichTextBoxViewModel.ChangeSelectionFontSizeAction.Execute(l_size);
                            l_result = true;
                        }
                        break;

                    case DtAnnotationPropertyTypes.IsPopupUnderline:

                        if (null != this.PopupRichTextBoxViewModel.ChangeSelectionUnderlineAction)
                        {
                            // For the remaining types the value is passed through unchanged. True
                            // is returned only when the matching action delegate exists, and a
                            // property type not listed returns false.
                            this.PopupRichTextBoxViewModel.ChangeSelectionUnderlineAction.Execute(i_setProperty);
                            l_result = true;
                        }

                        break;

                    case DtAnnotationPropertyTypes.IsPopupStrikethrough:
                        if (null != this.PopupRichTextBoxViewModel.ChangeSelectionStrikethroughAction)
                        {
                            this.PopupRichTextBoxViewModel.ChangeSelectionStrikethroughAction.Execute(i_setProperty);
                            l_result = true;
                        }
                        break;

                    case DtAnnotationPropertyTypes.PopupFontColor:
                        if (null != this.PopupRichTextBoxViewModel.ChangeSelectionFontColorAction)
                        {
                            this.PopupRichTextBoxViewModel.ChangeSelectionFontColorAction.Execute(i_setProperty);
                            l_result = true;
                        }
                        break;

                    case DtAnnotationPropertyTypes.PopupLineHeight:
                        if (null != this.PopupRichTextBoxViewModel.ChangeSelectLineHeightAction)
                        {
                            this.PopupRichTextBoxViewModel.ChangeSelectLineHeightAction.Execute(i_setProperty);
                            l_result = true;
                        }
                        break;

                    case DtAnnotationPropertyTypes.PopupTextAlignment:
                        if (null != this.PopupRichTextBoxViewModel.ChangeSelectionAlignmentAction)
                        {
                            this.PopupRichTextBoxViewModel.ChangeSelectionAlignmentAction.Execute(i_setProperty);
                            l_result = true;
                        }
                        break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_result);
            }
            return l_result;
        }
        #endregion Additional public Method
        #endregion for popup
        #endregion Public Method

        #region Protected Method

        /// <summary>
        /// 現在の描画モードを取得する。
        /// </summary>
        /// <returns>描画モードの種別。</returns>
        protected DtRenderMode GetCurrentRenderMode()
        {
            DtRenderMode l_currentMode = DtRenderMode.None;
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Moving is tested first, so if both flags were set the move mode wins; with
                // neither set, the result is DtRenderMode.None.
                if (true == this.IsMoving)
                {
                    // 移動のみ
                    l_currentMode = DtRenderMode.MoveMode;
                }
                else if (true == this.IsResizing)
                {
                    // リサイズ
                    l_currentMode = DtRenderMode.ResizeMode;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_currentMode);
            }
            return l_currentMode;
        }

        /// <summary>
        /// リサイズ。
        /// </summary>
        /// <param name="i_horizontalChange">x軸変更量</param>
        /// <param name="i_verticalChange">y軸変更量</param>
        /// <param name="i_resizingHandle">リサイズハンドルの種別</param>
        /// <param name="i_availableRect">変更上限</param>
        protected void Resize(
            double i_horizontalChange, double i_verticalChange,
            DtResizeHandleType i_resizingHandle, Rect i_availableRect)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect);

                if (true == this.IsResizable)
                {
                    // 移動変更後矩形を計算
                    Rect l_currentRect = new Rect(this.X, this.Y, this.Width, this.Height);
                    // ResizeRect builds the new rectangle from the current one, the drag, the
                    // handle, the allowed area and the model's minimum size. The switch then
                    // copies only the components that the handle can change, so the opposite edges
                    // keep their values.
                    Rect l_afterChangeRect = CDtAbstractViewModel.ResizeRect(l_currentRect, i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect, m_drawingInfo.MinimumAnnotationSize);

                    // 変更方向により
                    switch (i_resizingHandle)
                    {
                        // 左上変更
                        case DtResizeHandleType.LeftTop:
                            // X is assigned before Width and Y before Height, so the redraw
                            // triggered by each size setter sees the matching new position.
                            this.X = l_afterChangeRect.X;
                            this.Width = l_afterChangeRect.Width;
                            this.Y = l_afterChangeRect.Y;
                            this.Height = l_afterChangeRect.Height;

                            break;

                        // 左下変更
                        case DtResizeHandleType.LeftBottom:
                            this.X = l_afterChangeRect.X;
                            this.Width = l_afterChangeRect.Width;
                            this.Height = l_afterChangeRect.Height;

                            break;

                        // 右上変更
                        case DtResizeHandleType.RightTop:
                            this.Width = l_afterChangeRect.Width;
                            this.Y = l_afterChangeRect.Y;
                            this.Height = l_afterChangeRect.Height;

                            break;

                        // 右下変更
                        case DtResizeHandleType.RightBottom:
                            // The right-bottom handle anchors the top-left corner, so only the
                            // size changes.
                            this.Width = l_afterChangeRect.Width;
                            this.Height = l_afterChangeRect.Height;

                            break;
                        // 左変更
                        case DtResizeHandleType.LeftCenter:
                            this.X = l_afterChangeRect.X;
                            this.Width = l_afterChangeRect.Width;

                            break;

                        // 上変更
                        case DtResizeHandleType.TopCenter:
                            this.Y = l_afterChangeRect.Y;
                            this.Height = l_afterChangeRect.Height;

                            break;

                        // 右変更
                        case DtResizeHandleType.RightCenter:
                            // Edge handles change a single dimension; RightCenter, for example,
                            // alters only Width and leaves X, Y and Height alone.
                            this.Width = l_afterChangeRect.Width;

                            break;

                        // 下変更
                        case DtResizeHandleType.BottomCenter:
                            this.Height = l_afterChangeRect.Height;

                            break;
                    }   // switch (i_resizingHandle)
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リサイズ。
        /// </summary>
        /// <param name="i_horizontalChange">x軸変更量</param>
        /// <param name="i_verticalChange">y軸変更量</param>
        /// <param name="i_resizingHandle">リサイズハンドルの種別</param>
        /// <param name="i_availableRect">変更上限</param>
        protected void ResizeFixingAspectRatio(
            double i_horizontalChange, double i_verticalChange,
            DtResizeHandleType i_resizingHandle, Rect i_availableRect)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}", i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect);

                if (true == this.IsResizable)
                {
                    Rect l_afterChangeRect = Rect.Empty;
                    Size l_afterChangeAspectRatioSize = Size.Empty;

                    switch (i_resizingHandle)
                    {
                        // 四隅の場合
                        case DtResizeHandleType.LeftTop:
                        case DtResizeHandleType.LeftBottom:
                        case DtResizeHandleType.RightTop:
                        case DtResizeHandleType.RightBottom:
                            {
                                // 移動変更後矩形を計算
                                l_afterChangeRect = CDtAbstractViewModel.ResizeRect(new Rect(this.X, this.Y, this.Width, this.Height), i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect, m_drawingInfo.MinimumAnnotationSize);

                                // 移動前文字列枠矩形
                                var l_minimumWidth = m_drawingInfo.MinimumAnnotationSize.Width;
                                // The minimum starts at the model's minimum size. When an
                                // available area is given, it may be raised to the part of the
                                // pre-resize rectangle lying outside that area.
                                var l_minimumHeight = m_drawingInfo.MinimumAnnotationSize.Height;

                                // 移動可能矩形が指定されたら、移動前矩形と共通部分を計算して最小サイズを確定する
                                if (false == i_availableRect.IsEmpty)
                                {
                                    // 移動前矩形
                                    Rect l_beforeRect = new Rect(this.m_beforeX, this.m_beforeY, this.m_beforeWidth, this.m_beforeHeight);

                                    // 共通部分
                                    Rect l_intersectRect = Rect.Intersect(l_beforeRect, i_availableRect);
                                    // When the pre-resize rectangle and the area do not overlap,
                                    // the minimum is the union's size minus the area's size.
                                    // Example: before (0,0,100,100) and area (200,0,300,300) give
                                    // a union width of 500, so the minimum width is max(500 - 300,
                                    // model minimum) = 200.
                                    if (true == l_intersectRect.IsEmpty)
                                    {
                                        // ない場合は移動可能矩形と移動前矩形の結合矩形を考えて、サイズの差を取る
                                        // サイズがなくてもミニマム矩形が返って来るので結合もOK
                                        Rect l_unionRect = Rect.Union(l_beforeRect, i_availableRect);
                                        l_minimumWidth = Math.Max(l_unionRect.Width - i_availableRect.Width, m_drawingInfo.MinimumAnnotationSize.Width);
                                        l_minimumHeight = Math.Max(l_unionRect.Height - i_availableRect.Height, m_drawingInfo.MinimumAnnotationSize.Height);
                                    }
                                    else
                                    {
                                        // 共通部分がある場合は移動前矩形から共通部分を引いたサイズを最小値にする
                                        l_minimumWidth = Math.Max(l_beforeRect.Width - l_intersectRect.Width, m_drawingInfo.MinimumAnnotationSize.Width);
                                        // With an overlap, the minimum is the part of the
                                        // pre-resize rectangle outside the area. Example: before
                                        // (0,0,200,100) and area (50,0,300,300) intersect with
                                        // width 150, giving a minimum width of max(50, model
                                        // minimum).
                                        l_minimumHeight = Math.Max(l_beforeRect.Height - l_intersectRect.Height, m_drawingInfo.MinimumAnnotationSize.Height);
                                    }
                                }

                                // 移動後矩形の縦横の変化量に一番大きい方を当てはめる
                                l_afterChangeAspectRatioSize =
                                    CDtAbstractViewModel.ConvertToAspectRatioSize(
                                        l_afterChangeRect.Size,
                                        m_beforeWidth,
                                        m_beforeHeight,
                                        l_minimumWidth,
                                        l_minimumHeight);
                            }
                            break;

                        // 辺の場合
                        case DtResizeHandleType.LeftCenter:
                        // Edge handles delegate to Resize and leave both l_afterChangeRect and the
                        // size empty, so the assignment block below is skipped for them.
                        case DtResizeHandleType.TopCenter:
                        case DtResizeHandleType.RightCenter:
                        case DtResizeHandleType.BottomCenter:
                            // 辺の場合はリサイズと同じ処理を行う
                            this.Resize(i_horizontalChange, i_verticalChange, i_resizingHandle, i_availableRect);
                            break;
                    }

                    // 結果がnullでなければセットする
                    if ((false == l_afterChangeRect.IsEmpty) && (false == l_afterChangeAspectRatioSize.IsEmpty))
                    {
                        // 変更方向により
                        switch (i_resizingHandle)
                        {
                            // 左上変更
                            case DtResizeHandleType.LeftTop:
                                // The left and top edges are shifted by the size reduction so the
                                // opposite corner stays where ResizeRect put it. Example: a new
                                // rectangle with X 20 and width 180 and an aspect width of 160
                                // give X 40, keeping the right edge at 200.
                                this.X = l_afterChangeRect.X + (l_afterChangeRect.Width - l_afterChangeAspectRatioSize.Width);
                                this.Width = l_afterChangeAspectRatioSize.Width;
                                this.Y = l_afterChangeRect.Y + (l_afterChangeRect.Height - l_afterChangeAspectRatioSize.Height);
                                this.Height = l_afterChangeAspectRatioSize.Height;

                                break;

                            // 左下変更
                            case DtResizeHandleType.LeftBottom:
                                // LeftBottom keeps the right edge by shifting X, and keeps the top
                                // edge by leaving Y unchanged.
                                this.X = l_afterChangeRect.X + (l_afterChangeRect.Width - l_afterChangeAspectRatioSize.Width);
                                this.Width = l_afterChangeAspectRatioSize.Width;
                                this.Height = l_afterChangeAspectRatioSize.Height;

                                break;

                            // 右上変更
                            case DtResizeHandleType.RightTop:
                                // RightTop keeps the left edge and shifts Y by the height
                                // reduction, so the bottom edge stays fixed.
                                this.Width = l_afterChangeAspectRatioSize.Width;
                                this.Y = l_afterChangeRect.Y + (l_afterChangeRect.Height - l_afterChangeAspectRatioSize.Height);
                                this.Height = l_afterChangeAspectRatioSize.Height;

                                break;

                            // 右下変更
                            case DtResizeHandleType.RightBottom:
                                // RightBottom anchors the top-left corner, so only the
                                // aspect-corrected size is applied.
                                this.Width = l_afterChangeAspectRatioSize.Width;
                                this.Height = l_afterChangeAspectRatioSize.Height;

                                break;

                            // 左辺・上辺・右辺・下辺変更はリサイズと同じため何もしない
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #region for rotate
        /// <summary>
        /// 回転後の幅と高さを求める
        /// </summary>
        /// <param name="i_originalWidth">回転前の幅</param>
        /// <param name="i_originalHeight">回転前の高さ</param>
        /// <param name="i_width">回転前のビュー幅</param>
        /// <param name="i_height">回転後のビュー高さ</param>
        /// <param name="i_angle">角度</param>
        /// <returns>回転後の幅や高さ</returns>
        protected static Size GetRotatedSize(double i_originalWidth, double i_originalHeight, double i_width, double i_height, double i_angle)
        {
            Size l_rotatedSize = Size.Empty;

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                 "Argument = {0}, {1}, {2}, {3}, {4}", i_originalWidth, i_originalHeight, i_width, i_height, i_angle);

                //切り捨てて整数にする
                int l_angle = (int)Math.Floor(i_angle);

                // The angle is floored to an integer first, so 90.5 counts as 90. For 0 and 180
                // the view size is returned unchanged, and for 90 and 270 width and height are
                // swapped; other values, including 360 and negative angles, take the bounding-box
                // path.
                if (l_angle == 0 || l_angle == 180)
                {
                    l_rotatedSize = new Size(i_width, i_height);
                }
                else if (l_angle == 90 || l_angle == 270)
                {
                    l_rotatedSize = new Size(i_height, i_width);
                }
                else
                {
                    // The original rectangle is rotated and its axis-aligned bounds are measured.
                    // The original size is then scaled by the largest ratio that lets those bounds
                    // fit in the view size.
                    Rect l_tmpRect = new Rect(0, 0, i_width, i_height);
                    RectangleGeometry l_originalRectangleGeometry = new RectangleGeometry(new Rect(0, 0, i_originalWidth, i_originalHeight));
                    RotateTransform l_tmpAngleTranceformation = new RotateTransform(i_angle);
                    l_originalRectangleGeometry.Transform = l_tmpAngleTranceformation;
                    Rect l_boundingRect = l_originalRectangleGeometry.Bounds;

                    // Example: original 100 by 50, view 100 by 50 and angle 45 give bounds of
                    // about 106.07 by 106.07 and a ratio of min(100/106.07, 50/106.07) ≈ 0.471, so
                    // the result is about 47.1 by 23.6. A zero-size bound yields infinity or NaN
                    // rather than an exception.
                    double l_minRatio = Math.Min(l_tmpRect.Width / l_boundingRect.Width, l_tmpRect.Height / l_boundingRect.Height);
                    l_rotatedSize = new Size(i_originalWidth * l_minRatio, i_originalHeight * l_minRatio);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_rotatedSize);
            }

            return l_rotatedSize;
        }
        #endregion for rotate

        /// <summary>
        /// 文字プロパティ値リストを作成する。
        /// </summary>
        /// <param name="i_invalidFlags">無効プロパティフラグ</param>
        /// <param name="i_settings">リッチテキストの全体</param>
        protected CDtRichTextPropertySettings InvalidateProperties(DtInvalidTextPropertyFlags i_invalidFlags, CDtRichTextInfo i_settings)
        {
            CDtRichTextPropertySettings l_formatFontCurrentValue = null;
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}", i_invalidFlags, i_settings);

                // A null rich-text info returns null. Otherwise the merged current values are
                // computed first, and each flagged property is then overwritten with its marker
                // value.
                if (null != i_settings)
                {
                    // アノテーションのフォント情報を変換
                    l_formatFontCurrentValue = ConvertTextPropertySettings(i_settings);

                    // 無効プロパティフラグを経て null/MixFondSizeをセット
                    if ((i_invalidFlags & DtInvalidTextPropertyFlags.FontName) == DtInvalidTextPropertyFlags.FontName)
                    {
                        // Markers are null for font name and color, -1 for font size, and false
                        // for bold, italic, underline and strikethrough. Alignment and line height
                        // are not touched here; GetRichTextPropertySettings handles the alignment
                        // flag.
                        l_formatFontCurrentValue.TextFontPropertySettings.FontName = null;
                    }

                    if ((i_invalidFlags & DtInvalidTextPropertyFlags.FontSize) == DtInvalidTextPropertyFlags.FontSize)
                    {
                        l_formatFontCurrentValue.TextFontPropertySettings.FontSize = -1;
                    }

                    if ((i_invalidFlags & DtInvalidTextPropertyFlags.IsBold) == DtInvalidTextPropertyFlags.IsBold)
                    {
                        l_formatFontCurrentValue.TextFontPropertySettings.IsBold = false;
                    }

                    if ((i_invalidFlags & DtInvalidTextPropertyFlags.IsItalic) == DtInvalidTextPropertyFlags.IsItalic)
                    {
                        l_formatFontCurrentValue.TextFontPropertySettings.IsItalic = false;
                    }

                    if ((i_invalidFlags & DtInvalidTextPropertyFlags.IsUnderline) == DtInvalidTextPropertyFlags.IsUnderline)
                    {
                        l_formatFontCurrentValue.TextFontPropertySettings.IsUnderline = false;
                    }

                    if ((i_invalidFlags & DtInvalidTextPropertyFlags.IsStrikethrough) == DtInvalidTextPropertyFlags.IsStrikethrough)
                    {
                        l_formatFontCurrentValue.TextFontPropertySettings.IsStrikethrough = false;
                    }

                    if ((i_invalidFlags & DtInvalidTextPropertyFlags.FontColor) == DtInvalidTextPropertyFlags.FontColor)
                    {
                        l_formatFontCurrentValue.TextFontPropertySettings.FontColor = null;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_formatFontCurrentValue);
            }

            return l_formatFontCurrentValue;
        }

        /// <summary>
        /// フォールバックフォントに変換できるかどうかチェックする。
        /// </summary>
        /// <param name="i_richTextInfo">アノテーションのリッチテキスト情報</param>
        /// <returns>true:フォールバックフォントに変換できる false:変換できない</returns>
        protected static Boolean IsMatchingFont(CDtRichTextInfo i_richTextInfo)
        {
            // Starts true, so a rich text with no paragraphs or no runs counts as matching. The
            // first run whose name, bold and italic combination gives an empty MatchingFontName
            // ends both loops with false, and a null argument throws when ParagraphList is read.
            Boolean l_result = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}", i_richTextInfo);

                // フォント名、ボールド、イタリック属性で探索する
                l_result = true;
                foreach (var l_paragraph in i_richTextInfo.ParagraphList)
                {
                    foreach (var l_run in l_paragraph.RunList)
                    {
                        // フォントを作成
                        var l_font = new CDtTextPropertySettings
                        {
                            FontName = l_run.FontSettings.FontName,
                            IsBold = l_run.FontSettings.IsBold,
                            IsItalic = l_run.FontSettings.IsItalic
                        };

                        // 見つからなかった場合は、探索終了
                        if (string.IsNullOrEmpty(l_font.MatchingFontName))
                        {
                            // The inner break leaves only the run loop; the check after it breaks
                            // the paragraph loop as well.
                            l_result = false;
                            break;
                        }
                    }

                    if (false == l_result)
                    {
                        break;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_result);
            }

            return l_result;
        }

        /// <summary>
        /// 文字プロパティ値リストを返却する。
        /// </summary>
        /// <param name="i_settings">段落の文字プロパティ値リスト</param>
        /// <returns>文字プロパティ値リスト</returns>
        protected static CDtRichTextPropertySettings ConvertTextPropertySettings(CDtRichTextInfo i_settings)
        {
            CDtRichTextPropertySettings l_currentValues = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}", i_settings);

                // フォントプロパティ
                CDtTextPropertySettings l_mergedTextFontProperty = null;

                // NaN and null are the merge markers: if both remain after a merge, the paragraph
                // scan for alignment and line height stops. An empty paragraph list gives a result
                // with null font settings, NaN line height and null alignment.
                Double l_mergedLineHeight = Double.NaN;
                TextAlignment? l_mergedAlignmemt = null;

                Boolean l_isFirstParagraph = true;
                Boolean l_isFontPropertyNoGetter = false;
                Boolean l_isParagraphPropertyNoGetter = false;
                foreach (var l_paragraph in i_settings.ParagraphList)
                {
                    // アラインメント
                    if (false == l_isParagraphPropertyNoGetter)
                    {
                        TextAlignment l_textAlignment = l_paragraph.TextAlignment;

                        // 文字配置
                        Double l_lineHeight = l_paragraph.LineHeight;

                        // The first paragraph seeds the merged values directly; each later
                        // paragraph is combined with them through CDtAnnotationSettingsMerger.
                        if (true == l_isFirstParagraph)
                        {
                            l_mergedAlignmemt = l_textAlignment;
                            l_mergedLineHeight = l_lineHeight;
                            l_isFirstParagraph = false;
                        }
                        else
                        {
                            // リッチテキストの現在値の更新
                            l_mergedAlignmemt = CDtAnnotationSettingsMerger.MergeTextAlignment(l_textAlignment, l_mergedAlignmemt);
                            l_mergedLineHeight = CDtAnnotationSettingsMerger.MergeLineHeight(l_lineHeight, l_mergedLineHeight);
                        }

                        // Once alignment is null and line height is NaN, alignment scanning is
                        // switched off for all remaining paragraphs.
                        if ((null == l_mergedAlignmemt) && (Double.IsNaN(l_mergedLineHeight)))
                        {
                            // どちらもフール値が確定した場合は、これ以上アライメントの走査は行わない
                            l_isParagraphPropertyNoGetter = true;
                        }
                    }

                    // フォント
                    if (false == l_isFontPropertyNoGetter)
                    {
                        foreach (var l_run in l_paragraph.RunList)
                        {
                            // Each run's settings are copied into a fresh CDtTextPropertySettings,
                            // with the color cloned through CloneCurrentValue, so the merge works
                            // on a copy of the run's brush.
                            CDtTextPropertySettings l_textFontProperty = new CDtTextPropertySettings
                            {
                                FontName = l_run.FontSettings.FontName,
                                FontSize = l_run.FontSettings.FontSize,
                                IsBold = l_run.FontSettings.IsBold,
                                IsItalic = l_run.FontSettings.IsItalic,
                                IsUnderline = l_run.FontSettings.IsUnderline,
                                IsStrikethrough = l_run.FontSettings.IsStrikethrough,
                                FontColor = l_run.FontSettings.FontColor.CloneCurrentValue() as SolidColorBrush
                            };

                            // 文字プロパティ
                            if (null == l_mergedTextFontProperty)
                            {
                                // The first run seeds the merged font through
                                // GetMultiSelectableClone; later runs are merged into that same
                                // object in place.
                                l_mergedTextFontProperty = l_textFontProperty.GetMultiSelectableClone();
                            }
                            else
                            {

                                // リッチテキストの現在値の更新
                                CDtAnnotationSettingsMerger.MergeTextPropertySettings(l_textFontProperty, l_mergedTextFontProperty);
                            }

                            // Once the merger reports the font settings as fully merged, the run
                            // loop ends and font scanning stays off for the remaining paragraphs.
                            if (true == CDtAnnotationSettingsMerger.IsMergedTextPropertySettings(l_mergedTextFontProperty))
                            {
                                // 返却してよい段階で返却
                                l_isFontPropertyNoGetter = true;
                                break;
                            }
                        }
                    }

                    // 次の走査が不要であればここで終了
                    if ((true == l_isFontPropertyNoGetter) && (true == l_isParagraphPropertyNoGetter))
                    {
                        // The paragraph loop ends early only when both the font scan and the
                        // paragraph scan are finished.
                        break;
                    }
                }

                // The result is always a new object, even when no paragraph or run contributed
                // anything.
                l_currentValues = new CDtRichTextPropertySettings();
                l_currentValues.TextFontPropertySettings = l_mergedTextFontProperty;
                l_currentValues.LineHeight = l_mergedLineHeight;
                l_currentValues.TextAlignment = l_mergedAlignmemt;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", l_currentValues);
            }

            return l_currentValues;
        }

        /// <summary>
        /// ポップアップ文字プロパティ値リストを返却する。
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">フラグ属性を除外用プロパティ値するかどうか</param>
        /// <returns>ポップアップ文字プロパティ値リスト</returns>
        protected CDtRichTextPropertySettings GetPopupRichTextPropertySettings(bool i_isAdjustInvalidProperty)
        {
            // ポップアップのプロパティ値リスト化
            return this.GetRichTextPropertySettings(
                i_isAdjustInvalidProperty, this.m_drawingInfo.PopupInfo.RichTextInfo, this.m_drawingInfo.PopupInfo.InvalidTextPropertyFlags);
        }

        /// <summary>
        /// ビューモデルの文字プロパティ値リストを返却する。
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">フラグ属性を除外用プロパティ値するかどうか</param>
        /// <param name="i_richTextInfo">リッチテキストデータ</param>
        /// <param name="i_invalidTextFlags">無効化フラグの値</param>
        /// <returns>文字プロパティ値リスト</returns>
        protected CDtRichTextPropertySettings GetRichTextPropertySettings(bool i_isAdjustInvalidProperty, CDtRichTextInfo i_richTextInfo, DtInvalidTextPropertyFlags i_invalidTextFlags)
        {
            CDtRichTextPropertySettings l_AnnotationRichtextProperty = null;

            // With adjustment, flagged properties are replaced by InvalidateProperties, and the
            // TextAlignment flag also nulls the alignment; without it, the merged values are
            // returned as they are. GetPopupRichTextPropertySettings calls this with the popup's
            // rich text and flags, so it needs PopupInfo to exist.
            if (true == i_isAdjustInvalidProperty)
            {

                // 無効プロパティの除外
                l_AnnotationRichtextProperty = this.InvalidateProperties(i_invalidTextFlags, i_richTextInfo);

                // A null i_richTextInfo makes InvalidateProperties return null, and this line then
                // throws NullReferenceException.
                if (i_invalidTextFlags.HasFlag(DtInvalidTextPropertyFlags.TextAlignment))
                {
                    // 配置の除外
                    l_AnnotationRichtextProperty.TextAlignment = null;
                }
            }
            else
            {
                // プロパティリストの作成
                l_AnnotationRichtextProperty = ConvertTextPropertySettings(i_richTextInfo);
            }

            return l_AnnotationRichtextProperty;
        }

        #endregion Protected Method

        #region private Method

        /// <summary>
        /// カーソルの更新を行う。
        /// </summary>
        private void updateCursor()
        {
            // リサイズ中以外のみカーソルを吸着する。
            if (!this.IsResizing)
            {
                // Duplicating takes priority over moving: COPY_MOVE_CURSOR while duplicating,
                // SizeAll while only moving, and null otherwise. The whole update is skipped
                // during a resize, so the cursor keeps its value until the resize ends.
                if (IsDuplicating)
                {
                    // 複製移動カーソル
                    Cursor = CDtBitmapUriSources.COPY_MOVE_CURSOR;
                }
                else if (IsMoving)
                {
                    // 移動のみカーソル
                    Cursor = Cursors.SizeAll;
                }
                else
                {
                    // もともとのカーソルに置き換える
                    Cursor = null;
                }
            }
        }

        /// <summary>
        /// ポップアップ文字プロパティ値のフォントプロパティを更新する。
        /// </summary>
        /// <param name="i_setProperty">設定するプロパティ値</param>
        /// <param name="i_setPropertyType">設定対象のアノテーションプロパティ種別。</param>
        private void setPopupTextPropertyForRun(
            object i_setProperty,
            DtAnnotationPropertyTypes i_setPropertyType
            )
        {
            // Rewrites the font family, weight, style and stretch of every run in the popup's
            // current selection, changing one of font name, bold or italic and keeping the other
            // two. Size, color, decorations and alignment are not touched.
            List<CDtRichTextParagraphData> l_selectionParagraphList = null;

            // 選択文字リスト作成処理がnullでなければ実行する
            if (null != this.PopupRichTextBoxViewModel.GetSelectionParagraphAction)
            {
                // The get action receives an empty list to fill. When that action is missing, the
                // list stays null.
                l_selectionParagraphList = new List<CDtRichTextParagraphData>();
                this.PopupRichTextBoxViewModel.GetSelectionParagraphAction.Execute(l_selectionParagraphList);
            }

            // 文字列単位の設定処理がnullでなければ実行する
            if (null != this.PopupRichTextBoxViewModel.SetSelectionParagraphAction)
            {
                // The try block exists so that IsDeclareChangeBlock is lowered again even if the
                // set action throws.
                try
                {
                    // 各文字単位で段落に文字プロパティを再設定する。
                    foreach (var l_paragraph in l_selectionParagraphList)
                    {
                        foreach (var l_run in l_paragraph.RunList)
                        {
                            // Runに保持している値からフォントを割り出す
                            CDtTextPropertySettings l_Font = new CDtTextPropertySettings();
                            // The run's current face is rebuilt from its WPF family, style, weight
                            // and stretch, then loaded into CDtTextPropertySettings so its name,
                            // bold and italic can be read.
                            Typeface l_Typeface = new Typeface(l_run.FontFamily, l_run.FontStyle, l_run.FontWeight, l_run.FontStretch);
                            l_Font.SetWpfTypeFace(l_Typeface);

                            // 文字種別によって、現座標のプロパティ値を設定する。
                            CDtTextPropertySettings l_settingFont = new CDtTextPropertySettings();

                            switch (i_setPropertyType)
                            {
                                // フォント名変更
                                case DtAnnotationPropertyTypes.PopupFontName:
                                    // For a font name change, the value's ToString becomes the new
                                    // name, and the run's current bold and italic are kept.
                                    l_settingFont.FontName = i_setProperty.ToString();
                                    l_settingFont.IsBold = l_Font.IsBold;
                                    l_settingFont.IsItalic = l_Font.IsItalic;
                                    break;

                                // 太字
                                case DtAnnotationPropertyTypes.IsPopupBold:
                                    // The Boolean casts in the bold and italic cases need a boxed
                                    // bool; any other type throws InvalidCastException before any
                                    // run is changed by the set action.
                                    l_settingFont.FontName = l_Font.FontName;
                                    l_settingFont.IsBold = (Boolean)i_setProperty;
                                    l_settingFont.IsItalic = l_Font.IsItalic;
                                    break;

                                // 斜体
                                case DtAnnotationPropertyTypes.IsPopupItalic:
                                    l_settingFont.FontName = l_Font.FontName;
                                    l_settingFont.IsBold = l_Font.IsBold;
                                    l_settingFont.IsItalic = (Boolean)i_setProperty;
                                    break;
                            }

                            // The run's four font properties are replaced with the values
                            // CDtTextPropertySettings derives from the new name, bold and italic
                            // combination.
                            l_run.FontFamily = l_settingFont.FontFamily;
                            l_run.FontWeight = l_settingFont.FontWeight;
                            l_run.FontStyle = l_settingFont.FontStyle;
                            l_run.FontStretch = l_settingFont.FontStretch;
                        }

                        // 文字プロパティ設定処理を実施する
                        this.PopupRichTextBoxViewModel.IsDeclareChangeBlock = true;
                        // IsDeclareChangeBlock is raised before the set action runs with the full
                        // selection list. This happens once per paragraph, after that paragraph's
                        // runs are updated.
                        this.PopupRichTextBoxViewModel.SetSelectionParagraphAction.Execute(l_selectionParagraphList);
                    }

                }
                finally
                {
                    // The flag is lowered here in every case, whether or not an exception escaped
                    // from the loop.
                    this.PopupRichTextBoxViewModel.IsDeclareChangeBlock = false;
                }
            }
        }
        #endregion private Method
    }
}
