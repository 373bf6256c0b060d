// The screens' internal printers and grid descriptors are tested without WPF.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ALROLIO.Screens.Tests")]
