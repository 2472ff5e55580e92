/*
 * Keeps the shape-annotation settings shown in the property panel (fill colour, line colour,
 * thickness, line style and line start/end shapes) and passes user edits on through the base
 * class. Colour setters first offer the value to SubstituteSettingPropertyData, then to
 * SetAnnotationPropertyData. The field is written only through the callback given to the returned
 * fixer's SettleChanging. SetShapeProperty and SetLineStartEndProperty load a whole settings set
 * while IsSettingProperties is raised. FixLineThickness applies a thickness that the setter has
 * only stored locally. Separate user-colour properties keep what the user typed, apart from the
 * applied colours.
 */
using System;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using System.Windows.Media;
using System.Linq;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel {
    internal class CDtShapePropertyViewModel : CDtAnnotationPropertyViewModelBase {

        #region メンバー変数

        /// <summary>塗りつぶしの色</summary>
        private Brush _fillColorBrush;

        /// <summary>枠線の色</summary>
        private Brush _lineColorBrush;

        /// <summary>枠線の太さ</summary>
        private double _lineThickness;

        /// <summary>枠線の形状</summary>
        private LineTypes _lineType;

        /// <summary>終端形状</summary>
        private DocumentModel.PDFModel.PDFModelCommon.LineEndTypes _lineEndType;

        /// <summary>始点形状</summary>
        private DocumentModel.PDFModel.PDFModelCommon.LineEndTypes _lineStartType;

        /// <summary>ユーザーが入力したFillColorBrushの設定値を退避する為のメンバー
        ///</summary>
        private Brush _userFillColorBrush;

        /// <summary>ユーザーが入力したLineColorBrushの設定値を退避する為のメンバー
        ///</summary>
        private Brush _userLineColorBrush;

        /// <summary>
        /// Compares brushes in the colour setters so that a new Brush instance does not by itself
        /// count as a change. Dispose sets this to null.
        /// </summary>
        private CDtBrushComparer m_brushComparer = new CDtBrushComparer();

        #region IDisposable
        /// <summary>
        /// Becomes true only in the first Dispose(true) call. Once set, every later Dispose call
        /// does nothing.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// True only inside the Dispose(true) block. The user-colour setters, SetShapeProperty and
        /// SetLineStartEndProperty check it together with m_disposed.
        /// </summary>
        private bool m_disposing;
        #endregion

        #endregion メンバー変数

        #region プロパティ

        /// <summary>
        /// 矢印以外のアノテーション設定値を管理
        /// </summary>
        public CDtShapePropertySettings ShapeSettings { get; private set; }

        /// <summary>
        /// 塗りつぶしの色
        /// </summary>
        public Brush FillColorBrush {
            get { return _fillColorBrush; }
            set {
                // When SubstituteSettingPropertyData returns true, the setter does nothing more:
                // the field is not written and no notification is requested.
                if (!SubstituteSettingPropertyData(value, DtAnnotationPropertyTypes.FillColor)) {
                    if (!m_brushComparer.Equals(_fillColorBrush, value)) {
                        // A null fixer means nothing is settled: _fillColorBrush keeps its old
                        // value and no change notification is requested.
                        var kFixer = SetAnnotationPropertyData(value, DtAnnotationPropertyTypes.FillColor);
                        if (null != kFixer) {
                            kFixer.DesireToNotifyPropertyChange(nameof(FillColorBrush));
                            // The current field value is passed as the old value, and the
                            // assignment is handed over as a callback. The fixer decides when the
                            // new brush reaches the field.
                            kFixer.SettleChanging((z) => {
                                _fillColorBrush = z;
                            }, _fillColorBrush);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// アノテーションの枠線の色
        /// </summary>
        public Brush LineColorBrush {
            get { return _lineColorBrush; }
            set {
                // Uses the same route as FillColorBrush, under the LineColor property type.
                if (!SubstituteSettingPropertyData(value, DtAnnotationPropertyTypes.LineColor)) {
                    if (!m_brushComparer.Equals(_lineColorBrush, value)) {
                        var kFixer = SetAnnotationPropertyData(value, DtAnnotationPropertyTypes.LineColor);
                        if (null != kFixer) {
                            kFixer.DesireToNotifyPropertyChange(nameof(LineColorBrush));
                            kFixer.SettleChanging((z) => {
                                _lineColorBrush = z;
                            }, _lineColorBrush);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 枠線の太さ
        /// </summary>
        public double LineThickness {
            get { return _lineThickness; }
            set {
                // Unlike the colour setters, this one never calls SetAnnotationPropertyData; it
                // stores the value and notifies directly. FixLineThickness pushes the stored value
                // to the annotations afterwards.
                if (!SubstituteSettingPropertyData(value, DtAnnotationPropertyTypes.LineThickness)) {
                    if (_lineThickness != value) {
                        _lineThickness = value;
                        NotifyPropertyChanged(nameof(LineThickness));
                    }
                }
            }
        }

        /// <summary>
        /// 枠線の形状
        /// </summary>
        public LineTypes LineType {
            get { return _lineType; }

            // Line style and the start/end shapes below are plain notifying fields; they are not
            // routed through SubstituteSettingPropertyData or SetAnnotationPropertyData.
            set {
                if (_lineType != value) {
                    _lineType = value;
                    NotifyPropertyChanged(nameof(LineType));
                }
            }
        }

        /// <summary>
        /// 終端形状
        /// </summary>
        public DocumentModel.PDFModel.PDFModelCommon.LineEndTypes LineEndType {
            get { return _lineEndType; }

            set {
                if (_lineEndType != value) {
                    _lineEndType = value;
                    NotifyPropertyChanged(nameof(LineEndType));
                }
            }
        }

        /// <summary>
        /// 始点形状
        /// </summary>
        public DocumentModel.PDFModel.PDFModelCommon.LineEndTypes LineStartType {
            get { return _lineStartType; }
            set {
                if (_lineStartType != value) {
                    _lineStartType = value;
                    NotifyPropertyChanged(nameof(LineStartType));
                }
            }
        }

        /// <summary>ユーザーが入力したFillColorBrushの設定値を退避する為のプロパティ
        ///</summary>
        public Brush UserFillColorBrush {
            get { return _userFillColorBrush; }
            set {
                // A value that arrives during or after Dispose is dropped without notification.
                if (m_disposing || m_disposed) {
                    return;
                }
                if (!m_brushComparer.Equals(_userFillColorBrush, value)) {
                    _userFillColorBrush = value;
                    NotifyPropertyChanged(nameof(UserFillColorBrush));
                }
            }
        }

        /// <summary>ユーザーが入力したLineColorBrushの設定値を退避する為のプロパティ
        ///</summary>
        public Brush UserLineColorBrush {
            get { return _userLineColorBrush; }
            set {
                // The dispose check comes before the comparer call, which matters because Dispose
                // sets m_brushComparer to null.
                if (m_disposing || m_disposed) {
                    return;
                }
                if (!m_brushComparer.Equals(_userLineColorBrush, value)) {
                    _userLineColorBrush = value;
                    NotifyPropertyChanged(nameof(UserLineColorBrush));
                }
            }
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_statusViewModel">CDtAnnotationStatusViewModel</param>
        internal CDtShapePropertyViewModel(CDtAnnotationStatusViewModel i_statusViewModel) : base(i_statusViewModel) {
        }

        #endregion コンストラクタ

        #region publicメソッド

        /// <summary>
        /// IDisposable Implementation
        /// Dispose(bool i_disposing)
        /// </summary>
        /// <param name="i_disposing"> If you call Dispose Method, this parameter is forcibly set to true.
        ///                      If you call Destructor, this parameter is forcibly set to false.</param>
        protected override void Dispose(bool i_disposing) {
            // A call with i_disposing false skips the local cleanup and leaves m_disposed false,
            // but still forwards to base.Dispose.
            if (!m_disposed) {
                if (i_disposing) {
                    m_disposing = i_disposing;
                    m_brushComparer = null;
                    m_disposed = true;
                    m_disposing = false;
                }
                base.Dispose(i_disposing);
            }
        }

        internal void SetShapeProperty(CDtShapePropertySettings i_shapePropertySettings) {
            try {
                CDtDefines.LOGGER.LogComment(15u, "START:{0}, {1}", new object[] { this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    String.Format(CultureInfo.InvariantCulture, "i_shapePropertySettings: {0}", i_shapePropertySettings) });
                // An early return still runs the finally block, so IsSettingProperties is lowered
                // and the END entry is logged.
                if (m_disposing || m_disposed) {
                    return;
                }
                // Stays raised for all four assignments below and is lowered in finally, even if a
                // setter throws.
                IsSettingProperties = true;
                ShapeSettings = i_shapePropertySettings;
                if (null != ShapeSettings) {
                    // Line colour, thickness and style are applied before the fill colour. Each
                    // goes through its own setter, including the substitution and comparer checks.
                    LineColorBrush = ShapeSettings.LineColor;
                    LineThickness = ShapeSettings.LineThickness;
                    LineType = ShapeSettings.LineType;
                    FillColorBrush = ShapeSettings.FillColor;
                } else {
                    // With null settings, ShapeSettings becomes null and the panel falls back to a
                    // black fill and line, thickness 0 and a solid line.
                    FillColorBrush = Brushes.Black;
                    LineColorBrush = Brushes.Black;
                    LineThickness = 0;
                    LineType = LineTypes.Solid;
                }
            } finally {
                IsSettingProperties = false;
                CDtDefines.LOGGER.LogComment(15u, "END:{0}", new object[] { this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name });
            }
        }

        internal void SetLineStartEndProperty(LineEndTypes? i_lineStartType, LineEndTypes? i_lineEndType) {
            try {
                CDtDefines.LOGGER.LogComment(15u, "START:{0}, {1}", new object[] { this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    String.Format(CultureInfo.InvariantCulture, "i_lineStartType: {0}, i_lineEndType: {1}", i_lineStartType, i_lineEndType) });
                if (m_disposing || m_disposed) {
                    return;
                }
                IsSettingProperties = true;
                // Both shapes are reset to None first, so a null argument means None rather than
                // keeping the previous shape. For example, (null, someType) gives LineStartType
                // None and LineEndType someType.
                LineStartType = LineEndTypes.None;
                LineEndType = LineEndTypes.None;
                if (i_lineStartType != null) {
                    LineStartType = (LineEndTypes)i_lineStartType;
                }
                if (i_lineEndType != null) {
                    LineEndType = (LineEndTypes)i_lineEndType;
                }
            } finally {
                IsSettingProperties = false;
                CDtDefines.LOGGER.LogComment(15u, "END:{0}", new object[] { this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name });
            }
        }

        internal void FixLineThickness(double i_oldValue) {
            // Sends the thickness already held in LineThickness to the annotations.
            var kFixer = SetAnnotationPropertyData(this.LineThickness, DtAnnotationPropertyTypes.LineThickness);
            CDtDefines.LOGGER.LogComment(15u, "SetAnnotationPropertyData() has called" +
                    "(ShapePropertyViewModel.LineThickness={0}). at {1}",
                    new object[] { this.LineThickness,
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name });
            if (null != kFixer) {
                // The callback writes through the LineThickness property, not the field. A settled
                // value therefore passes the substitution check and raises a change notification
                // when it differs. i_oldValue is given to the fixer as the previous value.
                kFixer.SettleChanging((z) => {
                    this.LineThickness = z;
                }, i_oldValue);
            }
        }

        internal bool IsLineThicknessPropertyEditable() {
            // Defaults to editable. It stays true when there is no status view model or when the
            // selection query returns null.
            var ret = true;
            if (null != AnnotationStatusViewModel) {
                var selectedAnnotations = AnnotationStatusViewModel.Selection.GetSelectedAnnotations(false);
                if (selectedAnnotations != null) {
                    // With nothing selected, the panel's own LineType decides: LineTypes.None
                    // makes the thickness read-only.
                    if (!selectedAnnotations.Any()) {
                        if (LineType == LineTypes.None) {
                            ret = false;
                        }
                    } else if(selectedAnnotations.FirstOrDefault(annotationVM => { 
                        return annotationVM.LineType == LineTypes.None; }) != null) {
                        ret = false;
                    }
                }
            }
            return ret;
        }
        #endregion publicメソッド
    }
}
