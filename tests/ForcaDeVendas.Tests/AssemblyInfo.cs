using Xunit;

// The app keeps its session in the static Configuracoes, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
