using Xunit;

namespace Tests.Engine {
    /// <summary>The tests that touch the engine's static state run in this collection, one at a time.</summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection {
    }
}
