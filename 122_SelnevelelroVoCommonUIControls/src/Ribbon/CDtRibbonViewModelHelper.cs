namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Ribbon;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using Selnevel.iW.Common.Exception;
  using Selnevel.iW.Common.Library.Data;
  using Selnevel.iW.Common.Library.Log;
  using Selnevel.elroVo.CommonUI.Controls.Common;
  using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
  using Selnevel.elroVo.CommonUI.ToolBarDialog;
  using CDtDefines = Selnevel.elroVo.CommonUI.Controls.CDtDefines;
  using elroVo.DocumentModel.Common;

  /// <summary>
  /// This class provide util helper methods for Ribbon.
  /// </summary>
  public static class CDtRibbonViewModelHelper
  {
    #region Fields
    /// <summary>
    /// dhe date format that is used to create date directory
    /// </summary>
    public const string OUTPUT_DATE_FORMAT = "yyyyMMddHHmmssfff";

    /// <summary>
    /// The current version
    /// </summary>
    private static string s_currentVersion;

    /// <summary>
    /// Merge Tab Info List
    /// </summary>
    private static Collection<CDtRibbonCustomizeTabInfo> s_mergeTabInfoList;

    /// <summary>
    /// Customize Ribbon Group Large Icon
    /// </summary>
    private static ImageSource s_customizeRibbonGroupLargeIcon;

    /// <summary>
    /// Customize Ribbon Group Small Icon
    /// </summary>
    private static ImageSource s_customizeRibbonGroupSmallIcon;
    #endregion

    #region Properties
    /// <summary>
    /// Gets the current version.
    /// </summary>
    /// <value>The current version.</value>
    public static string CurrentVersion
    {
      get
      {
        // The version is built once and cached. The invariant culture keeps the form
        // Major.Minor.Revision; for example, 4, 2 and 17 give "4.2.17".
        if (s_currentVersion == null)
        {
          s_currentVersion = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", CIwAppEnvironment.GetProductInfo().MajorVersion, CIwAppEnvironment.GetProductInfo().MinorVersion, CIwAppEnvironment.GetProductInfo().Revision);
        }

        return s_currentVersion;
      }
    }

    /// <summary>
    /// Gets the merge tab info list.
    /// </summary>
    /// <value>The merge tab info list.</value>
    public static Collection<CDtRibbonCustomizeTabInfo> MergeTabInfoList
    {
      get
      {
        if (s_mergeTabInfoList == null)
        {
          s_mergeTabInfoList = new Collection<CDtRibbonCustomizeTabInfo>();
        }

        return s_mergeTabInfoList;
      }
    }

    /// <summary>
    /// Gets the customize ribbon group large icon.
    /// </summary>
    /// <value>The customize ribbon group large icon.</value>
    public static ImageSource CustomizeRibbonGroupLargeIcon
    {
      get
      {
        if (s_customizeRibbonGroupLargeIcon == null)
        {
          // The icon is created once and then shared by every group that uses it.
          s_customizeRibbonGroupLargeIcon = CDtImageUtility.CreateImageSource("pack://application:,,,/elroVo.CommonUI.Style;component/Image/group_common-l.png");
        }

        return s_customizeRibbonGroupLargeIcon;
      }
    }

    /// <summary>
    /// Gets the customize ribbon group small icon.
    /// </summary>
    /// <value>The customize ribbon group small icon.</value>
    public static ImageSource CustomizeRibbonGroupSmallIcon
    {
      get
      {
        if (s_customizeRibbonGroupSmallIcon == null)
        {
          s_customizeRibbonGroupSmallIcon = CDtImageUtility.CreateImageSource("pack://application:,,,/elroVo.CommonUI.Style;component/Image/group_common-s.png");
        }

        return s_customizeRibbonGroupSmallIcon;
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Labels the completion.
    /// </summary>
    /// <param name="i_ribbonTabLst">The i_ribbon tab LST.</param>
    /// <param name="i_availableRibbonControlDataDictionary">The i_available ribbon control data dictionary.</param>
    /// <param name="ribbonTabCustomizeRibbonInfo">The ribbon tab customize ribbon info.</param>
    /// <exception cref="System.ArgumentNullException">
    /// i_ribbonTabLst
    /// or
    /// i_availableRibbonControlDataDictionary
    /// or
    /// ribbonTabCustomizeRibbonInfo
    /// </exception>
    public static void LabelCompletion(IList<RibbonTab> i_ribbonTabLst, Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary, CDtRibbonCustomizeRibbonInfo ribbonTabCustomizeRibbonInfo)
    {
      if (i_ribbonTabLst == null)
      {
        throw new ArgumentNullException("i_ribbonTabLst");
      }

      if (i_availableRibbonControlDataDictionary == null)
      {
        throw new ArgumentNullException("i_availableRibbonControlDataDictionary");
      }

      if (ribbonTabCustomizeRibbonInfo == null)
      {
        throw new ArgumentNullException("ribbonTabCustomizeRibbonInfo");
      }

      // Every ribbon tab's DataContext must be an IDtRibbonTabViewModel, and tab IDs must be
      // unique, since SingleOrDefault throws when two tabs share an ID. Tabs with a customized
      // label or with no matching ribbon tab keep their label. A non-string Header yields a null
      // label.
      foreach (CDtRibbonCustomizeTabInfo tabInfo in ribbonTabCustomizeRibbonInfo.Tabs)
      {
        if (!tabInfo.IsLabelCustomize)
        {
          RibbonTab tab = i_ribbonTabLst.SingleOrDefault(x => (x.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(tabInfo.ID, StringComparison.Ordinal));
          if (tab != null)
          {
            tabInfo.Label = tab.Header as string;
          }
        }
      }

      // Groups and controls take both the resource key and the label from the available data
      // unless their label was customized. IDs absent from the data are left alone. ToList
      // materializes the selection before the updates run.
      ribbonTabCustomizeRibbonInfo.Tabs.SelectMany(tabInfo => tabInfo.Groups).Cast<CDtRibbonCustomizeGroupInfo>().Where(groupInfo => i_availableRibbonControlDataDictionary.ContainsKey(groupInfo.ID) && !groupInfo.IsLabelCustomize).ToList().ForEach(groupInfo =>
        {
          groupInfo.LabelResourceKey = i_availableRibbonControlDataDictionary[groupInfo.ID].LabelKey;
          groupInfo.Label = i_availableRibbonControlDataDictionary[groupInfo.ID].Label;
        });

      ribbonTabCustomizeRibbonInfo.Tabs.SelectMany(tabInfo => tabInfo.Groups).Cast<CDtRibbonCustomizeGroupInfo>().SelectMany(groupInfo => groupInfo.Controls).Cast<CDtRibbonCustomizeControlInfo>().Where(controlInfo => i_availableRibbonControlDataDictionary.ContainsKey(controlInfo.ID) && !controlInfo.IsLabelCustomize).ToList().ForEach(controlInfo =>
        {
          controlInfo.LabelResourceKey = i_availableRibbonControlDataDictionary[controlInfo.ID].LabelKey;
          controlInfo.Label = i_availableRibbonControlDataDictionary[controlInfo.ID].Label;
        });
    }

    /// <summary>
    /// Images the source completion.
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">The i_available ribbon control data dictionary.</param>
    /// <param name="ribbonTabCustomizeRibbonInfo">The ribbon tab customize ribbon info.</param>
    /// <exception cref="System.ArgumentNullException">
    /// i_availableRibbonControlDataDictionary
    /// or
    /// ribbonTabCustomizeRibbonInfo
    /// </exception>
    public static void ImageSourceCompletion(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary, CDtRibbonCustomizeRibbonInfo ribbonTabCustomizeRibbonInfo)
    {
      if (i_availableRibbonControlDataDictionary == null)
      {
        throw new ArgumentNullException("i_availableRibbonControlDataDictionary");
      }

      if (ribbonTabCustomizeRibbonInfo == null)
      {
        throw new ArgumentNullException("ribbonTabCustomizeRibbonInfo");
      }

      // Groups known to the available data get their own icon. Controls inside them get theirs
      // when their ID is known.
      ribbonTabCustomizeRibbonInfo.Tabs.SelectMany(tabInfo => tabInfo.Groups).Cast<CDtRibbonCustomizeGroupInfo>().Where(groupInfo => i_availableRibbonControlDataDictionary.ContainsKey(groupInfo.ID) && !groupInfo.IsLabelCustomize).ToList().ForEach(groupInfo =>
        {
          groupInfo.ImageSource = i_availableRibbonControlDataDictionary[groupInfo.ID].ImageSource;
          foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
          {
            if (i_availableRibbonControlDataDictionary.ContainsKey(controlInfo.ID))
            {
              controlInfo.ImageSource = i_availableRibbonControlDataDictionary[controlInfo.ID].ImageSource;
            }
          }
        });

      // Groups with a customized label get the shared small group icon, while their controls still
      // receive their own icons. Groups matching neither filter keep their current image.
      ribbonTabCustomizeRibbonInfo.Tabs.SelectMany(tabInfo => tabInfo.Groups).Cast<CDtRibbonCustomizeGroupInfo>().Where(groupInfo => groupInfo.IsLabelCustomize).ToList().ForEach(groupInfo =>
        {
          groupInfo.ImageSource = CustomizeRibbonGroupSmallIcon;
          foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
          {
            if (i_availableRibbonControlDataDictionary.ContainsKey(controlInfo.ID))
            {
              controlInfo.ImageSource = i_availableRibbonControlDataDictionary[controlInfo.ID].ImageSource;
            }
          }
        });
    }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>DependencyObject.</returns>
    public static DependencyObject GetParent(DependencyObject element)
    {
      DependencyObject parent = null;

      // A ContentElement is not a Visual, and VisualTreeHelper.GetParent throws for it, so only
      // the logical tree is asked. For other elements, the logical parent is the fallback when the
      // visual parent is null.
      if (!(element is ContentElement))
      {
        parent = VisualTreeHelper.GetParent(element);
      }

      if (parent == null)
      {
        parent = LogicalTreeHelper.GetParent(element);
      }

      return parent;
    }

    /// <summary>
    /// Finds the element that can be added to qat.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns>DependencyObject.</returns>
    public static DependencyObject FindElementThatCanBeAddedToQAT(DependencyObject obj)
    {
      // The search walks up the visual and logical trees until it finds an element allowed
      // directly on the quick access toolbar. It returns null when none is found, or when obj is
      // null.
      while (obj != null && !RibbonControlService.GetCanAddToQuickAccessToolBarDirectly(obj))
      {
        obj = GetParent(obj);
      }

      return obj;
    }
    
    /// <summary>
    /// Converts to available ribbon control data dictionary.
    /// </summary>
    /// <param name="i_availableRibbonControlDataDictionary">The i_available ribbon control data dictionary.</param>
    /// <returns>Dictionary&lt;System.String, Selnevel.elroVo.CommonUI.ToolBarDialog.CDtToolBarCustomizeData&gt;.</returns>
    /// <exception cref="ArgumentNullException">i_availableRibbonControlDataDictionary</exception>
    internal static Dictionary<string, CDtToolBarCustomizeData> ConvertToolbarToAvailableRibbonControlDataDictionary(Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary)
    {
      // Every entry is converted, but only entries whose CustomizeType includes the QAT flag are
      // returned, under their original keys.
      Dictionary<string, CDtToolBarCustomizeData> retAvailableToolbarControlDataDictionary = new Dictionary<string, CDtToolBarCustomizeData>();

      if (i_availableRibbonControlDataDictionary != null)
      {
        foreach (var eachRibbonControlData in i_availableRibbonControlDataDictionary)
        {
          CDtRibbonControlData data = eachRibbonControlData.Value;

          // When LabelKey is set, the label comes only from application resources. A missing
          // resource gives a null label, with no fall back to Label.
          string label   = !string.IsNullOrEmpty(data.LabelKey) ? Application.Current.TryFindResource(data.LabelKey) as string : data.Label;
          ImageSource imageSource;

          // A string image is taken as an absolute URI and loaded as a bitmap. A
          // ComponentResourceKey is resolved from application resources and becomes null if not
          // found. Any other non-null value must already be an ImageSource, or the cast throws.
          if (data.ImageSource != null && data.ImageSource.GetType() == typeof(string))
          {
            imageSource = new BitmapImage(new Uri(data.ImageSource as string));
          }
          else if (data.ImageSource != null && data.ImageSource.GetType() == typeof(ComponentResourceKey))
          {
            imageSource = Application.Current.TryFindResource(data.ImageSource as ComponentResourceKey) as ImageSource;
          }
          else
          {
            imageSource = (ImageSource)data.ImageSource;
          }

          var data2 = new CDtToolBarCustomizeData(label, imageSource);

          // ControlType
          if (data.ControlType == DtControlType.Control)
          {
            // Control and Group are copied as they are; any other value becomes Unknown.
            data2.ControlType = Selnevel.elroVo.CommonUI.ToolBarDialog.DtControlType.Control;
          }
          else if (data.ControlType == DtControlType.Group)
          {
            data2.ControlType = Selnevel.elroVo.CommonUI.ToolBarDialog.DtControlType.Group;
          }
          else
          {
            data2.ControlType = Selnevel.elroVo.CommonUI.ToolBarDialog.DtControlType.Unknown;
          }

          // DynamicControl
          data2.DynamicControl = data.DynamicControlViewModel;

          if ((data.CustomizeType & DtCustomizeType.QAT) != 0)
          {
            retAvailableToolbarControlDataDictionary.Add(eachRibbonControlData.Key, data2);
          }
        }
      }
      else
      {
        throw new ArgumentNullException("i_availableRibbonControlDataDictionary");
      }

      return retAvailableToolbarControlDataDictionary;
    }

    /// <summary>
    /// Gets the ribbon control from qat ID.
    /// </summary>
    /// <param name="i_ribbonTabLst">The i_ribbon tab LST.</param>
    /// <param name="qatID">The qat ID.</param>
    /// <returns>FrameworkElement.</returns>
    public static FrameworkElement GetRibbonControlFromQatID(IList<RibbonTab> i_ribbonTabLst, string qatID)
    {
      // Tabs are matched by their view model's RibbonTabID, and groups by their quick access
      // toolbar ID. qatID must not be null here, and every tab item must be a RibbonGroup, or the
      // cast throws.
      CDtDefines.Logger.LogFunctionStart("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("GetRibbonControlFromQatID"));

      try
      {
        // First, the tab portion is searched.
        RibbonTab foundTab = i_ribbonTabLst.Where(tab => qatID.Equals((tab.DataContext as IDtRibbonTabViewModel).RibbonTabID)).FirstOrDefault();
        if (foundTab != null)
        {
          return foundTab;
        }

        // Next, the ribbon group portion is searched.
        // If LINQ to XML used, it has to search in 3 steps.
        RibbonGroup ribbonGroup = i_ribbonTabLst.SelectMany(tab => tab.Items.Cast<RibbonGroup>(), (tab, eachRibbonGroup) => new { tab, eachRibbonGroup }).Where(a => qatID.Equals(RibbonControlService.GetQuickAccessToolBarId(a.eachRibbonGroup) as string)).Select(a => a.eachRibbonGroup).FirstOrDefault();

        if (ribbonGroup != null)
        {
          return ribbonGroup;
        }

        // At last, the control in ribbon group is found by tracing using recursive call.
        DependencyObject retObject = null;

        // If LINQ to XML used, it has to search in 3 steps.
        foreach (RibbonGroup eachRibbonGroup in i_ribbonTabLst.SelectMany(tab => tab.Items.Cast<RibbonGroup>()))
        {
          retObject = GetRibbonControlFromQatID(i_ribbonTabLst, qatID, eachRibbonGroup);
          if (retObject != null)
          {
            break;
          }
        }

        return retObject as FrameworkElement;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("GetRibbonControlFromQatID"));
      }
    }

    /// <summary>
    /// Gets the ribbon control from qat ID.
    /// </summary>
    /// <param name="i_ribbonTabLst">The i_ribbon tab LST.</param>
    /// <param name="qatID">The qat ID.</param>
    /// <param name="i_element">The i_element.</param>
    /// <returns>FrameworkElement.</returns>
    /// <exception cref="System.ArgumentNullException">qatID</exception>
    public static FrameworkElement GetRibbonControlFromQatID(IList<RibbonTab> i_ribbonTabLst, string qatID, FrameworkElement i_element)
    {
      if (qatID == null)
      {
        throw new ArgumentNullException("qatID");
      }

      if (i_element == null)
      {
        return null;
      }

      ItemsControl parent = i_element as ItemsControl;

      // The search is depth-first through ItemsControl items only; the content of other elements
      // is not searched. Every item must be a FrameworkElement. The first match in item order is
      // returned, or null when nothing matches.
      if (parent != null && parent.Items.Count > 0)
      {
        FrameworkElement retElement = null;

        // forching
        foreach (FrameworkElement child in parent.Items)
        {
          if (qatID.Equals(RibbonControlService.GetQuickAccessToolBarId(child) as string))
          {
            retElement = child;
            break;
          }

          retElement = GetRibbonControlFromQatID(i_ribbonTabLst, qatID, child);

          if (retElement != null)
          {
            break;
          }
        }

        return retElement;
      }

      return null;
    }

    /// <summary>
    /// Escapes the user data.
    /// </summary>
    /// <param name="i_deleteOriginalData">if set to <c>true</c> [i_delete original data].</param>
    /// <param name="i_userRibbonSettingFilePath">The i_user ribbon setting file path.</param>
    internal static void EscapeUserData(bool i_deleteOriginalData, string i_userRibbonSettingFilePath)
    {
      try
      {
        // Any SystemException in this block is logged and not rethrown, so the caller gets no
        // indication. Files handled before the exception stay where they were moved or copied.
        CDtDefines.Logger.LogFunctionStart("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("EscapeUserData"), "i_deleteOriginalData: {0}, i_userRibbonSettingFilePath:{1}", i_deleteOriginalData, i_userRibbonSettingFilePath);

        // Specification change
        // Because of the settings of the Layout is not enabled until the application is restarted, it needs to delete the settings file when restarting.
        string directory = Path.GetDirectoryName(i_userRibbonSettingFilePath) + Path.DirectorySeparatorChar + DateTime.Now.ToString(OUTPUT_DATE_FORMAT, CultureInfo.InvariantCulture);
        
        // The backup directory sits beside the settings file and is named from the current local
        // time to the millisecond, 17 digits from OUTPUT_DATE_FORMAT. If that directory already
        // exists, nothing is backed up on this call.
        if (!Directory.Exists(directory))
        {
          CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", directory, "CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("EscapeUserData"));
          Directory.CreateDirectory(directory);

          if (File.Exists(i_userRibbonSettingFilePath))
          {
            string bkFile = directory + Path.DirectorySeparatorChar + Path.GetFileName(i_userRibbonSettingFilePath);

            // With i_deleteOriginalData the file is moved, so GetCustomizeRibbonTabInfo finds no
            // user file at this path and loads the defaults. Otherwise a copy is made and the
            // original stays in place.
            if (i_deleteOriginalData)
            {
              File.Move(i_userRibbonSettingFilePath, bkFile);
            }
            else
            {
              File.Copy(i_userRibbonSettingFilePath, bkFile);
            }
          }

          // Because of the settings of the Layout is not enabled until the application is restarted, it needs to delete the settings file when restarting.
          // userRibbonLayoutSettingsfile
          string userRibbonLayoutSettingsfile = Path.GetDirectoryName(i_userRibbonSettingFilePath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(i_userRibbonSettingFilePath) + "_bak.xml";
          // The companion file sits beside the settings file, with _bak.xml replacing the
          // extension; for example, Ribbon.xml gives Ribbon_bak.xml. It is backed up the same way
          // as the settings file.
          if (File.Exists(userRibbonLayoutSettingsfile))
          {
            string bkFile = (directory) + Path.DirectorySeparatorChar + Path.GetFileName(userRibbonLayoutSettingsfile);

            if (i_deleteOriginalData)
            {
              File.Move(userRibbonLayoutSettingsfile, bkFile);
            }
            else
            {
              File.Copy(userRibbonLayoutSettingsfile, bkFile);
            }
          }
        }
      }
      catch (SystemException e)
      {
        CDtDefines.Logger.LogErrorException(e);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("EscapeUserData"));
      }
    }

    /// <summary>
    /// Gets the customize ribbon tab info.
    /// </summary>
    /// <param name="i_userRibbonSettingFilePath">The i_user ribbon setting file path.</param>
    /// <param name="i_defaultRibbonSettingFilePath">The i_default ribbon setting file path.</param>
    /// <param name="i_ownerWindow">The i_owner window.</param>
    /// <param name="i_messageCaptionId">The i_message caption id.</param>
    /// <param name="i_classId">The i_class id.</param>
    /// <returns>CDtRibbonCustomizeRibbonInfo.</returns>
    internal static CDtRibbonCustomizeRibbonInfo GetCustomizeRibbonTabInfo(string i_userRibbonSettingFilePath, string i_defaultRibbonSettingFilePath, Window i_ownerWindow, string i_messageCaptionId, int i_classId)
    {
      CDtRibbonCustomizeRibbonInfo retRibbonInfo = null;

      try
      {
        CDtDefines.Logger.LogFunctionStart("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("GetCustomizeRibbonTabInfo"), "i_userRibbonSettingFilePath:{0}, i_defaultRibbonSettingFilePath:{1}, i_ownerWindow:{2}, i_messageCaptionId:{3}, i_classId:{4}", i_userRibbonSettingFilePath, i_defaultRibbonSettingFilePath, i_ownerWindow, i_messageCaptionId, i_classId);

        if (File.Exists(i_userRibbonSettingFilePath))
        {
          // In case of unable to change the XML file attribute from a "read-only" to "can be rewritten"
          // Design change: If read-only file exists, it changed to a changeable file attribute to be rewritable
          FileInfo fileInfo = new FileInfo(i_userRibbonSettingFilePath);

          if (fileInfo.IsReadOnly)
          {
            // Assigning Normal clears every attribute, not only read-only, so the layout file can
            // be rewritten later.
            fileInfo.Attributes = FileAttributes.Normal;
          }

          // Set the ribbon information
          try
          {
            // If the user file cannot be read, the default file is loaded instead. An
            // ArgumentNullException from the loader is treated as an empty user file. The result
            // is null when neither file yields a layout.
            retRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_userRibbonSettingFilePath, true);
          }
          catch (ArgumentNullException)
          {
            // If the information of the XML file cannot be obtained
            // retRootInfo has been read from XML, but there are no contents of the XML file
            if (File.Exists(i_defaultRibbonSettingFilePath))
            {
              retRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_defaultRibbonSettingFilePath, false);
            }
          }
          catch (CDtRibbonCustomizeException e)
          {
            // If the information of the XML file cannot be obtained
            CDtDefines.Logger.LogErrorException(e);
            if (File.Exists(i_defaultRibbonSettingFilePath))
            {
              retRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_defaultRibbonSettingFilePath, false);
            }
          }
        }
        else
        {
          // If the XML file for User does not exist, all of the Default values are set.
          if (File.Exists(i_defaultRibbonSettingFilePath))
          {
            retRibbonInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_defaultRibbonSettingFilePath, false);
          }
        }

        return retRibbonInfo;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("GetCustomizeRibbonTabInfo"), "retRibbonInfo={0}", retRibbonInfo);
      }
    }

    /// <summary>
    /// Executes the ribbon merge.
    /// </summary>
    /// <param name="i_rootInfo">The i_root info.</param>
    /// <param name="i_defaultRibbonSettingFilePath">The i_default ribbon setting file path.</param>
    /// <param name="i_availableRibbonControlDataDictionary">The i_available ribbon control data dictionary.</param>
    /// <param name="i_configurableModeList">The i_configurable mode list.</param>
    /// <param name="i_modalTabIDList">The i_modal tab ID list.</param>
    /// <param name="i_contextTabIDList">The i_context tab ID list.</param>
    /// <returns>CDtRibbonCustomizeRibbonInfo.</returns>
    /// <exception cref="Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog.CDtRibbonCustomizeException">The merge failed.</exception>
    public static CDtRibbonCustomizeRibbonInfo ExecuteRibbonMerge(CDtRibbonCustomizeRibbonInfo i_rootInfo, string i_defaultRibbonSettingFilePath, Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary, IList<string> i_configurableModeList, IList<string> i_modalTabIDList, IList<string> i_contextTabIDList)
    {
      CDtDefines.Logger.LogFunctionStart("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("ExecuteRibbonMerge"));

      CDtRibbonCustomizeRibbonInfo mergeRootInfo = null;

      try
      {
        // Read from the XML file that FX has released
        CDtRibbonCustomizeRibbonInfo defaultRootInfo = CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(i_defaultRibbonSettingFilePath, false);

        // Merging happens only when the saved layout's version differs from the default file's
        // version. With equal versions, or a null saved layout, i_rootInfo is returned unchanged.
        // The default file is read on every call, and any exception raised in this block is logged
        // and rethrown as CDtRibbonCustomizeException.
        if (i_rootInfo != null && !i_rootInfo.Version.Equals(defaultRootInfo.Version))
        {
          mergeRootInfo = i_rootInfo.DeepClone();
          // The merged layout keeps the saved layout's root settings from the deep clone but
          // rebuilds its tab list from scratch.
          mergeRootInfo.Tabs.Clear();

          // The tab is taken in the order of XML released file of FX
          // Delete transformation tab that is not being displayed from the target, or Re-construct the tab object.
          foreach (CDtRibbonCustomizeTabInfo originalTabInfo in i_rootInfo.Tabs)
          {
            // A tab whose mode is not in i_configurableModeList is dropped from the merged layout
            // with a warning. When the list is null, every tab is dropped.
            if (i_configurableModeList != null && i_configurableModeList.Contains(originalTabInfo.Mode))
            {
              CDtRibbonCustomizeTabInfo mergeTabInfo = createMergeTabInfo(originalTabInfo, defaultRootInfo, i_availableRibbonControlDataDictionary);
              if (mergeTabInfo != null)
              {
                // The lower part of the file is complemented
                mergeTabInfo.ParentRibbon = mergeRootInfo;
                mergeRootInfo.Tabs.Add(mergeTabInfo);

                // MergeTabInfoList is static and keeps growing across calls for the life of the
                // process. Contains stops the same tab from being recorded twice.
                if (!MergeTabInfoList.Contains(mergeTabInfo))
                {
                  MergeTabInfoList.Add(mergeTabInfo);
                }
              }
            }
            else
            {
              CDtDefines.Logger.LogWarning("The mode which was not supported was deleted [Mode = {0}]", originalTabInfo.Mode);
            }
          }

          // Check whether or not the tab is increased from the previous version.
          // The lower part of the file is complemented
          bool isContainNormalTab = false;
          List<CDtRibbonCustomizeTabInfo> lackTabInfoList = searchLackTabInfo(defaultRootInfo, mergeRootInfo, i_modalTabIDList, i_contextTabIDList, ref isContainNormalTab);

          // When every missing tab is a modal or context tab, they are appended at the end and the
          // reordering below is skipped. The finally block still logs the exit.
          if (!isContainNormalTab)
          {
            // Only the tabs with the context or modal tab
            foreach (CDtRibbonCustomizeTabInfo tabInfo in lackTabInfoList)
            {
              tabInfo.ParentRibbon = mergeRootInfo;
              mergeRootInfo.Tabs.Add(tabInfo);
            }

            return mergeRootInfo;
          }

          // Complement the increased tabs to the upper part of the file
          if (0 < lackTabInfoList.Count)
          {
            // When the released file current version (COMMON) tab is increased
            for (int mergeRootInfoTabIndex = defaultRootInfo.Tabs.Count - 1; -1 < mergeRootInfoTabIndex; mergeRootInfoTabIndex--)
            {
              // Default tabs are walked from last to first, and each is moved or inserted at index
              // 0. As a result, the default tabs end up first in default order, followed by tabs
              // found only in the user's layout. Example: default A,B,C and merged B,X,A with C
              // missing. C is inserted (C,B,X,A), B is moved (B,C,X,A), then A is moved (A,B,C,X).
              int addTabIndex = -1;

              // In order of the tabs in the file of an old version (COMMON), the Increased tab is located in the top of the list as many as the file of the older version.
              // The lack tabs are searched in mergeRootInfo and the tabs are returned the index which has been found
              for (int addRootInfoTabIndex = 0; addRootInfoTabIndex < mergeRootInfo.Tabs.Count; addRootInfoTabIndex++)
              {
                if (mergeRootInfo.Tabs[addRootInfoTabIndex].ID.Equals(defaultRootInfo.Tabs[mergeRootInfoTabIndex].ID))
                {
                  addTabIndex = addRootInfoTabIndex;
                  break;
                }
              }

              if (addTabIndex != -1)
              {
                mergeRootInfo.Tabs.Move(addTabIndex, 0);
              }
              else
              {
                // Sometimes, OverWriteXML is inserreted from the tab which is released as a default tab
                // Sometimes, OverWriteXML is inserreted from the tab which is located in the 'merge propagation'
                for (int lackInfoIndex = 0; lackInfoIndex < lackTabInfoList.Count; lackInfoIndex++)
                {
                  // A missing tab is the default layout's own object. It is inserted with its
                  // parent switched to the merged layout and removed from the missing list.
                  if (lackTabInfoList[lackInfoIndex].ID.Equals(defaultRootInfo.Tabs[mergeRootInfoTabIndex].ID))
                  {
                    addTabIndex = lackInfoIndex;
                    lackTabInfoList[lackInfoIndex].ParentRibbon = mergeRootInfo;
                    mergeRootInfo.Tabs.Insert(0, lackTabInfoList[lackInfoIndex]);
                    break;
                  }
                }

                if (addTabIndex != -1)
                {
                  lackTabInfoList.RemoveAt(addTabIndex);
                }
                else
                {
                  CDtDefines.Logger.LogWarning("[{0}] is not found by merge", defaultRootInfo.Tabs[mergeRootInfoTabIndex].ID);
                }
              }
            }
          }

          i_rootInfo = mergeRootInfo;
        }
      }
      catch (Exception e)
      {
        CDtDefines.Logger.LogErrorException(e);
        throw new CDtRibbonCustomizeException(e.Message, e, i_defaultRibbonSettingFilePath, "CUC", 3);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtRibbonViewModelHelper." + CIwLogger.GetMethodName("ExecuteRibbonMerge"));
      }

      return i_rootInfo;
    }

    /// <summary>
    /// Creates the merge tab info.
    /// </summary>
    /// <param name="i_userRonTabInfo">The i_user ron tab info.</param>
    /// <param name="i_defaultRootInfo">The i_default root info.</param>
    /// <param name="i_availableRibbonControlDataDictionary">The i_available ribbon control data dictionary.</param>
    /// <returns>CDtRibbonCustomizeTabInfo.</returns>
    private static CDtRibbonCustomizeTabInfo createMergeTabInfo(CDtRibbonCustomizeTabInfo i_userRonTabInfo, CDtRibbonCustomizeRibbonInfo i_defaultRootInfo, Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary)
    {
      if (i_userRonTabInfo == null)
      {
        return null;
      }

      CDtRibbonCustomizeTabInfo mergeTabInfo = new CDtRibbonCustomizeTabInfo();
      i_userRonTabInfo.CopyTo(mergeTabInfo);

      if (i_userRonTabInfo.IsCustomize)
      {
        // If the tab is customized, the group of the tab needs to be customized as well
        List<int> changeGroupIndexList = new List<int>();
        List<int> deleteGroupIndexList = new List<int>();

        // analyzeGropInfo only records indices and never touches Groups, so iterating the
        // collection here is allowed. The change list must be applied before the delete list.
        // Replacements remove and reinsert at the same index and keep the count, while deletions
        // shift every later index.
        foreach (CDtRibbonCustomizeGroupInfo groupInfo in mergeTabInfo.Groups)
        {
          // In a customized tab only groups re-added from the default layout are checked; groups
          // the user created stay as they are.
          if (groupInfo.IsAddDefaultGroup)
          {
            analyzeGropInfo(i_defaultRootInfo, mergeTabInfo, groupInfo, changeGroupIndexList, deleteGroupIndexList, i_availableRibbonControlDataDictionary);
          }
        }

        // Update available group data
        changeDefaultGroupInfo(i_defaultRootInfo, mergeTabInfo, changeGroupIndexList, i_availableRibbonControlDataDictionary);

        // Delete uninstalled group data
        deleteNotExistGroupInfo(mergeTabInfo, deleteGroupIndexList);
      }
      else
      {
        // The XML file of the old version is based
        List<int> changeGroupIndexList = new List<int>();
        List<int> deleteGroupIndexList = new List<int>();

        // Determine whether or not it is the ribbon group in the FX file
        bool isRightFile = false;
        foreach (CDtRibbonCustomizeTabInfo defaultTabInfo in i_defaultRootInfo.Tabs)
        {
          // A non-customized tab is merged only if the default layout still has a tab with the
          // same ID. Otherwise mergeTabInfo is set to null below, and the caller leaves the tab
          // out.
          if (i_userRonTabInfo.ID.Equals(defaultTabInfo.ID))
          {
            isRightFile = true;

            // If the tab is not customized, the group in this tab needs to be more than the standard of the release and the data has to be added.
            foreach (CDtRibbonCustomizeGroupInfo groupInfo in mergeTabInfo.Groups)
            {
              // Groups the user left untouched, and default groups the user re-added, are
              // refreshed from the default layout. Other customized groups are kept as they are.
              if (!groupInfo.IsCustomize || groupInfo.IsAddDefaultGroup)
              {
                analyzeGropInfo(i_defaultRootInfo, mergeTabInfo, groupInfo, changeGroupIndexList, deleteGroupIndexList, i_availableRibbonControlDataDictionary);
              }
            }

            // Update available group data
            changeDefaultGroupInfo(i_defaultRootInfo, mergeTabInfo, changeGroupIndexList, i_availableRibbonControlDataDictionary);

            // Delete uninstalled group data
            deleteNotExistGroupInfo(mergeTabInfo, deleteGroupIndexList);

            // Compare with the new version of the released file.
            // Search the group that are decresed from the previous version.
            List<CDtRibbonCustomizeGroupInfo> lackRibbonGroupList = searchLackGroupInfo(defaultTabInfo, mergeTabInfo);

            // When the group, which is not registered in the tab in the lower part of the file is lacked, retroactively completed at the top of the file
            if (0 < lackRibbonGroupList.Count)
            {
              // When the version of the released file has been increased
              for (int defaultTabIndex = defaultTabInfo.Groups.Count - 1; -1 < defaultTabIndex; defaultTabIndex--)
              {
                // Same ordering rule as for tabs. Walking default groups last to first and
                // bringing each to index 0 leaves the default groups first in default order,
                // followed by groups that exist only in the user's tab.
                int addGroupIndex = -1;

                // In order of the tabs, when the file version became have been increased, the tab is moved to the top of the list as many as increased.
                for (int mergeGroupIndex = 0; mergeGroupIndex < mergeTabInfo.Groups.Count; mergeGroupIndex++)
                {
                  if (mergeTabInfo.Groups[mergeGroupIndex].ID.Equals(defaultTabInfo.Groups[defaultTabIndex].ID))
                  {
                    addGroupIndex = mergeGroupIndex;
                    break;
                  }
                }

                if (addGroupIndex != -1)
                {
                  mergeTabInfo.Groups.Move(addGroupIndex, 0);
                }
                else
                {
                  // Sometimes, OverWriteXML is inserreted from the group which is released as a default tab
                  // Sometimes, OverWriteXML is inserreted from the tab which is located in the 'merge propagation'
                  for (int lackInfoIndex = 0; lackInfoIndex < lackRibbonGroupList.Count; lackInfoIndex++)
                  {
                    if (lackRibbonGroupList[lackInfoIndex].ID.Equals(defaultTabInfo.Groups[defaultTabIndex].ID))
                    {
                      addGroupIndex = lackInfoIndex;
                      lackRibbonGroupList[lackInfoIndex].ParentTab = mergeTabInfo;
                      mergeTabInfo.Groups.Insert(0, lackRibbonGroupList[lackInfoIndex]);
                      break;
                    }
                  }

                  if (addGroupIndex != -1)
                  {
                    lackRibbonGroupList.RemoveAt(addGroupIndex);
                  }
                  else
                  {
                    CDtDefines.Logger.LogWarning("[{0}] is not found by merge", defaultTabInfo.Groups[defaultTabIndex].ID);
                  }
                }
              }
            }

            // The first tab with a matching ID ends the search, so later tabs with the same ID in
            // the default layout are ignored.
            break;
          }
        }

        if (!isRightFile)
        {
          // If  when the file does not have the tab, it does not write the tab at all from the progress of merge.
          mergeTabInfo = null;
        }
      }

      return mergeTabInfo;
    }

    /// <summary>
    /// Analyzes the grop information.
    /// </summary>
    /// <param name="i_defaultRootInfo">The i_default root info.</param>
    /// <param name="i_mergeTabInfo">The i_merge tab info.</param>
    /// <param name="i_groupInfo">The i_group info.</param>
    /// <param name="i_changeGroupIndexList">The i_change group index list.</param>
    /// <param name="i_deleteGroupIndexList">The i_delete group index list.</param>
    /// <param name="i_availableRibbonControlDataDictionary">The i_available ribbon control data dictionary.</param>
    private static void analyzeGropInfo(CDtRibbonCustomizeRibbonInfo i_defaultRootInfo, CDtRibbonCustomizeTabInfo i_mergeTabInfo, CDtRibbonCustomizeGroupInfo i_groupInfo, List<int> i_changeGroupIndexList, List<int> i_deleteGroupIndexList, Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary)
    {
      // A group is kept when its ID appears anywhere in the default layout or in the available
      // control data. Otherwise its index is queued for deletion. Nothing is recorded when the
      // group is not found in this tab's list.
      if (searchGroopInfo(i_defaultRootInfo, i_groupInfo.ID) != null || (i_availableRibbonControlDataDictionary != null && i_availableRibbonControlDataDictionary.ContainsKey(i_groupInfo.ID)))
      {
        int index = i_mergeTabInfo.Groups.IndexOf(i_groupInfo);
        if (-1 < index)
        {
          i_changeGroupIndexList.Add(index);
        }
      }
      else
      {
        int index = i_mergeTabInfo.Groups.IndexOf(i_groupInfo);
        if (-1 < index)
        {
          i_deleteGroupIndexList.Add(index);
        }
      }
    }

    /// <summary>
    /// Changes the default group information.
    /// </summary>
    /// <param name="i_defaultRootInfo">The i_default root info.</param>
    /// <param name="i_mergeTabInfo">The i_merge tab info.</param>
    /// <param name="i_changeGroupIndexList">The i_change group index list.</param>
    /// <param name="i_availableRibbonControlDataDictionary">The i_available ribbon control data dictionary.</param>
    private static void changeDefaultGroupInfo(CDtRibbonCustomizeRibbonInfo i_defaultRootInfo, CDtRibbonCustomizeTabInfo i_mergeTabInfo, List<int> i_changeGroupIndexList, Dictionary<string, CDtRibbonControlData> i_availableRibbonControlDataDictionary)
    {
      if (i_changeGroupIndexList != null)
      {
        // Each listed group is replaced by a RemoveAt followed by an Insert at the same index. The
        // collection length and the positions of all other groups stay the same, so the remaining
        // indices in both lists stay valid.
        for (int i = 0; i < i_changeGroupIndexList.Count; i++)
        {
          // searchGroopInfo returns a fresh copy, so setting IsVisible and IsAddDefaultGroup on it
          // does not alter the default layout. Only the user's visibility and add-default flag are
          // carried over; the rest of the group comes from the default layout.
          CDtRibbonCustomizeGroupInfo defaultGroupInfo = searchGroopInfo(i_defaultRootInfo, i_mergeTabInfo.Groups[i_changeGroupIndexList[i]].ID);

          if (defaultGroupInfo != null)
          {
            defaultGroupInfo.IsVisible = i_mergeTabInfo.Groups[i_changeGroupIndexList[i]].IsVisible;
            defaultGroupInfo.IsAddDefaultGroup = i_mergeTabInfo.Groups[i_changeGroupIndexList[i]].IsAddDefaultGroup;
            i_mergeTabInfo.Groups.RemoveAt(i_changeGroupIndexList[i]);
            defaultGroupInfo.ParentTab = i_mergeTabInfo;
            i_mergeTabInfo.Groups.Insert(i_changeGroupIndexList[i], defaultGroupInfo);
          }
          else
          {
            // Occurred in customize mode where the tab was cusomized
            if (i_availableRibbonControlDataDictionary != null && i_availableRibbonControlDataDictionary.ContainsKey(i_mergeTabInfo.Groups[i_changeGroupIndexList[i]].ID))
            {
              // A group absent from the default layout but known to the available data keeps its
              // own properties. Its controls are rebuilt from the data's ChildList as
              // non-customized, non-dynamic controls in the group's mode.
              CDtRibbonControlData data = null;
              i_availableRibbonControlDataDictionary.TryGetValue(i_mergeTabInfo.Groups[i_changeGroupIndexList[i]].ID, out data);

              defaultGroupInfo = new CDtRibbonCustomizeGroupInfo();
              i_mergeTabInfo.Groups[i_changeGroupIndexList[i]].CopyTo(defaultGroupInfo);
              defaultGroupInfo.Controls.Clear();

              // Rebuild the controls from the available control data
              foreach (CDtRibbonControlData control in data.ChildList)
              {
                CDtRibbonCustomizeControlInfo controlInfo = new CDtRibbonCustomizeControlInfo();
                controlInfo.ID = control.ID;
                controlInfo.Mode = defaultGroupInfo.Mode;
                controlInfo.IsCustomize = false;
                controlInfo.IsDynamic = false;
                controlInfo.ParentGroup = defaultGroupInfo;
                defaultGroupInfo.Controls.Add(controlInfo);
              }

              i_mergeTabInfo.Groups.RemoveAt(i_changeGroupIndexList[i]);
              defaultGroupInfo.ParentTab = i_mergeTabInfo;
              i_mergeTabInfo.Groups.Insert(i_changeGroupIndexList[i], defaultGroupInfo);
            }
          }
        }
      }
    }

    /// <summary>
    /// Deletes the not exist group information.
    /// </summary>
    /// <param name="i_mergeTabInfo">The i_merge tab info.</param>
    /// <param name="i_deleteGroupIndexList">The i_delete group index list.</param>
    private static void deleteNotExistGroupInfo(CDtRibbonCustomizeTabInfo i_mergeTabInfo, List<int> i_deleteGroupIndexList)
    {
      if (i_deleteGroupIndexList != null && 0 < i_deleteGroupIndexList.Count)
      {
        // Removal runs from the last recorded index down to the first. The indices were collected
        // in ascending order against the unmodified list, so removing from the end keeps every
        // earlier index pointing at the same group. For example, with groups at 1 and 3 recorded,
        // removing 3 first leaves index 1 intact.
        for (int i = i_deleteGroupIndexList.Count - 1; -1 < i; i--)
        {
          i_mergeTabInfo.Groups.RemoveAt(i_deleteGroupIndexList[i]);
        }
      }
    }

    /// <summary>
    /// Searches the lack group information.
    /// </summary>
    /// <param name="i_defaultTabInfo">The i_default tab info.</param>
    /// <param name="i_targetTabInfo">The i_target tab info.</param>
    /// <returns>List&lt;CDtRibbonCustomizeGroupInfo&gt;.</returns>
    private static List<CDtRibbonCustomizeGroupInfo> searchLackGroupInfo(CDtRibbonCustomizeTabInfo i_defaultTabInfo, CDtRibbonCustomizeTabInfo i_targetTabInfo)
    {
      List<CDtRibbonCustomizeGroupInfo> lackGroupList = new List<CDtRibbonCustomizeGroupInfo>();

      foreach (CDtRibbonCustomizeGroupInfo defaultGroupInfo in i_defaultTabInfo.Groups)
      {
        bool hasLackGroup = true;

        foreach (CDtRibbonCustomizeGroupInfo targetGroupInfo in i_targetTabInfo.Groups)
        {
          if (defaultGroupInfo.ID.Equals(targetGroupInfo.ID))
          {
            hasLackGroup = false;
            break;
          }
        }

        if (hasLackGroup)
        {
          lackGroupList.Add(defaultGroupInfo);
        }
      }

      return lackGroupList;
    }

    /// <summary>
    /// Searches the lack tab information.
    /// </summary>
    /// <param name="i_defaultRootInfo">The i_default root info.</param>
    /// <param name="i_targetRootInfo">The i_target root info.</param>
    /// <param name="i_modalTabIDList">The i_modal tab ID list.</param>
    /// <param name="i_contextTabIDList">The i_context tab ID list.</param>
    /// <param name="io_isContainNormalTab">if set to <c>true</c> [io_is contain normal tab].</param>
    /// <returns>List&lt;CDtRibbonCustomizeTabInfo&gt;.</returns>
    private static List<CDtRibbonCustomizeTabInfo> searchLackTabInfo(CDtRibbonCustomizeRibbonInfo i_defaultRootInfo, CDtRibbonCustomizeRibbonInfo i_targetRootInfo, IList<string> i_modalTabIDList, IList<string> i_contextTabIDList, ref bool io_isContainNormalTab)
    {
      // The flag is reset first so a caller's earlier value never leaks into the result. The
      // returned tabs are the default layout's own objects, in default order.
      io_isContainNormalTab = false;
      List<CDtRibbonCustomizeTabInfo> lackList = new List<CDtRibbonCustomizeTabInfo>();

      foreach (CDtRibbonCustomizeTabInfo defaultTabInfo in i_defaultRootInfo.Tabs)
      {
        bool hasLackTab = true;

        foreach (CDtRibbonCustomizeTabInfo targetTabInfo in i_targetRootInfo.Tabs)
        {
          if (defaultTabInfo.ID.Equals(targetTabInfo.ID))
          {
            hasLackTab = false;
            break;
          }
        }

        if (hasLackTab)
        {
          // Both ID lists must be non-null whenever a default tab is missing. A missing tab in
          // neither list counts as a normal tab, which makes the caller run the full reorder.
          if (!i_modalTabIDList.Contains(defaultTabInfo.ID) && !i_contextTabIDList.Contains(defaultTabInfo.ID))
          {
            io_isContainNormalTab = true;
          }

          lackList.Add(defaultTabInfo);
        }
      }

      return lackList;
    }

    /// <summary>
    /// Searches the group information.
    /// </summary>
    /// <param name="i_targetRibbonInfo">The i_target ribbon information.</param>
    /// <param name="i_groupId">The i_group identifier.</param>
    /// <returns>CDtRibbonCustomizeGroupInfo.</returns>
    private static CDtRibbonCustomizeGroupInfo searchGroopInfo(CDtRibbonCustomizeRibbonInfo i_targetRibbonInfo, string i_groupId)
    {
      CDtRibbonCustomizeGroupInfo searchGroupInfo = null;

      // Tabs are searched in order, and the first group with a matching ID is copied and returned;
      // the result is null when none matches. The copy lets callers edit and re-parent the group
      // without changing the searched layout.
      foreach (CDtRibbonCustomizeTabInfo tabInfo in i_targetRibbonInfo.Tabs)
      {
        if (searchGroupInfo != null)
        {
          break;
        }

        foreach (CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
        {
          if (groupInfo.ID.Equals(i_groupId))
          {
            searchGroupInfo = new CDtRibbonCustomizeGroupInfo();
            groupInfo.CopyTo(searchGroupInfo);
            break;
          }
        }
      }

      return searchGroupInfo;
    }
    #endregion
  }
}
