/*
 * Keeps the editor's current edit mode, annotation type, annotation settings and favorite
 * annotation, raising a change notification for each one that actually changes. Assigning
 * CurrentAnnotationSettings also derives CurrentAnnotationType. Moving into or out of the
 * SelectTemporarySignature mode switches the annotation editing permission held by the common
 * status view model fetched in the constructor. Dispose releases that reference once.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Text;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel {
    /// <summary>
    ///     現在の編集状態を保持するViewModel。
    ///     The view model that holds the current editing state.
    /// </summary>
    internal class CDtCurrentProperty : CDtViewModelBase, IDisposable {
        /// <summary>
        ///     クラス名（ビルド後、難読化）
        ///     Classname ( after the build, obfuscation ).
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtCurrentProperty";

        /// <summary>
        ///     破棄フラグ
        ///     Dispose Done flag.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        ///     現在の設定モード
        ///     Current edit mode.
        /// </summary>
        private DtEditMode _currentEditMode;

        /// <summary>
        ///     現在の注釈テキスト注釈種類
        ///     Current annotation type.
        /// </summary>
        private AnnotationTypes _currentAnnotationType;

        /// <summary>
        ///     現在設定中の注釈設定
        ///     Current annotation settings.
        /// </summary>
        private CDtAbstractAnnotationSettings _currentAnnotationSettings;
        /// <summary>
        ///     共通状態のDF
        /// </summary>
        protected CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        ///     カレントのお気に入り注釈データ
        /// </summary>
        private CDtFavoriteAnnotationData _favoriteAnnotationData;

        /// <summary>
        ///     インスタンスを生成する。
        ///     Create an instance.
        /// </summary>
        /// <param name="i_commonFacade">共通状態のファサード
        ///                          Common status facade.</param>
        internal CDtCurrentProperty(CDtCommonStatusFacade i_commonFacade) {
            // The facade is dereferenced at once, so it must not be null; CurrentEditMode uses the
            // view model it returns.
            this.m_commonStatusViewModel = i_commonFacade.GetCommonStatusViewModel();
        }

        /// <summary>
        ///     現在設定モード
        ///     Current edit mode.
        /// </summary>
        public DtEditMode CurrentEditMode {
            get { return _currentEditMode; }
            set {
                if (_currentEditMode != value) {
                    // Read on every real mode change, so the mode should not change after Dispose
                    // has cleared m_commonStatusViewModel.
                    var canEdit = this.m_commonStatusViewModel.CanEditProperty;

                    // Entering SelectTemporarySignature turns annotation editing off, and leaving
                    // it for any other mode turns it back on. A change between two other modes
                    // leaves the permission alone.
                    if (value == DtEditMode.SelectTemporarySignature) {
                        canEdit.SetCanEditAssignCurrentEditingMode(false, "Annotation");
                    } else if (_currentEditMode == DtEditMode.SelectTemporarySignature) {
                        canEdit.SetCanEditAssignCurrentEditingMode(true, "Annotation");
                    }

                    // The field is updated only after the permission call, so the else branch
                    // above still compares against the old mode.
                    _currentEditMode = value;
                    NotifyPropertyChanged("CurrentEditMode");
                }
            }
        }

        /// <summary>
        ///     現在の注釈種類
        ///     Current annotation type.
        /// </summary>
        public AnnotationTypes CurrentAnnotationType {
            get { return _currentAnnotationType; }
            set {
                if (_currentAnnotationType != value) {
                    _currentAnnotationType = value;
                    NotifyPropertyChanged("CurrentAnnotationType");
                }
            }
        }
        #region ★★★Annotation

        /// <summary>
        ///     現在設定中の注釈設定
        ///     Current annotation settings.
        /// </summary>
        public CDtAbstractAnnotationSettings CurrentAnnotationSettings {
            get { return _currentAnnotationSettings; }
            set {
                // Assigning the same settings does nothing, so CurrentAnnotationType is not
                // derived again.
                if (_currentAnnotationSettings != value) {
                    _currentAnnotationSettings = value;

                    if (_currentAnnotationSettings != null) {
                        // The type is updated and announced before CurrentAnnotationSettings, so
                        // listeners of the settings change already see the matching type. Null
                        // settings give AnnotationTypes.Unknown.
                        this.CurrentAnnotationType = _currentAnnotationSettings.AnnotationType;
                    } else {
                        this.CurrentAnnotationType = AnnotationTypes.Unknown;
                    }

                    NotifyPropertyChanged("CurrentAnnotationSettings");
                }
            }
        }

        /// <summary>
        ///     カレントのお気に入り注釈を取得と設定する
        /// </summary>
        public CDtFavoriteAnnotationData FavoriteAnnotationData {
            get { return _favoriteAnnotationData; }
            set {
                if (_favoriteAnnotationData != value) {
                    _favoriteAnnotationData = value;
                    NotifyPropertyChanged("FavoriteAnnotationData");
                }
            }
        }

        #endregion

        /// <summary>
        ///     文字列へ変換する。
        ///     Convert to string.
        /// </summary>
        /// <returns>文字列
        ///          Text string.</returns>
        public override string ToString() {
            StringBuilder outputBuilder = new StringBuilder();
            // Labels and values are appended one after another with no separator between pairs,
            // and FavoriteAnnotationData is not included.
            outputBuilder.Append("Base : ").Append(base.ToString());
            outputBuilder.Append("CurrentEditMode : ").Append(CurrentEditMode);
            outputBuilder.Append("CurrentAnnotationType : ").Append(CurrentAnnotationType);
            outputBuilder.Append("CurrentAnnotationSettings : ").Append(CurrentAnnotationSettings);

            return outputBuilder.ToString();
        }

        /// <summary>
        ///     リソースを開放する
        ///     Release Resource.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // Tells the runtime not to finalize this object, since the explicit release has
            // already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     リソース開放
        ///     Releasing a resource.
        /// </summary>
        /// <param name="i_disposing"></param>
        protected virtual void Dispose(bool i_disposing) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtCurrentProperty.Dispose", "Argument1 = {0}", i_disposing);

                // Acts only on the first call with i_disposing true; later or non-disposing calls
                // only log start and end.
                if (i_disposing && m_disposed == false) {
                    if (m_commonStatusViewModel != null) {
                        m_commonStatusViewModel = null;
                    }

                    m_disposed = true;
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtCurrentProperty.Dispose");
            }
        }
    }
}
