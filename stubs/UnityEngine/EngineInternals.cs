// Stand-in of the Unity engine: lets the tests reach the engine stand-in's internals (the JSON asset reader).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]
