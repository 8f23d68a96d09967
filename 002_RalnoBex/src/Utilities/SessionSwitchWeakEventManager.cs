/*
 * Lets objects listen to SystemEvents.SessionSwitch, which fires on session changes such as lock
 * and unlock. It uses WPF's weak event pattern, so the static event does not keep listeners alive.
 * AddHandler and RemoveHandler go through one lazily created manager. WPF calls StartListening and
 * StopListening as handlers come and go, and OnSessionSwitch passes each event on to the handlers
 * stored for the sender.
 */
using Microsoft.Win32;
using System.Windows;

namespace RalnoBex.Utilities
{
    public class SessionSwitchWeakEventManager : WeakEventManager
    {
        public static void AddHandler(object source, EventHandler<SessionSwitchEventArgs> handler)
        {
            ArgumentNullException.ThrowIfNull(source, nameof(source));
            ArgumentNullException.ThrowIfNull(handler, nameof(handler));
            CurrentManager.ProtectedAddHandler(source, handler);
        }

        public static void RemoveHandler(object source, EventHandler<SessionSwitchEventArgs> handler)
        {
            ArgumentNullException.ThrowIfNull(source, nameof(source));
            ArgumentNullException.ThrowIfNull(handler, nameof(handler));
            CurrentManager.ProtectedRemoveHandler(source, handler);
        }

        /// <summary>
        /// Returns the manager stored for this type in WPF's weak event table, and creates and
        /// registers one on first use.
        /// </summary>
        static SessionSwitchWeakEventManager CurrentManager
        {
            get
            {
                var manager = (SessionSwitchWeakEventManager)GetCurrentManager(typeof(SessionSwitchWeakEventManager));

                if (manager == null)
                {
                    manager = new SessionSwitchWeakEventManager();
                    SetCurrentManager(typeof(SessionSwitchWeakEventManager), manager);
                }

                return manager;
            }
        }

        protected override void StartListening(object source)
        {
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(this.OnSessionSwitch);
        }

        protected override void StopListening(object source)
        {
            // A new delegate still removes the one added in StartListening, because delegates
            // compare equal by target and method.
            SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(this.OnSessionSwitch);
        }

        void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            DeliverEvent(sender, e);
        }
    }
}
