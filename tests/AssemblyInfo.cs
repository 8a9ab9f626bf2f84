using Xunit;

// WinForms under Mono does not bear forms used from tests running side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
