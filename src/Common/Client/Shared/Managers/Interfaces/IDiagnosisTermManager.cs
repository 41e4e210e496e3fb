using System.Collections.Generic;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The diagnosis term templates and the term keyboard.
    /// </summary>
    public interface IDiagnosisTermManager : IClientManager
    {
        IEnumerable<TermTemplate> Templates { get; }

        /// <summary>
        /// The signs the term keyboard offers.
        /// </summary>
        IEnumerable<string> SignValues { get; }

        void InilizationTemplate();

        void AddTemplate(TermTemplate termTemplate);

        void SetKeyBoardClick(string keyValue);
    }
}
