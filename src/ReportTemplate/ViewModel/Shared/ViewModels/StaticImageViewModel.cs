/*
 * Edits a static image whose bytes are stored on the element itself, raising SourceChanged and
 * then PropertyChanged when they are replaced.
 */
using Alsaren.miviVel.Report.Shared.Models;
using System;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class StaticImageViewModel : ImageViewModel<StaticImage>
    {
        /// <summary>
        /// The same object as Element, held under its concrete type.
        /// </summary>
        private readonly StaticImage _staticImage;

        public event EventHandler SourceChanged;

        public byte[] Source
        {
            get => _staticImage.Source;
            set
            {
                // Compared by reference, so a new array with identical bytes still counts as a
                // change.
                if (_staticImage.Source != value)
                {
                    IsChanged = true;
                    _staticImage.Source = value;
                    SourceChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged(() => Source);
                }
            }
        }

        public StaticImageViewModel(StaticImage element)
            : base(element)
        {
            _staticImage = element;
        }
    }
}
