/*
 * Converts font sizes between text and point values for report templates. ConvertToPtSize returns
 * a number parsed from the text if it can. Otherwise it maps the traditional Chinese size names to
 * points, and any other text gives 14. ConvertStringSize reverses the table by exact match on the
 * point value. It returns the Chinese name or the plain number depending on
 * TranslateHelper.CurrentLanguage, through GetFontSizeByCulture. For example, "小一" gives 24, and
 * 24 gives "小一" in any language. In a non-Chinese language, 36 gives "36", which parses straight
 * back to 36.
 */
using System;
using System.Globalization;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Utilities
{
    public static class FontSizeConverter
    {
        public static double ConvertToPtSize(string fontSize)
        {
            double ptSize;

            // Numeric text wins over the name table, so "12" returns 12 without reaching the
            // switch.
            if (Double.TryParse(fontSize, out ptSize))
                return ptSize;

            //中文传统排版中，使用初号、小初、一号、小一、二号、小二、三号、小三、四号、小四、五号、小五、六号、小六、七号、八号来表示字号，
            switch (fontSize)
            {
                case "初号":
                    return 42;
                case "小初":
                    return 36;
                case "一号":
                    return 26;
                case "小一":
                    return 24;
                case "二号":
                    return 22;
                case "小二":
                    return 18;
                case "三号":
                    return 16;
                case "小三":
                    return 15;
                case "四号":
                    return 14;
                case "小四":
                    return 12;
                case "五号":
                    return 10.5;
                case "小五":
                    return 9;
                case "六号":
                    return 7.5;
                case "小六":
                    return 6.5;
                case "七号":
                    return 5.5;
                case "八号":
                    return 5;
                default:
                    // Null, empty and unknown names all land here and become 14 pt, the same value
                    // as "四号".
                    return 14;
            }
        }

        public static string ConvertStringSize(double fontSize)
        {
            // Matching is exact double equality, so a value such as 10.49 matches no entry and
            // falls through to the numeric string at the end.
            if (42d.Equals(fontSize))
                return "初号";
            // Unlike the entries for 42, 24 and 15, this and the entries below go through
            // GetFontSizeByCulture, so outside Chinese they come back as digits.
            if (36d.Equals(fontSize))
                return GetFontSizeByCulture("小初", "36");
            if (26d.Equals(fontSize))
                return GetFontSizeByCulture("一号", "26");
            if (24d.Equals(fontSize))
                return "小一";
            if (22d.Equals(fontSize))
                return GetFontSizeByCulture("二号", "22");
            if (18d.Equals(fontSize))
                return GetFontSizeByCulture("小二", "18");
            if (16d.Equals(fontSize))
                return GetFontSizeByCulture("三号", "16");
            if (15d.Equals(fontSize))
                return "小三";
            if (14d.Equals(fontSize))
                return GetFontSizeByCulture("四号", "14");
            if (12d.Equals(fontSize))
                return GetFontSizeByCulture("小四", "12");
            if (10.5.Equals(fontSize))
                return GetFontSizeByCulture("五号", "10.5");
            if (9d.Equals(fontSize))
                return GetFontSizeByCulture("小五", "9");
            if (7.5.Equals(fontSize))
                return GetFontSizeByCulture("六号", "7.5");
            if (6.5.Equals(fontSize))
                return GetFontSizeByCulture("小六", "6.5");
            if (5.5.Equals(fontSize))
                return GetFontSizeByCulture("七号", "5.5");
            if (5d.Equals(fontSize))
                return GetFontSizeByCulture("八号", "5");

            // Invariant culture always writes the decimal separator as a dot, so 10.25 becomes
            // "10.25".
            return fontSize.ToString(CultureInfo.InvariantCulture);
        }

        private static string GetFontSizeByCulture(string chineseFontSize, string englishFontSize)
        {
            // Only the exact string "Chinese" selects the name; every other language value gets
            // the numeric text.
            if (TranslateHelper.CurrentLanguage == "Chinese")
                return chineseFontSize;
            return englishFontSize;
        }
    }
}
