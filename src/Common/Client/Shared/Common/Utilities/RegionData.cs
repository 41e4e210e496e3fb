/*
 * Holds region names in Chinese and English, plus containers grouping cities under provinces or
 * countries. RegionData parses a string of the form Chinese|English and uses one value for both
 * names when there is no second part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
	public class RegionData
    {
        public string Chinese { get; }
        public string English { get; }

        public RegionData(string regionString)
        {
            try
            {
                var result = GetSplitValues(new[] { "|" }, regionString);
                // "A|B" sets Chinese A and English B; "A" or "A|B|C" set both from the first part.
                // An empty or null string gives an empty list, so result[0] throws and the catch
                // leaves both names null.
                if (result.Count == 2)
                {
                    Chinese = result[0];
                    English = result[1];
                }
                else
                {
                    Chinese = result[0];
                    English = result[0];
                }
            }
            catch(Exception ex)
            {
                var exceptionMsg = ex.Message;
            }
        }


        private IList<string> GetSplitValues(string[] separator, string source)
        {

            if (!string.IsNullOrEmpty(source))
            {
                return source.Split(separator, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            else
            {
                return new List<string>();
            }
        }
    }

    public class RegionEntry
    {
        public RegionData Province { get; set; }
        public IEnumerable<RegionData> Cities { get; set; }
    }

    public class OtherCountryEntry : ICountryEntry
    {
        public RegionData Country { get; set; }
        public IEnumerable<RegionData> Cities { get; set; }
    }

    public class ChinaCountryEntry : ICountryEntry
	{
		public RegionData Country { get; set; }
		public IEnumerable<RegionEntry> Provinces { get; set; }
	}
}
