/*
 * Base for exam-record views in which clicking an image thumbnail once shows that image's patient
 * details.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

    public abstract class ExamRecordInfoViewModelBase : AbstractExamDatasViewModel
    {
        public ICommand SingleClickImageCommand { get; }

        public IEnumerable<PatienInfoProperty> PatienInfoProperties { get; protected set; }

        protected ExamRecordInfoViewModelBase()
        {
            SingleClickImageCommand = new RelayCommand(OnExecuteSingleClickImage);
        }

        /// <summary>
        /// The command parameter is expected to be the clicked ExamDataViewModel, and anything else
        /// is ignored. The rows are read once at click time, so later changes appear only after the
        /// next click.
        /// </summary>
        protected virtual void OnExecuteSingleClickImage(object o)
        {
            if (o is ExamDataViewModel examDataViewModel)
            {
                PatienInfoProperties = examDataViewModel.PatienInfoProperties;
                OnPropertyChanged(() => PatienInfoProperties);
            }
        }
    }
}
