/*
 * Gives the diagnosis term window the manager's term templates and one keyboard per sign value.
 * Initialize has the manager load its templates, rebuilds KeyBoards on the main dispatcher, then
 * announces Templates so bindings read the loaded list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.ViewModels
{
    /// <summary>
    /// The diagnosis term window, the view model of the DiagnosisTerm plugin: the term templates
    /// and the keyboard of signs. Initialize loads them (it may run off the main thread).
    /// </summary>
    public class TermsViewViewModel : BasePageViewModel, ITermsViewViewModel
    {
        private readonly IDiagnosisTermManager _termManager;

        /// <summary>
        /// Read from the manager on each get, not stored, so reloaded templates show only after the
        /// change notice in Initialize.
        /// </summary>
        public IEnumerable<TermTemplate> Templates => _termManager.Templates;

        public ObservableCollection<KeyBoardViewModel> KeyBoards { get; } = new ObservableCollection<KeyBoardViewModel>();

        public TermsViewViewModel()
        {
            _termManager = AppManager.Instance.GetManager<IDiagnosisTermManager>();
        }

        public void Initialize()
        {
            _termManager.InilizationTemplate();
            AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
            {
                // Cleared first so a second Initialize replaces the keyboards instead of adding a
                // copy of each.
                KeyBoards.Clear();
                foreach (var sign in _termManager.SignValues)
                {
                    // Each keyboard gets the same manager instance this page uses.
                    KeyBoards.Add(new KeyBoardViewModel(sign, _termManager));
                }
            });
            OnPropertyChanged(() => Templates);
        }
    }
}
