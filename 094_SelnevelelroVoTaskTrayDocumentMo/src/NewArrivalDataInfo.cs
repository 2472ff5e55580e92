using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// Document status type
    /// </summary>
    public enum DocumentStatusType
    {
        /// <summary>NEW</summary>
        NEW,

        /// <summary>UPDATE</summary>
        UPDATE,

        /// <summary>IMPORT</summary>
        IMPORT
    }

    /// <summary>
    /// Folder Type
    /// </summary>
    public enum DtNewArrivalFolderIconTypes
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// [1]
        /// Usually setting disclosure range
        /// フォルダ情報
        /// </summary>
        NormalSettingFolder,

        /// <summary>
        /// [2]
        /// MyTray
        /// フォルダ情報
        /// </summary>
        MyTray,

        /// <summary>
        /// [3]
        /// Seiton permit setting
        /// フォルダ情報
        /// </summary>
        SeitonFaxSettingFolder,

        /// <summary>
        /// [4]
        /// Seiton permit monitored
        /// フォルダ情報
        /// </summary>
        SeitonFaxMonitoringFolder,

        /// <summary>
        /// [5]
        /// Save search condition type of Global search
        /// ミニブラウザ情報
        /// </summary>
        CategoryGlobalSearchCondition,

        /// <summary>
        /// [6]
        /// Save search condition type of Local search
        /// ミニブラウザ情報
        /// </summary>
        CategoryLocalSearchCondition
    }

    /// <summary>
    /// Data Type
    /// </summary>
    public enum DtNewArrivalDataTypes
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Document
        /// </summary>
        Document,

        /// <summary>
        /// Folder
        /// </summary>
        Folder,
    }

    /// <summary>
    /// Document status
    /// </summary>
    public enum DtNewArrivalDocumentTypes
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// UnreadDocument
        /// </summary>
        UnreadDocument,

        /// <summary>
        /// UpdateDocument
        /// </summary>
        UpdateDocument,

        /// <summary>
        /// UnreadUpdateDocument
        /// </summary>
        UnreadUpdateDocument,

        /// <summary>
        /// ImportDocument
        /// </summary>
        ImportDocument,
    }

    /// <summary>
    /// Folder Type
    /// </summary>
    public enum DtNewArrivalFolderTypes
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Monitoring Tree View Folder
        /// </summary>
        MonitoringFolder,

        /// <summary>
        /// MyTray
        /// </summary>
        MyTray,

        /// <summary>
        /// Auto execution file folder
        /// </summary>
        AutoExecutionFolder,
    }

    /// <summary>
    /// New arrival information
    /// </summary>
    internal interface IDtNewArrivalData
    {
        /// <summary>
        /// Getter: File type
        /// </summary>
        DtNewArrivalDataTypes DataType { get; }

        /// <summary>
        /// Getter/Setter: New document related information
        /// </summary>
        DtNewArrivalDocumentTypes DocumentType { get; set; }

        /// <summary>
        /// Getter: Folder type
        /// </summary>
        DtNewArrivalFolderTypes FolderType { get; }

        /// <summary>
        /// Getter/Setter: Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Getter: Icon image
        /// </summary>
        ImageSource IconImageSource { get; }

        /// <summary>
        /// Document thumbnail image
        /// Getter/Setter: Markup source only for documents
        /// </summary>
        ImageSource ThumbnailImageSource { get; set; }

        /// <summary>
        /// Getter: Data under folder
        /// </summary>
        CDtNewArrivalDataObservableCollection Children { get; }

        /// <summary>
        /// Getter/Setter: Folder expanded flag
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Getter/Setter: Document selection status
        /// </summary>
        bool IsSelected { get; set;}

        /// <summary>
        /// Getter: Number of document messages ("(1)" etc.)
        /// </summary>
        string NumberOfDocuments { get; }

        /// <summary>
        /// Getter: Display string for screen display containing number of messages ("New(1)" etc.)
        /// </summary>
        string DisplayName { get; }
    }

    /// <summary>
    /// Log status type (the document monitor's New/Update/Import and the printer monitor's job results)
    /// </summary>
    public enum LogStatusType
    {
        /// <summary>
        /// Other status
        /// </summary>
        None,

        /// <summary>
        /// Job ended normally (printer monitor)
        /// </summary>
        OK = 1,

        /// <summary>
        /// Job ended with an error (printer monitor)
        /// </summary>
        NG = 2,

        /// <summary>
        /// Job was cancelled (printer monitor)
        /// </summary>
        Cancel = 3,

        /// <summary>
        /// Job result unknown (printer monitor)
        /// </summary>
        Unknown = 4,

        /// <summary>
        /// Job result could not be checked (printer monitor)
        /// </summary>
        NoResult = 5,

        /// <summary>
        /// Fax held for timer sending (printer monitor)
        /// </summary>
        Timer = 6,

        /// <summary>
        /// New
        /// </summary>
        New = 11,

        /// <summary>
        /// Update
        /// </summary>
        Update = 12,

        /// <summary>
        /// Import
        /// </summary>
        Import = 13
    }

    /// <summary>
    /// Notification type
    /// </summary>
    public enum DtNotificationType
    {
        /// <summary>
        /// Other status
        /// </summary> 
        None,

        /// <summary>
        /// New arrival notification
        /// </summary>
        NEWARRIVAL,

        /// <summary>
        /// Import notification
        /// </summary>
        IMPORT
    }
}
