/*
 * Declares a callback type that takes an int and a WPF Rect.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    public delegate void AddTextObjectPointHandler(int Object, Rect element);
}
