// The tests reach the program's internal classes (e.g. 031's options editor view models).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Pelvotor.Tests")]
