using System.Runtime.CompilerServices;

// The helper program elroVo.Binder.PrinterProperty.exe (programs/PrinterProperty) starts
// CDtPrinterPropertyDialog.RunPrinterPropertyDialogServer, which this part keeps internal.
[assembly: InternalsVisibleTo("elroVo.Binder.PrinterProperty")]
