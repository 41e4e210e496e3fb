/*
 * Forwards UI work to the injected delegates. Invoke and DoModalAction use UIInvoke, BeginInvoke
 * uses BeginUIInvoke, and a null delegate makes the call a no-op. The description and continuation
 * are not used, and CheckUpgrade does nothing.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace miviVel.Mac.Utilities
{
    public class MainDispatcher : IMainDispatcher
    {
        public Action<Action> UIInvoke{ get; set; }

        public Action<Action> BeginUIInvoke { get; set; }

        public void Invoke(Action action)
        {
            UIInvoke?.Invoke(action);
        }

        public void BeginInvoke(Action action)
        {
            BeginUIInvoke?.Invoke(action);
        }

        public void DoModalAction(Action action, string description = null, Action contiueAction = null)
        {
            UIInvoke?.Invoke(action);
        }

        public void CheckUpgrade(Action action, string description = null)
        {
        }
    }
}
