/*
 * Tracks whether a cine is playing and reports each change both through property-change
 * notification and the PlayStatusChanged event. From outside, the state can only be changed
 * through StopPlaying.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    /// <summary>
    /// Playback of the displayed cine; PlayStatusChanged is raised whenever playing starts or
    /// stops.
    /// </summary>
    public class PlayImageViewModel : ViewModel
    {
        private bool _isPlaying;

        public event EventHandler PlayStatusChanged;

        public bool IsPlaying
        {
            get { return _isPlaying; }
            private set
            {
                // Because of this guard, assigning the value already held raises neither the
                // notification nor the event.
                if (_isPlaying != value)
                {
                    _isPlaying = value;
                    OnPropertyChanged(() => IsPlaying);
                    PlayStatusChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void StopPlaying()
        {
            IsPlaying = false;
        }
    }
}
