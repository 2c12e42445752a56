/*
 * Plain stand-in of Sync Framework 2.1's Microsoft.Synchronization namespace, whose runtime is
 * native and Windows-only: only the members that SqlSyncUtility calls. SyncOrchestrator runs the
 * passes of its direction between two database providers and counts the changes of each.
 */
using System;

namespace Microsoft.Synchronization
{
    public enum SyncDirectionOrder
    {
        Upload,
        Download,
        UploadAndDownload,
        DownloadAndUpload
    }

    public abstract class SyncProvider
    {
    }

    public class SyncOperationStatistics
    {
        public DateTime SyncStartTime { get; internal set; }
        public DateTime SyncEndTime { get; internal set; }
        public int UploadChangesTotal { get; internal set; }
        public int DownloadChangesTotal { get; internal set; }
    }

    public class SyncOrchestrator
    {
        public SyncProvider LocalProvider { get; set; }
        public SyncProvider RemoteProvider { get; set; }
        public SyncDirectionOrder Direction { get; set; }

        /// <summary>
        /// An upload carries the local provider's changes to the remote one, a download the other
        /// way; the two-way orders run both passes in the order that their names give.
        /// </summary>
        public SyncOperationStatistics Synchronize()
        {
            Data.DbSyncProvider local = (Data.DbSyncProvider)LocalProvider;
            Data.DbSyncProvider remote = (Data.DbSyncProvider)RemoteProvider;
            SyncOperationStatistics stats = new SyncOperationStatistics();
            stats.SyncStartTime = DateTime.Now;
            if (Direction == SyncDirectionOrder.Download || Direction == SyncDirectionOrder.DownloadAndUpload)
                stats.DownloadChangesTotal += local.ApplyChangesFrom(remote);
            if (Direction != SyncDirectionOrder.Download)
                stats.UploadChangesTotal += remote.ApplyChangesFrom(local);
            if (Direction == SyncDirectionOrder.UploadAndDownload)
                stats.DownloadChangesTotal += local.ApplyChangesFrom(remote);
            stats.SyncEndTime = DateTime.Now;
            return stats;
        }
    }
}
