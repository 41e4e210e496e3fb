using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels.Actions
{
    public static class ActionFactory
    {
        /// <summary>
        /// A node the terminal does not let execute gets no action.
        /// </summary>
        public static ActionViewModel CreateAction(ApiInfoViewModel owner, Dictionary<string, int> valuesMap)
        {
            return owner.CanExecute ? new ActionViewModel(owner, valuesMap) : null;
        }
    }
}
