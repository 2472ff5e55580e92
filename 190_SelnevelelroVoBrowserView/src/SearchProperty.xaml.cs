/*
 * Code-behind for one detailed-search row holding a property name, a condition and a value. Its
 * constructor only builds the XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 詳細検索のプロパティ名と論理、値の一組ごとのビュークラス
    /// </summary>
    public partial class CDtSearchProperty : UserControl
    {
        #region Constructor
        public CDtSearchProperty()
        {
            InitializeComponent();
        }
        #endregion
    }
}
