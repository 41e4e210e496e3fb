using System.Collections.Generic;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels.Actions
{
    /// <summary>
    /// What can be done with one API node: ExecuteCommand asks, through ExApiTaskHelper, to run
    /// the node's API once on the terminal, with the value of the action it is given.
    /// </summary>
    public class ActionViewModel : ViewModel
    {
        private readonly ApiInfoViewModel _owner;
        private readonly Dictionary<string, int> _valuesMap;

        public ButtonCommand ExecuteCommand { get; }

        public ActionViewModel(ApiInfoViewModel owner, Dictionary<string, int> valuesMap)
        {
            _owner = owner;
            _valuesMap = valuesMap;
            ExecuteCommand = new ButtonCommand(OnExecute, "Execute");
        }

        /// <summary>
        /// The parameter is one of the node's Actions; without one the API runs with no argument.
        /// The owner's Path is read here, as it is set after this view model is made.
        /// </summary>
        private void OnExecute(object action)
        {
            object arg = null;
            if (action is string name && _valuesMap != null)
            {
                arg = _valuesMap[name];
            }
            ExApiTaskHelper.GetInstance().RaiseExecuteApiEvent(_owner, new ExecuteApiEventArgs(_owner.Path, arg, 1));
        }
    }
}
