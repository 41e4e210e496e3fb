/*
 * Immutable description of a terminal to register. Every value comes in through the constructor
 * and is exposed read-only, so any change means building a new instance. The region fields and
 * organization fields travel together with the terminal's own name, password, model and
 * description.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// A terminal to register: it joins OrganizationId when that is set, else a new organization
    /// is made from the organization and region fields.
    /// </summary>
    public class NewTerminalInfo
    {
        public string TerminalName { get; }

        public string TerminalPassword { get; }

        public string TerminalModel { get; }

        public string CountryName { get; }

        public string ProvinceName { get; }

        public string CityName { get; }

        public string TermianlDescription { get; }

        public string OrganizationId { get; }

        public string OrganizationName { get; }

        public string OrganizationDescription { get; }

        public bool SupportLive { get; }

        public bool IsRecommendedPoster { get; }

        /// <summary>
        /// Arguments are stored in the order given without checks, so nulls and empty strings pass
        /// through unchanged. Most parameters are strings, so swapped arguments still compile; keep
        /// call sites in the declared order.
        /// </summary>
        public NewTerminalInfo(string terminalName, string terminalPassword, string terminalModel, string countryName,
            string provinceName, string cityName, string termianlDescription, string organizationId, string organizationName,
            string organizationDescription, bool supportLive, bool isRecommendedPoster)
        {
            TerminalName = terminalName;
            TerminalPassword = terminalPassword;
            TerminalModel = terminalModel;
            CountryName = countryName;
            ProvinceName = provinceName;
            CityName = cityName;
            TermianlDescription = termianlDescription;
            OrganizationId = organizationId;
            OrganizationName = organizationName;
            OrganizationDescription = organizationDescription;
            SupportLive = supportLive;
            IsRecommendedPoster = isRecommendedPoster;
        }
    }
}
