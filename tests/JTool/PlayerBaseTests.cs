/*
 * Tests for the PlayerBase state machine and its settings, run through FakePlayer. The fake's
 * backend calls all succeed or all fail according to Accept, and it counts or records the calls of
 * interest. The tests check the order of StateChanged states, refused transitions, and clamping of
 * position, speed, volume and balance. They also check that a refused setting keeps its old value
 * and is pushed again on Play, that Length is cached until Close, and that completed playback
 * stops.
 */
using JTool.Media.Players;

namespace Tests;

public class PlayerBaseTests
{
    /// <summary>A player whose backend succeeds unless told otherwise and records its calls.</summary>
    sealed class FakePlayer : PlayerBase
    {
        /// <summary>
        /// Every backend call except the getters returns Accept, so setting it to false makes all
        /// of them fail together.
        /// </summary>
        public bool Accept = true;
        /// <summary>
        /// Pos is the backend position that SetPosition writes and GetPosition reads. It starts at
        /// 123 so that a reset to 0 can be seen.
        /// </summary>
        public int LengthCalls, PlayCalls, Pos = 123;
        public double SetSpeedTo;

        protected override bool InternalOpen(string path) => Accept;
        protected override bool InternalClose() => Accept;
        protected override bool InternalPlay() { PlayCalls++; return Accept; }
        protected override bool InternalStop() => Accept;
        protected override bool InternalPause() => Accept;
        protected override int GetLength() { LengthCalls++; return 1000; }
        protected override int GetPosition() => Pos;
        protected override bool SetBalance(double balance) => Accept;
        protected override bool SetPosition(int pos) { Pos = pos; return Accept; }
        protected override bool SetSpeed(double speed) { SetSpeedTo = speed; return Accept; }
        protected override bool SetVolume(double vol) => Accept;
        /// <summary>
        /// Raises PlaybackCompleted the way a backend would at the end of the media.
        /// </summary>
        public void Complete() => OnPlaybackCompleted(EventArgs.Empty);
        public override void Dispose() { }
    }

    [Fact]
    public void PlaysThroughTheStates()
    {
        var p = new FakePlayer();
        var seen = new List<PlayerState>();
        p.StateChanged += (_, e) => seen.Add(e.State);

        Assert.True(p.Open("a.mp3"));
        Assert.True(p.Play());
        Assert.True(p.Pause());
        Assert.True(p.Play());
        Assert.True(p.Stop());
        // Stop rewinds the position to 0 from the fake's 123.
        Assert.Equal(0, p.Position);
        Assert.True(p.Close());

        // Open leads to Stopped rather than Playing, and Close ends in NoMedia. PreviousState
        // keeps the state that came before the last change.
        Assert.Equal([PlayerState.Stopped, PlayerState.Playing, PlayerState.Paused, PlayerState.Playing,
                      PlayerState.Stopped, PlayerState.NoMedia], seen);
        Assert.Equal(PlayerState.Stopped, p.PreviousState);
    }

    [Fact]
    public void RefusesWrongTransitions()
    {
        var p = new FakePlayer();
        // An empty path is refused, and with no media open Play and Close are refused as well.
        Assert.False(p.Open(""));
        Assert.False(p.Play());
        Assert.False(p.Close());

        p.Accept = false;
        // When the backend fails to open, the player stays in NoMedia.
        Assert.False(p.Open("a"));
        Assert.Equal(PlayerState.NoMedia, p.State);

        p.Accept = true;
        p.Open("a");
        // A second Open while media is open is refused, and Pause and Stop are refused while the
        // player is Stopped.
        Assert.False(p.Open("b"));
        Assert.False(p.Pause());
        Assert.False(p.Stop());
        p.Play();
        Assert.True(p.Close());                       // stops first
        Assert.Equal(PlayerState.NoMedia, p.State);
    }

    [Fact]
    public void PositionClampsAndResumesPlayback()
    {
        var p = new FakePlayer();
        p.Open("a");
        // Position is clamped to the range from 0 to Length: 5000 becomes 1000 and -5 becomes 0.
        p.Position = 5000;
        Assert.Equal(1000, p.Pos);
        p.Position = -5;
        Assert.Equal(0, p.Pos);

        p.Play();
        var plays = p.PlayCalls;
        p.Position = 10;
        // Setting Position while playing calls InternalPlay once more, so seeking resumes
        // playback.
        Assert.Equal(plays + 1, p.PlayCalls);
    }

    /// <summary>
    /// Speed is clamped to 0.1 through 2, volume to 0 through 1 and balance to -1 through 1; values
    /// already in range are kept.
    /// </summary>
    [Theory]
    [InlineData(5, 2, -1, 0, 3, 1)]
    [InlineData(0, 0.1, 2, 1, -3, -1)]
    [InlineData(0.5, 0.5, 0.3, 0.3, 0.2, 0.2)]
    public void SettingsClamp(double speed, double speedIs, double vol, double volIs, double bal, double balIs)
    {
        // These setters work before any media is opened.
        var p = new FakePlayer { Speed = speed, Volume = vol, Balance = bal };
        Assert.Equal((speedIs, volIs, balIs), (p.Speed, p.Volume, p.Balance));
    }

    [Fact]
    public void RefusedSettingKeepsItsValueAndPlayPushesIt()
    {
        // The initializer assigns Speed while Accept is still true and only then sets Accept to
        // false, so the later 0.5 is refused.
        var p = new FakePlayer { Speed = 1.5, Accept = false };
        p.Speed = 0.5;
        Assert.Equal(1.5, p.Speed);

        p.Accept = true;
        p.Open("a");
        p.SetSpeedTo = 0;
        // Play pushes the stored speed to the backend again: SetSpeedTo was reset to 0 and reads
        // 1.5 afterwards.
        p.Play();
        Assert.Equal(1.5, p.SetSpeedTo);
    }

    [Fact]
    public void LengthIsCachedUntilClose()
    {
        var p = new FakePlayer();
        p.Open("a");
        Assert.Equal(1000, p.Length);
        Assert.Equal(1000, p.Length);
        // While media is open, Length calls GetLength only once. Close clears the cache, so the
        // next read calls it again.
        Assert.Equal(1, p.LengthCalls);
        p.Close();
        _ = p.Length;
        Assert.Equal(2, p.LengthCalls);
    }

    [Fact]
    public void PlaybackCompletedStops()
    {
        var p = new FakePlayer();
        var done = 0;
        p.PlaybackCompleted += (_, _) => done++;
        p.Open("a");
        p.Play();
        p.Complete();
        // Completion raises PlaybackCompleted once and leaves the player in Stopped.
        Assert.Equal((PlayerState.Stopped, 1), (p.State, done));
    }
}
