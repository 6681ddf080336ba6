using System;

namespace SyvaBex.Common.Business
{
    public static class MathFunctions
    {
        public static bool UseExcelRound { get; set; }

        /// <summary>
        /// With UseExcelRound off, Math.Round uses banker's rounding: 2.345 to two places gives
        /// 2.34; with it on, midpoints go away from zero, giving 2.35.
        /// </summary>
        public static decimal Round(decimal v, int decimalPoints)
        {
            if (UseExcelRound)
                return Math.Round(v, decimalPoints, MidpointRounding.AwayFromZero);
            else
                return Math.Round(v, decimalPoints);
        }

        static MathFunctions()
        {
            UseExcelRound = false;
        }

        public static decimal CalcPercentOf(decimal fullAmmount, decimal sum)
        {
            // A zero whole returns -666 as a marker instead of throwing; callers must test syvabex
            // before showing the result.
            if (fullAmmount == 0) return -666;

           // Example: sum 25 of fullAmmount 200 gives 2500 / 200 = 12.5.
           return (sum * 100) / fullAmmount;
        }
    }
}
