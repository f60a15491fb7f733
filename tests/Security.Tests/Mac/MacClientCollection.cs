using Xunit;

namespace Security.Tests.Mac
{
    /// <summary>
    /// The Mac client's tests share the application, its event queue and the process's settings:
    /// they run one after another, and alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class MacClientCollection
    {
        public const string Name = "Mac client";
    }
}
