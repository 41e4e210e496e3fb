/*
 * Holds a sound volume for binding and notifies listeners only when an assigned value differs from
 * the stored one.
 */
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    internal class MediaPlayerViewModel : ViewModel
    {
        #region Properties

        private int _soundVolume;
        public int SoundVolume
        {
            get { return _soundVolume; }
            set
            {
                // Equal assignments return early, so no notification fires.
                if (_soundVolume != value)
                {
                    _soundVolume = value;
                    OnPropertyChanged(() => SoundVolume);
                }
            }
        }

        #endregion
    }
}
