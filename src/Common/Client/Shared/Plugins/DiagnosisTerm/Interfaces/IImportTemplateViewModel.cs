/*
 * Empty marker interface naming the import template page under IPageViewModel.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.Interfaces
{
    public interface IImportTemplateViewModel : IPageViewModel
    {
    }
}
