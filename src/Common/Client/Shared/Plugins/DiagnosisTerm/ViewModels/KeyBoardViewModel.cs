/*
 * Represents one key of an on-screen keyboard holding a fixed value; clicking it passes that value
 * to the diagnosis term manager given at construction.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.ViewModels
{
    public class KeyBoardViewModel : ViewModel
    {
        private readonly IDiagnosisTermManager _termManager;
        public string KeyValue { get; private set; }

        public ButtonCommand KeyBoardClick { get; private set; }

        public KeyBoardViewModel(string keyValue, IDiagnosisTermManager termManager)
        {
            _termManager = termManager;
            KeyValue = keyValue;
            KeyBoardClick = new ButtonCommand(OnKeyBoardClick);
        }

        private void OnKeyBoardClick(object o)
        {
            // When no manager was supplied, the click does nothing.
            _termManager?.SetKeyBoardClick(KeyValue);
        }
    }
}
