/*
 * Declares two event delegate types that both carry SyncTipsEventArgs.
 */
namespace SqlSyncUtility
{
    public delegate void SyncChangesAppliedEventHandler(object sender, SyncTipsEventArgs e);

    public delegate void SyncTipsEventHandler(object sender, SyncTipsEventArgs e);
}
