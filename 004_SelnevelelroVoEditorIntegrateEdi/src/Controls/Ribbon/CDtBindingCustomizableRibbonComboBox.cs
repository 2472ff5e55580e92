/*
 * A ribbon combo box that adds nothing to CDtRibbonComboBox except a ToString override that puts a
 * prefix before the base text.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls.Ribbon
{
    /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtBindingCustomizableRibbonComboBox"]/overview/*'/>
    public class CDtBindingCustomizableRibbonComboBox : Selnevel.elroVo.CommonUI.Controls.Ribbon.CDtRibbonComboBox
    {
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtBindingCustomizableRibbonComboBox"]/ctor/*'/>
        public CDtBindingCustomizableRibbonComboBox():base()
        {
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtBindingCustomizableRibbonComboBox"]/ToString/*'/>
        public override string ToString()
        {
            // Returns the base ToString text after the prefix "Base:", formatted with the current
            // culture.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
