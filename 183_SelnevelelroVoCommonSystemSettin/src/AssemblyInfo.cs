using System;
using System.Runtime.InteropServices;
using System.Windows;

[assembly: CLSCompliant(true)]

[assembly: Guid("1C04E240-246A-4875-9C30-5A1D2336893D")]

// The core's generic theme dictionary, themes/generic.xaml (122 Themes/Generic.xaml): the default style of the controls
// that set their DefaultStyleKey to their own type (122 CDtRibbonComboBox, CDtSpinBox, CDtSpinBoxPasteable).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
