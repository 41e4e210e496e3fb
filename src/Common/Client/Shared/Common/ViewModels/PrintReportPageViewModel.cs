/*
 * Offers a list of printer names to pick from in a modal page, preselecting the first, and exposes
 * a print command and a print event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    public class PrintReportPageViewModel : ModalPageViewModel, Managers.Interfaces.Page.IPrintReportPageViewModel
    {
        private string _selectedPrinter;
        /// <summary>
        /// Holds the caller's list reference as passed, not a copy.
        /// </summary>
        public List<string> Printers { get; private set; }

        public string SelectedPrinter
        {
            get { return _selectedPrinter; }
            set
            {
                // Unlike the other setters here, every assignment raises a notification, even an
                // unchanged value.
                _selectedPrinter = value;
                OnPropertyChanged(() => SelectedPrinter);
            }
        }

        public string ReportFilePath { get; set; }

        public ButtonCommand PrintCommand { get; }

        public PrintReportPageViewModel(List<string> source)
        {            
            PrintCommand = new ButtonCommand(Print, "Print");
            // The description is assigned as given, without passing through TranslateHelper.
            Description = "SelectPrinters";
            Printers = source;
            // An empty list leaves the selection null.
            SelectedPrinter = Printers.FirstOrDefault();
        }

        private async void Print(object obj)
        {
            IsBusy = true;
            IsBusy = false;
            RaisePrintEvent();
        }

        public event EventHandler<PrintEventArgs> PrintEvent;

        private void RaisePrintEvent()
        {
        }
    }

    public class PrintEventArgs : EventArgs
    {
    }
}
