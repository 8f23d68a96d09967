/*
 * Drives a media player through a fixed state machine whose device work is done by subclasses.
 * Open moves NoMedia to Stopped, Play moves Stopped or Paused to Playing, Pause moves Playing to
 * Paused, Stop returns to Stopped at position zero, and Close goes back to NoMedia. Each public
 * call checks the current State, calls the matching abstract Internal hook, and changes state only
 * when that hook returns true. Balance, speed and volume are clamped and kept in fields, and Play
 * applies them to the subclass again before starting.
 */
namespace JTool.Media.Players
{
    public abstract class PlayerBase : IDisposable
    {
        /// <summary>
        /// Four slots receive hours, minutes, seconds and milliseconds from TimeToString, so a
        /// custom TimeFormat must take the same four arguments.
        /// </summary>
        const string DEF_TIME_FMT = "{0:0}:{1:00}:{2:00}.{3:000}";

        protected abstract bool InternalOpen(string path);
        protected abstract bool InternalClose();
        protected abstract bool InternalPlay();
        protected abstract bool InternalStop();
        protected abstract bool InternalPause();

        public event PlayerErrorHandler? Error;
        public event EventHandler? PlaybackCompleted;
        public event PlayerStateChangedHandler? StateChanged;

        protected void OnError(ErrorEventArgs e) => Error?.Invoke(this, e);
        protected void OnError(int id, string message) => Error?.Invoke(this, new(id, message));
        protected virtual void OnPlaybackCompleted(EventArgs e)
        {
            // The player is put back to Stopped before listeners hear of completion, so handlers
            // already see the stopped state.
            ChangeState(PlayerState.Stopped);
            PlaybackCompleted?.Invoke(this, e);
        }
        protected virtual void OnStateChanged(StateChangedEventArgs e) => StateChanged?.Invoke(this, e);
        protected virtual void OnStateChanged(PlayerState last, PlayerState state) => StateChanged?.Invoke(this, new(last, state));

        public double Balance
        {
            get => _balance;
            set
            {
                // Out-of-range input is clamped first, so 1.5 becomes 1. The field changes only if
                // the subclass accepts the value, so a rejected value leaves the getter returning
                // the old balance.
                value = Math.Clamp(value, -1, 1);

                if (SetBalance(value))
                {
                    _balance = value;
                }
            }
        }
        public int Length
        {
            get
            {
                // A value of -1 means not yet read, so the subclass is asked once and the result
                // is cached until Close resets it.
                if (_length < 0)
                {
                    _length = GetLength();
                }

                return _length;
            }
        }
        public string LengthString => TimeToString(Length);
        public PlayerState PreviousState { get; private set; } = PlayerState.NoMedia;
        public int Position
        {
            get => GetPosition();
            set
            {
                // Seeks are clamped to zero through Length, and a negative Length still gives a
                // range of zero to zero. After a successful seek while Playing, InternalPlay is
                // called again.
                value = Math.Clamp(value, 0, Math.Max(Length, 0));

                if (SetPosition(value) && State == PlayerState.Playing)
                {
                    InternalPlay();
                }
            }
        }
        public string PositionString => TimeToString(GetPosition());
        public double Speed
        {
            get => this._speed;
            set
            {
                value = Math.Clamp(value, 0.1, 2);

                if (SetSpeed(value))
                {
                    this._speed = value;
                }
            }
        }
        public PlayerState State { get; private set; } = PlayerState.NoMedia;
        public double Volume
        {
            get => this._volume;
            set
            {
                value = Math.Clamp(value, 0, 1);

                if (SetVolume(value))
                {
                    _volume = value;
                }
            }
        }
        public string? Path { get; protected set; }
        public string TimeFormat
        {
            get => _timeFormat;
            // Assigning null restores the default format rather than storing null.
            set => _timeFormat = value ?? DEF_TIME_FMT;
        }

        public bool Open(string file)
        {
            // Only a player with no media loaded can open, and a null or empty path is refused
            // without calling the subclass.
            if (State != PlayerState.NoMedia || file == null || file.Length == 0)
            {
                return false;
            }

            if (InternalOpen(file))
            {
                Path = file;
                ChangeState(PlayerState.Stopped);
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool Close()
        {
            // Close stops active playback itself first, so callers need not call Stop beforehand.
            if (State == PlayerState.Playing || State == PlayerState.Paused)
            {
                Stop();
            }

            // A player still Playing or Paused here, because Stop failed, or one in NoMedia, is
            // not closed.
            if (State != PlayerState.Stopped && State != PlayerState.Error)
            {
                return false;
            }

            if (InternalClose())
            {
                // The cached length is cleared so the next opened file's length is read again.
                _length = -1;
                ChangeState(PlayerState.NoMedia);
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool Play()
        {
            if (State != PlayerState.Stopped && State != PlayerState.Paused)
            {
                return false;
            }

            // Stored settings are pushed to the subclass before every start, and their results are
            // ignored here.
            SetBalance(_balance);
            SetSpeed(_speed);
            SetVolume(_volume);

            if (InternalPlay())
            {
                ChangeState(PlayerState.Playing);
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool Stop()
        {
            if (State != PlayerState.Playing && State != PlayerState.Paused)
            {
                return false;
            }

            if (InternalStop())
            {
                // After a successful stop the position is rewound, so a later Play starts from the
                // beginning.
                SetPosition(0);
                ChangeState(PlayerState.Stopped);
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool Pause()
        {
            if (State != PlayerState.Playing)
            {
                return false;
            }

            if (InternalPause())
            {
                ChangeState(PlayerState.Paused);
                return true;
            }
            else
            {
                return false;
            }
        }

        public abstract void Dispose();

        protected abstract int GetLength();
        protected abstract int GetPosition();
        protected abstract bool SetBalance(double balance);
        protected abstract bool SetPosition(int pos);
        protected abstract bool SetSpeed(double speed);
        protected abstract bool SetVolume(double vol);

        protected void ChangeState(PlayerState state)
        {
            // Setting the same state again raises no event and keeps PreviousState unchanged.
            if (state == State)
            {
                return;
            }

            PreviousState = State;
            State = state;

            OnStateChanged(new StateChangedEventArgs(PreviousState, State));
        }

        #region Player Helper

        /// <summary>
        /// For example, 3723456 ms gives 1 hour, 62 % 60 = 2 minutes, 3723 % 60 = 3 seconds and 456
        /// ms, which is "1:02:03.456" with the default format.
        /// </summary>
        string TimeToString(int ms)
            => string.Format(_timeFormat, ms / 3600000, ms / 60000 % 60, ms / 1000 % 60, ms % 1000);

        #endregion

        #region Field
        /// <summary>
        /// A value of -1 marks the length as unknown until the Length getter fills it.
        /// </summary>
        private int _length = -1; // Length (ms) of sample.

        private double _speed = 1;  // Play back speed. From 0.1 (10 percent of the original speed) to 2 (200 percents = twice). Default is 1 (100 percent)
        private double _volume = 1;
        private double _balance;
        private string _timeFormat = DEF_TIME_FMT;
        #endregion
    }
}
