/*
 * Adds a read-only flag, value access and a check that required settings are complete to element
 * view models.
 */
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces
{
	public interface IInputElementViewModel : IElementViewModel, IViewModel
	{
		bool IsReadOnly { get; set; }
		IElementValue GetElementValue();
		bool RequiredSettingFinished();
	}
}
