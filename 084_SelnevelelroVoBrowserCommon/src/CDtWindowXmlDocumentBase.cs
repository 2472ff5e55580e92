using System.Windows;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 画面情報状態保存/反映操作
    /// </summary>
    public class CDtWindowXmlDocumentBase
    {
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual WindowState WindowState { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double WindowWidth { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double WindowHeight { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double WindowTop { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double WindowLeft { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual Visibility NavigationPaneVisibility { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double NavigationPaneWidth { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double NavigationPaneDefaultWidth { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual Visibility PropertyPaneVisibility { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double PropertyPaneHeight { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double PropertyPaneDefaultHeight { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual Visibility PreviewPaneVisibility { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double PreviewPaneWidth { get; set; }
        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual double PreviewPaneDefaultWidth { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual DtOutputDisplayType OutputBarDisplayType { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual Visibility OutputBarVisibility { get; set; }

        /// <summary>
        /// Browserプロパティ 画面情報状態：実際に設定情報を格納するプロパティはこのクラスを継承したクラス側で定義する
        /// </summary>
        public virtual string FileListType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtWindowXmlDocumentBase()
        {
            // Every property here is a plain virtual auto-property with default values:
            // WindowState.Normal, 0.0, Visibility.Visible and a null FileListType.
            // SetInitialNodeData, SaveWindowXmlDocument and SavePropertyDataToXmlNodes are empty,
            // so this base class alone loads and saves nothing. Subclasses override the members
            // they use, and CDtSearchWindowXmlDocument pins PropertyPaneVisibility to Hidden.
            return;
        }

        /// <summary>
        /// 初期ノードデータを取得する
        /// </summary>
        /// <param name="i_path">対象XMLファイルパス</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Disable Warning of DevDiv. File Path")]
        public virtual void SetInitialNodeData(string i_path)
        {
        }

        /// <summary>
        /// 指定XMLファイルに設定を保存する
        /// </summary>
        /// <param name="i_xmlFilePath">対象XMLファイルパス</param>
        public virtual void SaveWindowXmlDocument(string i_xmlFilePath)
        {
        }

        /// <summary>
        /// Browserプロパティの設定値から、実際のXMLに反映させるXmlNodesの値に格納する（変換する）
        /// </summary>
        public virtual void SavePropertyDataToXmlNodes()
        {
        }
    }
}
