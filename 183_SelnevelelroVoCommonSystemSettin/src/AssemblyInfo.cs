using System;
using System.Runtime.InteropServices;
using System.Windows;

[assembly: CLSCompliant(true)]

[assembly: Guid("1C04E240-246A-4875-9C30-5A1D2336893D")]
