/*
 * A migration started by Run that reports progress, whether it finished and succeeded, and its
 * login policy.
 */
using ValleRia.Events;

public interface IMigration : IEventDispatcher
{
    string Name { get; }
    MigrationLoginPolicy LoginPolicy { get; }

    void Run();

    bool ShouldSynchronize { get; }
    bool Finished { get; }
    bool Success { get; }
    double Progress { get; }
}
