/*
 * Lists and looks up a fixed set of regions, each stored with a Chinese and an English text. China
 * has a level of provinces with cities under them, while every other country has cities directly.
 * Every lookup accepts either the Chinese or the English text and compares it exactly. Displayed
 * names follow TranslateHelper.CurrentLanguage, and a key is the English text of the matched
 * entry. When a lookup finds nothing, the Name and Key methods return null and the list methods
 * return an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    /// <summary>
    /// The countries, Chinese provinces and cities a user or terminal can be placed in. Names come
    /// in the current language (Chinese or English); the key of a region is its English name, so
    /// a stored region reads the same in either language.
    /// </summary>
    public static class RegionHelper
    {
        /// <summary>
        /// China is kept apart from the other countries because it is the only entry with a
        /// province level.
        /// </summary>
        private static readonly ChinaCountryEntry China = new ChinaCountryEntry
        {
            Country = new RegionData("中国|China"),
            Provinces = new[]
            {
                Province("北京|Beijing", "东城区|Dongcheng", "西城区|Xicheng", "朝阳区|Chaoyang", "海淀区|Haidian"),
                Province("上海|Shanghai", "黄浦区|Huangpu", "徐汇区|Xuhui", "浦东新区|Pudong"),
                Province("广东|Guangdong", "广州|Guangzhou", "深圳|Shenzhen", "珠海|Zhuhai"),
                Province("江苏|Jiangsu", "南京|Nanjing", "苏州|Suzhou", "无锡|Wuxi"),
                Province("浙江|Zhejiang", "杭州|Hangzhou", "宁波|Ningbo", "温州|Wenzhou"),
                Province("四川|Sichuan", "成都|Chengdu", "绵阳|Mianyang")
            }
        };

        /// <summary>
        /// The order here is the order in which GetCountryNames lists these countries after China.
        /// </summary>
        private static readonly IEnumerable<OtherCountryEntry> OtherCountries = new[]
        {
            Country("美国|United States", "纽约|New York", "波士顿|Boston", "芝加哥|Chicago"),
            Country("英国|United Kingdom", "伦敦|London", "曼彻斯特|Manchester"),
            Country("德国|Germany", "柏林|Berlin", "慕尼黑|Munich"),
            Country("巴西|Brazil", "圣保罗|Sao Paulo", "里约热内卢|Rio de Janeiro"),
            Country("罗马尼亚|Romania", "布加勒斯特|Bucharest", "克卢日-纳波卡|Cluj-Napoca")
        };

        public static IEnumerable<string> GetCountryNames()
        {
            // China always comes first, followed by the other countries in their declared order.
            return new[] { Name(China.Country) }.Concat(OtherCountries.Select(c => Name(c.Country)));
        }

        public static string GetCountryName(string countryKey)
        {
            // An unknown key makes FindCountry return null, and Name then returns null instead of
            // throwing.
            return Name(FindCountry(countryKey)?.Country);
        }

        public static string GetCountryKey(string countryName)
        {
            // This returns null when neither text of any country matches. For example, passing a
            // country's Chinese text yields its English text.
            return FindCountry(countryName)?.Country.English;
        }

        public static IEnumerable<string> GetChinaProvinces()
        {
            return China.Provinces.Select(p => Name(p.Province));
        }

        public static string GetChinaProvinceName(string provinceKey)
        {
            return Name(FindProvince(provinceKey)?.Province);
        }

        public static string GetChinaProvinceKey(string provinceName)
        {
            return FindProvince(provinceName)?.Province.English;
        }

        public static IEnumerable<string> GetChinaCities(string provinceName)
        {
            var province = FindProvince(provinceName);
            // An unknown province gives an empty sequence, never null, so callers can bind it
            // directly.
            return province == null ? Enumerable.Empty<string>() : province.Cities.Select(Name);
        }

        public static string GetChinaCityName(string provinceKey, string cityKey)
        {
            // Null flows through the whole chain: an unknown province gives null Cities, Find
            // returns null on a null collection, and Name returns null.
            return Name(Find(FindProvince(provinceKey)?.Cities, cityKey));
        }

        public static string GetChinaCityKey(string provinceName, string cityName)
        {
            return Find(FindProvince(provinceName)?.Cities, cityName)?.English;
        }

        public static IEnumerable<string> GetOtherCountryCities(string countryName)
        {
            var country = FindOtherCountry(countryName);
            return country == null ? Enumerable.Empty<string>() : country.Cities.Select(Name);
        }

        /// <summary>
        /// The country and the city may each be given by key or by name.
        /// </summary>
        public static string GetOtherCountryCityName(string country, string city)
        {
            return Name(Find(FindOtherCountry(country)?.Cities, city));
        }

        private static RegionEntry Province(string province, params string[] cities)
        {
            // The city names are materialized into a list so the lookup entries are built once and
            // not re-enumerated.
            return new RegionEntry { Province = new RegionData(province), Cities = cities.Select(c => new RegionData(c)).ToList() };
        }

        private static OtherCountryEntry Country(string country, params string[] cities)
        {
            return new OtherCountryEntry { Country = new RegionData(country), Cities = cities.Select(c => new RegionData(c)).ToList() };
        }

        private static string Name(RegionData region)
        {
            if (region == null)
            {
                return null;
            }
            // Any language setting other than exactly "Chinese" falls back to the English text.
            return TranslateHelper.CurrentLanguage == "Chinese" ? region.Chinese : region.English;
        }

        private static bool Matches(RegionData region, string keyOrName)
        {
            // The comparison is exact and case-sensitive, and a null keyOrName matches no entry
            // whose texts are set.
            return region.English == keyOrName || region.Chinese == keyOrName;
        }

        private static RegionData Find(IEnumerable<RegionData> regions, string keyOrName)
        {
            // This returns the first match in declared order, or null when regions is null or
            // nothing matches.
            return regions?.FirstOrDefault(r => Matches(r, keyOrName));
        }

        private static ICountryEntry FindCountry(string keyOrName)
        {
            // China is tried first, and it and the other countries are returned through the shared
            // ICountryEntry shape.
            if (Matches(China.Country, keyOrName))
            {
                return China;
            }
            return FindOtherCountry(keyOrName);
        }

        private static OtherCountryEntry FindOtherCountry(string keyOrName)
        {
            return OtherCountries.FirstOrDefault(c => Matches(c.Country, keyOrName));
        }

        private static RegionEntry FindProvince(string keyOrName)
        {
            // Provinces are searched only under China, so a province name from another country
            // never matches.
            return China.Provinces.FirstOrDefault(p => Matches(p.Province, keyOrName));
        }
    }
}
