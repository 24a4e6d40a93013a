/*
 * TrendLevel adds nothing to PriceLevel; its constructor only calls the base constructor.
 */
namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class TrendLevel : PriceLevel
	{
		public TrendLevel()
			: base()
		{
		}
	}
}
