/*
 * Holds the preview state a thumbnail viewer binds to: the observable list of per-page preview
 * items, the selectable-page collection, and the edit-mode and modified flags. PropertyChanged is
 * raised as these change, and setting IsModified also reports both flags to
 * CDtBrowserProcessManager.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
  /// <summary>
  /// プレビュー情報の管理情報
  /// </summary>
  public class CDtPreviewData : INotifyPropertyChanged
  {
    #region 定数
    /// <summary>
    /// プロパティ名 : プレビュー情報リスト
    /// </summary>
    public const string PROPERTY_NAME_PREVIEW_INFO_LIST = "PreviewInfoList";
    #endregion
    #region メンバー変数
    private ObservableCollection<CDtPreviewItemData> _previewInfoList;

    private ObservableCollection<CDtSelectablePageData> _selectedItems;
    /// <summary>
    /// プロパティ変更イベントハンドラ
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    private bool m_isEditPreview = false;

    private bool m_isModified = false;

    #endregion
    #region コンストラクタ/デストラクタ
    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    public CDtPreviewData()
    {
      try
      {
        // Both collections exist from construction, so the getters return null only if
        // PreviewInfoList is later replaced with null.
        _previewInfoList = new ObservableCollection<CDtPreviewItemData>();
        _selectedItems = new ObservableCollection<CDtSelectablePageData>();
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
    }
    #endregion

    #region イベントハンドラ
    /// <summary>
    /// オブジェクトの値を文字列で返す
    /// </summary>
    /// <returns>オブジェクトの値</returns>
    public override string ToString()
    {
      return String.Format(CultureInfo.CurrentCulture,"PreviewInfoList: {0} SelectedItems: {1} ",
        _previewInfoList,_selectedItems);
    }
    #endregion

    /// <summary>
    /// プロパティ変更オプション用関数。<br/>
    /// PropertyChangedListenerを呼び出します
    /// </summary>
    /// <param name="i_information">プロパティ変更情報</param>
    private void OnPropertyChanged(string i_information)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(i_information));
      }
    }

    /// <summary>
    /// プレビュー用情報リストプロパティ
    /// </summary>
    public ObservableCollection<CDtPreviewItemData> PreviewInfoList
    {
      get
      {
        return _previewInfoList;
      }
      internal set
      {
        // Notifies only when a different reference is assigned; ObservableCollection uses
        // reference equality, so changes inside the same list are reported through its own
        // collection events instead.
        if (!object.Equals(_previewInfoList, value))
        {
          _previewInfoList = value;
          //プロパティ変更を通知する。
          OnPropertyChanged(PROPERTY_NAME_PREVIEW_INFO_LIST);
        }
      }
    }

    /// <summary>
    /// 編集用情報リストプロパティ
    /// </summary>
    public ObservableCollection<CDtSelectablePageData> SelectedItems
    {
      get
      {
        // Read-only property: callers modify this one instance rather than replacing it.
        return _selectedItems;
      }
    }

    /// <summary>
    /// 編集モードであるか
    /// </summary>
    public bool IsEditPreview
    {
      get { return this.m_isEditPreview; }
      set 
      { 
        this.m_isEditPreview = value;
        // Raised on every set, even when the value is unchanged.
        OnPropertyChanged("IsEditPreview");
      }
    }

    /// <summary>
    /// 削除や回転、挿入を行ったか
    /// </summary>
    public bool IsModified
    {
      get { return this.m_isModified; }
      set 
      { 
        this.m_isModified = value;
        OnPropertyChanged("IsModified");
        // Runs after the notification and passes the current IsEditPreview, so set IsEditPreview
        // first when both flags change.
        CDtBrowserProcessManager.UpdateProperty(this.IsEditPreview, value);
      }
    }
  }
}
