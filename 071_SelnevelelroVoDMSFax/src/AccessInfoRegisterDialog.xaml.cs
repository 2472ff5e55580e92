namespace Selnevel.elroVo.DMS.Fax
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.IO;
  using System.Security;
  using System.Windows;
  using Selnevel.elroVo.Common.Data;
  using Selnevel.elroVo.Common.Utility;
  using Selnevel.elroVo.DMS.Exception;
  using Selnevel.elroVo.DMS.Utility;
  using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
  using Selnevel.elroVo.Library.UI;
  using Forms = System.Windows.Forms;

  /// <summary>
  /// This class represents common access information dialog.
  /// </summary>
  public sealed partial class CDtAccessInfoRegisterDialog : Window
  {
    /// <summary>
    /// Name of fax folder.
    /// </summary>
    internal const string FAX_FOLDER_NAME = "Fax";

    /// <summary>
    /// A number shown in the caption for each active span.
    /// </summary>
    private IDictionary<DtActiveSpan, int> m_activeSpanTable;

    /// <summary>
    /// A string to display active span.
    /// </summary>
    private IDictionary<DtActiveSpan, string> m_activeSpanDiplayTable;

    /// <summary>
    /// Does folder created by this dialog? 
    /// </summary>
    private bool m_isFolderCreated;

    /// <summary>
    /// Descripted default cabinet name of my document folder.
    /// </summary>
    private string m_defaultCabinetName = string.Empty;

    /// <summary>
    /// Descripted Cabinet Path.
    /// </summary>
    private string m_cabinetPath = string.Empty;

    /// <summary>
    /// <para>A string to display, which is before number of month.</para>
    /// </summary>
    private string m_activeSpanCaption = string.Empty;

    /// <summary>
    /// <para>Initializes a new instance of the
    /// <see cref="CDtAccessInfoRegisterDialog"/> class.</para>
    /// </summary>
    /// <exception cref="CDtDMSException">
    /// <para>The argument 'i_glResourceDic' is null.</para>
    /// </exception>
    public CDtAccessInfoRegisterDialog(ResourceDictionary i_glResourceDic)
    {
      try
      {
        CDtLogging.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
          + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

        // The check runs before any control is created, so a null argument leaves the window
        // unbuilt.
        if (i_glResourceDic == null)
        {
          throw CDtDMSException.NewInstance(
            "CDtAccessInfoRegisterDialog:Argument parameter is null");
        }

        this.ButtonOkClickedInspector = new CDtSafetyInspector();
        this.BrowseDialogRunOverInspector = new CDtSafetyInspector();

        this.InitializeComponent();

        this.SelectedPath = string.Empty;

        CDtLogging.LogComment("InitializeComponent End.");

        // The merged dictionary must be added before the resource lookups below, because
        // FindResource throws when the key cannot be found.
        this.Resources.MergedDictionaries.Add(i_glResourceDic);

        this.m_defaultCabinetName = this.getResourceMessage("GL_FLV_0018_0020");
        // The caption has to be loaded before setActiveSpanBox runs, since selecting the default
        // item raises SelectionChanged, which formats this caption.
        this.m_activeSpanCaption = this.getResourceMessage("GL_LIB_0004_0012");

        this.TextBlockExplanation.Text = 
          this.getResourceMessage("GL_LIB_0004_0005", FAX_FOLDER_NAME);

        // Selecting the default item here also fills ActiveSpanText through
        // activeSpanBox_SelectionChanged.
        this.setActiveSpanBox();

        // The cabinet path is still empty at this point, so this always disables OK until a
        // location is given.
        this.changeOKButtonEnabled();
      }
      finally
      {
        // The end of the function is logged even when the constructor throws.
        CDtLogging.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name 
          + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// <para>Gets the access information created by this dialog.</para>
    /// <para>This is null if the dialog was canceled.</para>
    /// </summary>
    public CDtLibraryAccessInfo AccessInformation
    {
      get;
      private set;
    }

    /// <summary>
    /// <para>Gets or sets a default value for this dialog.</para>
    /// <para>Gets a new instance built from the current cabinet path and the default name.</para>
    /// <para>Setting it fills the folder location from the given library root path.</para>
    /// </summary>
    public CDtLibraryAccessInfo DefaultAccessInformation
    {
      get
      {
        // A new instance is built on each call from the current state. It has an empty root path
        // until a location is entered.
        CDtLibraryAccessInfo accessInfo = new CDtLibraryAccessInfo()
        {
          LibraryRootPath = this.m_cabinetPath,
          DisplayName = this.m_defaultCabinetName,
        };

        return accessInfo;
      }

      set
      {
        // A null value or an empty root path leaves the location untouched.
        if (value == null || string.IsNullOrEmpty(value.LibraryRootPath))
        {
          return;
        }

        try
        {
          var targetId = value.LibraryRootPath;
          // The parent of the converted path becomes the location, and the TextChanged handler
          // adds the fax folder name back. For example, "C:\Data\Fax" gives "C:\Data", which turns
          // into the cabinet path "C:\Data\Fax" again.
          string path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(targetId);
          this.TextBoxFolderLocation.Text = Path.GetDirectoryName(path);
        }
        catch (ArgumentException ex)
        {
          CDtLogging.LogErrorException(ex);
        }
        catch (IOException ex)
        {
          CDtLogging.LogErrorException(ex);
        }
      }
    }

    /// <summary>
    /// <para>Gets or sets a Safety Inspector for the OK button.</para>
    /// </summary>
    public CDtSafetyInspector ButtonOkClickedInspector { get; set; }

    /// <summary>
    /// <para>Gets or sets a Safety Inspector for Executing other Run Over.</para>
    /// </summary>
    public CDtSafetyInspector BrowseDialogRunOverInspector { get; set; }

    /// <summary>
    /// <para>Gets or sets a Instance for <see cref="CDtLibraryValidator"/>.</para>
    /// <para>This is used to Set the User Definition Validator Class Instance.</para>
    /// </summary>
    internal CDtLibraryValidator LibraryValidator { get; set; }

    /// <summary>
    /// <para>Gets or sets the selected folder path.</para>
    /// </summary>
    internal string SelectedPath { get; set; }

    /// <summary>
    /// Gets or sets an active span.
    /// </summary>
    internal DtActiveSpan ActiveSpan
    {
      get
      {
        var activeSpanBox = this.ActiveSpanBox.SelectedItem as System.Windows.Controls.ComboBoxItem;

        if (activeSpanBox == null)
        {
          // Months12 is used when nothing is selected, for example after SetEditSetting(false)
          // clears the selection. This matches the item selected by default.
          return DtActiveSpan.Months12;
        }

        return (DtActiveSpan)activeSpanBox.Tag;
      }

      set
      {
        // If no item carries the given span, the selection stays as it was. ItemsSource is set in
        // the constructor, so it is not null afterwards.
        foreach (object item in this.ActiveSpanBox.ItemsSource)
        {
          if (value == (DtActiveSpan)((System.Windows.Controls.ComboBoxItem)item).Tag)
          {
            this.ActiveSpanBox.SelectedItem = item;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Gets a display table of active span. Key is active span.
    /// </summary>
    internal IDictionary<DtActiveSpan, string> ActiveSpanDisplayTable
    {
      get
      {
        return this.m_activeSpanDiplayTable;
      }
    }

    /// <summary>
    /// This routine is used for setting the Display.
    /// </summary>
    /// <param name="i_isConnect">
    /// The server is connected or not.
    /// </param>
    internal void SetEditSetting(bool i_isConnect)
    {
      // A read-only location makes buttonOK_Click skip validation and folder creation.
      this.TextBoxFolderLocation.IsReadOnly = true;
      this.TextBoxFolderLocation.Background = SystemColors.ControlBrush;
      this.ButtonBrowse.IsEnabled = false;

      if (!i_isConnect)
      {
        // Clearing the selection does not update ActiveSpanText, because the SelectionChanged
        // handler returns early on null. That is why the text is hidden.
        this.ActiveSpanBox.SelectedItem = null;
        this.ActiveSpanBox.IsEnabled = false;
        this.ActiveSpanText.Visibility = Visibility.Hidden;
        // Setting the location text later still raises TextChanged, which re-enables OK when the
        // path is not empty. This method therefore has to run after DefaultAccessInformation is
        // assigned.
        this.ButtonOK.IsEnabled = false;
      }
    }

    /// <summary>
    /// Delete created folder.
    /// </summary>
    internal void DeleteCreatedFolder()
    {
      // Only a folder that this dialog created is removed.
      if (this.m_isFolderCreated)
      {
        try
        {
          // The delete is not recursive. If the folder has contents, an IOException is thrown and
          // logged, and the folder is kept.
          Directory.Delete(this.m_cabinetPath);
        }
        catch (ArgumentException ex)
        {
          CDtLogging.LogErrorException(ex);
        }
        catch (UnauthorizedAccessException ex)
        {
          CDtLogging.LogErrorException(ex);
        }
        catch (IOException ex)
        {
          CDtLogging.LogErrorException(ex);
        }
      }
    }

    /// <summary>
    /// <para>If Read only is false for a Folder Path TextBox, 
    /// the Browse button gets the focus.</para>
    /// <para>If Read only is true for a Folder Path TextBox, the focus is set 
    /// to the active span combo or the Cancel button.</para>
    /// </summary>
    /// <param name="sender">An original dialog.</param>
    /// <param name="e">Event arguments.</param>
    private void WindowLoadedHandler(object sender, RoutedEventArgs e)
    {
      if (this.TextBoxFolderLocation.IsReadOnly)
      {
        if (this.ActiveSpanBox.IsEnabled)
        {
          this.ActiveSpanBox.Focus();
        }
        else
        {
          this.ButtonCancel.Focus();
        }
      }
      else
      {
        this.ButtonBrowse.Focus();
      }
    }

    /// <summary>
    /// Updates the cabinet path when the folder location text changes.
    /// </summary>
    /// <param name="sender">An original TextBox.</param>
    /// <param name="e">Event arguments.</param>
    private void textBoxFolderLocation_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
      this.updateCabinetTextBox(this.TextBoxFolderLocation.Text.Trim());
    }

    /// <summary>
    /// <para>The process operation (OK button launch processing) when 
    /// button OK on the dialog of Access Information is clicked.</para>
    /// </summary>
    /// <param name="sender">An original button.</param>
    /// <param name="e">Event arguments.</param>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      CDtLogging.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
        "Operated Dialog = [{0}]", this.Title);

      // m_cabinetPath was built from the trimmed location text.
      var inputCabinetPath = this.m_cabinetPath;
      var filteredCabinetName = inputCabinetPath.Trim();

      try
      {
        if (!this.TextBoxFolderLocation.IsReadOnly)
        {
          // Path validation runs only when the inspector asks for it.
          if (this.ButtonOkClickedInspector.IHaveToDoValidFolderPath
            && !CDtLibraryValidator.IsValidLibraryPath(inputCabinetPath, this))
          {
            return;
          }

          // The else branch also runs when creation is not requested or the folder already exists.
          // In both cases the folder's access rights are checked.
          if (this.ButtonOkClickedInspector.IHaveToDoCreateFolder
            && !Directory.Exists(filteredCabinetName))
          {
            // Returning keeps the dialog open when the user declines or creation fails.
            this.m_isFolderCreated = createFolder(filteredCabinetName);
            if (!this.m_isFolderCreated)
            {
              return;
            }
          }
          else if (!CDtLibraryValidator.HasAuthorization(filteredCabinetName))
          {
            CDtMessageBoxHelper.ShowMessageBox(
              false, "MG_FHL_0011", filteredCabinetName, "DMF070023");
            return;
          }
        }

        // DialogResult is only set to true on success. Setting it requires the dialog to have been
        // shown with ShowDialog.
        if (this.createLibraryAccessInfo())
        {
          this.DialogResult = true;
        }
        // The dialog closes even when createLibraryAccessInfo fails. In that case the error
        // message has already been shown and DialogResult is not true.
        this.Close();
      }
      finally
      {
        CDtLogging.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name,
          "Operated Dialog = [{0}]", this.Title);
      }
    }

    /// <summary>
    /// <para>Ends processing and closes the Dialog when Button Cancel is clicked.</para>
    /// </summary>
    /// <param name="sender">An original button.</param>
    /// <param name="e">Event arguments.</param>
    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
      CDtLogging.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
        "Operated Dialog = [{0}]", this.Title);

      this.Close();

      CDtLogging.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name,
        "Operated Dialog = [{0}]", this.Title);
    }

    /// <summary>
    /// <para>The process operation (Browse button launch processing) when 
    /// button Browse on the dialog of Access Information is clicked.</para>
    /// </summary>
    /// <param name="sender">An original button.</param>
    /// <param name="e">Event arguments.</param>
    private void buttonBrowse_Click(object sender, RoutedEventArgs e)
    {
      CDtLogging.LogLocalFunctionStart(
        System.Reflection.MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);

      try
      {
        CDtFormsFolderBrowserDialogHelper dialogHelper = 
          CDtFormsFolderBrowserDialogHelper.GetInstance();

        // Browsing starts in the Personal folder unless a location has been typed.
        string status = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        string inputPath = this.TextBoxFolderLocation.Text.Trim();
        if (!string.IsNullOrEmpty(inputPath))
        {
          status = inputPath;
        }
        var dialogInfo = new CDtFormsFolderBrowserDialogInfo(status);

        var result = dialogHelper.ShowDialog(dialogInfo);
        if (Forms.DialogResult.OK == result)
        {
          CDtLogging.LogOperationComment(
            "Selected Folder Path = [{0}].", dialogInfo.SelectedFolder);

          status = dialogInfo.SelectedFolder;
          // Setting Text already runs updateCabinetTextBox with the trimmed text through
          // TextChanged. The next call then sets the paths from the untrimmed selected folder.
          this.TextBoxFolderLocation.Text = dialogInfo.SelectedFolder;
          this.updateCabinetTextBox(dialogInfo.SelectedFolder);
        }
        else
        {
          CDtLogging.LogOperationComment("FolderBrowserDialog is canceled.");
        }
      }
      finally
      {
        CDtLogging.LogLocalFunctionEnd(
          System.Reflection.MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
      }
    }

    /// <summary>
    /// The event handler when the selected index of active span is changed.
    /// </summary>
    /// <param name="sender">An original control.</param>
    /// <param name="e">The event arguments.</param>
    private void activeSpanBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      var comboboxItem = this.ActiveSpanBox.SelectedItem as System.Windows.Controls.ComboBoxItem;

      if (comboboxItem == null)
      {
        return;
      }

      // Every item's Tag is a key of this table, so the lookup cannot miss. For example, Months12
      // formats 400 into the caption.
      var months = this.m_activeSpanTable[(DtActiveSpan)comboboxItem.Tag];
      this.ActiveSpanText.Text = 
        string.Format(CultureInfo.InvariantCulture, this.m_activeSpanCaption, months);
    }

    /// <summary>
    /// Sets item of active span box and assign translated text.
    /// </summary>
    private void setActiveSpanBox()
    {
      // These numbers are shown in the caption for each span. They fall as the span gets longer.
      this.m_activeSpanTable = new Dictionary<DtActiveSpan, int>
      {
        { DtActiveSpan.Months1, 5000 },
        { DtActiveSpan.Months3, 1600 },
        { DtActiveSpan.Months6, 800 },
        { DtActiveSpan.Months12, 400 },
        { DtActiveSpan.Months24, 200 },
      };

      this.m_activeSpanDiplayTable = new Dictionary<DtActiveSpan, string>
      {
        { DtActiveSpan.Months1, this.getResourceMessage("GL_LIB_0004_0011") },
        { DtActiveSpan.Months3, this.getResourceMessage("GL_LIB_0004_0010") },
        { DtActiveSpan.Months6, this.getResourceMessage("GL_LIB_0004_0009") },
        { DtActiveSpan.Months12, this.getResourceMessage("GL_LIB_0004_0008") },
        { DtActiveSpan.Months24, this.getResourceMessage("GL_LIB_0004_0007") },
      };

      // Items are listed from the longest span to the shortest.
      IList<System.Windows.Controls.ComboBoxItem> items = new Collection<System.Windows.Controls.ComboBoxItem>();

      var item24 = new System.Windows.Controls.ComboBoxItem();
      item24.Content = this.m_activeSpanDiplayTable[DtActiveSpan.Months24];
      item24.Tag = DtActiveSpan.Months24;
      items.Add(item24);

      var item12 = new System.Windows.Controls.ComboBoxItem();
      item12.Content = this.m_activeSpanDiplayTable[DtActiveSpan.Months12];
      item12.Tag = DtActiveSpan.Months12;
      items.Add(item12);

      var item6 = new System.Windows.Controls.ComboBoxItem();
      item6.Content = this.m_activeSpanDiplayTable[DtActiveSpan.Months6];
      item6.Tag = DtActiveSpan.Months6;
      items.Add(item6);

      var item3 = new System.Windows.Controls.ComboBoxItem();
      item3.Content = this.m_activeSpanDiplayTable[DtActiveSpan.Months3];
      item3.Tag = DtActiveSpan.Months3;
      items.Add(item3);

      var item1 = new System.Windows.Controls.ComboBoxItem();
      item1.Content = this.m_activeSpanDiplayTable[DtActiveSpan.Months1];
      item1.Tag = DtActiveSpan.Months1;
      items.Add(item1);

      // ItemsSource must be set before SelectedItem, so that the item being selected belongs to
      // the list.
      this.ActiveSpanBox.ItemsSource = items;

      // this selectedItem needs to be same as item12.
      this.ActiveSpanBox.SelectedItem = item12;
    }

    /// <summary>
    /// Change textbox for sever name and  cabinet name.
    /// </summary>
    /// <param name="i_inputPath"> Input path to create cabinet.</param>
    private void updateCabinetTextBox(string i_inputPath)
    {
      // An empty location clears both paths, which disables OK.
      if (string.IsNullOrEmpty(i_inputPath))
      {
        this.SelectedPath = string.Empty;
        this.m_cabinetPath = string.Empty;
      }
      else
      {
        this.SelectedPath = i_inputPath;

        try
        {
          // For example, "D:\Docs" becomes "D:\Docs\Fax".
          this.m_cabinetPath =  Path.Combine(i_inputPath, FAX_FOLDER_NAME);
        }
        catch (ArgumentException)
        {
          // If the path has invalid characters, the raw input becomes the cabinet path. OK stays
          // enabled, and the input reaches the checks in buttonOK_Click.
          this.m_cabinetPath = i_inputPath;
        }
      }

      this.changeOKButtonEnabled();
    }

    /// <summary>
    /// Create folder.
    /// </summary>
    /// <param name="i_targetPath">The path of the folder to create.</param>
    /// <returns> If creates a directory normally, this returns TRUE, 
    ///           Otherwise this returns FALSE.</returns>
    private static bool createFolder(string i_targetPath)
    {
      // Only an explicit No cancels creation. Any other answer goes on to create the folder.
      var dialogResult = CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0010");
      CDtLogging.LogOperationComment(
        "confirmed dialog result of Creating Folder is {0}", dialogResult);

      if (DtMessageResult.No == dialogResult.MessageResult)
      {
        return false;
      }

      try
      {
        // Missing parent folders are created as well.
        Directory.CreateDirectory(i_targetPath);
        return true;
      }
      catch (IOException)
      {
        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0011", i_targetPath, "DMF070016");
        return false;
      }
      catch (SecurityException)
      {
        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0011", i_targetPath, "DMF070017");
        return false;
      }
      catch (UnauthorizedAccessException)
      {
        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0011", i_targetPath, "DMF070018");
        return false;
      }
    }

    /// <summary>
    /// Sets the Access Information.
    /// </summary>
    /// <returns>TRUE if the setting is successful.</returns>
    /// <remarks>
    /// If setting is failed, show failed dialog.
    /// </remarks>
    private bool createLibraryAccessInfo()
    {
      try
      {
        this.AccessInformation = 
          createCabinetAccessInfomation(this.m_cabinetPath, this.m_defaultCabinetName);

        // Both icons are the built-in defaults and are marked as not user-supplied. They are
        // stored under the keys "on" and "off".
        CDtIconData iconon = new CDtIconData(CDtAccessInfo.DEFAULT_ICON_PATH_ON);
        iconon.IsUserIcon = false;

        this.AccessInformation.IconGroupEx["on"] = iconon;

        CDtIconData iconoff = new CDtIconData(CDtAccessInfo.DEFAULT_ICON_PATH_OFF);
        iconoff.IsUserIcon = false;

        this.AccessInformation.IconGroupEx["off"] = iconoff;

        CDtLogging.LogOperationComment(
          "Input Local Library Path = [{0}], LibraryName = [{1}]",
          this.m_cabinetPath, this.m_defaultCabinetName);

        return true;
      }
      catch (CDtUnauthorizedAccessException ex)
      {
        CDtLogging.LogErrorException(ex);

        CDtMessageBoxHelper.ShowMessageBox(
          this, false,
          "MG_FLV_0220", "DMF070030");
      }
      catch (CDtDiskFullException ex)
      {
        CDtLogging.LogErrorException(ex);

        CDtMessageBoxHelper.ShowMessageBox(
          this, false,
          "MG_FLV_0213", "DMF070031");
      }
      catch (CDtDMSException ex)
      {
        CDtLogging.LogErrorException(ex);

        CDtMessageBoxHelper.ShowMessageBox(
          this, false,
          "MG_FLV_0214", "DMF070032");
      }
      catch (CDtArgumentException ex)
      {
        CDtLogging.LogErrorException(ex);

        CDtMessageBoxHelper.ShowMessageBox(
          this, false,
          "MG_FLV_0019", "DMF070033");
      }

      return false;
    }

    /// <summary>
    /// Change OK button enabled.
    /// </summary>
    private void changeOKButtonEnabled()
    {
      // OK is enabled only while a cabinet path exists.
      var isControlledDialog = string.IsNullOrEmpty(this.m_cabinetPath);

      this.ButtonOK.IsEnabled = !isControlledDialog;
    }

    /// <summary>
    /// <para>Gets resource message by its resource id.</para>
    /// <para>When message not found, returns null.</para>
    /// </summary>
    /// <param name="i_resourceId">The resource id.</param>
    /// <returns>The message.</returns>
    private string getResourceMessage(string i_resourceId)
    {
      // FindResource throws when the key is missing. The cast yields null only when the resource
      // is not a string.
      return this.FindResource(i_resourceId) as string;
    }

    /// <summary>
    /// <para>Gets formatted resource message by its resource Id.</para>
    /// </summary>
    /// <param name="i_resourceId">The resource id.</param>
    /// <param name="args">
    /// <para>Format Parameters.</para>
    /// <para>Use String.Format Method.</para>
    /// </param>
    /// <returns>The message.</returns>
    /// <seealso cref="string.Format(IFormatProvider, string, object[])"/>
    private string getResourceMessage(string i_resourceId, params object[] args)
    {
      var message = this.getResourceMessage(i_resourceId);

      // A null message makes string.Format throw ArgumentNullException.
      return string.Format(CultureInfo.CurrentCulture, message, args);
    }

    /// <summary>
    /// <para>Creates a CabinetAccessInformation Instance.</para>
    /// </summary>
    /// <param name="i_location">Path of Cabinet(Folder).</param>
    /// <param name="i_name">Cabinet name to create Cabinet Information.</param>
    /// <returns>a CabinetAccessInformation Instance.</returns>
    private static CDtLibraryAccessInfo createCabinetAccessInfomation(string i_location, string i_name)
    {
      var result = new CDtLibraryAccessInfo()
      {
        LibraryRootPath = i_location,
        DisplayName = i_name,
      };

      return result;
    }
  }
}
