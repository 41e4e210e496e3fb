using System;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    /// <summary>
    /// One setting on a settings page, named by its Description. With AutoSave a change is saved
    /// at once; otherwise the page saves (UpdateSavedValue) or reverts (SetToSavedValue) them all.
    /// </summary>
    public interface ISettingOptionViewModel : IDisposable
    {
        string Description { get; }

        bool AutoSave { get; set; }

        void UpdateSavedValue();

        void SetToSavedValue();
    }
}
