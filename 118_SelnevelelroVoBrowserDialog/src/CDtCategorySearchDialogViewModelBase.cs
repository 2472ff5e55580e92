/*
 * Base for category search dialog view models. It turns an XML toolbar template into a list of
 * CDtToolBarButtonInfo entries, which the view binds through Buttons, and wires each button to a
 * command. A subclass supplies the template by overriding loadTemplate, maps command ids through
 * getToolBarButtonInfoCommand, and fills split-button menus in createToolBarSplitButton, where
 * setSplitButtonMenuItemChildren and setContextStyle are available. CreateToolBarItem drives the
 * whole build. The class also carries dialog state shared with the view, such as IsWindowClose and
 * ValidOperations, and Dispose clears the button list once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows.Input;
using Selnevel.elroVo.Browser.ViewModel.UI;
using System.Windows.Markup;
using Selnevel.iW.Common.Library.Log;
using System.Windows;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Category検索ダイアログのViewModel基本クラス。
    /// </summary>
    public class CDtCategorySearchDialogViewModelBase : CDtViewModelBase, IDisposable
    {
        #region プロパティ
        /// <summary>
        /// ButtonをビューからViewModelに渡すコレクション
        /// </summary>
        private Collection<CDtToolBarButtonInfo> m_buttons;
        /// <summary>
        /// ButtonをビューからViewModelに渡すコレクションを取得します。
        /// </summary>
        public Collection<CDtToolBarButtonInfo> Buttons
        {
            get
            {
                // Created on first read, so callers never see null and the view can bind before
                // the toolbar is built.
                if (m_buttons == null)
                {
                    m_buttons = new Collection<CDtToolBarButtonInfo>();
                }
                return m_buttons;
            }
        }

        /// <summary>
        /// ウィンドウの表示状態を保持
        /// </summary>
        private bool m_isWindowClose = false;
        /// <summary>
        /// ウィンドウの表示状態を取得、設定します。IsWindowCloseプロパティを取得、設定します。  
        /// </summary>
        /// <value>
        /// ウィンドウの閉じる場合は、true
        /// </value>
        public virtual bool IsWindowClose
        {
            get
            {
                return m_isWindowClose;
            }
            set
            {
                // Notifies only on a real change, so setting true twice raises one event.
                if (m_isWindowClose != value)
                {
                    m_isWindowClose = value;
                    NotifyPropertyChanged("IsWindowClose");
                }
            }
        }

        /// <summary>
        /// 有効操作一覧
        /// </summary>
        private IList<string> m_validOperations;
        /// <summary>
        /// 有効操作一覧を取得します。
        /// </summary>
        public IList<string> ValidOperations
        {
            get
            {
                // Also created lazily. If SetValidOperations was given null, a new empty list
                // replaces it on the next read.
                if (m_validOperations == null)
                {
                    m_validOperations = new List<string>();
                }
                return m_validOperations;
            }
        }

        /// <summary>
        /// 有効操作一覧を設定します。
        /// </summary>
        /// <param name="i_validOperations">
        /// 有効操作一覧
        /// </param>
        public void SetValidOperations(IList<string> i_validOperations)
        {
            // Keeps the caller's list itself rather than a copy, so later edits by the caller show
            // through ValidOperations.
            m_validOperations = i_validOperations;
        }

        /// <summary>
        /// ウィンドウのスタイルを取得、設定します。ContextStyleプロパティを取得、設定します。
        /// </summary>
        /// <value>
        /// ユーザー指定のウィンドウのスタイル。
        /// </value>
        public System.Windows.Style ContextStyle { get; protected set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [CLSCompliant(false)]
        public CDtCategorySearchDialogViewModelBase()
        {
        }
        #endregion

        #region インスタンスメソッド

        /// <summary>
        /// ダイアログテンプレートの文字列を取得します。
        /// </summary>
        /// <returns>
        /// ダイアログテンプレートの文字列
        /// </returns>
        public string GetRestrictsString()
        {
            return getNameRestricts();
        }
        /// <summary>
        /// ダイアログテンプレートの文字列を取得します。
        /// </summary>
        /// <returns>
        /// ダイアログテンプレートの文字列
        /// </returns>
        private string getNameRestricts()
        {
            XDocument defineDocument = loadTemplate();
            // XDocument.ToString leaves out the XML declaration, so it is prepended here. The
            // document from loadTemplate must therefore be non-null and carry a declaration.
            return defineDocument.Declaration.ToString() + defineDocument.ToString();
        }

        /// <summary>
        /// ダイアログテンプレートファイルを読み込みします。
        /// </summary>
        /// <returns>
        /// ダイアログレイアウト用XDocumentオブジェクト
        /// </returns>
        protected virtual XDocument loadTemplate()
        {
            // The base returns null, so a subclass must override this before CreateToolBarItem or
            // GetRestrictsString is used.
            return null;
        }

        /// <summary>
        /// ツールバーを生成する
        /// </summary>
        protected void CreateToolBarItem()
        {
            // The try/finally logs the method end on every exit, including the early return and
            // any parse exception that propagates.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateToolBarItem"), null);
                string toolbarXml = GetRestrictsString();
                XmlDocument toolbarDocument = new XmlDocument();
                // The text is parsed again as an XmlDocument because the helper calls below
                // receive XmlElement nodes from it.
                toolbarDocument.LoadXml(toolbarXml);
                XmlNode defineElem = toolbarDocument.DocumentElement;
                // A root other than ToolBars leaves Buttons unchanged.
                if (!defineElem.Name.Equals("ToolBars"))
                {
                    return;
                }
                // Only element children named ToolBarItem or Separator are used, and comments,
                // text and other names are skipped. Entries are appended, so a second call adds a
                // second set to Buttons.
                foreach (Object item in defineElem.ChildNodes)
                {
                    XmlElement ch = item as XmlElement;
                    if (ch != null)
                    {
                        if (ch.Name.Equals("ToolBarItem"))
                        {
                            CDtToolBarButtonInfo buttonInfo = CDtUIViewModelUtility.CreateCategorySearchDialogToolBarButtonInfo(ch);
                            // ButtonKind selects the wiring. "1" gets just a command and "3" gets
                            // a split menu plus a command. "4" also routes every menu item through
                            // the button's command. Any other kind is added without a command.
                            if (buttonInfo.ButtonKind.Equals("1"))
                            {
                                buttonInfo.Command = this.getToolBarButtonInfoCommand(buttonInfo.Id);
                            }
                            else if (buttonInfo.ButtonKind.Equals("3"))
                            {
                                this.createToolBarSplitButton(buttonInfo);
                                buttonInfo.Command = this.getToolBarButtonInfoCommand(buttonInfo.Id);
                            }
                            else if (buttonInfo.ButtonKind.Equals("4"))
                            {
                                this.createToolBarSplitButton(buttonInfo);
                                buttonInfo.Command = this.getToolBarButtonInfoCommand(buttonInfo.Id);
                                // Headers built by setSplitButtonMenuItemChildren have this shape:
                                // a horizontal StackPanel with an Image followed by the TextBlock
                                // whose text becomes the command parameter.
                                if (buttonInfo.ContextMenu != null && buttonInfo.ContextMenu.HasItems)
                                {
                                    foreach (System.Windows.Controls.MenuItem miItem in buttonInfo.ContextMenu.Items)
                                    {
                                        // Every item's command is replaced by the button's own, so
                                        // all items go through one command and the parameter tells
                                        // which one was chosen. The header must be a StackPanel
                                        // with a TextBlock among its children.
                                        miItem.Command = getToolBarButtonInfoCommand(buttonInfo.Id);
                                        miItem.CommandParameter = (miItem.Header as StackPanel).Children.OfType<TextBlock>().First().Text;
                                    }
                                }
                            }
                            Buttons.Add(buttonInfo);
                        }
                        else if (ch.Name.Equals("Separator"))
                        {

                            CDtToolBarButtonInfo separator = CDtUIViewModelUtility.CreateToolBarSeparatorInfo(ch);
                            Buttons.Add(separator);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateToolBarItem"), null);
            }
        }

        #region createToolBarSplitButton Virtual メソッド

        /// <summary>
        /// ツールバー分割ボタンを生成する
        /// </summary>
        /// <param name="io_toolBarButtonInfo">
        /// ツールバーボタン情報
        /// </param>
        protected virtual void createToolBarSplitButton(CDtToolBarButtonInfo io_toolBarButtonInfo)
        {
            //基底クラスはここに処理を記述しない
        }

        #endregion

        /// <summary>
        /// Splitボタン子ノードのメニュー設定
        /// </summary>
        /// <param name="i_parentMenuItem">
        /// 親メニュー
        /// </param>
        /// <param name="i_menuElement">
        /// メニュー要素
        /// </param>
        public void setSplitButtonMenuItemChildren(ItemsControl i_parentMenuItem, IXPathNavigable i_menuElement)
        {
            // If either argument is null, a caution is logged and no items are added.
            if (i_parentMenuItem == null || i_menuElement == null)
            {
                string arugemntName = "i_parentMenuItem";
                if (i_menuElement == null)
                {
                    arugemntName = "i_menuElement";
                }
                else
                {
                    arugemntName = "i_menuToolBarItemManager";
                }
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "{0} is null at {1}.", arugemntName, "CDtMenuItemCreater." + CIwLogger.GetMethodName("setSplitButtonMenuItemChildren"));
                return;
            }
            XmlElement toolBarItemelem = i_menuElement as XmlElement;
            // Only child elements named Item become menu entries, and they are added in document
            // order.
            foreach (Object item in toolBarItemelem.ChildNodes)
            {
                XmlElement ch = item as XmlElement;
                if (ch != null && ch.Name.Equals("Item"))
                {
                    // Each item has its own try, so a bad item is logged and skipped while the
                    // rest are still added. Only the four exception types below are caught; any
                    // other exception propagates.
                    try
                    {
                        MenuItem mItem = new MenuItem();
                        // A missing commandId attribute reads as an empty string and throws
                        // FormatException, which skips the item. For example, commandId="12"
                        // yields 12, which is then looked up through getToolBarButtonInfoCommand.
                        int commandId = Convert.ToInt32(ch.GetAttribute("commandId"), System.Threading.Thread.CurrentThread.CurrentCulture);
                        mItem.Command = this.getToolBarButtonInfoCommand(commandId);
                        StackPanel mpanel = new StackPanel();
                        mpanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        Image img = new Image();
                        CDtBrowserImageUtility.CreateImage(img, ch.GetAttribute("image"));
                        if (img == null)
                        {
                            img = new Image();
                            img.Width = 16;
                            img.Height = 16;
                        }
                        // A right margin of 3 separates the icon from the label text.
                        img.Margin = new System.Windows.Thickness(0, 0, 3, 0);
                        mpanel.Children.Add(img);
                        TextBlock txt = new TextBlock();
                        // The label key is the trimmed value of the first attribute on the item's
                        // last child node, looked up in the application resources. A missing key
                        // or a resource that is not a string leaves the text null.
                        string test = ch.LastChild.Attributes[0].Value.Trim();
                        txt.Text = Application.Current.Resources[test.ToString()] as  string;
                        txt.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        mpanel.Children.Add(txt);
                        mItem.Header = mpanel;
                        i_parentMenuItem.Items.Add(mItem);
                    }
                    catch (FormatException fe)
                    {
                        CDtDefines.Logger.LogErrorException(fe);
                    }
                    catch (OverflowException oe)
                    {
                        CDtDefines.Logger.LogErrorException(oe);
                    }
                    catch (NotSupportedException nse)
                    {
                        CDtDefines.Logger.LogErrorException(nse);
                    }
                    catch (ArgumentNullException ane)
                    {
                        CDtDefines.Logger.LogErrorException(ane);
                    }
                }
            }
        }

        /// <summary>
        /// ツールバーボタンのコマンドを設定します。
        /// </summary>
        /// <param name="i_toolBarInfoId">
        /// コマンドID
        /// </param>
        /// <returns>
        /// コマンド
        /// </returns>
        protected virtual ICommand getToolBarButtonInfoCommand(int i_toolBarInfoId)
        {
            //基底クラスはここに処理を記述しない
            return null;
        }

        /// <summary>
        /// 親画面のスタイルを継承します。
        /// </summary>
        /// <param name="io_toolBarButtonInfo">
        /// ツールバー
        /// </param>
        protected void setContextStyle(CDtToolBarButtonInfo io_toolBarButtonInfo)
        {
            System.Windows.Style style = this.ContextStyle;
            // Nothing happens without both a ContextStyle and a button. When both exist, the
            // button must already have a ContextMenu.
            if (style != null && io_toolBarButtonInfo != null)
            {
                io_toolBarButtonInfo.ContextMenu.Style = style;
            }
        }

        #region IDisposable メンバー

        #region Id IDisposable.Dispose() メソッド

        /// <summary>
        /// インスタンスを解放します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// アンマネージオブジェクトの解放処理を実施します。
        /// </summary>
        /// <param name="disposing">
        /// 解放処理フラグ
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposedValue flag turns repeat calls into no-ops, so Buttons is cleared at most
            // once, and only when disposing is true.
            if (!this.disposedValue)
            {
                if (disposing && this.m_buttons != null)
                {
                    this.m_buttons.Clear();
                }
                this.disposedValue = true;
            }
        }
        #endregion

        #endregion

        #region メンバ変数
        /// <summary>
        /// 破棄済みか
        /// </summary>
        private bool disposedValue = false;

        #endregion
        #endregion
    }
}
