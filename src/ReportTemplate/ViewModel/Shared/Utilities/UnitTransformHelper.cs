/*
 * Converts lengths between points and millimetres using a factor of 1.76/5 (0.352 mm per pt),
 * rounding each result to two decimals.
 */
using System;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Utilities
{
    /// <summary>
    /// 单位转化类
    /// </summary>
    public static class UnitTransformHelper
    {
        /// <summary>
        /// pt转mm
        /// </summary>
        /// <param name="ptValue"></param>
        /// <returns></returns>
        public static double ConvertPtTomm(double ptValue)
        {
            // For example, 10 pt gives 10 × 1.76 / 5 = 3.52 mm.
            return Math.Round((ptValue * 1.76 / 5), 2);
        }

        public static double ConvertMMToPt(double mmValue)
        {
            // This is the inverse of ConvertPtTomm, so 3.52 mm gives 10 pt. Both directions round,
            // so repeated round trips can drift by hundredths.
            return Math.Round((mmValue * 5 / 1.76), 2);
        }
    }
}
