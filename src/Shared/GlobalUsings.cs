// The enumerations are namespaces of Shared; code that imports Shared names them as Enumerators.X
// and NucleusEnumerators.X.
global using Enumerators = Shared.Enumerators;
global using NucleusEnumerators = Shared.NucleusEnumerators;
