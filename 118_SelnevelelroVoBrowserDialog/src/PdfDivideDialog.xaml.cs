/*
 * Asks how a divided PDF file, or a file divided one page at a time, is to be handled, offering
 * reserve and not-reserve radio buttons plus the m_hideDialog check box. The constructor picks the
 * case from the dialog data, checks and focuses the radio button that matches the stored system
 * setting, and fills in the message with the file name. OK copies the choices into the system
 * settings and saves them only when a value changed. Cancel and the title-bar close leave the
 * settings untouched, and the closing handler logs the reserve choice and the result.
 */
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using System.Reflection;
using System.ComponentModel;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// PDF分割ファイルの保持可否を行うダイアログです。
    /// </summary>
    public sealed partial class CDtPdfDivideDialog : CDtDialogBase
    {
        /// <summary>
        /// Only an explicit false gives NotReserved. A null IsChecked counts as Reserve.
        /// </summary>
        private DtReservedType ReservedFileType
        {
            get 
            {
                // Read only by the closing log.
                DtReservedType type = DtReservedType.Reserve;
                if( false == this.m_reservedItem.IsChecked )
                {
                    type = DtReservedType.NotReserved; 
                }
                return type;
            }
            
        }

        /// <summary>
        /// 分割ファイルの非表示ファイルの場合はtrue、1ページ分割ファイルの非表示ファイルの場合はfalse
        /// </summary>
        private bool? m_isDivide;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPdfDivideDialog( CDtDialogData i_dialogData )
            : base( i_dialogData )
        {
            // ★アプリケーション全体で共通するリソースを取得して、
            // ダイアログ内でリソースを使われるようになる
            this.Resources.MergedDictionaries.Add( CDtSharedDictionaryManager.SharedDictionary );
            this.InitializeComponent();

            // 個別ダイアログデータの取得
            object[] indiData = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            // Exactly two elements are required, a file name and a bool?. Any other shape leaves
            // the controls in their initial state and m_isDivide null.
            if ( null != indiData && 2 == indiData.Length )
            {
                // メッセージを表示しない「@chekc」はデフォルトでオフ
                m_hideDialog.IsChecked = false;
                // m_hideDialog was just unchecked regardless of any stored value, and resourceKey
                // receives the message key chosen by the branch below.
                string resourceKey = string.Empty;

                // 分割ファイルか、1ページ分割ファイルか判定
                this.m_isDivide = indiData[ 1 ] as bool?;
                // indiData[1] as bool? gives null for anything but a boxed bool, and null counts
                // as false here. For example, a boxed true takes the divided-file branch, while a
                // boxed false or a string takes the one-page branch.
                if( this.m_isDivide.HasValue && this.m_isDivide.Value )
                {
                    resourceKey = @"GL_FLV_0034_0002";
                    // 値を初期値セットする
                    if( CDtUserSettings.SystemSettingXmlDocument.IsReservedDivideFile )
                    {
                        // The stored flag decides which button starts checked, and focus goes to
                        // that same button. Both buttons are set explicitly so that exactly one is
                        // checked.
                        this.m_reservedItem.IsChecked = true;
                        this.m_reservedItem.Focus();
                        this.m_notReservedItem.IsChecked = false;
                    }
                    else
                    {
                        this.m_reservedItem.IsChecked = false;
                        this.m_notReservedItem.IsChecked = true;
                        this.m_notReservedItem.Focus();
                    }
                }
                else
                {
                   // タイトルが   「GL_FLV_0034_0010=「1ページごとに分割されたファイル」ファイルの扱いが決まっていません」
                    this.Title = CDtBrowserLocalizeData.Instance.GetProperty( @"GL_FLV_0034_0010" );
                    // メッセージが @"GL_FLV_0034_0011に{0}は1ページごとに分割されたファイルです。分割ファイルは/u応指定できませんので、通常ファイルまたは非表示ファイルのいずれかの扱いを選択して/uください。" 
                    resourceKey = @"GL_FLV_0034_0011";
                    // 値を初期値セットする
                    if( CDtUserSettings.SystemSettingXmlDocument.IsReservedOnePageUnitDivideFile )
                    {
                        // Same preselection as above, driven by the one-page setting instead.
                        this.m_reservedItem.IsChecked = true;
                        this.m_reservedItem.Focus();
                        this.m_notReservedItem.IsChecked = false;
                    }
                    else
                    {
                        this.m_reservedItem.IsChecked = false;
                        this.m_notReservedItem.IsChecked = true;
                        this.m_notReservedItem.Focus();
                    }
                }
                // メッセージに表示されているファイル名を個別ダイアログデータから取得
                string fileName = indiData[ 0 ] as string;
                // fileName is null when element 0 is not a string. It is handed to GetProperty
                // together with the key chosen above.
                this.m_divideFileText.Text = CDtBrowserLocalizeData.Instance.GetProperty( resourceKey, fileName );
            }
        }
        #region イベントハンドラ

        /// <summary>
        /// OKボタン押下イベントハンドラ。
        /// </summary>
        private void okButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            // Settings are written before Result and Close, so the closing handler sees OK and
            // leaves it unchanged.
            this.setSystemSettingXmlDocument();
            this.Result = DtBrowserDialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancelボタン押下イベントハンドラ。
        /// </summary>
        private void cancelButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            // Cancel writes no settings.
            this.Result = DtBrowserDialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// ×ボタンクリックイベントハンドラ。
        /// </summary>
        private void windowClosingEventHandler( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // The start and end logs bracket judgeCloseButtonClicked, and the end log reports the
            // final Result.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null );
                this.judgeCloseButtonClicked();
            }
            finally
            {
                // Logged in finally, so the reserve choice is recorded on every close, whether OK
                // was pressed or not.
                CDtDefines.Logger.LogCommand( false, this.ToString(), "ReservedFileType[{0}]", this.ReservedFileType );
                CDtDefines.Logger.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result={0}", this.Result );
            }
        }

        /// <summary>
        /// ×ボタンがクリックされているかを判定する。
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            if( DtBrowserDialogResult.None == this.Result )
            {
                // A close with no button result, such as the title-bar ×, becomes Cancel.
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// 今回入力された値で、SystemSettingXmlDocumentの値を変更する
        /// </summary>
        private void setSystemSettingXmlDocument()
        {
            // Set when any written flag differs from its stored value, and the file is saved only
            // in that case.
            bool changeSettingFlag = false;

            // Same case split as the constructor, so a null m_isDivide goes to the one-page
            // settings. A null IsChecked counts as unchecked here.
            if( this.m_isDivide.HasValue && this.m_isDivide.Value)
            {
                // Each flag is compared with its stored value before being overwritten, so writing
                // the value it already had does not trigger a save.
                if( this.m_reservedItem.IsChecked.HasValue && this.m_reservedItem.IsChecked.Value )
                {
                    //DT10対応_不具合 #18143 Start
                    if (CDtUserSettings.SystemSettingXmlDocument.IsReservedDivideFile == false)
                    {
                        changeSettingFlag = true;
                    }

                    CDtUserSettings.SystemSettingXmlDocument.IsReservedDivideFile = true;
                    //DT10対応_不具合 #18143 End
                }
                else
                {
                    //DT10対応_不具合 #18143 Start
                    if(CDtUserSettings.SystemSettingXmlDocument.IsReservedDivideFile == true)
                    {
                        changeSettingFlag = true;
                    }

                    CDtUserSettings.SystemSettingXmlDocument.IsReservedDivideFile = false;
                    //DT10対応_不具合 #18143 End
                }

                // The check box state is stored directly into this case's message flag.
                if( this.m_hideDialog.IsChecked.HasValue && this.m_hideDialog.IsChecked.Value )
                {
                    //DT10対応_不具合 #18143 Start
                    if (CDtUserSettings.SystemSettingXmlDocument.IsDocumentDivideMessage == false)
                    {
                        changeSettingFlag = true;
                    }
                    CDtUserSettings.SystemSettingXmlDocument.IsDocumentDivideMessage = true;
                    //DT10対応_不具合 #18143 End
                }
                else
                {
                    //DT10対応_不具合 #18143 Start
                    if (CDtUserSettings.SystemSettingXmlDocument.IsDocumentDivideMessage == true)
                    {
                        changeSettingFlag = true;
                    }
                    CDtUserSettings.SystemSettingXmlDocument.IsDocumentDivideMessage = false;
                    //DT10対応_不具合 #18143 End
                }
            }
            else
            {
                // In the one-page case the same two writes go to the one-page flags.
                if( this.m_reservedItem.IsChecked.HasValue && this.m_reservedItem.IsChecked.Value )
                {
                    //DT10対応_不具合 #18143 Start
                    if (CDtUserSettings.SystemSettingXmlDocument.IsReservedOnePageUnitDivideFile == false)
                    {
                        changeSettingFlag = true;
                    }
                    CDtUserSettings.SystemSettingXmlDocument.IsReservedOnePageUnitDivideFile = true;
                    //DT10対応_不具合 #18143 End
                }
                else
                {
                    //DT10対応_不具合 #18143 Start
                    if (CDtUserSettings.SystemSettingXmlDocument.IsReservedOnePageUnitDivideFile == true)
                    {
                        changeSettingFlag = true;
                    }
                    CDtUserSettings.SystemSettingXmlDocument.IsReservedOnePageUnitDivideFile = false;
                    //DT10対応_不具合 #18143 End
                }
                if( this.m_hideDialog.IsChecked.HasValue && this.m_hideDialog.IsChecked.Value )
                {
                    //DT10対応_不具合 #18143 Start
                    if (CDtUserSettings.SystemSettingXmlDocument.IsOnePageUnitDivideMessage == false)
                    {
                        changeSettingFlag = true;
                    }
                    CDtUserSettings.SystemSettingXmlDocument.IsOnePageUnitDivideMessage = true;
                    //DT10対応_不具合 #18143 End
                }
                else
                {
                    //DT10対応_不具合 #18143 Start
                    if (CDtUserSettings.SystemSettingXmlDocument.IsOnePageUnitDivideMessage == true)
                    {
                        changeSettingFlag = true;
                    }
                    CDtUserSettings.SystemSettingXmlDocument.IsOnePageUnitDivideMessage = false;
                    //DT10対応_不具合 #18143 End
                }
            }

            //DT10対応_不具合 #18143 Start
            if (changeSettingFlag)
            {
                // For example, if reserve is stored as true and the message flag as false, and the
                // user keeps reserve and leaves the box unchecked, nothing differs and no save
                // happens. A CDtBrowserXmlSaveException is caught and dropped, so OK still closes
                // with the in-memory settings changed.
                try
                {
                    //DT10対応_不具合 #18143 End
                    CDtUserSettings.SaveSystemSettingSettingFile();
                }
                catch (CDtBrowserXmlSaveException)
                {
                }
            }
        }

        #endregion
    }
}
