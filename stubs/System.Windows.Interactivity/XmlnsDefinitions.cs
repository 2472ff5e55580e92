// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: maps its XAML namespace to the
// stand-in's CLR namespace, so the core's XAML (xmlns:i="http://schemas.microsoft.com/expression/2010/interactivity")
// resolves i:Interaction, i:EventTrigger and i:InvokeCommandAction.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
