/*
 * Builds one line of terminal view models from a mixed list of models, keeping only the terminal
 * entries.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Alsaren.IUS.Common.Client.ViewModels;
    using Managers.Interfaces.Data;
    using miviVel.Common.Client.Shared.Common.Interfaces;

    public class TerminalsLineViewModel : ViewModel, ILineViewModel
    {
        public int ColumnNums { get; set; }

        public ObservableCollection<TerminalViewModel> Terminals { get; private set; }

        public void Initialize(IEnumerable<object> models)
        {
            // The collection is created on first use only. Later calls append to it and never
            // clear it.
            if (this.Terminals == null)
            {
                this.Terminals = new ObservableCollection<TerminalViewModel>();
            }

            foreach (var model in models)
            {
                // Models that are not TerminalInfo are skipped without error.
                if (model is TerminalInfo info)
                {
                    this.Terminals.Add(new TerminalViewModel(info, false));
                }
            }
        }
    }
}
