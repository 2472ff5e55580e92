/*
 * User control that passes image annotation settings to the bitmap stamp view model set as its
 * DataContext, logging and throwing when either is missing.
 */
using System;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
	/// <summary>
	/// StampDialog_BitmapStamp.xaml の相互作用ロジック
	/// </summary>
	public sealed partial class CDtStampDialog_BitmapStamp : UserControl
	{
		public CDtStampDialog_BitmapStamp()
		{
			InitializeComponent();
		}

        [CLSCompliant(false)]
        public void PrepareImageEdit(CDtImageAnnotationSettings i_settings)
        {
            // A null settings argument is logged and thrown as ArgumentNullException before the
            // DataContext is checked.
            if (i_settings == null)
            {
                var param_null_exp = new ArgumentNullException("i_settings");
                CDtDefines.LOGGER.LogError("{0}", param_null_exp.Message);
                throw param_null_exp;
            }

            // If DataContext is unset or of another type, the call is logged and fails with
            // InvalidOperationException.
            var vm = DataContext as CDtBitmapStampViewModel;
            if (vm == null)
			{
                var type_invalid_exp = new InvalidOperationException("BitmapStampViewModelを設定してください");
                CDtDefines.LOGGER.LogError("{0}", type_invalid_exp.Message);
                throw type_invalid_exp;
			}
            vm.PrepareImageEdit(i_settings);
        }

    }
}
