/*
 * Kinds of backup passed to IWorldStateStorage.BackupStorageSystem.
 */
namespace Gameplay
{
    public enum BackupType
    {
        IncrementalOnly,
        Hourly,
        Daily,
        Manual,
    }
} // namespace Gameplay
