using System.Reflection;

[assembly: AssemblyCompany ("Selnevel")]
[assembly: AssemblyProduct ("Selnevel iW DocTransfer 6")]
[assembly: AssemblyTrademark ("")]
[assembly: AssemblyCopyright ("Copyright(c) Selnevel Inc. 2016")]
[assembly: AssemblyCulture ("")]

[assembly: AssemblyFileVersion ("1.0.0.0")]
[assembly: AssemblyVersion ("1.0.0.0")] 
