/*
 * Builds WPF menu trees from XML menu definitions and connects each entry to a command on the
 * browser view model. SetContextMenuItem checks the root node, clears the target menu, applies a
 * cached context-menu style and hands off to setMenuItemChildren. setMenuItemChildren walks Item,
 * ItemList and Separator elements recursively, skips entries whose windowType does not match the
 * view model or whose command ID is excluded, and trims trailing separators. Each Item first gets
 * a generic command looked up from its commandId text; setMenuItemCommand then routes the parsed
 * ID through per-group dispatchers that replace that command with a view-model command or add
 * IsChecked or IsEnabled bindings to view-model state. SetSplitButtonMenuItemChildren is a
 * separate public path that builds icon-and-text headers with no filtering or view-model wiring,
 * and the static menu style is the only state kept between calls.
 */
using System;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// コンテクストメニュー生成、メニューアイテム生成クラス。
    /// </summary>
    public static class CDtMenuItemCreater
    {
        /// <summary>
        /// メニュー用スタイル
        /// </summary>
        private static Style s_menuStyle;

        /// <summary>
        /// メニューの親アイテムにXMLからメニューアイテムを作成してセットする。
        /// </summary>
        /// <param name="i_xPathNavigable">利用者が 指定するメニュー情報を含んだ要素</param>
        /// <param name="i_rootMenu">メニューアイテム作成時の親となるメニュー</param>
        /// <param name="i_commands">作成対象から除外するコマンドID</param>
        /// <param name="i_browserViewModel">メインウインドウビューモデル</param>
        public static void SetContextMenuItem(
            IXPathNavigable i_xPathNavigable, 
            ItemsControl i_rootMenu, 
            IList<DtCommandId> i_commands, 
            IDtBrowserInnerViewModel i_browserViewModel)
        {
            // The argument is used as a DOM node, so an IXPathNavigable that is not an XmlNode,
            // such as an XPathDocument, becomes null here.
            var menuElement = i_xPathNavigable as XmlNode;
            // Only an XmlNode named exactly ContextMenus (case-sensitive) is accepted; any other
            // type or name returns silently before the menu is cleared, so the existing items stay
            // as they were.
            if ((menuElement == null) || (menuElement.Name.Equals("ContextMenus") == false))
            {
                return;
            }

            // A null target is a silent no-op as well: no log entry and no exception.
            if (i_rootMenu == null)
            {
                return;
            }


            //メニューを一度リセットする。
            if (0 < i_rootMenu.Items.Count)
            {
                // Clearing first turns every call into a full rebuild from the XML, so calling
                // again for the same menu replaces its entries instead of appending a second copy;
                // the Count test only avoids clearing a list that is already empty.
                i_rootMenu.Items.Clear();
            }

            // コンテキストメニューのときにスタイルを適応する。
            if (i_rootMenu is ContextMenu)
            {
                // Only ContextMenu targets get the style, and a MenuItem or other ItemsControl
                // root keeps its own. The value comes from getMenuStyle, so every context menu
                // after the first successful lookup shares one cached Style, and a null result
                // assigns a null Style.
                i_rootMenu.Style = getMenuStyle(i_browserViewModel);
            }

            // The children of the ContextMenus element become the root's items; nested ItemList
            // elements are handled by recursion inside this call.
            setMenuItemChildren(i_rootMenu, menuElement, i_commands, i_browserViewModel);
        }

        /// <summary>
        /// XMLからメニューアイテムを作成して追加する。
        /// </summary>
        /// <param name="i_parentMenuItem">メニューアイテム作成時の親となるメニューアイテム</param>
        /// <param name="i_menuElement">利用者が 指定するメニュー情報を含んだ要素</param>
        /// <param name="i_commands">作成対象から除外するコマンドID</param>
        /// <param name="i_browserViewModel">メインウインドウビューモデル</param>
        private static void setMenuItemChildren(
            ItemsControl i_parentMenuItem, 
            IXPathNavigable i_menuElement,
            IList<DtCommandId> i_commands,
            IDtBrowserInnerViewModel i_browserViewModel)
        {
            // ValidateArgument is reached only when the argument is null, and whatever it returns
            // replaces the argument before the loop uses it.
            if (i_parentMenuItem == null) { i_parentMenuItem = CDtBrowserUtility.ValidateArgument<ItemsControl>(i_parentMenuItem, "i_parentMenuItem"); }
            // The view model is needed for every element, because its Type drives windowType
            // matching and each Item's command wiring reads its sub-view-models.
            if (i_browserViewModel == null) { i_browserViewModel = CDtBrowserUtility.ValidateArgument<IDtBrowserInnerViewModel>(i_browserViewModel, "i_browserViewModel"); }

            // Children are read in document order, so menu order follows the XML. For the root
            // call the node is the ContextMenus element, and for recursive calls it is an ItemList
            // element.
            foreach (var child in (i_menuElement as XmlElement).ChildNodes)
            {
                string glossaryID;
                XmlElement element = child as XmlElement;

                // Comments, whitespace and text nodes among the children are not XmlElement
                // instances and are skipped.
                if (element == null)
                {
                    continue;
                }

                // Item
                if (element.Name.Equals("Item"))
                {
                    // Each entry carries its own windowType attribute, which is matched against
                    // the view model's Type. A mismatch drops the entry before its commandId is
                    // parsed, so a non-matching entry with an unparsable commandId does not throw.
                    if (!CDtUIViewModelUtility.MatchXmlConfigurationFileWindowType(
                        element.GetAttribute("windowType"),
                        i_browserViewModel.Type))
                    {
                        continue;
                    }

                    // The commandId text is parsed into DtCommandId by enum name or numeric value.
                    // Text that is neither makes Enum.Parse throw ArgumentException, which nothing
                    // here catches; the exception leaves SetContextMenuItem with only the items
                    // added before it.
                    var commandId = (DtCommandId)System.Enum.Parse(typeof(DtCommandId), element.GetAttribute("commandId"));
                    // Exclusion compares parsed enum values, so an ID in i_commands matches
                    // whether the XML spells it as a name or a number. A null list excludes
                    // nothing.
                    if ((i_commands != null) && (i_commands.Contains(commandId)))
                    {
                        continue;
                    }

                    var newMenuItem = new MenuItem();

                    // The label's glossary ID is the trimmed first attribute of the element's last
                    // child node. Each Item must therefore end with a child element that has at
                    // least one attribute, or this lookup throws.
                    glossaryID = element.LastChild.Attributes[0].Value.Trim();
                    // For the four glossary IDs recognised by checkPdfOpenApplicationContextMenu,
                    // the header is built by CDtUIViewModelUtility from that ID together with a
                    // second glossary ID instead of being read directly from resources.
                    if (checkPdfOpenApplicationContextMenu(glossaryID))
                    {
                        newMenuItem.Header = CDtUIViewModelUtility.GetPdfApplicationOpenContextMenuHeader(glossaryID, "GL_BSR_0002_0144");
                    }
                    else
                    {
                        // A plain resource lookup: a missing key or a non-string resource leaves
                        // the header null, so the item shows no text rather than failing.
                        newMenuItem.Header = Application.Current.Resources[glossaryID] as string;
                    }

                    // The generic command is looked up from the raw commandId text first.
                    // setMenuItemCommand may replace it; IDs that no dispatcher handles, and
                    // branches that only add bindings, such as the four sort-key items, keep this
                    // command.
                    newMenuItem.Command = CDtMenuItemCommandsManager.GetMenuItemCommand(element.GetAttribute("commandId"));
                    Binding newMenuItemBinding = new Binding();
                    // The binding has no Path, so its value is the attribute text itself,
                    // converted to bool for IsCheckable; the attribute therefore has to read true
                    // or false.
                    newMenuItemBinding.Source = element.GetAttribute("isCheckable");
                    newMenuItem.SetBinding(MenuItem.IsCheckableProperty, newMenuItemBinding);

                    // This must run after the generic command is assigned so that the view-model
                    // command chosen there wins. Swapping the two steps would discard it.
                    setMenuItemCommand(commandId, i_browserViewModel, newMenuItem);

                    // The item is added to the parent only after its header, command and bindings
                    // are all set.
                    i_parentMenuItem.Items.Add(newMenuItem);
                    continue;
                }

                // ItemList
                if (element.Name.Equals("ItemList"))
                {
                    // An ItemList is filtered by windowType like an Item, but it has no commandId
                    // and is never excluded through i_commands.
                    if (!CDtUIViewModelUtility.MatchXmlConfigurationFileWindowType(
                        element.GetAttribute("windowType"),
                        i_browserViewModel.Type))
                    {
                        continue;
                    }

                    MenuItem parentMenuItem = new MenuItem();
                    glossaryID = element.LastChild.Attributes[0].Value.Trim();
                    // Submenu headers come from a plain resource lookup; the PDF-application
                    // header path used for Items does not apply here.
                    parentMenuItem.Header = Application.Current.Resources[glossaryID] as string;
                    // The submenu is attached before its children are built. If every child is
                    // filtered out, the empty submenu still remains in the parent with its header.
                    i_parentMenuItem.Items.Add(parentMenuItem);
                    // Recursion passes the same exclusion list and view model, so filtering
                    // applies at every depth, and the nested call also trims trailing separators
                    // from its own submenu.
                    setMenuItemChildren(parentMenuItem, element, i_commands, i_browserViewModel);
                    continue;
                }

                // Separator
                if (element.Name.Equals("Separator"))
                {
                    // A separator is added only after at least one item and never directly after
                    // another separator, so leading and doubled separators cannot appear; trailing
                    // ones are removed after the loop. Example: Separator, A, Separator,
                    // Separator, B, Separator yields A, separator, B.
                    if (i_parentMenuItem.Items.Count != 0)
                    {
                        if (!(i_parentMenuItem.Items[i_parentMenuItem.Items.Count - 1] is Separator))
                        {
                            // The windowType test runs last, and a non-matching separator is
                            // simply not added, so it never blocks a later matching one. A
                            // filtered-out Item between two separators cannot double them either:
                            // A, Separator, B (other window type), Separator, C yields A,
                            // separator, C.
                            if (CDtUIViewModelUtility.MatchXmlConfigurationFileWindowType(
                                element.GetAttribute("windowType"),
                                i_browserViewModel.Type))
                            {
                                Separator newSeparator = new Separator();
                                i_parentMenuItem.Items.Add(newSeparator);
                            }
                        }
                    }
                    // A Separator element ends its iteration here whether or not one was added.
                    // Element names other than Item, ItemList and Separator match none of the
                    // three tests and are ignored.
                    continue;
                }
            }

            // mLastItemがSeparatorならRemove
            removeLastSeparator(i_parentMenuItem);
        }

        /// <summary>
        /// 親メニューアイテムの末尾に有る Separator を削除する処理
        /// </summary>
        /// <param name="i_parentMenuItem">メニューアイテム作成時の親となるメニューアイテム</param>
        private static void removeLastSeparator(ItemsControl i_parentMenuItem)
        {
            // The loop walks backwards from the end and stops at the first item that is not a
            // Separator, so only a trailing run is removed. Removing at the current index does not
            // shift the lower indexes still to be visited. Example: [A, sep, sep] removes indexes
            // 2 and 1, then stops at A. An empty list skips the loop, and a list holding only
            // separators is emptied.
            for (int index = i_parentMenuItem.Items.Count - 1; (0 <= index); index--)
            {
                var item = i_parentMenuItem.Items[index];
                var separator = item as Separator;

                if (separator == null)
                {
                    break;
                }

                i_parentMenuItem.Items.RemoveAt(index);
            }
        }

        /// <summary>
        /// メニューにコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // 表示メニュー
            if (DtCommandId.CommandId_103026.Equals(i_commandId) ||
                DtCommandId.CommandId_103027.Equals(i_commandId) ||
                DtCommandId.CommandId_103012.Equals(i_commandId) ||
                DtCommandId.CommandId_103015.Equals(i_commandId) ||
                DtCommandId.CommandId_103014.Equals(i_commandId) ||
                DtCommandId.CommandId_103013.Equals(i_commandId) ||
                DtCommandId.CommandId_103020.Equals(i_commandId) ||
                DtCommandId.CommandId_102004.Equals(i_commandId) ||
                DtCommandId.CommandId_103023.Equals(i_commandId) ||
                DtCommandId.CommandId_103022.Equals(i_commandId))
            {
                // The groups tested in this method share no IDs, so their order does not change
                // which dispatcher runs. In this display group, the four sort-key IDs only gain an
                // IsChecked binding and keep the generic command.
                setDisplayMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // ナビファイルリスト
            if (DtCommandId.CommandId_105008.Equals(i_commandId) ||
                DtCommandId.CommandId_105011.Equals(i_commandId) ||
                DtCommandId.CommandId_105012.Equals(i_commandId) ||
                DtCommandId.CommandId_101007.Equals(i_commandId) ||
                DtCommandId.CommandId_101001.Equals(i_commandId) ||
                DtCommandId.CommandId_101032.Equals(i_commandId) ||
                DtCommandId.CommandId_101008.Equals(i_commandId) ||
                DtCommandId.CommandId_101015.Equals(i_commandId) ||
                DtCommandId.CommandId_101016.Equals(i_commandId) ||
                DtCommandId.CommandId_105015.Equals(i_commandId) ||
                DtCommandId.CommandId_105022.Equals(i_commandId) ||
                DtCommandId.CommandId_106009.Equals(i_commandId) ||
                DtCommandId.CommandId_106010.Equals(i_commandId))
            {
                // Besides plain command assignments, the folder-monitor and the two auto-execution
                // entries in this group also get multi-bindings to Status.
                setNaviFileListMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // ライブラリ管理メニュー
            if (DtCommandId.CommandId_106002.Equals(i_commandId) ||
                DtCommandId.CommandId_101020.Equals(i_commandId) ||
                DtCommandId.CommandId_101021.Equals(i_commandId))
            {
                // Library and cabinet commands all come from the navigation view model.
                setLibraryManageMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // クリップボードメニュー
            if (DtCommandId.CommandId_102003.Equals(i_commandId) ||
                DtCommandId.CommandId_102002.Equals(i_commandId) ||
                DtCommandId.CommandId_102001.Equals(i_commandId) ||
                DtCommandId.CommandId_102005.Equals(i_commandId))
            {
                // Clipboard commands come from the file-list view model.
                setClipboardMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // 開くメニュー
            if (DtCommandId.CommandId_101002.Equals(i_commandId) ||
                DtCommandId.CommandId_105001.Equals(i_commandId) ||
                DtCommandId.CommandId_102006.Equals(i_commandId) ||
                DtCommandId.CommandId_101023.Equals(i_commandId) ||
                DtCommandId.CommandId_101025.Equals(i_commandId) ||
                DtCommandId.CommandId_101019.Equals(i_commandId))
            {
                // The open commands come from the file-list view model; one of them also sets a
                // CommandParameter.
                setOpenMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // PDFメニュー
            if (DtCommandId.CommandId_102007.Equals(i_commandId) ||
                DtCommandId.CommandId_101018.Equals(i_commandId) ||
                DtCommandId.CommandId_102008.Equals(i_commandId) ||
                DtCommandId.CommandId_102012.Equals(i_commandId) ||
                DtCommandId.CommandId_101024.Equals(i_commandId) ||
                DtCommandId.CommandId_101028.Equals(i_commandId) ||
                DtCommandId.CommandId_102013.Equals(i_commandId) ||
                DtCommandId.CommandId_101040.Equals(i_commandId) ||
                DtCommandId.CommandId_101041.Equals(i_commandId) ||
                DtCommandId.CommandId_101042.Equals(i_commandId))
            {
                // This group includes the preview-edit command and three rotate commands, which
                // exist only on a CDtMainWindowViewModel.
                setPdfMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // プロパティ メニュー
            if (DtCommandId.CommandId_101005.Equals(i_commandId) ||
                DtCommandId.CommandId_101033.Equals(i_commandId) ||
                DtCommandId.CommandId_101030.Equals(i_commandId) ||
                DtCommandId.CommandId_101031.Equals(i_commandId) ||
                DtCommandId.CommandId_101022.Equals(i_commandId) ||
                DtCommandId.CommandId_101027.Equals(i_commandId) ||
                DtCommandId.CommandId_103007.Equals(i_commandId))
            {
                // In the property group, commands come from three different sub-view-models, and
                // the edit entry also gets an IsChecked binding.
                setPropertyMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // ごみ箱メニュー
            if (DtCommandId.CommandId_101009.Equals(i_commandId) ||
                DtCommandId.CommandId_101010.Equals(i_commandId) ||
                DtCommandId.CommandId_101045.Equals(i_commandId))
            {
                // Recycle-bin commands come from the file-list view model.
                setRecycleBinMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // チェックイン管理
            if (DtCommandId.CommandId_104003.Equals(i_commandId) ||
                DtCommandId.CommandId_104004.Equals(i_commandId) ||
                DtCommandId.CommandId_104005.Equals(i_commandId) ||
                DtCommandId.CommandId_104008.Equals(i_commandId) ||
                DtCommandId.CommandId_104006.Equals(i_commandId) ||
                DtCommandId.CommandId_104007.Equals(i_commandId))
            {
                // Check-in commands come from the file-list view model.
                setCheckinManageMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // FaxScan
            if (DtCommandId.CommandId_105020.Equals(i_commandId) ||
                DtCommandId.CommandId_105024.Equals(i_commandId) ||
                DtCommandId.CommandId_105025.Equals(i_commandId) ||
                DtCommandId.CommandId_105017.Equals(i_commandId) ||
                DtCommandId.CommandId_105018.Equals(i_commandId) ||
                DtCommandId.CommandId_105019.Equals(i_commandId))
            {
                // Fax commands are split between the file-list and navigation view models.
                setFaxMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }

            // Thereforeシンクロナイズ
            if (DtCommandId.CommandId_105050.Equals(i_commandId))
            {
                // This is the last group. An ID outside every group reaches the end of the method
                // unchanged, keeping the command from CDtMenuItemCommandsManager.
                setThereforeMenuItemCommand(i_commandId, i_browserViewModel, io_menuItem);
                return;
            }
        }

        /// <summary>
        /// 表示メニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setDisplayMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // 昇順
            if (DtCommandId.CommandId_103026.Equals(i_commandId))
            {
                // The ascending item's check mark follows
                // Status.FileListData.ColumnConfig.IsAscend through CDtNullableBooleanConverter.
                // OneWay means clicking the item never writes IsAscend back; the sort itself is
                // left to SortAscendCommand.
                Binding binding = new Binding("ColumnConfig.IsAscend");
                binding.Source = i_browserViewModel.Status.FileListData;
                binding.NotifyOnSourceUpdated = true;
                binding.Mode = BindingMode.OneWay;
                binding.Converter = new Selnevel.elroVo.Editor.Binder.Editor.Converter.CDtNullableBooleanConverter();
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                io_menuItem.Command = i_browserViewModel.FileListViewModel.SortAscendCommand;
                return;
            }

            // 降順
            if (DtCommandId.CommandId_103027.Equals(i_commandId))
            {
                Binding binding = new Binding("ColumnConfig.IsAscend");
                binding.Source = i_browserViewModel.Status.FileListData;
                binding.NotifyOnSourceUpdated = true;
                binding.Mode = BindingMode.OneWay;
                // The source path is the same as for the ascending item, but the value goes
                // through a different converter, CDtBooleanNegativeConverter, so the descending
                // check state is derived from that same IsAscend value.
                binding.Converter = new Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter.CDtBooleanNegativeConverter();
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                io_menuItem.Command = i_browserViewModel.FileListViewModel.SortDescendCommand;
                return;
            }

            // ファイル名並べ替え
            if (DtCommandId.CommandId_103012.Equals(i_commandId))
            {
                // Only IsChecked is set for the four sort-key items. Their Command is the one
                // assigned from CDtMenuItemCommandsManager before this dispatcher ran.
                Binding binding = createSortKeyBind(i_browserViewModel, "Selnevel.elroVo.FileLeafName");
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                return;
            }

            // サイズ並べ替え
            if (DtCommandId.CommandId_103015.Equals(i_commandId))
            {
                Binding binding = createSortKeyBind(i_browserViewModel, "Selnevel.elroVo.FileSize");
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                return;
            }

            // 種類並べ替え
            if (DtCommandId.CommandId_103014.Equals(i_commandId))
            {
                Binding binding = createSortKeyBind(i_browserViewModel, "Selnevel.elroVo.FileExtension");
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                return;
            }

            // 更新日付並べ替え
            if (DtCommandId.CommandId_103013.Equals(i_commandId))
            {
                Binding binding = createSortKeyBind(i_browserViewModel, "Selnevel.elroVo.Modified");
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                return;
            }

            // 詳細表示設定
            if (DtCommandId.CommandId_103020.Equals(i_commandId))
            {
                // Each plain assignment from here to the end of the method replaces the generic
                // command from CDtMenuItemCommandsManager.
                io_menuItem.Command = i_browserViewModel.FileListViewModel.DetailedIndicationSetCommand;
                return;
            }

            // 全て選択
            if (DtCommandId.CommandId_102004.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.SelectAllCommand;
                return;
            }

            // 次の項目を選択
            if (DtCommandId.CommandId_103023.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.SelectNextCommand;
                return;
            }

            // 前の項目を選択
            if (DtCommandId.CommandId_103022.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.SelectPreviousCommand;
                return;
            }
        }
        
        /// <summary>
        /// ソートキーを利用して、メニューのチェック状態をブラウザのソートキーに同期するバインディングを作成
        /// </summary>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="i_key">ソートキー</param>
        /// <returns>バインディング</returns>
        private static Binding createSortKeyBind(IDtBrowserInnerViewModel i_browserViewModel, String i_key)
        {
            // Each call creates a new binding and a new converter, so the four sort items share no
            // binding objects. The converter receives the current ColumnConfig.SortKey as its
            // value and the item's key string as ConverterParameter, and OneWay keeps the menu
            // from writing SortKey.
            return new Binding("ColumnConfig.SortKey")
            {
                Source = i_browserViewModel.Status.FileListData,
                NotifyOnSourceUpdated = true,
                Mode = BindingMode.OneWay,
                Converter = new CDtSortKeyToIsCheckedConverter(),
                ConverterParameter = i_key
            };
        }

        /// <summary>
        /// ナビファイルリストメニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setNaviFileListMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // フォルダモニタ
            if (DtCommandId.CommandId_105008.Equals(i_commandId))
            {
                // The command is set first. IsChecked is then computed by
                // CDtItemToMonitorFolderCheckedConverter from three Status values in this order:
                // CurrentPane, SelectedFileListItems and the selected navigation node's
                // IsMonitorSettingFolder. A multi-binding converter receives its values by
                // position, so the Bindings.Add order must stay as it is.
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FolderMonitorCommand;
                MultiBinding multiBinding = new MultiBinding();
                multiBinding.Converter = new CDtItemToMonitorFolderCheckedConverter();
                multiBinding.Mode = BindingMode.OneWay;
                multiBinding.NotifyOnSourceUpdated = true;
                multiBinding.NotifyOnTargetUpdated = true;
                Binding bindingCurrentPane = new Binding("CurrentPane");
                bindingCurrentPane.Source = i_browserViewModel.Status;
                Binding bindingSelectedFileListItems = new Binding("SelectedFileListItems");
                bindingSelectedFileListItems.Source = i_browserViewModel.Status;
                Binding bindingIsMonitorSettingFolder = new Binding("SelectedNavigationNode.ViewItem.IsMonitorSettingFolder");
                bindingIsMonitorSettingFolder.Source = i_browserViewModel.Status;
                multiBinding.Bindings.Add(bindingCurrentPane);
                multiBinding.Bindings.Add(bindingSelectedFileListItems);
                multiBinding.Bindings.Add(bindingIsMonitorSettingFolder);
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, multiBinding);
                return;
            }

            // 自動実行フォルダ登録
            if (DtCommandId.CommandId_106009.Equals(i_commandId))
            {
                // Unlike the monitor entry, this multi-binding drives IsEnabled rather than
                // IsChecked. Its converter receives four values in the order CurrentPane,
                // SelectedFileListItems, IsSuspended and IsAutoExecutionFolder.
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FolderAutoExecutionCommand;
                MultiBinding multiBinding = new MultiBinding();
                multiBinding.Converter = new CDtItemToAutoExecutionFolderIsSuspendedConverter();
                multiBinding.Mode = BindingMode.OneWay;
                multiBinding.NotifyOnSourceUpdated = true;
                multiBinding.NotifyOnTargetUpdated = true;
                Binding bindingCurrentPane = new Binding("CurrentPane");
                bindingCurrentPane.Source = i_browserViewModel.Status;
                Binding bindingSelectedFileListItems = new Binding("SelectedFileListItems");
                bindingSelectedFileListItems.Source = i_browserViewModel.Status;
                Binding bindingIsSuspended = new Binding("SelectedNavigationNode.ViewItem.IsSuspended");
                bindingIsSuspended.Source = i_browserViewModel.Status;
                Binding bindingIsAutoExecutionFolder = new Binding("SelectedNavigationNode.ViewItem.IsAutoExecutionFolder");
                bindingIsAutoExecutionFolder.Source = i_browserViewModel.Status;
                multiBinding.Bindings.Add(bindingCurrentPane);
                multiBinding.Bindings.Add(bindingSelectedFileListItems);
                multiBinding.Bindings.Add(bindingIsSuspended);
                multiBinding.Bindings.Add(bindingIsAutoExecutionFolder);
                io_menuItem.SetBinding(MenuItem.IsEnabledProperty, multiBinding);
                return;
            }

            // 自動実行フォルダ解除
            if (DtCommandId.CommandId_106010.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FolderSuspendAutoExecutionCommand;
                // This entry has two multi-bindings: one decides IsEnabled from pane, selection
                // and the auto-execution flag, and the second decides IsChecked.
                MultiBinding enabledMultiBinding = new MultiBinding();
                // The enabled converter receives three values, in the order they are added below:
                // CurrentPane, SelectedFileListItems and IsAutoExecutionFolder.
                enabledMultiBinding.Converter = new CDtItemToAutoExecutionFolderIsCheckedConverter();
                enabledMultiBinding.Mode = BindingMode.OneWay;
                enabledMultiBinding.NotifyOnSourceUpdated = true;
                enabledMultiBinding.NotifyOnTargetUpdated = true;
                Binding bindingCurrentPane = new Binding("CurrentPane");
                bindingCurrentPane.Source = i_browserViewModel.Status;
                Binding bindingSelectedFileListItems = new Binding("SelectedFileListItems");
                bindingSelectedFileListItems.Source = i_browserViewModel.Status;
                Binding bindingIsAutoExecutionFolder = new Binding("SelectedNavigationNode.ViewItem.IsAutoExecutionFolder");
                bindingIsAutoExecutionFolder.Source = i_browserViewModel.Status;
                enabledMultiBinding.Bindings.Add(bindingCurrentPane);
                enabledMultiBinding.Bindings.Add(bindingSelectedFileListItems);
                enabledMultiBinding.Bindings.Add(bindingIsAutoExecutionFolder);
                io_menuItem.SetBinding(MenuItem.IsEnabledProperty, enabledMultiBinding);

                MultiBinding checkedMultiBinding = new MultiBinding();
                checkedMultiBinding.Converter = new CDtItemToIsSuspendedIsCheckedConverter();
                checkedMultiBinding.Mode = BindingMode.OneWay;
                checkedMultiBinding.NotifyOnSourceUpdated = true;
                checkedMultiBinding.NotifyOnTargetUpdated = true;
                Binding bindingIsSuspended = new Binding("SelectedNavigationNode.ViewItem.IsSuspended");
                bindingIsSuspended.Source = i_browserViewModel.Status;
                // The three Binding objects built for the enabled multi-binding are added again
                // here, followed by IsSuspended, so the checked converter receives the same first
                // three values plus a fourth.
                checkedMultiBinding.Bindings.Add(bindingCurrentPane);
                checkedMultiBinding.Bindings.Add(bindingSelectedFileListItems);
                checkedMultiBinding.Bindings.Add(bindingIsAutoExecutionFolder);
                checkedMultiBinding.Bindings.Add(bindingIsSuspended);
                // The item is checked while the auto-execution folder is suspended.
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, checkedMultiBinding);
                return;
            }

            // 要強調表示
            if (DtCommandId.CommandId_105011.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FilesSetEmphasisCommand;
                return;
            }

            // 要強調表示解除
            if (DtCommandId.CommandId_105012.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FilesCancelEmphasisCommand;
                return;
            }

            // ショートカット作成
            if (DtCommandId.CommandId_101007.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.ShortcutCreateCommand;
                return;
            }

            // フォルダ作成
            if (DtCommandId.CommandId_101001.Equals(i_commandId) ||
                DtCommandId.CommandId_101032.Equals(i_commandId))
            {
                // Two IDs share one navigation-view-model command, so items created from either
                // behave the same.
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.FolderCreateCommand;
                return;
            }

            // 削除
            if (DtCommandId.CommandId_101008.Equals(i_commandId))
            {
                // Deletion goes to the file-list view model when one exists and otherwise to the
                // navigation view model. The choice is fixed when the menu is built, not when the
                // item is clicked.
                if (i_browserViewModel.FileListViewModel != null)
                {
                    io_menuItem.Command = i_browserViewModel.FileListViewModel.ItemDeleteCommand;
                }
                else
                {
                    io_menuItem.Command = i_browserViewModel.NavigationViewModel.ItemDeleteCommand;
                }

                return;
            }

            // エクスポート
            if (DtCommandId.CommandId_101015.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.ItemExportCommand;
                return;
            }

            // 印刷
            if (DtCommandId.CommandId_101016.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.ItemPrintCommand;
                return;
            }

            // アノテーション変換開始
            if (DtCommandId.CommandId_105015.Equals(i_commandId) ||
                DtCommandId.CommandId_105022.Equals(i_commandId))
            {
                // Both annotation-conversion IDs map to the navigation view model's command.
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.AnnotationConvertCommand;
                return;
            }
        }
        
        /// <summary>
        /// ライブラリ管理メニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setLibraryManageMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // ライブラリ管理
            if (DtCommandId.CommandId_106002.Equals(i_commandId))
            {
                // Library and cabinet commands live on the navigation view model, not on the file
                // list.
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.LibraryManageCommand;
                return;
            }

            // キャビネット接続
            if (DtCommandId.CommandId_101020.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.CabinetConnectCommand;
                return;
            }

            // キャビネット切断
            if (DtCommandId.CommandId_101021.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.CabinetDisconnectCommand;
                return;
            }
        }

        /// <summary>
        /// クリップボードメニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setClipboardMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // 貼り付け
            if (DtCommandId.CommandId_102003.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.PasteCommand;
                return;
            }

            // コピー
            if (DtCommandId.CommandId_102002.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.CopyCommand;
                return;
            }

            // 切り取り
            if (DtCommandId.CommandId_102001.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.CutCommand;
                return;
            }

            // 複製
            if (DtCommandId.CommandId_102005.Equals(i_commandId) && i_browserViewModel.FileListViewModel != null)
            {
                // Duplicate is the only clipboard entry guarded by a FileListViewModel null test.
                // When that test fails, no branch matches and the item keeps the command from
                // CDtMenuItemCommandsManager.
                io_menuItem.Command = i_browserViewModel.FileListViewModel.DuplicateCommand;
                return;
            }
        }

        /// <summary>
        /// 開くメニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setOpenMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // 開く
            if (DtCommandId.CommandId_101002.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.ExecuteItemCommand;
                return;
            }

            // アノテーションを開く
            if (DtCommandId.CommandId_105001.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.OpenAnnotationCommand;
                return;
            }

            // バインダーを開く
            if (DtCommandId.CommandId_102006.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.OpenBinderCommand;
                // The binder command is given true as its CommandParameter; the other open
                // commands get no parameter.
                io_menuItem.CommandParameter = true;
                return;
            }

            // 読み取り専用で開く
            if (DtCommandId.CommandId_101023.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.OpenReadonlyCommand;
                return;
            }

            // PDFアプリケーションで開く
            if (DtCommandId.CommandId_101025.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.OpenPdfApplicationCommand;
                return;
            }

            // ファイルの場所を開く
            if (DtCommandId.CommandId_101019.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.LocationOfFileOpenCommand;
                return;
            }
        }

        /// <summary>
        /// PDFメニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setPdfMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // The cast yields null when the view model is not a CDtMainWindowViewModel; only the
            // ribbon-backed commands below use it.
            CDtMainWindowViewModel mainWindowViewModel = i_browserViewModel as CDtMainWindowViewModel;

            // 分割PDF作成
            if (DtCommandId.CommandId_102007.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.PdfDivideCommand;
                return;
            }

            // PDF変換
            if (DtCommandId.CommandId_101018.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.PdfConvertCommand;
                return;
            }

            // 分割PDF 1Page単位分割
            if (DtCommandId.CommandId_102008.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.PdfOnePageDivideCommand;
                return;
            }

            // PDF反転
            if (DtCommandId.CommandId_102012.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.PdfReversalCommand;
                return;
            }

            // 1つのPDFに変換
            if (DtCommandId.CommandId_101024.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.PdfConvertToOneCommand;
                return;
            }

            // 詳細を設定してPDF変換
            if (DtCommandId.CommandId_101028.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.PdfConvertSetDetailsCommand;
                return;
            }

            // プレビュー編集開始
            if (DtCommandId.CommandId_102013.Equals(i_commandId))
            {
                // Without a main-window view model, preview edit and the three rotate entries
                // return without any assignment and keep the command from
                // CDtMenuItemCommandsManager.
                if (mainWindowViewModel != null)
                {
                    io_menuItem.Command = mainWindowViewModel.RibbonViewModel.RibbonHomeTabViewModel.PreviewEditStartCommand;
                }

                return;
            }

            // 全ての項目を左に回転するコマンド
            if (DtCommandId.CommandId_101040.Equals(i_commandId))
            {
                if (mainWindowViewModel != null)
                {
                    io_menuItem.Command = mainWindowViewModel.RibbonViewModel.RibbonHomeTabViewModel.AllPagesRotateLeftCommand;
                }

                return;
            }

            // 全ての項目を180度回転するコマンド
            if (DtCommandId.CommandId_101041.Equals(i_commandId))
            {
                if (mainWindowViewModel != null)
                {
                    io_menuItem.Command = mainWindowViewModel.RibbonViewModel.RibbonHomeTabViewModel.AllPagesRotate180Command;
                }

                return;
            }

            // 全ての項目を右に回転するコマンド
            if (DtCommandId.CommandId_101042.Equals(i_commandId))
            {
                if (mainWindowViewModel != null)
                {
                    io_menuItem.Command = mainWindowViewModel.RibbonViewModel.RibbonHomeTabViewModel.AllPagesRotateRightCommand;
                }

                return;
            }
        }

        /// <summary>
        /// スプリットボタン用のメニューアイテムをXMLから作成して追加する。
        /// </summary>
        /// <param name="i_parentMenuItem">ItemList配下に作成するMenuItem</param>
        /// <param name="i_menuElement">対象のitemsリストが格納されたIXPathNavigable</param>
        public static void SetSplitButtonMenuItemChildren(ItemsControl i_parentMenuItem, IXPathNavigable i_menuElement)
        {
            // メニューアイテムの親要素、もしくはメニューの要素情報が無ければ、エラーであることをログに記録し終了する。
            if ((i_parentMenuItem == null) || (i_menuElement == null))
            {
                // The log names one argument. When both are null, i_menuElement is reported
                // because it is tested second and overwrites the default name.
                String argument = "i_parentMenuItem";

                if (i_menuElement == null)
                {
                    argument = "i_menuElement";
                }

                // The method logs at level 1 with the method name built through CIwLogger and
                // returns without adding anything; no exception is thrown.
                CDtDefines.Logger.LogComment(
                    1u,
                    "{0} is null at {1}.",
                    argument,
                    "CDtMenuItemCreater." + CIwLogger.GetMethodName("SetSplitButtonMenuItemChildren"));
                return;
            }

            // Unlike setMenuItemChildren, no windowType filter, command exclusion or separator
            // handling is applied, and the parent's existing items are not cleared. Separator and
            // other element names match neither branch and are ignored.
            foreach (var child in (i_menuElement as XmlElement).ChildNodes)
            {
                XmlElement element = child as XmlElement;

                if (element == null)
                {
                    continue;
                }

                // Itemタグは、メニューアイテムを一個作成して親要素に登録する。
                if (element.Name.Equals("Item"))
                {
                    MenuItem newMenuItem = new MenuItem();
                    String commandID = element.GetAttribute("commandId");
                    // The command comes from CDtMenuItemCommandsManager alone; no view model is
                    // involved, so no bindings to browser state are added.
                    newMenuItem.Command = CDtMenuItemCommandsManager.GetMenuItemCommand(commandID);
                    Binding newMenuItemBinding = new Binding();
                    // This is the same Path-less binding as for context-menu items: the
                    // isCheckable attribute text itself becomes the IsCheckable value.
                    newMenuItemBinding.Source = element.GetAttribute("isCheckable");
                    newMenuItem.SetBinding(MenuItem.IsCheckableProperty, newMenuItemBinding);

                    // The header is a horizontal panel holding an optional icon on the left,
                    // followed by the label text.
                    StackPanel indexPanel = new StackPanel();
                    indexPanel.Orientation = Orientation.Horizontal;

                    try
                    {
                        // The commandId attribute must be a decimal number here. Text that is not
                        // a number raises FormatException, which is caught below, so such an item
                        // gets no icon but still gets its label and is added.
                        Int32 commandIDValue = Convert.ToInt32(commandID, System.Threading.Thread.CurrentThread.CurrentCulture);

                        // コマンド 803004, 803005 以外はイメージをスタックパネルに登録する。
                        if ((commandIDValue != Convert.ToInt32(DtCommandId.CommandId_803004, System.Threading.Thread.CurrentThread.CurrentCulture)) &&
                            (commandIDValue != Convert.ToInt32(DtCommandId.CommandId_803005, System.Threading.Thread.CurrentThread.CurrentCulture)))
                        {
                            // This is reached for every numeric commandId except 803004 and
                            // 803005. Those two are matched by converting the enum values to their
                            // underlying integers, and they get a text-only header.
                            Image image = new Image();

                            // イメージを作成してみて、CreateImageがnullでなければ、スタックパネルにイメージを登録する。
                            CDtBrowserImageUtility.CreateRibbonImage(image, element.GetAttribute("image"));

                            if (image == null)
                            {
                                image = new Image();
                                image.Width = 16;
                                image.Height = 16;
                            }

                            // A right margin of 3 separates the icon from the label text.
                            image.Margin = new Thickness(0, 0, 3, 0);

                            indexPanel.Children.Add(image);
                        }
                    }

                    // 例外発生時にログを一行残して、処理は継続する
                    catch (System.FormatException exception)
                    {
                        // Each of the four caught exception types is logged, and the item
                        // continues without an icon; any other exception type propagates to the
                        // caller.
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.OverflowException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.NotSupportedException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.ArgumentNullException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }

                    var newTextBlock = new TextBlock();
                    // The label lookup follows the same rule as for context-menu items: the first
                    // attribute of the last child, resolved through application resources, giving
                    // null when the key is missing. It runs outside the try, so a malformed label
                    // child is not caught.
                    var glossaryID = element.LastChild.Attributes[0].Value.Trim();
                    newTextBlock.Text = Application.Current.Resources[glossaryID] as string;
                    newTextBlock.VerticalAlignment = VerticalAlignment.Center;

                    indexPanel.Children.Add(newTextBlock);

                    newMenuItem.Header = indexPanel;

                    // メニューアイテムを登録する
                    i_parentMenuItem.Items.Add(newMenuItem);
                }

                // ItemListタグは、新たなメニューアイテムを作成し親メニューアイテムに登録する。
                else if (element.Name.Equals("ItemList"))
                {
                    // An ItemList in a split button gets an icon slot without any command-ID test
                    // and without a try/catch around image creation.
                    MenuItem parentMenuItem = new MenuItem();

                    StackPanel indexPanel = new StackPanel();
                    indexPanel.Orientation = Orientation.Horizontal;

                    Image image = new Image();

                    // イメージを作成してみて、CreateImageがnullでなければ、スタックパネルにイメージを登録する。
                    CDtBrowserImageUtility.CreateRibbonImage(image, element.GetAttribute("image"));

                    if (image == null)
                    {
                        image = new Image();
                        image.Width = 16;
                        image.Height = 16;
                    }

                    image.Margin = new Thickness(0, 0, 3, 0);

                    indexPanel.Children.Add(image);

                    var newTextBlock = new TextBlock();
                    var glossaryID = element.LastChild.Attributes[0].Value.Trim();
                    newTextBlock.Text = Application.Current.Resources[glossaryID] as string;
                    newTextBlock.VerticalAlignment = VerticalAlignment.Center;

                    indexPanel.Children.Add(newTextBlock);

                    parentMenuItem.Header = indexPanel;

                    // メニューアイテムを登録する
                    i_parentMenuItem.Items.Add(parentMenuItem);

                    // 再帰処理で子のメニューアイテムを作成し、親のメニューの子に登録する。
                    SetSplitButtonMenuItemChildren(parentMenuItem, element);
                }
            }
        }

        /// <summary>
        /// プロパティメニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setPropertyMenuItemCommand(
            DtCommandId i_commandId,
            IDtBrowserInnerViewModel i_browserViewModel,
            MenuItem io_menuItem)
        {
            //名称変更
            if (DtCommandId.CommandId_101005.Equals(i_commandId) ||
                DtCommandId.CommandId_101033.Equals(i_commandId))
            {
                // Both rename IDs pick the file-list command when a file list exists and the
                // navigation command otherwise. The branches in this method do not return, but the
                // IDs are distinct, so at most one branch matches per call.
                if (i_browserViewModel.FileListViewModel != null)
                {
                    io_menuItem.Command = i_browserViewModel.FileListViewModel.RenameStartCommand;
                }
                else
                {
                    io_menuItem.Command = i_browserViewModel.NavigationViewModel.RenameStartCommand;
                }
            }

            //メモ編集
            if (DtCommandId.CommandId_101030.Equals(i_commandId))
            {
                // Memo editing, memo deletion and folder-colour change come from the file-list
                // view model.
                io_menuItem.Command = i_browserViewModel.FileListViewModel.MemoEditCommand;
            }

            //メモ削除
            if (DtCommandId.CommandId_101031.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.MemoDeleteCommand;
            }

            //編集
            if (DtCommandId.CommandId_101022.Equals(i_commandId))
            {
                // The edit entry's check mark is bound to Status.IsEditProperty with no Mode set,
                // so the direction is the IsChecked property's default, unlike the OneWay sort
                // bindings.
                Binding binding = new Binding("IsEditProperty");
                binding.Source = i_browserViewModel.Status;
                io_menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                // The edit and undo commands come from PropertyPaneViewModel rather than from the
                // file-list or navigation view models.
                io_menuItem.Command = i_browserViewModel.PropertyPaneViewModel.PropertyEditCommand;
            }

            //元に戻す
            if (DtCommandId.CommandId_101027.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.PropertyPaneViewModel.PropertyUndoCommand;
            }

            //表示色変更
            if (DtCommandId.CommandId_103007.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FolderColorChangeCommand;
            }
        }

        /// <summary>
        /// ごみ箱メニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setRecycleBinMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            //ごみ箱を空にする
            if (DtCommandId.CommandId_101009.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.RecycleBinEmptyCommand;
                return;
            }

            //ごみ箱の項目を戻す
            if (DtCommandId.CommandId_101010.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.RecycleBinItemPutBackCommand;
                return;
            }

            //ごみ箱内でフィルタ
            if (DtCommandId.CommandId_101045.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.RecycleBinFilterCommand;
                return;
            }
        }

        /// <summary>
        /// チェックイン管理メニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setCheckinManageMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // チェックアウト
            if (DtCommandId.CommandId_104003.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FileCheckoutCommand;
                return;
            }

            // チェックアウトの取消し
            if (DtCommandId.CommandId_104004.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FileCheckoutCancelCommand;
                return;
            }

            // チェックイン
            if (DtCommandId.CommandId_104005.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FileCheckinCommand;
                return;
            }

            // ファイルアップロード
            if (DtCommandId.CommandId_104008.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FileUploadCommand;
                return;
            }

            // バージョンリストを開く
            if (DtCommandId.CommandId_104006.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FileVersionListShowCommand;
                return;
            }

            // チェックアウトフォルダを空にする
            if (DtCommandId.CommandId_104007.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.CheckOutFolderEmptyCommand;
                return;
            }
        }

        /// <summary>
        /// FaxScanメニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setFaxMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // 選択したアイテムを再送信する
            if (DtCommandId.CommandId_105020.Equals(i_commandId))
            {
                // The first two fax commands belong to the file list; totals and department
                // subtree add, edit and delete are on the navigation view model.
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FaxResendCommand;
                return;
            }

            // 送信先リスト
            if (DtCommandId.CommandId_105024.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.FileListViewModel.FaxRecipientListCommand;
                return;
            }

            // FAX 集計
            if (DtCommandId.CommandId_105025.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.FaxTotalCountCommand;
                return;
            }

            // 部署追加
            if (DtCommandId.CommandId_105017.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.FaxSubTreeAddCommand;
                return;
            }

            // 部署編集
            if (DtCommandId.CommandId_105018.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.FaxSubTreeEditCommand;
                return;
            }

            // 部署削除
            if (DtCommandId.CommandId_105019.Equals(i_commandId))
            {
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.FaxSubTreeDeleteCommand;
                return;
            }
        }

        /// <summary>
        /// Thereforeメニューに対しコマンドを登録
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="io_menuItem">メニューアイテム</param>
        /// <remarks>
        /// ViewModelの規定に伴い、CommandはViewModelに記載する。XMLファイルでコマンドを指定しているためViewModelのコマンドを割り当てる
        /// </remarks>
        private static void setThereforeMenuItemCommand(
            DtCommandId i_commandId, 
            IDtBrowserInnerViewModel i_browserViewModel, 
            MenuItem io_menuItem)
        {
            // 分類体系検索ダイアログ表示
            if (DtCommandId.CommandId_105050.Equals(i_commandId))
            {
                // The single ID in this group maps to the navigation view model's category-search
                // dialog command.
                io_menuItem.Command = i_browserViewModel.NavigationViewModel.ShowCategorySearchDialogCommand;
                return;
            }
        }

        /// <summary>
        /// PDFアプリケーションで開くメニューかチェックする
        /// </summary>
        /// <param name="i_glossaryID">メニュー項目のグロサリID</param>
        /// <returns>
        /// true: PDFアプリケーションで開く メニュー
        /// false: PDFアプリケーションで開く メニュー 以外
        /// </returns>
        private static Boolean checkPdfOpenApplicationContextMenu(String i_glossaryID)
        {
            // A null ID returns false. Matching is ordinal and case-insensitive against four fixed
            // glossary IDs, so a differently cased ID in the XML still selects the PDF-application
            // header.
            if (i_glossaryID != null)
            {
                if (i_glossaryID.Equals("GL_BSR_0002_1183", StringComparison.OrdinalIgnoreCase) ||
                    i_glossaryID.Equals("GL_BSR_0002_1184", StringComparison.OrdinalIgnoreCase) ||
                    i_glossaryID.Equals("GL_BSR_0002_1185", StringComparison.OrdinalIgnoreCase) ||
                    i_glossaryID.Equals("GL_BSR_0002_1194", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// メニュー用スタイルを取得する
        /// </summary>
        /// <param name="i_uiElement">UI要素</param>
        /// <returns>スタイル</returns>
        private static Style getMenuStyle(IDtBrowserInnerViewModel i_uiElement)
        {
            // s_menuStyle is static, so the first successful lookup is reused for every later
            // context menu in the process, whichever view model asks for it.
            if (s_menuStyle != null)
            {
                return s_menuStyle;
            }

            // A null view model skips the lookup, so the field stays null and the caller assigns a
            // null Style.
            if (i_uiElement != null)
            {
                // TryFindResource on the view model looks up MenuStyle_ContextMenu. A missing key
                // or a non-Style resource leaves the field null, so the lookup is attempted again
                // on the next call instead of being cached.
                s_menuStyle = i_uiElement.TryFindResource("MenuStyle_ContextMenu") as Style;
            }

            return s_menuStyle;
        }
    }
}
