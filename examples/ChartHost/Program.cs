// Plays the platform's part for the three indicators: builds the stand-in chart over a 1-minute
// history, adds the named indicator with its Name=Value settings, runs it over every bar, prints
// what it computed and closes the chart.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;

public static class Program
{
	private static readonly string[] sPlotNames = { "TestInt", "TrailingStop", "SwingRange", "Zone1", "Zone2", "Zone3", "BreakEvenTarget", "LimitEntryLine", "FibZoneStopLine" };

	public static int Main(string[] args)
	{
		// Without two arguments, or with no Indicator subclass in the indicators' assembly named
		// exactly args[0], the usage line is printed and 2 returned.
		Type pType = args.Length < 2 ? null : typeof(Indicator).Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(Indicator)) && t.Name == args[0]);
		if (pType == null)
		{
			Console.Error.WriteLine("usage: ChartHost OBVIVAN_ATRFibZones|ABC123siATRFibZones|ABC123siATRFibZonePanel HISTORY.csv [Name=Value ...]");
			return 2;
		}
		Indicator pIndicator = (Indicator)Activator.CreateInstance(pType);
		// Splits at the first '=' only, so Name=a=b sets Name to a=b; enum properties take a
		// member name, other types convert with the invariant culture.
		foreach (string[] sSetting in args.Skip(2).Select(s => s.Split('=', 2)))
		{
			PropertyInfo pProperty = pType.GetProperty(sSetting[0]);
			pProperty.SetValue(pIndicator, pProperty.PropertyType.IsEnum ? Enum.Parse(pProperty.PropertyType, sSetting[1]) : Convert.ChangeType(sSetting[1], pProperty.PropertyType, CultureInfo.InvariantCulture));
		}

		// Add must come before Run: it attaches the chart and its 1-minute series, which any later
		// series are built from.
		Chart pChart = new Chart(Bars.ReadCsv(args[1]));
		pChart.Add(pIndicator);
		pChart.Run();
		// An indicator with no plots is read back from what it draws on a 1200 by 600 render
		// instead of from plot values.
		if (pIndicator.Plots.Count == 0)
		{
			foreach (Drawing pDrawing in pChart.Render(1200, 600).Drawings)
			{
				RawRectangleF r = pDrawing.Rectangle;
				Console.WriteLine("{0,-8} {1,6} {2,4} {3,6} {4,4}  {5} opacity {6}  {7}", pDrawing.Kind, r.Left, r.Top, r.Right, r.Bottom, Hex(pDrawing.Color), pDrawing.Opacity, pDrawing.Text);
			}
		}
		else
		{
			int[] nPlots = sPlotNames.Select(s => pIndicator.Plots.FindIndex(p => p.Name == s)).ToArray();
			Console.WriteLine("time               close " + string.Join(" ", sPlotNames.Select(s => s.PadLeft(Math.Max(8, s.Length)) + (s == "TrailingStop" ? " colour   " : ""))));
			// Only the last 20 bars are printed: with 100 bars, i runs from 80 to 99.
			for (int i = Math.Max(0, pChart.Bars.Count - 20); i < pChart.Bars.Count; i++)
			{
				Console.Write("{0:yyyy-MM-dd HH:mm} {1,7:0.00}", pChart.Bars[i].Time, pChart.Bars[i].Close);
				foreach (int nPlot in nPlots)
				{
					Console.Write(" " + pIndicator.Values[nPlot].GetValueAt(i).ToString("0.000").PadLeft(Math.Max(8, pIndicator.Plots[nPlot].Name.Length)));
					// The colour column shows the brush set for that bar, or the plot's own brush
					// where none was set.
					if (pIndicator.Plots[nPlot].Name == "TrailingStop")
						Console.Write(" " + (pIndicator.PlotBrushes[nPlot].GetValueAt(i) ?? pIndicator.Plots[nPlot].Brush));
				}
				Console.WriteLine();
			}
			Console.WriteLine();
			Console.WriteLine("shaded regions (tag, bars, colour, opacity %):");
			// One line per tag, since a later region with the same tag replaces the earlier one.
			foreach (Region pRegion in pIndicator.DrawObjects.Values)
				Console.WriteLine("{0,-8} {1,4}-{2,-4} {3} {4}", pRegion.Tag, pRegion.EndBar, pRegion.StartBar, pRegion.AreaBrush, pRegion.AreaOpacity);
		}
		pChart.Close();
		return 0;
	}

	/// <summary>
	/// Scales each 0-1 channel to 0-255 in A, R, G, B order, so A 1, R 0, G 100/255 and B 0 give
	/// #FF006400.
	/// </summary>
	private static string Hex(RawColor4 pColor)
	{
		return "#" + string.Concat(new[] { pColor.A, pColor.R, pColor.G, pColor.B }.Select(f => ((int)Math.Round(f * 255)).ToString("X2")));
	}
}
