/*
 * Ribbon text box whose IsEnabledCore getter always returns true, overriding the base class's
 * enable check.
 */
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
	public class CDtRibbonTextBox : RibbonTextBox
	{
        protected override bool IsEnabledCore
        {
            get
            {
                return true;
            }
        }
	}
}
