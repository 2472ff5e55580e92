/*
 * A placeholder window view model whose browser type and application status are fixed to Invalid.
 * Each read of its file list or navigation property builds a new view model bound to this window.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.UI;

namespace Selnevel.elroVo.Browser.BrowserLib
{
  /// <summary>
  /// 共通ダイアログを静的に起動する時に、UI設定ダイアログをウィンドウ登録するためのダミーのウィンドウのViewModel。
  /// </summary>
  public class CDtDummyWindowViewModel : CDtWindowViewModelBase
  {
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public CDtDummyWindowViewModel()
      : base(DtBrowserType.Invalid)
    {
    }

    /// <summary>
    /// ブラウザ種別をチェックする。
    /// </summary>
    public override DtBrowserType Type
    {
      get
      {
        return DtBrowserType.Invalid;
      }
    }

    /// <summary>
    /// ステータスをチェックする。
    /// </summary>
    public override DtApplicationStatus ApplicationStatus
    {
      get
      {
        return DtApplicationStatus.Invalid;
      }

      // The assignment is discarded, so the getter keeps returning Invalid.
      set
      {
      }
    }

    /// <summary>
    /// リスト。
    /// </summary>
    public override CDtFileListViewModel FileListViewModel
    {
      get
      {
        // A new instance is created on every read, so changes made to one returned object are not
        // seen by the next read.
        return new CDtFileListViewModel(this);
      }
    }

    /// <summary>
    /// ナビゲーション。
    /// </summary>
    public override CDtNavigationViewModel NavigationViewModel
    {
      get
      {
        // As with the file list, each read returns a fresh navigation view model.
        return new CDtNavigationViewModel(this);
      }
    }
  }
}
