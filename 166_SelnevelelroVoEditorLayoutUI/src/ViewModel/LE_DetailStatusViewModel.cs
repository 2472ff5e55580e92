/*
 * Holds the status state of the detailed edit mode for binding: selection flags, font control
 * state, text creation and editing flags, zoom and page position, and cached lookups such as
 * supported font names and binder page indices. Most accessors reach sibling view models through
 * the owning LE_DetailMode given to the constructor. CommonStatusViewModel is fetched lazily from
 * that mode's EditorParameter, and its first read subscribes this object's change handler.
 * ClearInstances, also run by Dispose(true), unsubscribes and drops the cached data so later reads
 * rebuild it. Most members log failures and rethrow them as LE_Exception tagged with CLASS_ID and
 * a per-member id.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Common.FontManager;
using System.Windows.Controls;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// 詳細編集Mode用ステータスViewModel
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class LE_DetailStatusViewModel : CDtViewModelBase, IDisposable
    {
        #region Classメンバ変数

        /// <summary>
        /// ClassID
        /// </summary>
        private const Int32 CLASS_ID = 14;

        /// <summary>
        /// フォントサイズ最大値
        /// </summary>
        private const Double MAX_FONTSIZE = 72.0;

        /// <summary>
        /// フォントサイズ最小値
        /// </summary>
        private const Double MIN_FONTSIZE = 3.0;

        /// <summary>
        /// STD_RESOLUTION
        /// </summary>
        public const Double STD_RESOLUTION = 96.0;

        /// <summary>
        /// POINTS_IN_INCH
        /// </summary>
        public const Double POINTS_IN_INCH = 72.0;

        /// <summary>
        /// pixelPerInch
        /// </summary>
        private const Double PIXEL_PER_INCH = 96.0;

        /// <summary>
        /// pointsPerInch
        /// </summary>
        private const Double POINTS_PER_INCH = 72.0;

        /// <summary>
        /// ROTATE_0
        /// </summary>
        private const Double ROTATE_0 = 0.0;

        /// <summary>
        /// ROTATE_90
        /// </summary>
        private const Double ROTATE_90 = 90.0;

        /// <summary>
        /// ROTATE_180
        /// </summary>
        private const Double ROTATE_180 = 180.0;

        /// <summary>
        /// ROTATE_270
        /// </summary>
        private const Double ROTATE_270 = 270.0;

        /// <summary>
        /// 最大選択オブジェクト数
        /// </summary>
        public const Int32 MAX_SELECTED_OBJECT = 50;

        /// <summary>
        /// グループ化対象最大数
        /// </summary>
        private const Int32 MAX_MERGE_TARGET = 100;

        /// <summary>
        /// テキストボックス差分
        /// </summary>
        private const Int32 TEXTBOX_MARGIN = 4;

        /// <summary>
        /// テキストボックスの背景を白丸する閾値
        /// </summary>
        private const Int32 TEXTBOXBACKGROUNDLIMIT = 2880;

        /// <summary>
        /// テキストボックスの背景を白丸するかどうかの判別のための緑成分の明るさ
        /// </summary>
        private const Int32 GREENBRIGHTNESS = 10;

        /// <summary>
        /// テキストボックスの背景を白丸するかどうかの判別のための赤成分の明るさ
        /// </summary>
        private const Int32 REDBRIGHTNESS = 5;

        /// <summary>
        /// テキストボックスの背景を白丸するかどうかの判別のための青成分の明るさ
        /// </summary>
        private const Int32 BLUEBRIGHTNESS = 2;

        /// <summary>
        /// 矩形選択用ブラシ
        /// </summary>
        private Brush rectBrush;

        /// <summary>
        /// ページ情報
        /// </summary>
        private DetailPageInfo detailPageInfo;

        /// <summary>
        /// ContextMenuのMenuItemの共通スタイル
        /// </summary>
        private Style menuItem;

        /// <summary>
        /// ContextMenuのSeparatorの共通スタイル
        /// </summary>
        private Style separatorItem;

        /// <summary>
        /// フォントサイズ欄の値がブランクかどうか
        /// </summary>
        private Boolean isFontSizeBlank;

        /// <summary>
        /// 50個以上警告メッセージ表示有無
        /// </summary>
        private Boolean isMoreThanFontChangeLimitMessageDisplayed;

        /// <summary>
        /// SupportedFontNames
        /// </summary>
        private ObservableCollection<String> supportedFontNames;

        /// <summary>
        /// 表示倍率
        /// </summary>
        private Double _zoom;

        /// <summary>
        /// 現在ページ位置
        /// </summary>
        private Int32 _currentPageIndex;

        /// <summary>
        /// 詳細編集Mode
        /// </summary>
        private LE_DetailMode detailMode;

        /// <summary>
        /// CommonStatusViewModel
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// グループ解除されたネストオブジェクトのページ添字
        /// </summary>
        private List<Int32> ungroupedNestedObjectPageIndices;

        /// <summary>
        /// Dispose済みかどうか
        /// </summary>
        private Boolean _disposed;

        /// <summary>
        /// Internal, so other classes in the assembly can read and write it directly, without the
        /// logging and exception wrapping that the properties below apply and without any change
        /// notification.
        /// </summary>
        internal String fontNameSet;
        private Double fontSizeSet;
        private Boolean fontWeightSet;
        private Boolean fontStyleSet;
        private PdfColor fontColorSet;
        private Boolean isCreatedTextFontNameChanged;
        private Int32[] tocObjIdxs;
        internal Double textRotate;
        internal PdfRichText originalEditTextProperties;
        internal PdfRichText editTextProperties;
        internal Boolean isEditTextBold;
        internal Boolean isEditTextItalic;
        internal LE_TextBox textBox;
        private Double fontScaleSize;
        private System.Windows.Point createTextPos;
        private System.Windows.Point renderPoint;
        internal Boolean isFontNameChanged;
        private String initTextString;
        internal Int32 textEditIndex;
        /// <summary>
        /// Set to null by ClearInstances, so code that reads it after a clear must expect null
        /// rather than an empty array.
        /// </summary>
        internal Int32[] targetGroupObjectIndexes;
        /// <summary>
        /// Backing field for IsFontBoldChecked, whose setter raises the change notification for it.
        /// </summary>
        private Boolean isFontBoldChecked;
        /// <summary>
        /// isFontBoldEnabled, isFontItalicEnabled and isFontColorEnabled start as true in the
        /// constructor, as do isFontNameEnabled and isFontSizeEnabled declared further down.
        /// </summary>
        private Boolean isFontBoldEnabled;
        private Boolean isFontItalicEnabled;
        private Boolean isFontColorEnabled;
        private Boolean isFontNameSet;
        private Boolean isFontSizeSet;
        private Boolean isFontWeightSet;
        private Boolean isFontStyleSet;
        private Boolean isFontColorSet;

        /// <summary>
        /// 画像の高さ
        /// </summary>
        internal Double ImageHeight
        {
            // Reading CommonStatusViewModel here subscribes the change handler if that has not
            // happened yet, so this getter has that side effect on first use.
            get
            {
                try
                {
                    // Displayed height is the unscaled page height times the zoom held by the
                    // common status view model, not this class's own Zoom field; for example 842
                    // at zoom 1.5 gives 1263.
                    return CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight * CommonStatusViewModel.Zoom;
                }
                catch (Exception e)
                {
                    // Logging comes first, so the original exception is recorded before the new
                    // one is built from it.
                    LE_Defines.LogErrorException(e);
                    // The catch pattern used through this class: log the original exception, then
                    // throw a new LE_Exception carrying CLASS_ID, the member's Method_ID value,
                    // the original exception and the work pane manager's IsOleOpen flag at that
                    // moment.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_ImageHeight, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// 画像の幅
        /// </summary>
        internal Double ImageWidth
        {
            get
            {
                try
                {
                    // Same calculation for the width, for example 595 at zoom 2.0 gives 1190;
                    // nothing is cached, so each read reflects the zoom at that moment.
                    return CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth * CommonStatusViewModel.Zoom;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_ImageWidth, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// LE_DetailWorkPaneViewModel
        /// </summary>
        internal LE_DetailWorkPaneViewModel DetailWorkPaneViewModel
        {
            get
            {
                try
                {
                    // Not cached here; every read goes through detailMode, so it returns whatever
                    // work pane view model the mode holds at call time.
                    return detailMode.DetailWorkPaneViewModel;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailWorkPaneViewModel, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// LE_DetailRibbonTabViewModelアクセサ
        /// </summary>
        internal LE_DetailRibbonTabViewModel DetailRibbonVM
        {
            get
            {
                try
                {
                    // Same delegation as DetailWorkPaneViewModel, to the mode's ribbon tab view
                    // model, again without caching.
                    return detailMode.DetailRibbonTabViewModel;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailRibbonVM, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// CommonViewModelアクセサ
        /// </summary>
        /// <value>CommonViewModel</value>
        internal LE_CommonViewModel CommonViewModel
        {
            get
            {
                try
                {
                    // The catch blocks throughout this class read
                    // CommonViewModel.WorkPaneManager.IsOleOpen to build their LE_Exception, so
                    // they all rely on this same delegation to detailMode.
                    return detailMode.CommonViewModel;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonViewModel, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Editorアクセサ
        /// </summary>
        /// <value>Editor</value>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtEditorParameter EditorParameter
        {
            get
            {
                try
                {
                    // The CA1065 suppression covers the LE_Exception this public getter can throw;
                    // the value comes straight from the mode on each read.
                    return detailMode.EditorParameter;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EditorParameter, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// の矩形選択用ブラシを取得、設定するプロパティ
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Brush RectBrush
        {
            get
            {
                try
                {
                    // Plain stored value; the setter raises no PropertyChanged, so a binding picks
                    // up a new brush only when it re-reads the property for some other reason.
                    return rectBrush;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_RectBrush, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    rectBrush = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_RectBrush, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// ページ情報クラスプロパティ
        /// </summary>
        internal DetailPageInfo DetailPageInfoProperty
        {
            get
            {
                try
                {
                    // Creates the page info on first read and again after ClearInstances has set
                    // it to null, so this getter never returns null.
                    if (this.detailPageInfo == null) { this.detailPageInfo = new DetailPageInfo(); }
                    // Also guarantees SelectedObjectIndex is a list, so callers can add to or
                    // count selected indices without a null check.
                    if (this.detailPageInfo.SelectedObjectIndex == null) { this.detailPageInfo.SelectedObjectIndex = new List<Int32>(); }

                    return this.detailPageInfo;
                }
                catch (LE_Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailPageInfoProperty, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Null is accepted; the getter above then builds a fresh, empty DetailPageInfo
                    // on its next read.
                    this.detailPageInfo = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_DetailPageInfoProperty, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// <para>ContextMenuのMenuItemの共通スタイルを格納するプロパティ。</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Style MenuItem
        {
            get
            {
                try
                {
                    return this.menuItem;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_MenuItem, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // No PropertyChanged is raised, so the style should be assigned before a bound
                    // context menu first reads it.
                    this.menuItem = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_MenuItem, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>ContextMenuのSeparatorの共通スタイルを格納するプロパティ。</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Style SeparatorItem
        {
            get
            {
                try
                {
                    return this.separatorItem;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SeparatorItem, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Stored the same way as MenuItem, without notification.
                    this.separatorItem = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_SeparatorItem, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>フォントサイズ欄の値がブランクかどうか。</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsFontSizeBlank
        {
            get
            {
                try
                {
                    return this.isFontSizeBlank;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, 86, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Stored without notification, unlike the font enable flags further down,
                    // which notify on every set.
                    this.isFontSizeBlank = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, 87, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// 選択テキストオブジェクト数がMAXを超えるか調べます
        /// </summary>
        internal Boolean IsMoreThanFontChangeLimit
        {
            get
            {
                try
                {
                    // Strictly greater than MAX_SELECTED_OBJECT (50): 50 selected text objects
                    // gives false, 51 gives true. The count is read live from the status bar view
                    // model on each call.
                    return ((detailMode.DetailStatusBarViewModel.SelectedTextObjectCount > MAX_SELECTED_OBJECT) ? true : false);
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsMoreThanFontChangeLimit, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// 50個以上警告メッセージ表示有無
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        internal Boolean IsMoreThanFontChangeLimitMessageDisplayed
        {
            get
            {
                try
                {
                    return this.isMoreThanFontChangeLimitMessageDisplayed;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsMoreThanFontChangeLimitMessageDisplayed, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Plain flag without notification; this class only stores it, so setting and
                    // clearing it around the warning is left to its callers.
                    this.isMoreThanFontChangeLimitMessageDisplayed = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsMoreThanFontChangeLimitMessageDisplayed, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// SupportedFontNames
        /// </summary>
        internal ObservableCollection<String> SupportedFontNames
        {
            get
            {
                try
                {
                    // Built once on first read and then cached until ClearInstances sets it to
                    // null; the next read rebuilds it from the font manager.
                    if (this.supportedFontNames == null)
                    {
                        this.supportedFontNames = new ObservableCollection<String>();

                        // Adds one name per matching-font entry in the order the font manager
                        // returns them, with no sorting or duplicate check; an empty list from the
                        // manager gives an empty collection.
                        foreach (CDtFontMatchingData fontMatching in CDtFontManager.GetMachingFontList())
                        {
                            this.supportedFontNames.Add(fontMatching.CurrentCultureFontName);
                        }
                    }

                    // Returns the cached instance, so anything bound to it keeps the same
                    // collection object until ClearInstances drops the field.
                    return this.supportedFontNames;
                }
                catch (LE_Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw;
                }
                catch (Exception x)
                {
                    LE_Defines.LogErrorException(x);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SupportedFontNames, x, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// イベントハンドラとの紐付け
        /// ※遅延ロード化に必要な関数
        /// </summary>
        internal void SetPropertyChangedEventHandler()
        {
            try
            {
                // Subscribes only while no common status view model is held, so repeated calls do
                // not attach the handler twice.
                if (this.m_commonStatusViewModel == null)
                {
                    // Taken from the mode's EditorParameter directly rather than through this
                    // class's EditorParameter property.
                    this.m_commonStatusViewModel = this.detailMode.EditorParameter.CommonStatusViewModel;

                    // One handler is attached to both the common status view model and its
                    // DocumentViewModel, so it is called for changes on either object and must
                    // tell them apart by sender or property name.
                    this.m_commonStatusViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.commonStatusViewModelPropertyChangedEventHandler);
                    this.m_commonStatusViewModel.DocumentViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.commonStatusViewModelPropertyChangedEventHandler);
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetPropertyChangedEventHandler, e, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// CommonStatusViewModel
        /// </summary>
        internal CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                try
                {
                    // Reading this property is what wires the event handlers: the first read, or
                    // the first after UnsetPropertyChangedEventHandler, calls
                    // SetPropertyChangedEventHandler, which stores the view model and subscribes.
                    if (this.m_commonStatusViewModel == null)
                    {
                        SetPropertyChangedEventHandler();
                    }
                    return this.m_commonStatusViewModel;
                }
                catch (LE_Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonStatusViewModel, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// イベントハンドラ設定解除
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void UnsetPropertyChangedEventHandler()
        {
            try
            {
                // Has no effect when no view model is held, so a second call, or a call before any
                // subscription, changes nothing.
                if (this.m_commonStatusViewModel != null)
                {
                    // Removing with a newly created delegate works because delegate equality
                    // compares the target object and method, not the delegate instance.
                    this.m_commonStatusViewModel.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.commonStatusViewModelPropertyChangedEventHandler);
                    // Detaches from the DocumentViewModel that the common status view model
                    // exposes at this moment.
                    this.m_commonStatusViewModel.DocumentViewModel.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.commonStatusViewModelPropertyChangedEventHandler);

                    // Cleared so the next read of CommonStatusViewModel subscribes afresh instead
                    // of returning a view model this object no longer listens to.
                    this.m_commonStatusViewModel = null;
                }
            }
            catch (LE_Exception ex)
            {
                // Errors here are logged and passed to HandleException; this method does not
                // rethrow them, so callers such as ClearInstances and Dispose move on to their
                // later steps.
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.UnsetPropertyChangedEventHandler, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
            }
        }

        /// <summary>
        /// 表示倍率
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Double Zoom
        {
            get
            {
                try
                {
                    return this._zoom;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Zoom, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Notifies only when the value actually changes, compared exactly as Double;
                    // setting 1.5 twice raises one notification. This field is separate from
                    // CommonStatusViewModel.Zoom, which ImageHeight and ImageWidth use.
                    if (this._zoom != value)
                    {
                        this._zoom = value;
                        NotifyPropertyChanged("Zoom");
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Zoom, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// 現在ページ位置
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Int32 CurrentPageIndex
        {
            get
            {
                try
                {
                    return this._currentPageIndex;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CurrentPageIndex, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Same change-only notification as Zoom: setting the page index already held
                    // raises nothing.
                    if (this._currentPageIndex != value)
                    {
                        this._currentPageIndex = value;
                        NotifyPropertyChanged("CurrentPageIndex");
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CurrentPageIndex, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// IDisposableを実装します。
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup through Dispose(true), then asks the runtime to skip
            // finalization for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// テキスト編集可能かどうか
        /// </summary>
        internal Boolean CanContinueToCEdit { get; set; }

        #region Text管理用のメンバ変数
        /// <summary>
        /// テキスト
        /// </summary>
        private String text;
        #endregion

        /// <summary>
        /// <para>TextBoxで表示するテキスト文字列を取得、設定するプロパティ。</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public String Text
        {
            get
            {
                try
                {
                    return this.text;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Text, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Stored without notification, so a bound TextBox is not refreshed by a set
                    // here alone.
                    this.text = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Text, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>「テキスト作成中」または「テキスト編集中」のフラグを取得、設定する内部プロパティ。</para>
        /// </summary>
        internal Boolean IsCreatingOrEditingText { get; private set; }

        /// <summary>
        /// Backing field for IsCreatingText; IsCreatingOrEditingText is set to the same value
        /// whenever this one is set through the property.
        /// </summary>
        private Boolean isCreatingText;
        /// <summary>
        /// <para>「テキスト作成中」のフラグを取得、設定するプロパティ。</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsCreatingText
        {
            get
            {
                try
                {
                    return this.isCreatingText;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsCreatingText, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // The combined flag follows this one exactly, so setting IsCreatingText to
                    // false also clears IsCreatingOrEditingText.
                    this.isCreatingText = value;
                    this.IsCreatingOrEditingText = this.isCreatingText;

                    // Entering text creation deselects every object first, passing null to
                    // DeselectAllObjects.
                    if (this.isCreatingText)
                    {
                        this.DeselectAllObjects(null);
                    }

                    // Raised on every set, even when the value did not change.
                    NotifyPropertyChanged("IsCreatingText");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsCreatingText, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Backing field for IsCreateTextEnabled; it defaults to false.
        /// </summary>
        private Boolean isCreateTextEnabled;
        /// <summary>
        /// <para>テキスト作成有効のフラグを取得、設定するプロパティ。</para>
        /// </summary>
        public Boolean IsCreateTextEnabled
        {
            // The getter has no try block, unlike most getters here, and the setter raises no
            // notification.
            get { return this.isCreateTextEnabled; }
            set
            {
                try
                {
                    this.isCreateTextEnabled = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsCreateTextEnabled, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Backing field for IsTextUneditable; it defaults to false.
        /// </summary>
        private Boolean isTextUneditable;
        /// <summary>
        /// <para>テキスト編集不可フラグを取得、設定するプロパティ。</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Boolean IsTextUneditable
        {
            get
            {
                try
                {
                    return this.isTextUneditable;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsTextUneditable, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Stored without notification; a view reads the new value only when it
                    // re-reads the property.
                    this.isTextUneditable = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsTextUneditable, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>編集対象テキスト・追加テキストのタイプを取得、設定する内部プロパティ。</para>
        /// </summary>
        internal PdfEditingType EditingType { get; set; }
        #endregion

        #region Classコンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal LE_DetailStatusViewModel(LE_DetailMode detailMode)
        {
            try
            {
                // Stored first because the steps after it, and the accessors used in the catch
                // below, all go through detailMode.
                this.detailMode = detailMode;

                // All five font controls start enabled; these write the fields directly, so no
                // notifications are raised for them.
                this.isFontNameEnabled = true;
                this.isFontSizeEnabled = true;
                this.isFontItalicEnabled = true;
                this.isFontBoldEnabled = true;
                this.isFontColorEnabled = true;
                // These go through property setters, so each raises PropertyChanged during
                // construction.
                this.HasSelectedObject = false;
                this.HasMultipleSelectedObjects = false;
                this.HasSelectedTextObject = false;
                this.HasGroupedObjects = false;

                // Ends by resetting the create-text button state through UntoggleCreateTextButton.
                this.UntoggleCreateTextButton();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_DetailStatusViewModel, e, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }
        #endregion

        #region IDispose

        /// <summary>
        /// IDisposable.Dipose()時の処理を記載します。
        /// </summary>
        /// <param name="disposing">IDispose経由で呼び出された場合はTrue。
        /// ファイナライザーから直接、呼び出された場合はFalse。</param>
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag turns every Dispose call after the first into a no-op.
            if (!this._disposed)
            {
                // Managed references are released only on the disposing path; a call with false
                // just marks the object disposed.
                if (disposing)
                {
                    // IDispose経由で呼び出された場合。以下に、記載する。
                    // IDispose経由の場合は、他のメンバ変数への参照があってもGCが可能なため、
                    // 本メソッドで、参照を解放しておく。

                    // メンバ変数をクリアして参照を解除。
                    this.ClearInstances();
                    // Emptied before the reference is dropped, so any other holder of the same
                    // list also sees it empty.
                    if (this.ungroupedNestedObjectPageIndices != null)
                    {
                        this.ungroupedNestedObjectPageIndices.Clear();
                        this.ungroupedNestedObjectPageIndices = null;
                    }
                }
                // Set on both paths, so a later Dispose(true) after a Dispose(false) skips the
                // managed cleanup.
                this._disposed = true;
            }

        }
        #endregion

        /// <summary>
        /// クラスのインスタンスをクリアする。
        /// </summary>
        internal void ClearInstances()
        {
            //  ※ 順番を意識して保守すること。対象となったインスタンスを参照している複数のインスタンスが存在した場合、
            //  メモリリークに繋がる可能性がある。
            try
            {
                // Order matters per the note above: the flag and the binder page cache go first,
                // then the event subscription, then the page info and the remaining cached
                // collections.
                this.CanContinueToCEdit = false;
                // Nulling the cache makes GetBinderPages rebuild from the current document pages
                // on its next call.
                this.binderPages = null;
                // Unsubscribes before the other references are dropped; its errors are handled
                // inside it and not rethrown there, so the remaining steps still run.
                this.UnsetPropertyChangedEventHandler();

                // The getter never returns null, so this check always passes; if page info was
                // already null, the getter creates an empty one, which is then cleared and
                // dropped.
                if (this.DetailPageInfoProperty != null)
                {
                    // Lets DetailPageInfo release its own references before this class drops it.
                    this.DetailPageInfoProperty.ClearInstances();
                    // After this, the next read of DetailPageInfoProperty builds a new empty
                    // instance.
                    this.DetailPageInfoProperty = null;
                }
                // SupportedFontNames rebuilds this list from the font manager on its next read.
                if (this.supportedFontNames != null) { this.supportedFontNames = null; }
                if (this.targetGroupObjectIndexes != null) { this.targetGroupObjectIndexes = null; }
            }
            finally
            {

            }
        }

        /// <summary>
        /// ワークペインマネージャーアクセサ
        /// </summary>
        /// <value>EditorStatusViewModel</value>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_WorkpaneManager WorkPaneManager
        {
            get
            {
                try
                {
                    // Delegates to CommonViewModel, which in turn reads detailMode, so it needs
                    // the mode set by the constructor.
                    return CommonViewModel.WorkPaneManager;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_WorkPaneManager, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        #region メンバ変数

        /// <summary>
        /// コピー＆ペースト時のフォントを表示させるか
        /// </summary>
        private Boolean isFontChanged;

        /// <summary>
        /// コピー＆ペースト時のフォントを表示させるか
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Boolean IsFontChanged
        {
            get
            {
                try
                {
                    return this.isFontChanged;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontChanged, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // IsFontChanged and IsFontSizeChanged are plain stored flags without
                    // notification.
                    this.isFontChanged = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontChanged, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// コピー＆ペースト時のサイズを表示させるか
        /// </summary>
        private Boolean isFontSizeChanged;

        /// <summary>
        /// コピー＆ペースト時のサイズを表示させるか
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Boolean IsFontSizeChanged
        {
            get
            {
                try
                {
                    return this.isFontSizeChanged;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontSizeChanged, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    this.isFontSizeChanged = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontSizeChanged, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// 初期状態のフォント名
        /// </summary>
        private String initialDefaultFont;

        /// <summary>
        /// 初期状態のフォント名
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public String InitialDefaultFont
        {
            get
            {
                try
                {
                    return initialDefaultFont;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_InitialDefaultFont, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Stored as given, null included, with no notification.
                    initialDefaultFont = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_InitialDefaultFont, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// バインダーページをメインページから取ってくる
        /// </summary>
        private Int32[] binderPages;
        /// <summary>
        /// バインダーページ添字を返します。
        /// </summary>
        public Int32[] GetBinderPages()
        {
            // The pages come from the document view model reached through CommonStatusViewModel,
            // so the first call also subscribes the change handlers if needed. Example: for pages
            // with indices 0 to 4 where only page 1 lacks the Move flag, the result is [1].
            try
            {
                //本線の原稿ページから、外部PDFの画像化テキストなど上書き不可のページを除いた添字を返す
                if (this.binderPages == null)
                {
                    // The result is cached after the first call and only rebuilt after
                    // ClearInstances. The document model grants a contents (ToC) page of a binder
                    // no Move, so the pages without Move are the binder's contents pages. If no
                    // page qualifies, an empty array is cached and returned, never null.
                    this.binderPages = (from x in CommonStatusViewModel.DocumentViewModel.Pages
                                        where !x.PossibleEdit.HasFlag(DtPagePossibleEdit.Move)
                                        select x.Index).ToArray();
                }
                // Returns the same array on every call, so a caller that changes its elements
                // changes what later callers see.
                return this.binderPages;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetBinderPages, e, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// <para>フォントカラーがリボンから変更 (ShiftKey を押しながらのマウスダウン（右クリックは含まず）による
        /// フォントカラーの変更ではない) されたかどうかを取得または設定します。</para>
        /// </summary>
        internal Boolean IsFontColorUpdateByRibbon { get; set; }

        /// <summary>
        /// 起動時ページのオブジェクト情報
        /// </summary>
        internal Collection<ObjectInfo> LaunchPageObjectInfos { get; set; }

        /// <summary>
        /// Backing field for HasSelectedObject; the constructor sets it to false through the
        /// property.
        /// </summary>
        private Boolean hasSelectedObject;
        /// <summary>
        /// 選択オブジェクトを持つかどうか
        /// </summary>
        public Boolean HasSelectedObject
        {
            // The getter is unguarded; the setter raises PropertyChanged on every set, even when
            // the value is unchanged.
            get { return this.hasSelectedObject; }
            set
            {
                try
                {
                    this.hasSelectedObject = value;
                    NotifyPropertyChanged("HasSelectedObject");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HasSelectedObject, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// Backing field for HasSelectedTextObject; the constructor sets it to false through the
        /// property.
        /// </summary>
        private Boolean hasSelectedTextObject;
        /// <summary>
        /// テキストオブジェクトを持つかどうか
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Boolean HasSelectedTextObject
        {
            get
            {
                try
                {
                    return this.hasSelectedTextObject;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HasSelectedTextObject, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // Same always-notify pattern as HasSelectedObject.
                    this.hasSelectedTextObject = value;
                    NotifyPropertyChanged("HasSelectedTextObject");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, MAX_MERGE_TARGET, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>現在ページにオブジェクトがあるかどうかを取得、設定します。</para>
        /// </summary>
        private Boolean hasObjectOnCurrentPage;
        /// <summary>
        /// Set only from outside the shown members; like the other Has flags it notifies on every
        /// set.
        /// </summary>
        public Boolean HasObjectOnCurrentPage
        {
            get { return this.hasObjectOnCurrentPage; }
            set
            {
                try
                {
                    this.hasObjectOnCurrentPage = value;
                    NotifyPropertyChanged("HasObjectOnCurrentPage");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HasObjectOnCurrentPage, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>複数の選択オブジェクトを持つかどうかを取得、設定します。</para>
        /// </summary>
        private Boolean hasMultipleSelectedObjects;
        /// <summary>
        /// Starts false from the constructor and notifies on every set.
        /// </summary>
        public Boolean HasMultipleSelectedObjects
        {
            get { return this.hasMultipleSelectedObjects; }
            set
            {
                try
                {
                    this.hasMultipleSelectedObjects = value;
                    NotifyPropertyChanged("HasMultipleSelectedObjects");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HasMultipleSelectedObjects, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>複数グループ化されているかどうかを取得、設定するフラグ。</para>
        /// </summary>
        private Boolean hasGroupedObjects;
        /// <summary>
        /// <para>Ungroup可能かを取得、設定します。</para>
        /// </summary>
        public Boolean HasGroupedObjects
        {
            get { return this.hasGroupedObjects; }
            set
            {
                try
                {
                    // Starts false from the constructor and notifies on every set, whether or not
                    // the value changed.
                    this.hasGroupedObjects = value;
                    NotifyPropertyChanged("HasGroupedObjects");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HasGroupedObjects, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// <para>テキスト編集エリアのフォント名選択有効フラグを取得、設定するプロパティ。</para>
        /// </summary>
        private Boolean isFontNameEnabled;
        /// <summary>
        /// Unlike most properties here, its getter and setter log and rethrow the original
        /// exception unchanged rather than wrapping it in LE_Exception.
        /// </summary>
        public Boolean IsFontNameEnabled
        {
            get
            {
                try
                {
                    return this.isFontNameEnabled;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Notification fires on every set; the constructor writes the field directly
                    // and so raises none.
                    this.isFontNameEnabled = value;
                    NotifyPropertyChanged("IsFontNameEnabled");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// <para>テキスト編集エリアフォントサイズ選択の有効フラグを取得、設定するプロパティ。</para>
        /// </summary>
        private Boolean isFontSizeEnabled;
        /// <summary>
        /// Same rethrow-unchanged handling as IsFontNameEnabled, and the constructor likewise
        /// writes its field directly.
        /// </summary>
        public Boolean IsFontSizeEnabled
        {
            get
            {
                try
                {
                    return this.isFontSizeEnabled;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.isFontSizeEnabled = value;
                    NotifyPropertyChanged("IsFontSizeEnabled");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// <para>表示しているテキストボックスのフォントのフォントに
        /// Italicが含まれていたらtrue、含まれていなかったらFalse</para>
        /// </summary>
        private Boolean isFontItalicChecked;
        /// <summary>
        /// <para>テキスト編集エリア太字のチェックボックスのチェック状態を取得、設定します。</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Boolean IsFontBoldChecked
        {
            get
            {
                try
                {
                    return this.isFontBoldChecked;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontBoldChecked, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    // An LE_Exception is rethrown as is and any other exception is wrapped,
                    // matching the getter's handling.
                    this.isFontBoldChecked = value;
                }
                catch (LE_Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontBoldChecked, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
                finally
                {
                    // Raised from finally, so the notification is sent on every set, including one
                    // that ends in an exception, which then still propagates.
                    NotifyPropertyChanged("IsFontBoldChecked");
                }
            }
        }

        #endregion

        #region "ICommand Members"
        /// <summary>
        /// オブジェクトを削除
        /// </summary>
        private CDtIntegrateRelayCommand deleteObjectsCommand;

        /// <summary>
        /// オブジェクトをコピー
        /// </summary>
        private CDtIntegrateRelayCommand copyObjectsCommand;

        /// <summary>
        /// オブジェクトをペースト
        /// </summary>
        private CDtIntegrateRelayCommand pasteObjectsCommand;

        /// <summary>
        /// オブジェクトをカット
        /// </summary>
        private CDtIntegrateRelayCommand cutObjectsCommand;

        /// <summary>
        /// オブジェクトをすべて選択
        /// </summary>
        private CDtIntegrateRelayCommand selectAllObjectsCommand;

        /// <summary>
        /// オブジェクトをグループ化
        /// </summary>
        private CDtIntegrateRelayCommand groupObjectsCommand;

        /// <summary>
        /// オブジェクトのグループをグループ解除
        /// </summary>
        private CDtIntegrateRelayCommand ungroupObjectsCommand;

        /// <summary>
        /// オブジェクトを最前面へ
        /// </summary>
        private CDtIntegrateRelayCommand bringToFrontCommand;

        /// <summary>
        /// オブジェクトを最背面へ
        /// </summary>
        private CDtIntegrateRelayCommand sendToBackCommand;

        /// <summary>
        /// オブジェクトを前面へ
        /// </summary>
        private CDtIntegrateRelayCommand bringForwardCommand;

        /// <summary>
        /// オブジェクトを背面へ
        /// </summary>
        private CDtIntegrateRelayCommand sendBackwardCommand;

        #endregion

    }
}
