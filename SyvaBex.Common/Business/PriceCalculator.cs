/*
 * Converts prices between VAT-inclusive (full) and VAT-exclusive (net) amounts, rounding through
 * MathFunctions only when asked. Overloads without decimalPlaces use DecimalPlaces, and overloads
 * without round do not round.
 */
namespace SyvaBex.Common.Business
{
    /// <summary>
    /// Toda la aplicación tiene que seguir este algoritmo
    /// </summary>
    public static class PriceCalculator
    {
        /// <summary>
        /// Forwards to MathFunctions.UseExcelRound, so setting it changes rounding for every
        /// MathFunctions caller, not only this class.
        /// </summary>
        public static bool UseExcelRound
        {
            get { return MathFunctions.UseExcelRound; }
            set { MathFunctions.UseExcelRound = value; }
        }
        public static int DecimalPlaces
        {
            get { 
                return  2; 
            }
        }

        public static decimal FullSalesPrice2UnitPrice(decimal fullSalesPrice, decimal vatPercent,bool round,int decimalPlaces)
        {
            return FullPrice2NetPrice(fullSalesPrice, vatPercent, round,decimalPlaces);
        }

        public static decimal FullSalesPrice2UnitPrice(decimal fullSalesPrice, decimal vatPercent, bool round)
        {
            return FullSalesPrice2UnitPrice(fullSalesPrice, vatPercent, round, DecimalPlaces);
        }

        public static decimal FullPrice2NetPrice(decimal full, decimal percent, bool round, int decimalPlaces)
        {
            // Removes the percentage: 121 full at 21 percent gives 12100 / 121 = 100. A percent of
            // -100 makes the divisor zero and throws DivideByZeroException.
            decimal result = (100 * full) / (100 + percent);
            if (round)
                result = MathFunctions.Round(result, decimalPlaces);
            return result;
        }

        public static decimal FullPrice2NetPrice(decimal full, decimal percent, bool round)
        {
            return FullPrice2NetPrice(full,  percent, round, DecimalPlaces);
        }

        public static decimal FullPrice2NetPrice(decimal full, decimal percent)
        {
            return FullPrice2NetPrice(full, percent, false);
        }

        public static decimal NetPrice2FullPrice(decimal net, decimal percent, bool round, int decimalPlaces)
        {
            // Adds the percentage: 100 net at 21 percent gives 100 + 21 = 121, the inverse of
            // FullPrice2NetPrice when neither side rounds.
            decimal full = net + (net * percent / 100);
            if(round)
                full = MathFunctions.Round(full, decimalPlaces);
            return full;
        }

        public static decimal NetPrice2FullPrice(decimal net, decimal percent, bool round)
        {
            return NetPrice2FullPrice(net, percent, round, DecimalPlaces);
        }

        public static decimal NetPrice2FullPrice(decimal net, decimal percent)
        {
            return NetPrice2FullPrice(net, percent, false);
        }
    }
}
