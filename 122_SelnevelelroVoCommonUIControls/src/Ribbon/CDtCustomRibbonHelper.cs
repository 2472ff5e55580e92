/*
 * Builds copies of ribbon controls for a customizable ribbon and its quick access toolbar. The
 * public entry points find a control in one of two ways: by resource key, searching each
 * RibbonTab's resources in list order, or by building a split button from a dynamic control view
 * model. Menu items and galleries found this way are then cloned into stand-alone toolbar
 * controls. Cloning runs in this order: convertElement picks the target control type,
 * transferTrigger copies interaction triggers with their behaviors and actions, and the
 * transferProperties family copies bindings, dynamic resource references and values. Nested values
 * go through recursive clone calls, and a gallery clone is wrapped in a new RibbonMenuButton. The
 * only shared state is one static resource-expression converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Markup;
using Microsoft.Expression.Interactivity.Core;
using Microsoft.Expression.Interactivity.Input;
using Microsoft.Expression.Interactivity.Media;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.elroVo.CommonUI.Controls.Converter;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using TriggerBase = System.Windows.Interactivity.TriggerBase;
using TriggerCollection = System.Windows.Interactivity.TriggerCollection;
using TriggerAction = System.Windows.Interactivity.TriggerAction;
using EventTrigger = System.Windows.Interactivity.EventTrigger;
using DataTrigger = Microsoft.Expression.Interactivity.Core.DataTrigger;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// iWDTのカスタマイズ機能で使用しているUI要素のクローン関連機能提供クラス
    /// </summary>
    internal static class CDtCustomRibbonHelper
    {
        #region パブリック関数
        /// <summary>
        /// QAT用の装飾済みUI要素取得
        /// </summary>
        /// <param name="i_ribbonTabList">リボンタブコレクション</param>
        /// <param name="i_id">UI要素のID</param>
        /// <returns>QAT用の装飾済みUI要素</returns>
        public static FrameworkElement GetClonedElementForQat(IList<RibbonTab> i_ribbonTabList, string i_id)
        {
            // Resolves the element registered under i_id. For menu items, split menu items and
            // galleries it returns a converted clone in place of the resource itself. Any other
            // element type is returned as the resource instance, with the tab's DataContext
            // already assigned. Null comes back when no tab resolves the key. The start and end
            // log calls sit around a try/finally, so the end entry is written even when cloning
            // throws.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_ribbonTabList, i_id });
            try
            {
                // Tabs are searched in list order, and the first tab whose resource lookup yields
                // a FrameworkElement wins. The element returned already carries that tab's
                // DataContext.
                FrameworkElement retVal = getElementAtResource(i_ribbonTabList, i_id);
                if (retVal != null)
                {
                    RibbonGallery gallery = retVal as RibbonGallery;

                    // Only these three kinds are cloned, with transformations enabled. For
                    // example, a RibbonMenuItem with two children becomes a RibbonMenuButton, a
                    // childless one becomes a RibbonButton, and a gallery comes back wrapped in a
                    // RibbonMenuButton.
                    if ((retVal is RibbonMenuItem) || (retVal is RibbonSplitMenuItem) || (gallery != null))
                    {
                        //メニューの場合
                        FrameworkElement clonedVal = clone(retVal, true) as FrameworkElement;
                        // DataContext is not in any of the property lists copied during cloning,
                        // so it is set here explicitly. The bindings copied onto the clone resolve
                        // against this value.
                        clonedVal.DataContext = retVal.DataContext;

                        ItemsControl retValList = retVal as ItemsControl;
                        ItemsControl clonedRetValList = clonedVal as ItemsControl;
                        //ギャラリーは無視する
                        if ((gallery == null) && (retValList != null) && (clonedRetValList != null) && (0 < retValList.Items.Count))
                        {
                            // The property transfer copies item presentation settings but no child
                            // items. Each child of the original is therefore replaced by the
                            // element its QuickAccessToolBarId resolves to in the tab resources,
                            // keeping the original order. For example, a menu whose children carry
                            // the ids A and B gets the resources keyed A and B appended, in that
                            // order.
                            foreach (var item in retValList.Items)
                            {
                                // The original child is never added to the clone; only its
                                // QuickAccessToolBarId is read. This means the same child element
                                // is not given a second logical parent.
                                DependencyObject obj = item as DependencyObject;
                                // The id is used as a resource key. getElementAtResource also sets
                                // the found child's DataContext to the DataContext of the tab it
                                // came from.
                                object o = getElementAtResource(i_ribbonTabList, RibbonControlService.GetQuickAccessToolBarId(obj) as string);
                                clonedRetValList.Items.Add(o);
                            }
                        }
                        // The clone becomes the result. The looked-up resource is only read by the
                        // cloning, apart from the DataContext set on it during lookup.
                        retVal = clonedVal;
                    }
                }

                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// QAT用の装飾済みUI要素取得
        /// </summary>
        /// <param name="i_ribbonTabList">リボンタブコレクション</param>
        /// <param name="i_buttonVM">Idを取得するUI要素</param>
        /// <returns>QAT用の装飾済みUI要素</returns>
        public static FrameworkElement GetClonedElementForQat(IList<RibbonTab> i_ribbonTabList, CDtRibbonDynamicControlViewModelBase i_buttonVM)
        {
            // Follows the same flow as the id-based overload, except that the starting element is
            // built by CreateDynamicControl from the view model rather than read from resources.
            // The first tab that can supply all of the view model's context resources is used.
            // Child lookups inside the menu branch still go by QuickAccessToolBarId through the
            // tab resources.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_ribbonTabList, i_buttonVM });
            try
            {
                // Null when no tab in the list has every name in the view model's
                // ContextResourceList available.
                FrameworkElement retVal = getElementAtResource(i_ribbonTabList, i_buttonVM);
                if (retVal != null)
                {
                    RibbonGallery gallery = retVal as RibbonGallery;

                    if ((retVal is RibbonMenuItem) || (retVal is RibbonSplitMenuItem) || (gallery != null))
                    {
                        //メニューの場合
                        FrameworkElement clonedVal = clone(retVal, true) as FrameworkElement;
                        clonedVal.DataContext = retVal.DataContext;

                        ItemsControl retValList = retVal as ItemsControl;
                        ItemsControl clonedRetValList = clonedVal as ItemsControl;
                        //ギャラリーは無視する
                        if ((gallery == null) && (retValList != null) && (clonedRetValList != null) && (0 < retValList.Items.Count))
                        {
                            foreach (var item in retValList.Items)
                            {
                                DependencyObject obj = item as DependencyObject;
                                object o = getElementAtResource(i_ribbonTabList, RibbonControlService.GetQuickAccessToolBarId(obj) as string);
                                clonedRetValList.Items.Add(o);
                            }
                        }
                        retVal = clonedVal;
                    }
                }

                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Id指定のUI要素取得
        /// </summary>
        /// <param name="i_availableRibbonControlDataDictionary">リボン基礎情報ディクショナリ</param>
        /// <param name="i_ribbonTabList">リボンタブコレクション</param>
        /// <param name="i_info">UI基礎情報</param>
        /// <returns>UI基礎情報で指定されたId要素</returns>
        public static FrameworkElement GetClonedElement(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary, ObservableCollection<RibbonTab> i_ribbonTabList, CDtRibbonCustomizeBaseInfo i_info)
        {
            // Walks the tabs in order and stops at the first one that yields an element. The
            // dictionary entry for i_info.ID decides the source. An entry with a
            // DynamicControlViewModel means a split button built by CreateDynamicControl. An entry
            // without one, or no entry at all, means the resource stored under the same ID. Unlike
            // the QAT methods nothing is cloned here, and an empty tab list returns null.
            FrameworkElement retVal = null;
            foreach (RibbonTab tab in i_ribbonTabList)
            {
                CDtRibbonControlData data = null;
                // The lookup does not depend on the tab, so every iteration reads the same entry.
                // A missing key leaves data null and falls through to the plain resource search.
                i_availableRibbonControlDataDictionary.TryGetValue(i_info.ID, out data);
                if (data != null)
                {
                    if (data.DynamicControlViewModel != null)
                    {
                        // A null result means this tab lacks one of the view model's context
                        // resources, so the loop moves on to the next tab.
                        retVal = CreateDynamicControl(tab, data.DynamicControlViewModel);
                        if (retVal != null)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // TryFindResource returns null instead of throwing when the key is absent,
                        // and the as-cast also yields null for a resource that is not a
                        // FrameworkElement. Either case continues with the next tab.
                        retVal = tab.TryFindResource(i_info.ID) as FrameworkElement;
                        if (retVal != null)
                        {
                            // The tab's DataContext is assigned so that bindings inside the found
                            // element resolve against the tab's data.
                            retVal.DataContext = tab.DataContext;
                            break;
                        }
                    }
                }
                else
                {
                    // With no dictionary entry, the ID is treated as a plain resource key, exactly
                    // as for an entry without a dynamic view model.
                    retVal = tab.TryFindResource(i_info.ID) as FrameworkElement;
                    if (retVal != null)
                    {
                        retVal.DataContext = tab.DataContext;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// コントロール作成
        /// </summary>
        /// <param name="i_ribbonTab">リボンタブ</param>
        /// <param name="i_dinamicVM">作成する要素が記述されている動的ボタンVM</param>
        /// <returns>作成された要素</returns>
        public static FrameworkElement CreateDynamicControl(RibbonTab i_ribbonTab, CDtRibbonDynamicControlViewModelBase i_dinamicVM)
        {
            //足りないリソースはないか
            foreach (string resourceName in i_dinamicVM.ContextResourceList)
            {
                // Every name in ContextResourceList must resolve from this tab, whose lookup also
                // covers its ancestors and the application resources. A single miss returns null
                // before anything is built, and callers treat that as "try the next tab". An empty
                // list passes the check.
                if (i_ribbonTab.TryFindResource(resourceName) == null)
                {
                    return null;
                }
            }

            // The steps below bind the button by property path only, with no explicit source. The
            // paths resolve once DataContext is set to the view model at the end, so the order of
            // the binding calls does not matter.
            CDtRibbonDynamicSplitButton retVal = new CDtRibbonDynamicSplitButton();

            // FindResource throws when the style key cannot be found at all. The as-cast yields a
            // null Style if the key holds something else.
            retVal.Style = i_ribbonTab.FindResource("RF_CustomRibbonDynamicSplitButton") as System.Windows.Style;

            Binding bindColor = new Binding("Color");
            // The converter turns the view model's Color into a Brush before it reaches
            // Background. Because this is a binding, Background follows Color instead of being
            // fixed when the button is created.
            bindColor.Converter = new CDtColorToBrushConverter();
            retVal.SetBinding(Control.BackgroundProperty, bindColor);

            Binding bindDisplayName = new Binding("DisplayName");
            // The same Binding object is applied again to the tooltip title below; one Binding can
            // serve several targets.
            retVal.SetBinding(RibbonMenuButton.LabelProperty, bindDisplayName);

            Binding bindIconImageSource = new Binding("IconImageSource");
            // LargeImageSource and SmallImageSource are bound to separate view model properties. A
            // view model that fills only one of them leaves the other image empty.
            retVal.SetBinding(RibbonMenuButton.LargeImageSourceProperty, bindIconImageSource);

            Binding bindIconSmallImageSource = new Binding("IconSmallImageSource");
            retVal.SetBinding(RibbonMenuButton.SmallImageSourceProperty, bindIconSmallImageSource);

            //ツールチップ作成
            RibbonToolTip tooltip = new RibbonToolTip();
            // The tooltip title reuses the DisplayName binding, so the label and tooltip title
            // read the same view model property.
            tooltip.SetBinding(RibbonToolTip.TitleProperty, bindDisplayName);

            Binding bindToolTipImageSource = new Binding("ToolTipImageSource");
            tooltip.SetBinding(RibbonToolTip.ImageSourceProperty, bindToolTipImageSource);

            Binding bindDescription = new Binding("Description");
            tooltip.SetBinding(RibbonToolTip.DescriptionProperty, bindDescription);
            // NaN is WPF's automatic size, so the tooltip's width follows its content rather than
            // a fixed number.
            tooltip.Width = double.NaN;
            //ボタンにツールチップを添付
            retVal.CustomToolTip = tooltip;

            Binding bindId = new Binding("Id");
            // Binding QuickAccessToolBarId to the view model's Id gives the built button the
            // identifier that getElementAtResource reads back for its log entry.
            retVal.SetBinding(RibbonMenuButton.QuickAccessToolBarIdProperty, bindId);

            // DataContextにCDtRibbonDynamicControlViewModelBaseのインスタンスを紐付けてCommandとCommandParameterのバインディング構成
            retVal.Command = i_dinamicVM.Command;
            // The command is assigned directly rather than bound, and the parameter is the view
            // model instance itself. When the command executes it therefore receives the whole
            // view model, not a single value.
            retVal.CommandParameter = i_dinamicVM;

            Binding bindShortCutKeyText = new Binding("ShortcutKeyText");
            // ShortcutKeyProperty belongs to the custom button type and is bound to the view
            // model's ShortcutKeyText.
            retVal.SetBinding(CDtRibbonDynamicSplitButton.ShortcutKeyProperty, bindShortCutKeyText);

            // The drop-down is filled before DataContext is assigned. The fixed first item binds
            // by path and reaches the view model through the DataContext it inherits from the
            // button once the next line runs.
            setSubMenu(i_ribbonTab, retVal, i_dinamicVM);

            // Assigned last; every path binding created above resolves against this view model.
            retVal.DataContext = i_dinamicVM;

            return retVal;
        }
        #endregion

        #region プライベート関数

        /// <summary>
        /// Fills the split button's drop-down for CreateDynamicControl. First comes one fixed
        /// RibbonMenuItem that runs the same command as the button, followed by each context
        /// resource in list order. For example, a view model whose ContextResourceList holds X and
        /// Y yields three entries: the fixed item, the resource keyed X, then the resource keyed Y.
        /// A null argument throws ArgumentNullException, and a null ContextResourceList adds
        /// nothing.
        /// </summary>
        private static void setSubMenu(RibbonTab i_ribbonTab, RibbonSplitButton i_target, CDtRibbonDynamicControlViewModelBase i_dinamicVM)
        {
            if (i_ribbonTab == null)
            {
                throw new ArgumentNullException("i_ribbonTab", "i_ribbonTab is Null");
            }
            if (i_target == null)
            {
                throw new ArgumentNullException("i_target", "i_target is Null");
            }
            if (i_dinamicVM == null)
            {
                throw new ArgumentNullException("i_dinamicVM", "i_dinamicVM is Null");
            }

            // Returning here before any item is added leaves the button with an empty drop-down.
            if (i_dinamicVM.ContextResourceList == null)
            {
                //CustomSubButtonを持っていなかった場合は処理無し
                return;
            }

            RibbonMenuItem MenuItem = new RibbonMenuItem();
            // The header and tooltip texts are looked up by key in the application resources. A
            // missing key, or a resource that is not a string, leaves the property null instead of
            // throwing.
            MenuItem.Header = Application.Current.TryFindResource("GL_RIB_2000_1894") as string;
            MenuItem.ToolTipTitle = Application.Current.TryFindResource("GL_RIB_2000_1094") as string;
            MenuItem.ToolTipDescription = Application.Current.TryFindResource("GL_RIB_2000_7094") as string;
            Binding imageSourceBind = new Binding("IconSmallImageSource");
            // The image and QuickAccessToolBarId bindings have no explicit source. They resolve
            // against the DataContext the item inherits from the button, which
            // CreateDynamicControl sets to the view model.
            MenuItem.SetBinding(RibbonMenuItem.ImageSourceProperty, imageSourceBind);
            Binding ToolTipIdBind = new Binding("Id");
            MenuItem.SetBinding(RibbonMenuItem.QuickAccessToolBarIdProperty, ToolTipIdBind);

            // DataContextにCDtRibbonDynamicControlViewModelBaseのインスタンスを紐付けてCommandとCommandParameterのバインディング構成
            MenuItem.Command = i_dinamicVM.Command;
            // Like the button, this item executes the view model's command with the view model as
            // parameter, so choosing it makes the same command call.
            MenuItem.CommandParameter = i_dinamicVM;

            i_target.Items.Add(MenuItem);

            //各コンテキストResourceとツールチップの紐付け
            foreach (string resourceName in i_dinamicVM.ContextResourceList)
            {
                // These names were already checked against the same tab and list in
                // CreateDynamicControl, which is this method's only caller shown here.
                object o = i_ribbonTab.TryFindResource(resourceName);

                RibbonMenuItem menu = o as RibbonMenuItem;
                if (menu != null)
                {
                    // Context menu items receive the view model as their command parameter but
                    // keep the tab's DataContext. Their own bindings resolve against the tab,
                    // while their command still gets the dynamic control's view model.
                    menu.CommandParameter = i_dinamicVM;
                    menu.DataContext = i_ribbonTab.DataContext;
                }
                // Resources that are not RibbonMenuItems are added unchanged. In every case the
                // object from the lookup is added itself; this code makes no copy.
                i_target.Items.Add(o);
            }
        }

        /// <summary>
        /// タブに登録されているリソースからiWDTで記述したリソースを検索
        /// </summary>
        /// <param name="i_ribbonTabList">リボンタブコレクション</param>
        /// <param name="i_id">検索ID</param>
        /// <returns>正常に取得できた場合はUI要素、取得できなかった場合はnull</returns>
        private static FrameworkElement getElementAtResource(IList<RibbonTab> i_ribbonTabList, string i_id)
        {
            // Searches the tabs in list order and returns the first FrameworkElement found under
            // i_id. TryFindResource also searches ancestors and the application resources, so a
            // key defined above the tabs resolves on the first tab. The finally block logs the
            // result's QuickAccessToolBarId, or the text null when nothing was found.
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_ribbonTabList, i_id });
            // Declared outside the try so the finally block can log whichever element, if any, was
            // found.
            FrameworkElement retVal = null;
            try
            {
                foreach (RibbonTab tab in i_ribbonTabList)
                {
                    // A resource that is not a FrameworkElement yields null here, and the search
                    // continues with the next tab.
                    retVal = tab.TryFindResource(i_id) as FrameworkElement;
                    if (retVal != null)
                    {
                        //新規記述なのでDataContextは設定されていない
                        retVal.DataContext = tab.DataContext;
                        break;
                    }
                }

                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { (retVal != null ? RibbonControlService.GetQuickAccessToolBarId(retVal) : "null") });
            }
        }

        /// <summary>
        /// タブに登録されているリソースからiWDTで記述したリソースを検索
        /// </summary>
        /// <param name="i_ribbonTabList">リボンタブコレクション</param>
        /// <param name="i_buttonVM">検索IDをM持つViewModel</param>
        /// <returns>正常に取得できた場合はUI要素、取得できなかった場合はnull</returns>
        private static FrameworkElement getElementAtResource(IList<RibbonTab> i_ribbonTabList, CDtRibbonDynamicControlViewModelBase i_buttonVM)
        {
            // Builds a dynamic split button for one tab after another until CreateDynamicControl
            // succeeds, so the result is tied to the first tab that supplies all of the view
            // model's context resources. Later tabs are not tried, and an empty list returns null.
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_ribbonTabList, i_buttonVM });
            CDtRibbonDynamicSplitButton retVal = null;
            try
            {
                foreach (RibbonTab tab in i_ribbonTabList)
                {
                    // CreateDynamicControl returns either a CDtRibbonDynamicSplitButton or null,
                    // so the cast never drops a built control.
                    retVal = CreateDynamicControl(tab, i_buttonVM) as CDtRibbonDynamicSplitButton;
                    if (retVal != null)
                    {
                        break;
                    }
                }
                return retVal;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { (retVal != null ? RibbonControlService.GetQuickAccessToolBarId(retVal) : "null") });
            }
        }

        /// <summary>
        /// UI要素のClone用関数
        /// </summary>
        /// <param name="i_original">UI要素のClone元</param>
        /// <returns>Clone対象にしたUI要素</returns>
        private static object clone(object i_original)
        {
            // Used for nested property values and collection items, which keep their own type when
            // copied. Only the top-level calls in GetClonedElementForQat turn menu items into
            // buttons.
            bool allowTransformations = false;
            return clone(i_original, allowTransformations);
        }

        /// <summary>
        /// UI要素のClone用関数
        /// </summary>
        /// <param name="i_original">UI要素のClone元</param>
        /// <param name="i_allowTransformations">Clone元の要素の親が存在していた場合に新規作成すべきものを行うかのフラグ(Yes: 新規作成した要素を追加する)</param>
        /// <returns>Clone対象にしたUI要素</returns>
        private static object clone(object i_original, bool i_allowTransformations)
        {
            // Dispatches by kind. A FrameworkElement goes through type conversion, trigger copy
            // and property transfer. Any other UIElement or ContentElement is recreated with its
            // parameterless constructor and filled from its markup properties. Values that are not
            // elements are handled below.
            if (i_original is UIElement || i_original is ContentElement)
            {
                FrameworkElement originalElement = i_original as FrameworkElement;
                if (originalElement != null)
                {
                    // The target type is chosen first, so the trigger and property transfers act
                    // on the converted control; for example, a RibbonButton made from a childless
                    // RibbonMenuItem.
                    FrameworkElement clonedElement = convertElement(originalElement, i_allowTransformations);
                    transferTrigger(originalElement, clonedElement);
                    // An element whose TemplatedParent is set, and is not a ContentPresenter,
                    // takes its values from that templated parent instead. It is transferred with
                    // cloneForTemplatePart true, so a split menu item's HeaderQuickAccessToolBarId
                    // becomes the id of a button-type clone.
                    if (originalElement.TemplatedParent == null || originalElement.TemplatedParent is ContentPresenter)
                    {
                        transferProperties(originalElement, clonedElement, false/*cloneForTemplatePart*/);
                    }
                    else
                    {
                        transferProperties(originalElement.TemplatedParent as FrameworkElement, clonedElement, true/*cloneForTemplatePart*/);
                    }

                    // A top-level gallery is returned inside the menu button built for it during the
                    // property transfer.
                    RibbonMenuButton galleryButton = LogicalTreeHelper.GetParent(clonedElement) as RibbonMenuButton;
                    // Without transformations, the gallery clone itself is returned even though
                    // the property transfer placed it inside a menu button.
                    if (i_allowTransformations && (clonedElement is RibbonGallery) && (galleryButton != null))
                    {
                        return galleryButton;
                    }

                    return clonedElement;
                }
                else
                {
                    // Activator.CreateInstance needs a public parameterless constructor; a type
                    // without one makes this call throw.
                    object clonedElement = Activator.CreateInstance(i_original.GetType());
                    transferTrigger(i_original as DependencyObject, clonedElement as DependencyObject);
                    // No type-specific property list exists for these elements, so every property
                    // the markup writer reports for the original is copied instead.
                    transferMarkupProperties(i_original, clonedElement);
                    return clonedElement;
                }
            }
            else
            {
                Freezable freezable = i_original as Freezable;
                // Only a Freezable that reports CanFreeze false is copied. One that can be frozen,
                // frozen or not, falls through and is shared.
                if (freezable != null && !freezable.CanFreeze)
                {
                    // Freezable.Clone makes a deep, modifiable copy, so changes to the clone's
                    // value leave the original untouched.
                    return freezable.Clone();
                }
            }

            // Strings, numbers, enums, freezable values that can be frozen and any other
            // non-element objects come back as the same instance, so the original and the clone
            // share them.
            return i_original;
        }

        /// <summary>
        /// RibbonMenuItem,RibbonSplitMenuItemの要素をRibbonCheckBox，RibbonToggleButton，RibbonSplitButton，RibbonMenuButton，RibbonButtonのいずれかに変更
        /// </summary>
        /// <param name="i_original">RibbonMenuItem,RibbonSplitMenuItem以外の要素</param>
        /// <param name="i_allowTransformations">フラグ</param>
        /// <returns>生成された要素</returns>
        private static FrameworkElement convertElement(FrameworkElement i_original, bool i_allowTransformations)
        {
            // Maps a source to the control type the clone will have. Without transformations, or
            // for anything that is not a RibbonMenuItem, the clone keeps the source's own type. A
            // split menu item becomes a RibbonToggleButton when it has no children and is
            // checkable, a RibbonButton when it has no children, and a RibbonSplitButton
            // otherwise. A plain menu item becomes a RibbonCheckBox when checkable, a RibbonButton
            // when it has no children, and a RibbonMenuButton otherwise.
            RibbonMenuItem ribbonMenuItem = i_original as RibbonMenuItem;
            bool ribbonMenuOrSplitMenuItem = false;
            if (ribbonMenuItem != null)
            {
                ribbonMenuOrSplitMenuItem = true;
            }
            bool ribbonSplitMenuItem = false;
            // RibbonSplitMenuItem derives from RibbonMenuItem, so this flag can only be true when
            // the cast above succeeded.
            if (ribbonMenuOrSplitMenuItem && (i_original is RibbonSplitMenuItem))
            {
                ribbonSplitMenuItem = true;
            }
            if ((ribbonMenuOrSplitMenuItem) && i_allowTransformations)
            {
                if (ribbonSplitMenuItem)
                {
                    // A split menu item tests its child count before IsCheckable. This is the
                    // reverse of the plain menu item branch below, where a checkable item with
                    // children still becomes a RibbonCheckBox.
                    if (ribbonMenuItem.Items.Count == 0)
                    {
                        if (ribbonMenuItem.IsCheckable)
                        {
                            return new RibbonToggleButton();
                        }
                        else
                        {
                            return new RibbonButton();
                        }
                    }
                    else
                    {
                        return new RibbonSplitButton();
                    }
                }
                else
                {
                    if (ribbonMenuItem.IsCheckable)
                    {
                        return new RibbonCheckBox();
                    }
                    else if (ribbonMenuItem.Items.Count == 0)
                    {
                        return new RibbonButton();
                    }
                    else
                    {
                        return new RibbonMenuButton();
                    }
                }
            }

            // The new instance has none of the source's values until the transfers in clone run.
            return Activator.CreateInstance(i_original.GetType()) as FrameworkElement;
        }

        /// <summary>
        /// Originalで定義されているプロパティの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone元のUI要素</param>
        /// <param name="io_Clone">Clone要素(質問)</param>
        /// <param name="i_cloningForTemplatePart">TemplatedParentが非Null時に設定する</param>
        private static void transferProperties(FrameworkElement i_original, FrameworkElement io_Clone, bool i_cloningForTemplatePart)
        {
            //---共通---
            RibbonSplitMenuItem splitMenuItem = i_original as RibbonSplitMenuItem;
            // RibbonSplitMenuItem is tested before RibbonMenuItem because it derives from it; in
            // the other order it would take the plain menu item path and lose the drop-down
            // tooltip and header-id transfers. Only these three source kinds get properties
            // copied. For any other source the clone keeps just its copied triggers.
            if (splitMenuItem != null)
            {
                transferPropertiesFromRibbonSplitMenuItem(i_original, io_Clone, i_cloningForTemplatePart);
                return;
            }

            RibbonMenuItem menuItem = i_original as RibbonMenuItem;
            if (menuItem != null)
            {
                // cloneForTemplatePart is not passed on, because only the split menu item transfer
                // uses it.
                transferPropertiesFromRibbonMenuItem(i_original, io_Clone);
                return;
            }

            RibbonGallery gallery = i_original as RibbonGallery;
            if (gallery != null)
            {
                // For a gallery, the clone is also wrapped in a new RibbonMenuButton, which clone
                // later finds as the clone's logical parent.
                transferPropertiesFromRibbonGallery(i_original, io_Clone);
                return;
            }
        }

        /// <summary>
        /// RibbonSplitMenuItemのプロパティの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone要素</param>
        /// <param name="io_Clone">Clone結果(回答)</param>
        /// <param name="i_cloningForTemplatePart">TemplatedParentが非Null時に設定する</param>
        private static void transferPropertiesFromRibbonSplitMenuItem(FrameworkElement i_original, FrameworkElement io_Clone, bool i_cloningForTemplatePart)
        {
            // Each call here goes through the UIElement overload. It copies nothing for a property
            // whose value comes from its default or from an unknown source. Values the source
            // actually received, whether local, from a style, from a template or inherited, reach
            // the clone as local values or as shared bindings.
            transferProperty(i_original, io_Clone, AutomationProperties.AcceleratorKeyProperty);    //アクセラレータキー
            transferProperty(i_original, io_Clone, AutomationProperties.AccessKeyProperty);    //アクセスキー
            transferProperty(i_original, io_Clone, AutomationProperties.AutomationIdProperty);    //識別子
            transferProperty(i_original, io_Clone, AutomationProperties.HelpTextProperty);    //アクセシビリティ
            transferProperty(i_original, io_Clone, AutomationProperties.IsColumnHeaderProperty);    //列の種類
            transferProperty(i_original, io_Clone, AutomationProperties.IsRequiredForFormProperty);    //要求する
            transferProperty(i_original, io_Clone, AutomationProperties.IsRowHeaderProperty);    //行の種類
            transferProperty(i_original, io_Clone, AutomationProperties.ItemStatusProperty);    //項目の状態
            transferProperty(i_original, io_Clone, AutomationProperties.ItemTypeProperty);    //項目の種類
            transferProperty(i_original, io_Clone, AutomationProperties.LabeledByProperty);    //関連付け
            transferProperty(i_original, io_Clone, AutomationProperties.NameProperty);    //アクセシビリティ名
            transferProperty(i_original, io_Clone, FrameworkElement.BindingGroupProperty);    //バインド グループ
            transferProperty(i_original, io_Clone, Control.BackgroundProperty);    //背景色
            transferProperty(i_original, io_Clone, Control.BorderBrushProperty);    //境界線
            transferProperty(i_original, io_Clone, Control.BorderThicknessProperty);    //幅
            transferProperty(i_original, io_Clone, Control.ForegroundProperty);    //文字色
            transferProperty(i_original, io_Clone, Control.FontFamilyProperty);    //フォント
            transferProperty(i_original, io_Clone, Control.FontSizeProperty);    //文字サイズ
            transferProperty(i_original, io_Clone, Control.FontStretchProperty);    //伸縮
            transferProperty(i_original, io_Clone, Control.FontStyleProperty);    //スタイル
            transferProperty(i_original, io_Clone, Control.FontWeightProperty);    //太さ
            transferProperty(i_original, io_Clone, RibbonControlService.MouseOverBackgroundProperty);    //マウス オーバー時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.MouseOverBorderBrushProperty);    //マウス オーバー時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.PressedBackgroundProperty);    //押下時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.PressedBorderBrushProperty);    //押下時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.FocusedBackgroundProperty);    //強調表示の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.FocusedBorderBrushProperty);    //強調表示の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.CheckedBackgroundProperty);    //チェック時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.CheckedBorderBrushProperty);    //チェック時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.CornerRadiusProperty);    //角丸
            // The Header becomes the clone's Label only when it is plain text. A header holding an
            // element or another object leaves the label unset.
            if (i_original.GetValue(HeaderedItemsControl.HeaderProperty) is string)
            {
                transferProperty(i_original, io_Clone, HeaderedItemsControl.HeaderProperty, RibbonControlService.LabelProperty);    //名称
            }
            // The source's toolbar image is used as the clone's small image.
            transferProperty(i_original, io_Clone, RibbonMenuItem.QuickAccessToolBarImageSourceProperty, RibbonControlService.SmallImageSourceProperty);    //小アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipTitleProperty);    //ヘッダー
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipDescriptionProperty);    //説明
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipImageSourceProperty);    //アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterTitleProperty);    //フッター
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterDescriptionProperty);    //フッター
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterImageSourceProperty);    //アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.QuickAccessToolBarIdProperty);    //クイック アクセス ツール バーの ID
            #region Buttonの場合
            // RibbonButton, RibbonToggleButton and RibbonCheckBox all derive from ButtonBase, so
            // each of those conversion results takes this branch. Each gets the check state and
            // command settings mapped from the menu item properties to the differently named
            // button properties.
            if (io_Clone is ButtonBase)
            {
                transferProperty(i_original, io_Clone, MenuItem.IsCheckedProperty, ToggleButton.IsCheckedProperty);    //チェックしました
                transferProperty(i_original, io_Clone, MenuItem.CommandProperty, ButtonBase.CommandProperty);    //コマンド
                transferProperty(i_original, io_Clone, MenuItem.CommandParameterProperty, ButtonBase.CommandParameterProperty);    //コマンド引数
                transferProperty(i_original, io_Clone, MenuItem.CommandTargetProperty, ButtonBase.CommandTargetProperty);    //コマンド ターゲット
                // This runs after the plain QuickAccessToolBarId copy above, so for a template
                // part the header id overwrites it.
                if (i_cloningForTemplatePart)
                {
                    transferProperty(i_original, io_Clone, RibbonSplitMenuItem.HeaderQuickAccessToolBarIdProperty, RibbonControlService.QuickAccessToolBarIdProperty);    //ヘッダークイック アクセス ツール バー の ID
                }
            #endregion
            }
            else if (io_Clone is RibbonMenuButton)
            {
                #region RibbonMenuButtonの場合
                // The menu-button branch carries over how items are generated and shown (container
                // styles, templates, ItemsSource, panel) and how the drop-down is sized, but not
                // Items themselves. GetClonedElementForQat adds those afterwards.
                transferProperty(i_original, io_Clone, ItemsControl.ItemBindingGroupProperty);    //項目バインド グループ
                transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleProperty);    //項目コンテナ スタイル
                transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleSelectorProperty);    //項目コンテナ スタイル セレクター
                transferProperty(i_original, io_Clone, ItemsControl.ItemsPanelProperty);    //項目パネル テンプレート
                transferProperty(i_original, io_Clone, ItemsControl.ItemsSourceProperty);    //項目ソース
                transferProperty(i_original, io_Clone, ItemsControl.ItemStringFormatProperty);    //項目文字列書式
                transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateProperty);    //項目テンプレート
                transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateSelectorProperty);    //項目テンプレートセレクター
                transferProperty(i_original, io_Clone, ItemsControl.DisplayMemberPathProperty);    //データ ソース パス
                transferProperty(i_original, io_Clone, ItemsControl.AlternationCountProperty);    //オルタネーション カウント
                transferProperty(i_original, io_Clone, RibbonMenuButton.DropDownHeightProperty);    //ドロップダウンの高さ           
                transferProperty(i_original, io_Clone, RibbonMenuButton.CanUserResizeHorizontallyProperty);    //水平方向にサイズ変更可能
                transferProperty(i_original, io_Clone, RibbonMenuButton.CanUserResizeVerticallyProperty);    //垂直方向にサイズ変更可能
                transferProperty(i_original, io_Clone, MenuBase.ItemContainerTemplateSelectorProperty);    //コンテナ テンプレート セレクター
                transferProperty(i_original, io_Clone, MenuBase.UsesItemContainerTemplateProperty);    //項目コンテナ テンプレートを使用
                #endregion
            }
            else if (io_Clone is RibbonSplitButton)
            {
                #region RibbonSplitButtonの場合
                transferProperty(i_original, io_Clone, ItemsControl.ItemBindingGroupProperty);    //項目バインド グループ
                transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleProperty);    //項目コンテナ スタイル
                transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleSelectorProperty);    //項目コンテナ スタイル セレクター
                transferProperty(i_original, io_Clone, ItemsControl.ItemsPanelProperty);    //項目パネル テンプレート
                transferProperty(i_original, io_Clone, ItemsControl.ItemsSourceProperty);    //項目ソース
                transferProperty(i_original, io_Clone, ItemsControl.ItemStringFormatProperty);    //項目文字列書式
                transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateProperty);    //項目テンプレート
                transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateSelectorProperty);    //項目テンプレートセレクター
                transferProperty(i_original, io_Clone, ItemsControl.DisplayMemberPathProperty);    //データ ソース パス
                transferProperty(i_original, io_Clone, ItemsControl.AlternationCountProperty);    //オルタネーション カウント
                transferProperty(i_original, io_Clone, RibbonMenuButton.DropDownHeightProperty);    //ドロップダウンの高さ           
                transferProperty(i_original, io_Clone, RibbonMenuButton.CanUserResizeHorizontallyProperty);    //水平方向にサイズ変更可能
                transferProperty(i_original, io_Clone, RibbonMenuButton.CanUserResizeVerticallyProperty);    //垂直方向にサイズ変更可能
                transferProperty(i_original, io_Clone, MenuBase.ItemContainerTemplateSelectorProperty);    //コンテナ テンプレート セレクター
                transferProperty(i_original, io_Clone, MenuBase.UsesItemContainerTemplateProperty);    //項目コンテナ テンプレートを使用

                // Split-button settings follow: check state, command, and the separate tooltip of
                // the drop-down part, each mapped from the split menu item property to the
                // matching RibbonSplitButton property.
                transferProperty(i_original, io_Clone, MenuItem.IsCheckableProperty, RibbonSplitButton.IsCheckableProperty);    //チェックを付けることができる
                transferProperty(i_original, io_Clone, MenuItem.IsCheckedProperty, RibbonSplitButton.IsCheckedProperty);    //チェックしました
                transferProperty(i_original, io_Clone, MenuItem.CommandProperty, RibbonSplitButton.CommandProperty);    //コマンド
                transferProperty(i_original, io_Clone, MenuItem.CommandParameterProperty, RibbonSplitButton.CommandParameterProperty);    //コマンド引数
                transferProperty(i_original, io_Clone, MenuItem.CommandTargetProperty, RibbonSplitButton.CommandTargetProperty);    //コマンド ターゲット
                transferProperty(i_original, io_Clone, RibbonSplitMenuItem.DropDownToolTipTitleProperty, RibbonSplitButton.DropDownToolTipTitleProperty);    //ドロップダウン ボタンのツールチップのタイトル
                transferProperty(i_original, io_Clone, RibbonSplitMenuItem.DropDownToolTipDescriptionProperty, RibbonSplitButton.DropDownToolTipDescriptionProperty);    //ドロップダウン ボタンのツールチップの説明
                transferProperty(i_original, io_Clone, RibbonSplitMenuItem.DropDownToolTipImageSourceProperty, RibbonSplitButton.DropDownToolTipImageSourceProperty);    //ドロップダウン ボタンのツールチップの画像
                transferProperty(i_original, io_Clone, RibbonSplitMenuItem.DropDownToolTipFooterTitleProperty, RibbonSplitButton.DropDownToolTipFooterTitleProperty);    //ドロップダウン ボタンのツールチップのフッターのタイトル
                transferProperty(i_original, io_Clone, RibbonSplitMenuItem.DropDownToolTipFooterDescriptionProperty, RibbonSplitButton.DropDownToolTipFooterDescriptionProperty);    //ドロップダウン ボタンのツールチップのフッターの説明
                transferProperty(i_original, io_Clone, RibbonSplitMenuItem.DropDownToolTipFooterImageSourceProperty, RibbonSplitButton.DropDownToolTipFooterImageSourceProperty);    //ドロップダウン ボタンのツールチップのフッターの画像
                #endregion
            }
        }

        /// <summary>
        /// RibbonMenuItemのプロパティの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone要素</param>
        /// <param name="io_Clone">Clone結果(回答)</param>
        private static void transferPropertiesFromRibbonMenuItem(FrameworkElement i_original, FrameworkElement io_Clone)
        {
            // Uses the same common set and the same button and menu-button branches as the split
            // menu item transfer. The drop-down tooltip and template-part header id are left out,
            // since RibbonMenuItem has neither property.
            transferProperty(i_original, io_Clone, AutomationProperties.AcceleratorKeyProperty);    //アクセラレータキー
            transferProperty(i_original, io_Clone, AutomationProperties.AccessKeyProperty);    //アクセスキー
            transferProperty(i_original, io_Clone, AutomationProperties.AutomationIdProperty);    //識別子
            transferProperty(i_original, io_Clone, AutomationProperties.HelpTextProperty);    //アクセシビリティ
            transferProperty(i_original, io_Clone, AutomationProperties.IsColumnHeaderProperty);    //列の種類
            transferProperty(i_original, io_Clone, AutomationProperties.IsRequiredForFormProperty);    //要求する
            transferProperty(i_original, io_Clone, AutomationProperties.IsRowHeaderProperty);    //行の種類
            transferProperty(i_original, io_Clone, AutomationProperties.ItemStatusProperty);    //項目の状態
            transferProperty(i_original, io_Clone, AutomationProperties.ItemTypeProperty);    //項目の種類
            transferProperty(i_original, io_Clone, AutomationProperties.LabeledByProperty);    //関連付け
            transferProperty(i_original, io_Clone, AutomationProperties.NameProperty);    //アクセシビリティ名
            transferProperty(i_original, io_Clone, FrameworkElement.BindingGroupProperty);    //バインド グループ
            transferProperty(i_original, io_Clone, Control.BackgroundProperty);    //背景色
            transferProperty(i_original, io_Clone, Control.BorderBrushProperty);    //境界線
            transferProperty(i_original, io_Clone, Control.BorderThicknessProperty);    //幅
            transferProperty(i_original, io_Clone, Control.ForegroundProperty);    //文字色
            transferProperty(i_original, io_Clone, Control.FontFamilyProperty);    //フォント
            transferProperty(i_original, io_Clone, Control.FontSizeProperty);    //文字サイズ
            transferProperty(i_original, io_Clone, Control.FontStretchProperty);    //伸縮
            transferProperty(i_original, io_Clone, Control.FontStyleProperty);    //スタイル
            transferProperty(i_original, io_Clone, Control.FontWeightProperty);    //太さ
            transferProperty(i_original, io_Clone, RibbonControlService.MouseOverBackgroundProperty);    //マウス オーバー時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.MouseOverBorderBrushProperty);    //マウス オーバー時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.PressedBackgroundProperty);    //押下時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.PressedBorderBrushProperty);    //押下時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.FocusedBackgroundProperty);    //強調表示の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.FocusedBorderBrushProperty);    //強調表示の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.CheckedBackgroundProperty);    //チェック時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.CheckedBorderBrushProperty);    //チェック時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.CornerRadiusProperty);    //角丸
            if (i_original.GetValue(HeaderedItemsControl.HeaderProperty) is string)
            {
                transferProperty(i_original, io_Clone, HeaderedItemsControl.HeaderProperty, RibbonControlService.LabelProperty);    //名称
            }
            transferProperty(i_original, io_Clone, RibbonMenuItem.QuickAccessToolBarImageSourceProperty, RibbonControlService.SmallImageSourceProperty);    //小アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipTitleProperty);    //ヘッダー
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipDescriptionProperty);    //説明
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipImageSourceProperty);    //アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterTitleProperty);    //フッター
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterDescriptionProperty);    //フッター
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterImageSourceProperty);    //アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.QuickAccessToolBarIdProperty);    //クイック アクセス ツール バーの ID
            #region Buttonの場合
            // A converted RibbonCheckBox lands here, so the IsChecked of a checkable menu item
            // becomes the check box's IsChecked. A binding on it stays a binding.
            if (io_Clone is ButtonBase)
            {
                transferProperty(i_original, io_Clone, MenuItem.IsCheckedProperty, ToggleButton.IsCheckedProperty);    //チェックしました
                transferProperty(i_original, io_Clone, MenuItem.CommandProperty, ButtonBase.CommandProperty);    //コマンド
                transferProperty(i_original, io_Clone, MenuItem.CommandParameterProperty, ButtonBase.CommandParameterProperty);    //コマンド引数
                transferProperty(i_original, io_Clone, MenuItem.CommandTargetProperty, ButtonBase.CommandTargetProperty);    //コマンド ターゲット
            #endregion
            }
            else if (io_Clone is RibbonMenuButton)
            {
                #region RibbonMenuButtonの場合
                transferProperty(i_original, io_Clone, ItemsControl.ItemBindingGroupProperty);    //項目バインド グループ
                transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleProperty);    //項目コンテナ スタイル
                transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleSelectorProperty);    //項目コンテナ スタイル セレクター
                transferProperty(i_original, io_Clone, ItemsControl.ItemsPanelProperty);    //項目パネル テンプレート
                transferProperty(i_original, io_Clone, ItemsControl.ItemsSourceProperty);    //項目ソース
                transferProperty(i_original, io_Clone, ItemsControl.ItemStringFormatProperty);    //項目文字列書式
                transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateProperty);    //項目テンプレート
                transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateSelectorProperty);    //項目テンプレートセレクター
                transferProperty(i_original, io_Clone, ItemsControl.DisplayMemberPathProperty);    //データ ソース パス
                transferProperty(i_original, io_Clone, ItemsControl.AlternationCountProperty);    //オルタネーション カウント
                transferProperty(i_original, io_Clone, RibbonMenuButton.DropDownHeightProperty);    //ドロップダウンの高さ           
                transferProperty(i_original, io_Clone, RibbonMenuButton.CanUserResizeHorizontallyProperty);    //水平方向にサイズ変更可能
                transferProperty(i_original, io_Clone, RibbonMenuButton.CanUserResizeVerticallyProperty);    //垂直方向にサイズ変更可能
                transferProperty(i_original, io_Clone, MenuBase.ItemContainerTemplateSelectorProperty);    //コンテナ テンプレート セレクター
                transferProperty(i_original, io_Clone, MenuBase.UsesItemContainerTemplateProperty);    //項目コンテナ テンプレートを使用
                #endregion
            }
        }

        /// <summary>
        /// RibbonGalleryのプロパティの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone要素</param>
        /// <param name="io_Clone">Clone結果(回答)</param>
        private static void transferPropertiesFromRibbonGallery(FrameworkElement i_original, FrameworkElement io_Clone)
        {
            // Style is copied only for galleries. A gallery clone keeps the RibbonGallery type, so
            // the source's style still fits it.
            transferProperty(i_original, io_Clone, FrameworkElement.StyleProperty);    //スタイル

            transferProperty(i_original, io_Clone, AutomationProperties.AcceleratorKeyProperty);    //アクセラレータキー
            transferProperty(i_original, io_Clone, AutomationProperties.AccessKeyProperty);    //アクセスキー
            transferProperty(i_original, io_Clone, AutomationProperties.AutomationIdProperty);    //識別子
            transferProperty(i_original, io_Clone, AutomationProperties.HelpTextProperty);    //アクセシビリティ
            transferProperty(i_original, io_Clone, AutomationProperties.IsColumnHeaderProperty);    //列の種類
            transferProperty(i_original, io_Clone, AutomationProperties.IsRequiredForFormProperty);    //要求する
            transferProperty(i_original, io_Clone, AutomationProperties.IsRowHeaderProperty);    //行の種類
            transferProperty(i_original, io_Clone, AutomationProperties.ItemStatusProperty);    //項目の状態
            transferProperty(i_original, io_Clone, AutomationProperties.ItemTypeProperty);    //項目の種類
            transferProperty(i_original, io_Clone, AutomationProperties.LabeledByProperty);    //関連付け
            transferProperty(i_original, io_Clone, AutomationProperties.NameProperty);    //アクセシビリティ名
            transferProperty(i_original, io_Clone, FrameworkElement.BindingGroupProperty);    //バインド グループ
            transferProperty(i_original, io_Clone, Control.BackgroundProperty);    //背景色
            transferProperty(i_original, io_Clone, Control.BorderBrushProperty);    //境界線
            transferProperty(i_original, io_Clone, Control.BorderThicknessProperty);    //幅
            transferProperty(i_original, io_Clone, Control.ForegroundProperty);    //文字色
            transferProperty(i_original, io_Clone, Control.FontFamilyProperty);    //フォント
            transferProperty(i_original, io_Clone, Control.FontSizeProperty);    //文字サイズ
            transferProperty(i_original, io_Clone, Control.FontStretchProperty);    //伸縮
            transferProperty(i_original, io_Clone, Control.FontStyleProperty);    //スタイル
            transferProperty(i_original, io_Clone, Control.FontWeightProperty);    //太さ
            transferProperty(i_original, io_Clone, RibbonControlService.MouseOverBackgroundProperty);    //マウス オーバー時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.MouseOverBorderBrushProperty);    //マウス オーバー時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.PressedBackgroundProperty);    //押下時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.PressedBorderBrushProperty);    //押下時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.FocusedBackgroundProperty);    //強調表示の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.FocusedBorderBrushProperty);    //強調表示の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.CheckedBackgroundProperty);    //チェック時の背景色
            transferProperty(i_original, io_Clone, RibbonControlService.CheckedBorderBrushProperty);    //チェック時の境界線
            transferProperty(i_original, io_Clone, RibbonControlService.CornerRadiusProperty);    //角丸
            // Unlike the menu item transfers, Label and both images are read straight from the
            // gallery. Together with the other ribbon-level values, they are read back from the
            // clone below to dress the wrapping button.
            transferProperty(i_original, io_Clone, RibbonControlService.LabelProperty);    //名称
            transferProperty(i_original, io_Clone, RibbonControlService.SmallImageSourceProperty);    //小アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.LargeImageSourceProperty);    //大アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipTitleProperty);    //ヘッダー
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipDescriptionProperty);    //説明
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipImageSourceProperty);    //アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterTitleProperty);    //フッター
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterDescriptionProperty);    //フッター
            transferProperty(i_original, io_Clone, RibbonControlService.ToolTipFooterImageSourceProperty);    //アイコン
            transferProperty(i_original, io_Clone, RibbonControlService.QuickAccessToolBarIdProperty);    //クイック アクセス ツール バーの ID
            transferProperty(i_original, io_Clone, RibbonControlService.QuickAccessToolBarControlSizeDefinitionProperty);    //クイック アクセス ツール バーで有効なサイズ
            transferProperty(i_original, io_Clone, RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty);    //クイック アクセス ツールバーへの直接追加が利用可能
            transferProperty(i_original, io_Clone, ItemsControl.ItemBindingGroupProperty);    //項目バインド グループ
            transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleProperty);    //項目コンテナ スタイル
            transferProperty(i_original, io_Clone, ItemsControl.ItemContainerStyleSelectorProperty);    //項目コンテナ スタイル セレクター
            transferProperty(i_original, io_Clone, ItemsControl.ItemsPanelProperty);    //項目パネル テンプレート
            transferProperty(i_original, io_Clone, ItemsControl.ItemsSourceProperty);    //項目ソース
            transferProperty(i_original, io_Clone, ItemsControl.ItemStringFormatProperty);    //項目文字列書式
            transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateProperty);    //項目テンプレート
            transferProperty(i_original, io_Clone, ItemsControl.ItemTemplateSelectorProperty);    //項目テンプレートセレクター
            transferProperty(i_original, io_Clone, ItemsControl.DisplayMemberPathProperty);    //データ ソース パス
            transferProperty(i_original, io_Clone, ItemsControl.AlternationCountProperty);    //オルタネーション カウント
            transferProperty(i_original, io_Clone, ScrollViewer.HorizontalScrollBarVisibilityProperty);    //スクロール バーの水平表示
            transferProperty(i_original, io_Clone, ScrollViewer.VerticalScrollBarVisibilityProperty);    //スクロール バーの垂直表示
            transferProperty(i_original, io_Clone, ScrollViewer.CanContentScrollProperty);    //ScrollViewer を使用して部分ごとにスクロールできるようにする (ISC)
            transferProperty(i_original, io_Clone, ScrollViewer.IsDeferredScrollingEnabledProperty);    //遅延スクロールの有効化
            transferProperty(i_original, io_Clone, RibbonGallery.CanUserFilterProperty);    //カテゴリを絞り込む
            transferProperty(i_original, io_Clone, RibbonGallery.CategoryStyleProperty);    //カテゴリ スタイル
            transferProperty(i_original, io_Clone, RibbonGallery.CategoryTemplateProperty);    //カテゴリ テンプレート
            transferProperty(i_original, io_Clone, RibbonGallery.CommandParameterProperty);    //コマンド引数
            transferProperty(i_original, io_Clone, RibbonGallery.CommandProperty);    //コマンド
            transferProperty(i_original, io_Clone, RibbonGallery.CommandTargetProperty);    //コマンド ターゲット
            transferProperty(i_original, io_Clone, RibbonGallery.FilterItemContainerStyleProperty);    //絞り込み項目のスタイル
            transferProperty(i_original, io_Clone, RibbonGallery.FilterItemContainerStyleSelectorProperty);    //絞り込み項目のスタイル セレクター
            transferProperty(i_original, io_Clone, RibbonGallery.FilterItemTemplateProperty);    //絞り込み項目のテンプレート
            transferProperty(i_original, io_Clone, RibbonGallery.FilterItemTemplateSelectorProperty);    //絞り込み項目のテンプレート セレクター
            transferProperty(i_original, io_Clone, RibbonGallery.FilterMenuButtonStyleProperty);    //絞り込みメニュー ボタンのスタイル
            transferProperty(i_original, io_Clone, RibbonGallery.FilterPaneContentProperty);    //絞り込みペインのコンテンツ
            transferProperty(i_original, io_Clone, RibbonGallery.FilterPaneContentTemplateProperty);    //絞り込みペインのコンテンツのテンプレート
            transferProperty(i_original, io_Clone, RibbonGallery.GalleryItemStyleProperty);    //項目ギャラリー項目スタイル
            transferProperty(i_original, io_Clone, RibbonGallery.GalleryItemTemplateProperty);    //項目ギャラリー項目テンプレート
            transferProperty(i_original, io_Clone, RibbonGallery.IsSharedColumnSizeScopeProperty);    //列のサイズに関するスコープを共有する
            transferProperty(i_original, io_Clone, RibbonGallery.IsSynchronizedWithCurrentItemProperty);    //コレクションビューのカレントアイテムと同期するかどうかを設定
            transferProperty(i_original, io_Clone, RibbonGallery.MaxColumnCountProperty);    //列の最大数
            transferProperty(i_original, io_Clone, RibbonGallery.MinColumnCountProperty);    //列の最小数
            transferProperty(i_original, io_Clone, RibbonGallery.PreviewCommandParameterProperty);    //プレビュー コマンド引数
            // Selection is copied as a value or as the same binding. A bound selection therefore
            // stays linked to the same source property in the clone.
            transferProperty(i_original, io_Clone, RibbonGallery.SelectedItemProperty);    //選択対称項目
            transferProperty(i_original, io_Clone, RibbonGallery.SelectedValuePathProperty);    //選択対称値パス
            transferProperty(i_original, io_Clone, RibbonGallery.SelectedValueProperty);    //選択対称値
            // This runs after the explicit transfers. transferMarkupProperties skips dependency
            // properties whose value on the clone is already local, so it only fills in properties
            // not named above.
            transferMarkupProperties(i_original, io_Clone);

            // The wrapper is named splitButton but is a RibbonMenuButton. Adding the gallery clone
            // to its Items makes the button the clone's logical parent. clone uses
            // LogicalTreeHelper.GetParent to return this button when transformations are allowed.
            RibbonMenuButton splitButton = new RibbonMenuButton();
            splitButton.Items.Add(io_Clone);

            // The wrapper takes its ribbon properties from the clone, not the original. Values
            // just placed on the clone, whether local or bound, pass the value-source check again
            // and end up on the button. A property the original left at its default stays unset on
            // both.
            transferProperty(io_Clone, splitButton, AutomationProperties.AcceleratorKeyProperty);    //アクセラレータキー
            transferProperty(io_Clone, splitButton, AutomationProperties.AccessKeyProperty);    //アクセスキー
            transferProperty(io_Clone, splitButton, AutomationProperties.AutomationIdProperty);    //識別子
            transferProperty(io_Clone, splitButton, AutomationProperties.HelpTextProperty);    //アクセシビリティ
            transferProperty(io_Clone, splitButton, AutomationProperties.IsColumnHeaderProperty);    //列の種類
            transferProperty(io_Clone, splitButton, AutomationProperties.IsRequiredForFormProperty);    //要求する
            transferProperty(io_Clone, splitButton, AutomationProperties.IsRowHeaderProperty);    //行の種類
            transferProperty(io_Clone, splitButton, AutomationProperties.ItemStatusProperty);    //項目の状態
            transferProperty(io_Clone, splitButton, AutomationProperties.ItemTypeProperty);    //項目の種類
            transferProperty(io_Clone, splitButton, AutomationProperties.LabeledByProperty);    //関連付け
            transferProperty(io_Clone, splitButton, AutomationProperties.NameProperty);    //アクセシビリティ名
            transferProperty(io_Clone, splitButton, FrameworkElement.BindingGroupProperty);    //バインド グループ
            transferProperty(io_Clone, splitButton, Control.BackgroundProperty);    //背景色
            transferProperty(io_Clone, splitButton, Control.BorderBrushProperty);    //境界線
            transferProperty(io_Clone, splitButton, Control.BorderThicknessProperty);    //幅
            transferProperty(io_Clone, splitButton, Control.ForegroundProperty);    //文字色
            transferProperty(io_Clone, splitButton, Control.FontFamilyProperty);    //フォント
            transferProperty(io_Clone, splitButton, Control.FontSizeProperty);    //文字サイズ
            transferProperty(io_Clone, splitButton, Control.FontStretchProperty);    //伸縮
            transferProperty(io_Clone, splitButton, Control.FontStyleProperty);    //スタイル
            transferProperty(io_Clone, splitButton, Control.FontWeightProperty);    //太さ
            transferProperty(io_Clone, splitButton, RibbonControlService.MouseOverBackgroundProperty);    //マウス オーバー時の背景色
            transferProperty(io_Clone, splitButton, RibbonControlService.MouseOverBorderBrushProperty);    //マウス オーバー時の境界線
            transferProperty(io_Clone, splitButton, RibbonControlService.PressedBackgroundProperty);    //押下時の背景色
            transferProperty(io_Clone, splitButton, RibbonControlService.PressedBorderBrushProperty);    //押下時の境界線
            transferProperty(io_Clone, splitButton, RibbonControlService.FocusedBackgroundProperty);    //強調表示の背景色
            transferProperty(io_Clone, splitButton, RibbonControlService.FocusedBorderBrushProperty);    //強調表示の境界線
            transferProperty(io_Clone, splitButton, RibbonControlService.CheckedBackgroundProperty);    //チェック時の背景色
            transferProperty(io_Clone, splitButton, RibbonControlService.CheckedBorderBrushProperty);    //チェック時の境界線
            transferProperty(io_Clone, splitButton, RibbonControlService.CornerRadiusProperty);    //角丸
            transferProperty(io_Clone, splitButton, RibbonControlService.LabelProperty);    //名称
            transferProperty(io_Clone, splitButton, RibbonControlService.SmallImageSourceProperty);    //小アイコン
            transferProperty(io_Clone, splitButton, RibbonControlService.LargeImageSourceProperty);    //大アイコン
            transferProperty(io_Clone, splitButton, RibbonControlService.ToolTipTitleProperty);    //ヘッダー
            transferProperty(io_Clone, splitButton, RibbonControlService.ToolTipDescriptionProperty);    //説明
            transferProperty(io_Clone, splitButton, RibbonControlService.ToolTipImageSourceProperty);    //アイコン
            transferProperty(io_Clone, splitButton, RibbonControlService.ToolTipFooterTitleProperty);    //フッター
            transferProperty(io_Clone, splitButton, RibbonControlService.ToolTipFooterDescriptionProperty);    //フッター
            transferProperty(io_Clone, splitButton, RibbonControlService.ToolTipFooterImageSourceProperty);    //アイコン
            transferProperty(io_Clone, splitButton, RibbonControlService.QuickAccessToolBarIdProperty);    //クイック アクセス ツール バーの ID
            transferProperty(io_Clone, splitButton, RibbonControlService.QuickAccessToolBarControlSizeDefinitionProperty);    //クイック アクセス ツール バーで有効なサイズ
            transferProperty(io_Clone, splitButton, RibbonControlService.CanAddToQuickAccessToolBarDirectlyProperty);    //クイック アクセス ツールバーへの直接追加が利用可能

            io_Clone = splitButton;
        }

        /// <summary>
        /// Dependency Propertyの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone元</param>
        /// <param name="io_clone">Clone結果</param>
        /// <param name="i_originalProperty">Clone元のDependency Property</param>
        /// <param name="i_cloneProperty">Clone結果のDependency Property</param>
        private static void transferProperty(UIElement i_original, UIElement io_clone, DependencyProperty i_originalProperty, DependencyProperty i_cloneProperty)
        {
            // Copies one value from a source property to a possibly different target property, in
            // one of three ways. A binding is reapplied as the same BindingBase object. A dynamic
            // resource reference is recreated from its key. Any other value is cloned recursively
            // and set as a local value.
            BaseValueSource bvs = DependencyPropertyHelper.GetValueSource(i_original, i_originalProperty).BaseValueSource;
            // Unknown and Default mean the source never received a value. Skipping them keeps the
            // target at its own default instead of pinning the source's default as a local value.
            if (BaseValueSource.Unknown.Equals(bvs))
                return;
            if (BaseValueSource.Default.Equals(bvs))
                return;

            // GetBindingBase also returns MultiBinding and PriorityBinding, so those are shared
            // too. The shared binding resolves against the clone's own DataContext, not the
            // original's.
            BindingBase bindingBase = BindingOperations.GetBindingBase(i_original, i_originalProperty);
            if (bindingBase != null)
            {
                BindingOperations.SetBinding(io_clone, i_cloneProperty, bindingBase);
                return;
            }

            // ReadLocalValue returns the raw expression instead of the resolved value, so a
            // dynamic resource reference can be recognized here. GetValue would only return the
            // resource's current value.
            Expression expression = i_original.ReadLocalValue(i_originalProperty) as Expression;
            if (expression != null)
            {
                //PropertyExpressionの場合
                DynamicResourceExtension dynamicResource = _rreConverter.ConvertTo(expression, typeof(MarkupExtension)) as DynamicResourceExtension;
                if (dynamicResource != null)
                {
                    io_clone.SetValue(i_cloneProperty, dynamicResource.ProvideValue(null));
                    return;
                }
            }
            else
            {
                //PropertyExpressionでない場合(プロパティ個別で直接記述しているプロパティはこちら)
                object _value = i_original.GetValue(i_originalProperty);
                io_clone.SetValue(i_cloneProperty, clone(_value));
            }
        }

        /// <summary>
        /// Dependency Propertyの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone元</param>
        /// <param name="io_clone">Clone結果</param>
        /// <param name="i_dependencyProperty">Dependency Property</param>
        private static void transferProperty(UIElement i_original, UIElement io_clone, DependencyProperty i_dependencyProperty)
        {
            // Calls with two element arguments bind to this UIElement overload rather than the
            // DependencyObject one below. Element transfers therefore get logging and the
            // value-source check of the four-argument overload.
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_original, io_clone, i_dependencyProperty });
            transferProperty(i_original, io_clone, i_dependencyProperty, i_dependencyProperty);
            CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Dependency Propertyの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone元</param>
        /// <param name="io_clone">Clone結果</param>
        /// <param name="i_property">Dependency Property</param>
        private static void transferProperty(DependencyObject i_original, DependencyObject io_clone, DependencyProperty i_property)
        {
            // Used for trigger, action and condition objects, which are not UIElements. It has no
            // value-source check: a property left at its default reads back through ReadLocalValue
            // as no expression, falls to the GetValue branch and is written to the clone as a
            // local value.
            BindingBase bindingBase = BindingOperations.GetBindingBase(i_original, i_property);
            if (bindingBase != null)
            {
                BindingOperations.SetBinding(io_clone, i_property, bindingBase);
                return;
            }

            Expression expression = i_original.ReadLocalValue(i_property) as Expression;
            if (expression != null)
            {
                //PropertyExpressionの場合
                DynamicResourceExtension dynamicResource = _rreConverter.ConvertTo(expression, typeof(MarkupExtension)) as DynamicResourceExtension;
                if (dynamicResource != null)
                {
                    io_clone.SetValue(i_property, dynamicResource.ProvideValue(null));
                    return;
                }
            }
            else
            {
                //PropertyExpressionでない場合(プロパティ個別で直接記述しているプロパティはこちら)
                object _value = i_original.GetValue(i_property);
                // clone returns strings, numbers and most freezables as the same instance, so
                // simple trigger settings such as an event name are shared rather than copied.
                io_clone.SetValue(i_property, clone(_value));
            }
        }

        /// <summary>
        /// MarkupExtension登録のプロパティの設定値をCloneする
        /// </summary>
        /// <param name="i_original">Clone元</param>
        /// <param name="i_clone">Clone結果</param>
        private static void transferMarkupProperties(object i_original, object i_clone)
        {
            // Copies every property the markup writer would serialize for the original, which
            // covers values the type-specific lists do not name. A dependency property is written
            // only where the clone's value does not already come from a parent template or a local
            // setting. So values set by earlier transferProperty calls survive. Ordinary CLR
            // properties go through their PropertyDescriptor.
            IEnumerable<System.Windows.Markup.Primitives.MarkupProperty> properties = System.Windows.Markup.Primitives.MarkupWriter.GetMarkupObjectFor(i_original).Properties;
            foreach (System.Windows.Markup.Primitives.MarkupProperty property in properties)
            {
                if (property.DependencyProperty != null)
                {
                    DependencyObject clonePropertyObject = i_clone as DependencyObject;
                    // BaseValueSource is ordered by precedence, so this comparison admits sources
                    // from Unknown up to ImplicitStyleReference and rejects ParentTemplate,
                    // ParentTemplateTrigger and Local.
                    if (
                        clonePropertyObject != null &&
                        DependencyPropertyHelper.GetValueSource(clonePropertyObject, property.DependencyProperty).BaseValueSource < BaseValueSource.ParentTemplate &&
                        // KeyTipService.KeyTipPropertyは直接登録した方が使いやすいので除外
                        property.DependencyProperty != KeyTipService.KeyTipProperty &&
                        // RibbonSplitButton.HeaderKeyTipPropertyは直接登録した方が使いやすいので除外
                        property.DependencyProperty != RibbonSplitButton.HeaderKeyTipProperty &&
                        // RibbonMenuButton.IsDropDownOpenPropertyは除外(クローンする度に起動し始める)
                        property.DependencyProperty != RibbonMenuButton.IsDropDownOpenProperty &&
                        // RibbonGroup.IsDropDownOpenPropertyは除外(クローンする度に起動し始める)
                        property.DependencyProperty != RibbonGroup.IsDropDownOpenProperty &&
                        // MenuItem.IsSubmenuOpenPropertyは除外(クローンする度に起動し始める)
                        property.DependencyProperty != MenuItem.IsSubmenuOpenProperty
                        )
                    {
                        // A binding found through the markup writer is shared with the clone, as
                        // in transferProperty.
                        BindingBase bindingBase = property.Value as BindingBase;
                        if (bindingBase != null)
                            BindingOperations.SetBinding(clonePropertyObject, property.DependencyProperty, bindingBase);
                        else
                        {
                            MarkupExtension markup = property.Value as MarkupExtension;
                            if (markup != null)
                            {
                                // CompositeCollection, CollectionViewSourceの場合, StaticResourceはMarkupExtensionの場合があるので(Static, Dynamic ResoToryくらいかもしれないけど)
                                // 一般的なMarkupExtension時は個別に扱うように対処
                                clonePropertyObject.SetValue(property.DependencyProperty, markup.ProvideValue(null));
                            }
                            else
                            {
                                // Plain values are cloned recursively, so nested elements get
                                // their own instances while strings and numbers are shared.
                                var value = clone(property.Value);
                                clonePropertyObject.SetValue(property.DependencyProperty, value);
                            }
                        }
                    }
                }
                else if (property.PropertyDescriptor != null)
                {
                    // Content-serialized properties hold collections or nested content. The Items
                    // of an ItemsControl are skipped, so this method never copies item children.
                    if (property.PropertyDescriptor.SerializationVisibility == DesignerSerializationVisibility.Content)
                    {
                        if (!(property.Name == "Items" && property.PropertyDescriptor.ComponentType == typeof(ItemsControl)))
                        {
                            // For a collection property, the clone's existing collection instance
                            // is filled item by item with recursive clones, in source order. A
                            // content property that is not an IList is set to a cloned value
                            // instead.
                            IList collection = property.PropertyDescriptor.GetValue(i_clone) as IList;
                            if (collection != null)
                            {
                                foreach (System.Windows.Markup.Primitives.MarkupObject markupObject in property.Items)
                                {
                                    collection.Add(clone(markupObject.Instance));
                                }
                            }
                            else
                            {
                                object value = clone(property.Value);
                                property.PropertyDescriptor.SetValue(i_clone, value);
                            }
                        }
                    }
                    else
                    {
                        // Non-content properties are set through the descriptor, using a recursive
                        // clone of the value.
                        object value = clone(property.Value);
                        property.PropertyDescriptor.SetValue(i_clone, value);
                    }
                }
            }
        }

        /// <summary>
        /// Clone対象のトリガーをCloneする
        /// </summary>
        /// <param name="i_original">Clone対象</param>
        /// <param name="i_clone">Clone結果</param>
        private static void transferTrigger(DependencyObject i_original, DependencyObject i_clone)
        {
            // A null on either side, such as a non-DependencyObject passed through the as-casts in
            // clone, makes this method do nothing.
            if (i_original == null || i_clone == null)
            {
                return;
            }
            // ToList takes a snapshot of the original's triggers. Each one is cloned and appended
            // to the clone's collection in the same order.
            TriggerCollection triggers = Interaction.GetTriggers(i_original);
            triggers.ToList().ForEach(originalTriggerBase =>
            {
                var cloneTriggerBase = clonedTrigger(originalTriggerBase);
                Interaction.GetTriggers(i_clone).Add(cloneTriggerBase);
            }
                );
        }

        /// <summary>
        /// TriggerBase用Clone作成関数
        /// </summary>
        /// <param name="i_originalTriggerBase">Clone対称のTriggerBase</param>
        /// <returns>Cloneされた情報を持つTriggerBase</returns>
        private static TriggerBase clonedTrigger(TriggerBase i_originalTriggerBase)
        {
            // The type tests are not exclusive, so a later test can match a subclass already
            // handled above. The EventTrigger and PropertyChangedTrigger branches reuse an
            // instance created earlier and add their properties to it rather than replacing it.
            // For example, a TimerTrigger gets its tick settings in the first branch. Because it
            // also matches EventTrigger, it then passes through the EventTrigger branch on the
            // same clone.
            TriggerBase cloneTriggerBase = null;

            #region Triggerのclone

            // Timer Trigger
            TimerTrigger tg1 = i_originalTriggerBase as TimerTrigger;
            if (tg1 != null)
            {
                TimerTrigger cloneTriggerBase1 = new TimerTrigger();
                // The source name, source object and event name are copied along with the tick
                // settings, so the clone listens to the same event source.
                transferProperty(tg1, cloneTriggerBase1, EventTriggerBase.SourceNameProperty);
                transferProperty(tg1, cloneTriggerBase1, EventTriggerBase.SourceObjectProperty);
                transferProperty(tg1, cloneTriggerBase1, EventTrigger.EventNameProperty);
                transferProperty(tg1, cloneTriggerBase1, TimerTrigger.TotalTicksProperty);
                transferProperty(tg1, cloneTriggerBase1, TimerTrigger.MillisecondsPerTickProperty);
                cloneTriggerBase = cloneTriggerBase1;
            }

            // Event Trigger
            EventTrigger tg2 = i_originalTriggerBase as EventTrigger;
            if (tg2 != null)
            {
                EventTrigger cloneTriggerBase2 = null;
                // Reusing the instance from the branch above keeps its subtype; creating a new
                // EventTrigger here would discard the timer settings already copied.
                if (cloneTriggerBase != null)
                {
                    cloneTriggerBase2 = cloneTriggerBase as EventTrigger;
                }
                else
                {
                    cloneTriggerBase2 = new EventTrigger();
                }
                transferProperty(tg2, cloneTriggerBase2, EventTriggerBase.SourceNameProperty);
                transferProperty(tg2, cloneTriggerBase2, EventTriggerBase.SourceObjectProperty);
                transferProperty(tg2, cloneTriggerBase2, EventTrigger.EventNameProperty);
                cloneTriggerBase = cloneTriggerBase2;
            }

            // Data Store Change
            DataStoreChangedTrigger tg3 = i_originalTriggerBase as DataStoreChangedTrigger;
            if (tg3 != null)
            {
                DataStoreChangedTrigger cloneTriggerBase3 = new DataStoreChangedTrigger();
                // A DataStoreChangedTrigger carries only its Binding.
                transferProperty(tg3, cloneTriggerBase3, PropertyChangedTrigger.BindingProperty);
                cloneTriggerBase = cloneTriggerBase3;
            }

            // Data Trigger
            DataTrigger tg4 = i_originalTriggerBase as DataTrigger;
            if (tg4 != null)
            {
                DataTrigger cloneTriggerBase4 = new DataTrigger();
                transferProperty(tg4, cloneTriggerBase4, PropertyChangedTrigger.BindingProperty);
                // Value is compared against the Binding, so both are copied; a bound Value stays
                // bound.
                transferProperty(tg4, cloneTriggerBase4, DataTrigger.ValueProperty);
                cloneTriggerBase = cloneTriggerBase4;
            }

            // Property Change
            PropertyChangedTrigger tg5 = i_originalTriggerBase as PropertyChangedTrigger;
            if (tg5 != null)
            {
                PropertyChangedTrigger cloneTriggerBase5 = null;
                // DataStoreChangedTrigger and DataTrigger both derive from PropertyChangedTrigger.
                // When one of them was cloned above, this branch copies Binding again onto that
                // same instance instead of creating a plain PropertyChangedTrigger.
                if (cloneTriggerBase != null)
                {
                    cloneTriggerBase5 = cloneTriggerBase as PropertyChangedTrigger;
                }
                else
                {
                    cloneTriggerBase5 = new PropertyChangedTrigger();
                }
                transferProperty(tg5, cloneTriggerBase5, PropertyChangedTrigger.BindingProperty);
                cloneTriggerBase = cloneTriggerBase5;
            }

            // Key Trigger
            KeyTrigger tg6 = i_originalTriggerBase as KeyTrigger;
            if (tg6 != null)
            {
                KeyTrigger cloneTriggerBase6 = new KeyTrigger();
                // KeyTrigger has its own branch and copies its source plus the key, modifiers,
                // firing phase and focus setting.
                transferProperty(tg6, cloneTriggerBase6, EventTriggerBase.SourceNameProperty);
                transferProperty(tg6, cloneTriggerBase6, EventTriggerBase.SourceObjectProperty);
                transferProperty(tg6, cloneTriggerBase6, KeyTrigger.KeyProperty);
                transferProperty(tg6, cloneTriggerBase6, KeyTrigger.ModifiersProperty);
                transferProperty(tg6, cloneTriggerBase6, KeyTrigger.FiredOnProperty);
                transferProperty(tg6, cloneTriggerBase6, KeyTrigger.ActiveOnFocusProperty);
                cloneTriggerBase = cloneTriggerBase6;
            }

            // Storyboard Completed
            StoryboardCompletedTrigger tg7 = i_originalTriggerBase as StoryboardCompletedTrigger;
            if (tg7 != null)
            {
                StoryboardCompletedTrigger cloneTriggerBase7 = new StoryboardCompletedTrigger();
                transferProperty(tg7, cloneTriggerBase7, StoryboardTrigger.StoryboardProperty);
                cloneTriggerBase = cloneTriggerBase7;
            }

            #endregion

            // An unhandled trigger type leaves cloneTriggerBase null. In that case no behaviors or
            // actions are copied, and null is returned.
            if (cloneTriggerBase != null)
            {
                //Triggerのbehaviorsへの登録
                Interaction.GetBehaviors(i_originalTriggerBase).ToList().ForEach(originalBehavior =>
                {
                    var cloneBehavior = clonedBehavior(originalBehavior);
                    Interaction.GetBehaviors(cloneTriggerBase).Add(cloneBehavior);
                }
                    );
                //Triggerのactionsへの登録
                i_originalTriggerBase.Actions.ToList().ForEach(originalTriggerAction =>
                {
                    var cloneTriggerAction = clonedAction(originalTriggerAction);
                    cloneTriggerBase.Actions.Add(cloneTriggerAction);
                }
                    );
            }
            return cloneTriggerBase;
        }

        /// <summary>
        /// TriggerAction用のClone作成関数
        /// </summary>
        /// <param name="i_originalTriggerAction">Clone対象のTriggerAction</param>
        /// <returns>Cloneされた情報を持つTriggerAction</returns>
        private static TriggerAction clonedAction(TriggerAction i_originalTriggerAction)
        {
            #region Triggerのclone

            // Invoke Method Action
            InvokeCommandAction ta1 = i_originalTriggerAction as InvokeCommandAction;
            // Each handled action type returns from its own branch. An action of any other type
            // makes the method return null.
            if (ta1 != null)
            {
                InvokeCommandAction cloneTriggerAction1 = new InvokeCommandAction();
                // Every branch also copies IsEnabled. The DependencyObject overload of
                // transferProperty copies these settings even when they are at their defaults.
                transferProperty(ta1, cloneTriggerAction1, InvokeCommandAction.CommandParameterProperty);
                transferProperty(ta1, cloneTriggerAction1, InvokeCommandAction.CommandProperty);
                transferProperty(ta1, cloneTriggerAction1, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction1;
            }

            // Call Method
            CallMethodAction ta2 = i_originalTriggerAction as CallMethodAction;
            if (ta2 != null)
            {
                CallMethodAction cloneTriggerAction2 = new CallMethodAction();
                transferProperty(ta2, cloneTriggerAction2, CallMethodAction.MethodNameProperty);
                transferProperty(ta2, cloneTriggerAction2, CallMethodAction.TargetObjectProperty);
                transferProperty(ta2, cloneTriggerAction2, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction2;
            }

            // Movie
            //MediaTriggerオブジェクトなので無い(Storyboard用だと思われる)

            // Play / Stop Sound
            PlaySoundAction ta3 = i_originalTriggerAction as PlaySoundAction;
            if (ta3 != null)
            {
                PlaySoundAction cloneTriggerAction3 = new PlaySoundAction();
                transferProperty(ta3, cloneTriggerAction3, PlaySoundAction.SourceProperty);
                transferProperty(ta3, cloneTriggerAction3, PlaySoundAction.VolumeProperty);
                transferProperty(ta3, cloneTriggerAction3, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction3;
            }

            // Property
            ChangePropertyAction ta4 = i_originalTriggerAction as ChangePropertyAction;
            if (ta4 != null)
            {
                ChangePropertyAction cloneTriggerAction4 = new ChangePropertyAction();
                // The target name and target object are copied so the cloned action addresses the
                // same target.
                transferProperty(ta4, cloneTriggerAction4, TargetedTriggerAction.TargetNameProperty);
                transferProperty(ta4, cloneTriggerAction4, TargetedTriggerAction.TargetObjectProperty);
                transferProperty(ta4, cloneTriggerAction4, ChangePropertyAction.ValueProperty);
                transferProperty(ta4, cloneTriggerAction4, ChangePropertyAction.PropertyNameProperty);
                transferProperty(ta4, cloneTriggerAction4, ChangePropertyAction.IncrementProperty);
                transferProperty(ta4, cloneTriggerAction4, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction4;
            }

            // Data Value Changer
            SetDataStoreValueAction ta5 = i_originalTriggerAction as SetDataStoreValueAction;
            if (ta5 != null)
            {
                SetDataStoreValueAction cloneTriggerAction5 = new SetDataStoreValueAction();
                transferProperty(ta5, cloneTriggerAction5, TargetedTriggerAction.TargetNameProperty);
                transferProperty(ta5, cloneTriggerAction5, TargetedTriggerAction.TargetObjectProperty);
                // SetDataStoreValueAction is filled through the ChangePropertyAction property set,
                // here including Duration.
                transferProperty(ta5, cloneTriggerAction5, ChangePropertyAction.ValueProperty);
                transferProperty(ta5, cloneTriggerAction5, ChangePropertyAction.PropertyNameProperty);
                transferProperty(ta5, cloneTriggerAction5, ChangePropertyAction.IncrementProperty);
                transferProperty(ta5, cloneTriggerAction5, ChangePropertyAction.DurationProperty);
                transferProperty(ta5, cloneTriggerAction5, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction5;
            }

            // Remove Element
            RemoveElementAction ta6 = i_originalTriggerAction as RemoveElementAction;
            if (ta6 != null)
            {
                RemoveElementAction cloneTriggerAction6 = new RemoveElementAction();
                transferProperty(ta6, cloneTriggerAction6, TargetedTriggerAction.TargetNameProperty);
                transferProperty(ta6, cloneTriggerAction6, TargetedTriggerAction.TargetObjectProperty);
                transferProperty(ta6, cloneTriggerAction6, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction6;
            }

            // Go To State
            GoToStateAction ta8 = i_originalTriggerAction as GoToStateAction;
            if (ta8 != null)
            {
                GoToStateAction cloneTriggerAction8 = new GoToStateAction();
                transferProperty(ta8, cloneTriggerAction8, TargetedTriggerAction.TargetNameProperty);
                transferProperty(ta8, cloneTriggerAction8, TargetedTriggerAction.TargetObjectProperty);
                transferProperty(ta8, cloneTriggerAction8, GoToStateAction.UseTransitionsProperty);
                transferProperty(ta8, cloneTriggerAction8, GoToStateAction.StateNameProperty);
                transferProperty(ta8, cloneTriggerAction8, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction8;
            }

            // Storyboard
            ControlStoryboardAction ta9 = i_originalTriggerAction as ControlStoryboardAction;
            if (ta9 != null)
            {
                ControlStoryboardAction cloneTriggerAction9 = new ControlStoryboardAction();
                // The Storyboard object goes through clone, which returns it unchanged unless it
                // reports CanFreeze false. The original and the clone can therefore control the
                // same storyboard instance.
                transferProperty(ta9, cloneTriggerAction9, StoryboardAction.StoryboardProperty);
                transferProperty(ta9, cloneTriggerAction9, ControlStoryboardAction.ControlStoryboardProperty);
                transferProperty(ta9, cloneTriggerAction9, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction9;
            }

            // 自作TriggerAction
            CDtTriggerActionBase ta20 = i_originalTriggerAction as CDtTriggerActionBase;
            if (ta20 != null)
            {
                CDtTriggerActionBase cloneTriggerAction20 = new CDtTriggerActionBase();
                transferProperty(ta20, cloneTriggerAction20, CDtTriggerActionBase.CommandProperty);
                transferProperty(ta20, cloneTriggerAction20, CDtTriggerActionBase.CommandParameterProperty);
                transferProperty(ta20, cloneTriggerAction20, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction20;
            }

            // 自作TriggerAction
            CDtFusionTriggerAction ta21 = i_originalTriggerAction as CDtFusionTriggerAction;
            if (ta21 != null)
            {
                // The custom actions copy Command and CommandParameter; the fusion action also
                // copies PreCommand.
                CDtFusionTriggerAction cloneTriggerAction21 = new CDtFusionTriggerAction();
                transferProperty(ta21, cloneTriggerAction21, CDtTriggerActionBase.CommandProperty);
                transferProperty(ta21, cloneTriggerAction21, CDtTriggerActionBase.CommandParameterProperty);
                transferProperty(ta21, cloneTriggerAction21, CDtFusionTriggerAction.PreCommandProperty);
                transferProperty(ta21, cloneTriggerAction21, TriggerAction.IsEnabledProperty);
                return cloneTriggerAction21;
            }

            #endregion

            // Returned for any action type not handled above.
            return null;
        }

        /// <summary>
        /// Behavior用のClone作成関数
        /// </summary>
        /// <param name="i_originalBehavior">Clone対象のBehavior</param>
        /// <returns>Cloneされた情報を持つBehavior</returns>
        private static Behavior clonedBehavior(Behavior i_originalBehavior)
        {
            #region Behaviorのclone

            // ConditionBehavior
            ConditionBehavior bh1 = i_originalBehavior as ConditionBehavior;
            // Only ConditionBehavior is cloned; any other behavior yields null.
            if (bh1 != null)
            {
                ConditionBehavior cloneBehavior1 = new ConditionBehavior();

                // A condition that is not a ConditionalExpression leaves the cloned behavior
                // without a condition.
                ConditionalExpression exp1 = bh1.Condition as ConditionalExpression;
                if (exp1 != null)
                {
                    ConditionalExpression cloneConditionalExpression = new ConditionalExpression();
                    transferProperty(exp1, cloneConditionalExpression, ConditionalExpression.ForwardChainingProperty);
                    // Each comparison becomes a new ComparisonCondition with the same left
                    // operand, operator and right operand, added in the original order. Operands
                    // that are bindings stay bindings.
                    exp1.Conditions.ToList().ForEach(originalComparisonCondition =>
                    {
                        ComparisonCondition cloneComparisonCondition = new ComparisonCondition();
                        transferProperty(originalComparisonCondition, cloneComparisonCondition, ComparisonCondition.LeftOperandProperty);
                        transferProperty(originalComparisonCondition, cloneComparisonCondition, ComparisonCondition.RightOperandProperty);
                        transferProperty(originalComparisonCondition, cloneComparisonCondition, ComparisonCondition.OperatorProperty);
                        cloneConditionalExpression.Conditions.Add(cloneComparisonCondition);
                    }
                        );
                    cloneBehavior1.Condition = cloneConditionalExpression;
                }

                return cloneBehavior1;
            }

            #endregion

            return null;
        }
        #endregion

        #region メンバ変数
        /// <summary>
        /// A single converter instance is shared by both transferProperty overloads that handle
        /// expressions. It turns a dynamic resource expression read from a local value back into a
        /// DynamicResourceExtension.
        /// </summary>
        private static ResourceReferenceExpressionConverter _rreConverter = new ResourceReferenceExpressionConverter();
        #endregion

    }
}
