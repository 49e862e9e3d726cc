/*
 * Tests WiseTrack against the recorded endpoint hits in Tracking.Hits. The tests cover start
 * events, tracked and exit events with their desktop suffix, the minute-of-play event, the unique
 * view sent only on the first start, and a file queue of failed sends replayed after a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Assets.scripts;
using Xunit;
using static Program;

public class WiseTrackTests : GameTest
{
	/// <summary>
	/// The trailing "&amp;" makes the event name match exactly, so "VIEW" does not match a
	/// "VIEW_DAILY" hit.
	/// </summary>
	static bool Hit(string event_code) => Tracking.Hits.Any(h => h.StartsWith("/hit.php?event=" + event_code + "&"));

	static string Queue => Path.Combine(Application.persistentDataPath, "wisetrack.txt");

	// Waits for the start events of the first start to arrive.
	static void Started()
	{
		Until(() => Hit("VIEW_DAILY") && Hit("VIEW_UNIQUE") && Hit("VIEW_DESKTOP") && Hit("VIEW"));
		System.Threading.Thread.Sleep(100);
	}

	static void Restart()
	{
		// A new WiseTrack is built while the queue file stays on disk, which is how a second start
		// is simulated.
		Object.Destroy(WiseTrack.instance.gameObject);
		EngineHost.Build(() => Make<WiseTrack>("WiseTrack"));
	}

	[Fact]
	public void StartEventsTracksExitsAndEachMinuteOfPlayReachTheEndpoint()
	{
		Started();
		Assert.Contains(Tracking.Hits, h => h.Contains("&tracking_id=WISETRACK_TODO&country=en_GB&rand="));
		WiseTrack.instance.track("level one");
		WiseTrack.instance.exit("back home");
		Until(() => Hit("LEVELONE_DESKTOP") && Hit("EXIT_BACKHOME_DESKTOP"));
		// Playing 61 seconds crosses the first minute, so TIME_1 should be sent.
		Seconds(61f);
		Until(() => Hit("TIME_1"));
	}

	[Fact]
	public void TheUniqueViewIsSentOnTheFirstStartOnly()
	{
		Started();
		Tracking.Hits.Clear();
		Restart();
		Until(() => Hit("VIEW_DESKTOP"));
		// The extra frames give any unwanted events time to arrive before their absence is
		// asserted.
		Frames(20);
		Assert.False(Hit("VIEW_UNIQUE") || Hit("VIEW_DAILY"));
	}

	[Fact]
	public void FailedSendsAreKeptAndResentOldestFirstAtTheNextStart()
	{
		Started();
		Tracking.Stop();
		try
		{
			WiseTrack.instance.track("first");
			Until(() => File.Exists(Queue) && File.ReadAllText(Queue).Contains("FIRST"));
			WiseTrack.instance.track("second");
			Until(() => File.ReadAllText(Queue).Contains("SECOND"));
		}
		finally
		{
			Tracking.Start();
		}
		// Queued lines keep each request path without its leading slash, in the order the events
		// were tracked.
		Assert.Equal(new[] { "hit.php?event=FIRST_DESKTOP", "hit.php?event=SECOND_DESKTOP" }, File.ReadAllLines(Queue));
		Tracking.Hits.Clear();
		Restart();
		Until(() => File.ReadAllLines(Queue).Length == 0);
		var resent = Tracking.Hits.Where(h => h.Contains("FIRST_") || h.Contains("SECOND_")).ToList();
		Assert.Equal(2, resent.Count);
		// FIRST coming first shows that the oldest entry is resent first.
		Assert.Contains("FIRST_", resent[0]);
	}
}
