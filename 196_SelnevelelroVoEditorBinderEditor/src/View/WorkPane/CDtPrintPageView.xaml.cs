/*
 * Builds the print page view from its XAML, creating one instance at a time under a shared static
 * lock.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane
{
  /// <summary>印刷用ページビュークラス。</summary>
  public partial class CDtPrintPageView : System.Windows.Controls.UserControl
  {
    /// <summary>ロックオブジェクト</summary>
    private static object s_lockObject = new object();

    /// <summary>コンストラクタ。</summary>
    public CDtPrintPageView()
    {
      lock ( s_lockObject )
      {
        InitializeComponent();
      }
    }
  }
}
