using System.Runtime.CompilerServices;

// The tests build resource memories through the internal constructors, as the families do.
[assembly: InternalsVisibleTo("Telvedor.Tests")]
