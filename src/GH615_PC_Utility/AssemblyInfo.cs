using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GH615_PC_Utility.Tests")]
