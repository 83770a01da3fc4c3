// The engine's internals (scene roots, view parsing) are open to the player and the tests, which play the engine's part.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]
