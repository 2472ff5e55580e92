/*
 * Modal dialog that lists the print templates from CDtPrintTemplateManager and lets the user pick
 * one. ShowTemplateSelectDialog fills the list, preselects the default template and shows the
 * window. OK or a left double-click on the selected row wraps the chosen CDtPrintTemplate in a
 * CDtTemplateItem and stores it in SelectedTempateItem, which callers read after an OK result.
 * Changing the selection enables OK and shows that template's setting strings in the side list
 * view. The static helpers query the same manager without opening the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    /// <summary>
    /// テンプレート選択ダイアログ
    /// </summary>
    public partial class CDtTemplateSelectDialog : Window
    {
        /// <summary>
        /// 対象ウィンドウタイトル
        /// </summary>
        private string m_windowtitle { get; set; }

        /// <summary>
        /// 選択されたテンプレート
        /// </summary>
        public CDtTemplateItem SelectedTempateItem { get; set; }

        /// <summary>
        /// CDtTemplateSelectDialogの新しいインスタンスを生成 します。
        /// </summary>
        public CDtTemplateSelectDialog()
        {
            try
            {
                DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // ダイアログ上の用語をiWDTで統一するためのリソースを読み込む
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_binder_editor.xaml");

                // Runs after the glossary dictionary is merged into the application resources, so
                // resource lookups made while the XAML loads can find those terms.
                InitializeComponent();
            }
            catch (Exception e)
            {
                DtExDefine.LOGGER.LogErrorException(e);
                // Whatever failed is only logged; the caller always receives
                // CDtTemplateDialogInitializeFailedException instead of the original exception
                // type.
                throw new CDtTemplateDialogInitializeFailedException();
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テンプレート選択ダイアログを表示する
        /// </summary>
        /// <param name="i_window">オーナー設定時はウインドウを指定する</param>
        /// <returns>
        /// DtTemplateDialogResult.OK:OKで終了
        /// DtTemplateDialogResult.Cancel:Cancelで終了
        /// </returns>
        public DtTemplateDialogResult ShowTemplateSelectDialog( Window i_window )
        {
            try
            {
                DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                CDtWindowLocation.SetWindowStartupLocation(this, i_window);

                if (i_window != null)
                {
                    // With no owner, m_windowtitle keeps its previous value, which is null on a
                    // fresh dialog.
                    m_windowtitle = i_window.Title;
                }

                // Order matters: the list must be filled first, because SelectDefTemplate searches
                // its items and replaces the index 0 selection that getTemplList made.
                getTemplList();
                SelectDefTemplate();

                // This assigns i_window even when SetWindowStartupLocation cleared Owner because
                // that window was hidden; the startup location stays CenterScreen in that case.
                this.Owner = i_window;

                // ダイアログを表示
                var result = this.ShowDialog();

                // ShowDialog returns bool?: true maps to OK, false to Cancel, and a null result
                // reaches the throw below.
                if (result == true)
                {
                    return DtTemplateDialogResult.OK;
                }
                else if (result == false)
                {
                    return DtTemplateDialogResult.Cancel;
                }
                // ダイアログが正常に終了しなかったことを例外で知らせる
                throw new CDtTemplateDialogCloseFailedException();
            }
            catch (CDtTemplateDialogCloseFailedException i)
            {
                // Caught separately only so it is logged; both catch blocks rethrow the same
                // exception unchanged.
                DtExDefine.LOGGER.LogErrorException(i);
                throw;
            }
            catch (Exception e)
            {
                DtExDefine.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
		}

        /// <summary>
        /// OKボタンイベントハンドラ
        /// 選択されたダイアログ結果を返す
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">ルーティドまたはコマンドリソース</param>
        private void okButtonClickEventHander(object sender, RoutedEventArgs e)
        {
            try
            {
                // OK is enabled only while the list has a selection, as set by the
                // selection-changed handler, so SelectedItem is expected to be non-null here.
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("okButtonClickEventHander"));
                DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // ダイアログ正常終了(Windows.OK Click)
                this.DialogResult = true;

                // 選択されたテンプレートでダイアログを閉じる
                CDtPrintTemplate _item = (CDtPrintTemplate)m_templListBox.SelectedItem;
                SelectedTempateItem = new CDtTemplateItem(_item);
                
                this.Close();
            }
            catch (Exception ex)
            {
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancelボタンイベントハンドラ
        /// ダイアログ異常終了
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">ルーティドまたはコマンドリソース</param>
        private void cancelButtonClickEventHandler( object sender, RoutedEventArgs e )
        {      
            DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("cancelButtonClickEventHandler"));

            // ダイアログ異常終了
            this.DialogResult = false;
            // Setting DialogResult to false makes ShowTemplateSelectDialog return Cancel;
            // SelectedTempateItem is left as it was.
            this.Close();
        }

        /// <summary>
        /// デフォルトのテンプレートアイテムを取得する
        /// </summary>
        /// <returns>テンプレートアイテム生成結果</returns>
        public static CDtTemplateItem GetDefaultTemplate()
        {
            // Stays null when the manager has no default template, so callers must handle a null
            // result.
            CDtTemplateItem item = null;

            try
            {
                DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                CDtPrintTemplate _item = CDtPrintTemplateManager.GetDefaultItem();
                if(_item !=null)
                {
                    item = new CDtTemplateItem(_item);
                }
            }
            catch (Exception ex)
            {
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs on success and failure alike; when an exception is thrown, the logged
                // return value is null.
                DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", item);
            }

            return item;
        }

		/// <summary>
        /// 指定されたテンプレートアイテムを取得する
		/// </summary>
        /// <param name="i_fileName">テンプレートファイルパス</param>
        /// <returns>テンプレートアイテム生成結果</returns>
        public static CDtTemplateItem GetTemplateItemFromFileName(string i_fileName)
        {
            CDtTemplateItem item = null;

            try
            {
                DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileName);

                // A null or empty path returns null without querying the manager.
                if (!string.IsNullOrEmpty(i_fileName))
                {
                    // テンプレート実体取得
                    CDtPrintTemplate _item = CDtPrintTemplateManager.GetItemFromFileName(i_fileName, DtGetTemplateItemMode.Normal);
                    if (_item != null) { item = new CDtTemplateItem(_item); }
                }
            }
            catch (Exception ex)
            {
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", item);
            }

            return item;
		}

        /// <summary>
        /// 指定テンプレートが存在するかの確認
        /// </summary>
        /// <param name="i_fileName">テンプレートファイルパス</param>
        /// <returns>true：指定テンプレートが存在する / false：指定テンプレートが存在しない</returns>
        public static bool DoesExist( string i_fileName )
        {
            bool result = false;

            try
            {
                DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileName);

                // This uses the same lookup as GetTemplateItemFromFileName, so the result is true
                // exactly when that method would return an item; an empty path yields false.
                if (!string.IsNullOrEmpty(i_fileName))
                {
                    if (CDtPrintTemplateManager.GetItemFromFileName(i_fileName, DtGetTemplateItemMode.Normal) != null)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

		/// <summary>
		/// テンプレートリスト選択イベントハンドラ
		/// </summary>
		/// <param name="sender">呼び出し元</param>
		/// <param name="e">選択変更イベントデータ</param>
        private void TemplListBoxSelectionChangedEventHandler( object sender, SelectionChangedEventArgs e )
        {
			try
			{
				DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("TemplListBoxSelectionChangedEventHandler"));
				DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

				CDtPrintTemplate _item = (CDtPrintTemplate)m_templListBox.SelectedItem;

				// The list view's ItemsSource is not cleared here, so it keeps the previous
				// template's settings while nothing is selected.
				if (_item == null)
				{
					m_btnOK.IsEnabled = false;
				}
				else
				{
					m_btnOK.IsEnabled = true;

					IList<CDtSettingString> _itemsStr = _item.SettingsString;

					// The view is bound directly to the template's own list rather than to a copy
					// of it.
					m_templListView.ItemsSource = _itemsStr;
				}
			}
			catch (Exception ex)
			{
				DtExDefine.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

        /// <summary>
        /// ダイアログ表示直後の
        /// テンプレートリストへの項目登録
        /// </summary>
        private void getTemplList()
        {
            try
            {
                DtExDefine.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                System.Collections.ObjectModel.ReadOnlyCollection<CDtPrintTemplate> _items
                    = CDtPrintTemplateManager.GetList(DtGetTemplateItemMode.Normal);

                // Clearing first keeps repeated calls from adding the same templates twice.
                m_templListBox.Items.Clear();
                foreach (var _item in _items)
                {
                    m_templListBox.Items.Add(_item);
                }

                // 選択を１番目に設定(OKボタン有効化)
                if (_items.Count != 0)
                {
                    m_templListBox.SelectedIndex = 0;
                    m_templListBox.ScrollIntoView(m_templListBox.SelectedItem);
                    m_templListBox.Focus();
                }
            }
            catch (Exception ex)
            {
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

		/// <summary>
		/// テンプレートリストのダブルクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元</param>
		/// <param name="e">マウスボタンイベントデータ</param>
		private void m_templListBox_MouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			try
			{
				DtExDefine.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

				// Only the left button confirms; other buttons fall through without closing the
				// dialog.
				if (e.ChangedButton == MouseButton.Left)
				{
					var _item = (CDtPrintTemplate)m_templListBox.SelectedItem;

					if (_item != null)
					{
						// Confirms only when the ListBoxItem for the selection has focus, so a
						// double-click that does not land on the selected row leaves the dialog
						// open.
						if (((ListBoxItem)m_templListBox.ItemContainerGenerator.ContainerFromItem(m_templListBox.SelectedItem)).IsFocused)
						{
                            SelectedTempateItem = new CDtTemplateItem(_item);
                            // Matches the OK path, so ShowTemplateSelectDialog returns OK with
                            // SelectedTempateItem already set.
                            this.DialogResult = true;
							this.Close();
						}
					}
				}
			}
			catch (Exception ex)
			{
				DtExDefine.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				DtExDefine.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
			}
		}

        /// <summary>
        /// デフォルト生成テンプレートを選択する
        /// </summary>
        private void SelectDefTemplate()
        {
            try
            {
                DtExDefine.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // ファイルパス取得
                var _filePath = CDtPrintTemplateManager.GetDefaultItem().FilePath;
                int _selectIndex = 0;
                // This is a linear search by file path using ordinal string equality. With three
                // items and the default second, the loop breaks at 1 and that row is selected. If
                // nothing matches, the index reaches Count, GetItemAt throws, and the catch below
                // ends the method.
                for (_selectIndex = 0; _selectIndex <= m_templListBox.Items.Count; _selectIndex++)
                {
                    var item = (CDtPrintTemplate)m_templListBox.Items.GetItemAt(_selectIndex);
                    if (_filePath == item.FilePath)
                    {
                        break;
                    }
                }
                m_templListBox.SelectedIndex = _selectIndex;
                m_templListBox.ScrollIntoView(m_templListBox.SelectedItem);
                m_templListBox.Focus();
            }
            catch (Exception ex)
            {
                // The exception is logged but not rethrown, so a missing default template or no
                // match leaves the index 0 selection from getTemplList and the dialog still opens.
                DtExDefine.LOGGER.LogErrorException(ex);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
    }

    /// <summary>
    /// 終了方法
    /// </summary>
    public enum DtTemplateDialogResult
    {
        /// <summary>
        /// Default value; the dialogs shown here return only OK or Cancel.
        /// </summary>
        None,
        OK,
        Cancel,
    }
}
