// Stand-in for the NinjaTrader 8 platform's drawing tools: Draw.Region keeps one shaded region
// per tag on its owner, so that what is shaded can be read back.
using System.Windows.Media;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	/// <summary>The area between two series from bar EndBar to bar StartBar of the owner's primary series.</summary>
	public record Region(string Tag, int StartBar, int EndBar, ISeries<double> Series1, ISeries<double> Series2, Brush OutlineBrush, Brush AreaBrush, int AreaOpacity, int Displacement);

	public static class Draw
	{
		public static Region Region(Indicator owner, string tag, int startBarsAgo, int endBarsAgo, ISeries<double> series1, ISeries<double> series2,
			Brush outlineBrush, Brush areaBrush, int areaOpacity, int displacement = 0)
		{
			int nCurrentBar = owner.CurrentBars[0];
			return owner.DrawObjects[tag] = new Region(tag, nCurrentBar - startBarsAgo, nCurrentBar - endBarsAgo, series1, series2, outlineBrush, areaBrush, areaOpacity, displacement);
		}
	}
}
