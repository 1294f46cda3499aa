/*
 * Checks ModelContextState's bookkeeping through its public calls. AddRemoteFile merges repeated
 * entries for one file id, and keeps or requeues a download depending on the download date and the
 * flag passed second. A Partial sync state for an element clears the stored one. Each test builds
 * its own ModelContextState, so no state is shared between them.
 */
using System;
using data;
using Xunit;

namespace evrenix.Tests.Data
{
	public class ContextStateTests
	{
		[Fact]
		public void AddRemoteFile_DeduplicatesAndOnlyRaisesPriority()
		{
			ModelContextState ctx = new ModelContextState();
			ctx.AddRemoteFile("F1", false, DateTime.Today, "a.pdf", 5);
			// Same id again with priority 1: the list still holds one entry, and its priority
			// stays 5, the higher of the two.
			ctx.AddRemoteFile("F1", false, DateTime.Today, "a.pdf", 1);

			RemoteFile rf = Assert.Single(ctx.RemoteFiles);
			Assert.Equal(5, rf.Priority);
			Assert.False(rf.Downloaded);
		}

		[Fact]
		public void AddRemoteFile_DownloadedTodayOutsideBase_IsLeftAlone()
		{
			ModelContextState ctx = new ModelContextState();
			ctx.AddRemoteFile("F1", false, DateTime.Today, "a.pdf", 0, true);
			// Setting the download date to now is what keeps the later call (priority 9, not
			// downloaded) from resetting the entry, so Downloaded stays true and Priority stays 0.
			ctx.RemoteFiles[0].DateDownloaded = DateTime.Now;
			ctx.AddRemoteFile("F1", false, DateTime.Today, "a.pdf", 9, false);

			Assert.True(ctx.RemoteFiles[0].Downloaded);
			Assert.Equal(0, ctx.RemoteFiles[0].Priority);
		}

		[Fact]
		public void AddRemoteFile_InBaseOlderThanModification_IsQueuedAgain()
		{
			ModelContextState ctx = new ModelContextState();
			ctx.AddRemoteFile("F1", true, DateTime.Today, "a.pdf", 0, true);
			ctx.RemoteFiles[0].DateDownloaded = DateTime.Today.AddDays(-2);
			// The entry was fetched two days ago and is now reported modified yesterday, later
			// than the fetch. With the flag true it goes back to not downloaded.
			ctx.AddRemoteFile("F1", true, DateTime.Today.AddDays(-1), "a.pdf", 0, false);

			Assert.False(ctx.RemoteFiles[0].Downloaded);
		}

		[Fact]
		public void ElementSyncState_PartialRemovesAndUnknownGivesNone()
		{
			ModelContextState ctx = new ModelContextState();
			ctx.AddElementSyncState("Intervention", "I1", ModelContextState.ElementSyncState.ESyncState.Complete);
			Assert.Equal(ModelContextState.ElementSyncState.ESyncState.Complete, ctx.GetElementSyncState("Intervention", "I1").SyncState);

			// Partial does not overwrite Complete; it removes the entry. The lookup then answers
			// an entry with None and DateTime.MinValue, not null.
			ctx.AddElementSyncState("Intervention", "I1", ModelContextState.ElementSyncState.ESyncState.Partial);
			ModelContextState.ElementSyncState ess = ctx.GetElementSyncState("Intervention", "I1");
			Assert.Equal(ModelContextState.ElementSyncState.ESyncState.None, ess.SyncState);
			Assert.Equal(DateTime.MinValue, ess.Date);
		}
	}
}
