using System.Reflection;

// Verze programu, kterou kontrola verze (DevTerminal.Library.ValidVersion) porovnává se serverem.
[assembly: AssemblyVersion("1.0.0.0")]
