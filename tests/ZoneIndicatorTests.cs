/*
 * Runs both zone indicator types through the Host harness on generated bars and checks their plots
 * and drawn regions. The checks cover trend and trailing stop, modified and unmodified true range,
 * the ratcheting bands and swing, the zone levels and entry lines, warm-up, per-trend shading
 * regions, lower bounds on settings and a secondary time frame. Values reads a whole plot by
 * absolute bar index, so the assertions index plots the same way they index lWalk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using Xunit;

public class ZoneIndicatorTests
{
	private static readonly Type[] pTypes = { typeof(NinjaTrader.NinjaScript.Indicators.ABC123Trader.OBVIVAN_ATRFibZones), typeof(NinjaTrader.NinjaScript.Indicators.OBVIVAN.ABC123siATRFibZones) };

	public static TheoryData<Type> Types = new TheoryData<Type>(pTypes);

	/// <summary>
	/// 200 one-minute bars shared by most tests; several assertions need both trend directions to
	/// occur in them.
	/// </summary>
	private static readonly List<Bar> lWalk = Host.Walk(200, TimeSpan.FromMinutes(1));

	private static double[] Values(Indicator pIndicator, string sPlot)
	{
		Series<double> pSeries = Host.Plot(pIndicator, sPlot);
		return Enumerable.Range(0, pSeries.Count).Select(pSeries.GetValueAt).ToArray();
	}

	[Theory]
	[MemberData(nameof(Types))]
	public void Computes_the_stop_trend_and_current_shading_on_a_chart(Type pType)
	{
		Indicator pIndicator = Host.Run(Host.Create(pType), lWalk);
		double[] dTrend = Values(pIndicator, "TestInt"), dStop = Values(pIndicator, "TrailingStop");

		Assert.Equal(200, dStop.Length);
		Assert.Contains(1.0, dTrend);
		Assert.Contains(-1.0, dTrend);
		for (int i = 2; i < 200; i++)
		{
			// From bar 2 on, the stop lies below the close in an up trend and above it in a down
			// trend, and no other trend value appears.
			Assert.True(dTrend[i] == 1 ? dStop[i] < lWalk[i].Close : dTrend[i] == -1 && dStop[i] > lWalk[i].Close);
			Assert.Same(dTrend[i] == 1 ? Brushes.Green : Brushes.Red, pIndicator.PlotBrushes[3].GetValueAt(i));
		}
		Brush[] pExpected = dTrend[199] == 1 ? new[] { Brushes.LightGreen, Brushes.Lime, Brushes.DarkGreen } : new[] { Brushes.Chocolate, Brushes.Red, Brushes.DarkRed };
		// Regions with StartBar 199 belong to the trend still running at the last bar and must
		// carry its three colours in zone order.
		Assert.Equal(pExpected, pIndicator.DrawObjects.Values.Where(r => r.StartBar == 199).Select(r => r.AreaBrush));
	}

	/// <summary>
	/// The columns are bar 2's open, high, low and close, followed by the expected modified and
	/// unmodified true range; bars 0 and 1 are 100, 101, 99, 100. For the gap up, 105 − 100 = 5
	/// loses half of the 2-point gap above the prior high of 101, giving 4. The gap down mirrors
	/// this below the prior low of 99. The plain true ranges are 5, 5 and 12.
	/// </summary>
	[Theory]
	[InlineData(0, 103, 105, 103, 104, 4, 5)]	// gap up: half the gap is taken off the upward distance
	[InlineData(0, 97, 97, 95, 96, 4, 5)]		// gap down: half the gap is taken off the downward distance
	[InlineData(0, 100, 106, 94, 100, 6, 12)]	// no gap: the bar's range is capped at 1.5 x its average
	[InlineData(1, 103, 105, 103, 104, 4, 5)]
	[InlineData(1, 97, 97, 95, 96, 4, 5)]
	[InlineData(1, 100, 106, 94, 100, 6, 12)]
	public void True_range_is_gap_adjusted_and_capped_only_in_modified_mode(int nType, double dOpen, double dHigh, double dLow, double dClose, double dModified, double dUnmodified)
	{
		foreach ((string sMode, double dRange) in new[] { ("modified", dModified), ("unmodified", dUnmodified) })
		{
			Indicator pIndicator = Host.Run(Host.Create(pTypes[nType], ("TrailingStopType", sMode)), Host.Bars((100, 101, 99, 100), (100, 101, 99, 100), (dOpen, dHigh, dLow, dClose)));
			// On bar 2 the trend is up and the stop is Close - 5 x (true range / 28), Wilder's average starting at 0.
			Assert.Equal(dRange, (dClose - Host.Plot(pIndicator, "TrailingStop").GetValueAt(2)) * 28 / 5, 9);
		}
	}

	[Theory]
	[MemberData(nameof(Types))]
	public void Bands_ratchet_until_a_close_through_the_prior_band_flips_the_trend_and_restarts_the_swing(Type pType)
	{
		Indicator pIndicator = Host.Run(Host.Create(pType), lWalk);
		double[] dTrend = Values(pIndicator, "TestInt"), dStop = Values(pIndicator, "TrailingStop"), dSwing = Values(pIndicator, "SwingRange");
		int nFlips = 0;
		for (int i = 3; i < 200; i++)
		{
			Bar pBar = lWalk[i];
			if (dTrend[i] != dTrend[i - 1])
			{
				nFlips++;
				// A flip needs the close beyond the previous bar's stop, and the swing then
				// restarts at that bar's high in an up trend or its low in a down trend.
				Assert.True(dTrend[i] == 1 ? pBar.Close > dStop[i - 1] : pBar.Close < dStop[i - 1]);
				Assert.Equal(dTrend[i] == 1 ? pBar.High : pBar.Low, dSwing[i]);
			}
			else if (dTrend[i] == 1)
			{
				// Within an up trend the stop may only rise, unless the previous close was already
				// at or below the previous stop; the swing keeps the highest high so far.
				Assert.True(lWalk[i - 1].Close <= dStop[i - 1] || dStop[i] >= dStop[i - 1]);
				Assert.Equal(Math.Max(dSwing[i - 1], pBar.High), dSwing[i]);
			}
			else
			{
				Assert.True(lWalk[i - 1].Close >= dStop[i - 1] || dStop[i] <= dStop[i - 1]);
				Assert.Equal(Math.Min(dSwing[i - 1], pBar.Low), dSwing[i]);
			}
		}
		// At least two flips, so both restart directions are seen.
		Assert.True(nFlips >= 2);
	}

	[Theory]
	[MemberData(nameof(Types))]
	public void Zones_continuation_entry_and_its_stop_lie_between_the_swing_and_the_trailing_stop(Type pType)
	{
		Indicator pIndicator = Host.Run(Host.Create(pType, ("Zone1Level", 50.0), ("StopInTicks", 8)), lWalk);
		double[] dTrend = Values(pIndicator, "TestInt"), dStop = Values(pIndicator, "TrailingStop"), dSwing = Values(pIndicator, "SwingRange");
		double[] dZone1 = Values(pIndicator, "Zone1"), dZone2 = Values(pIndicator, "Zone2"), dZone3 = Values(pIndicator, "Zone3");
		double[] dContinuation = Values(pIndicator, "BreakEvenTarget"), dEntry = Values(pIndicator, "LimitEntryLine"), dEntryStop = Values(pIndicator, "FibZoneStopLine");
		for (int i = 2; i < 200; i++)
		{
			// dSpan runs from the swing to the stop, so each level sits a fixed fraction of the
			// way toward the stop. For example, in an up trend with the swing at 110 and the stop
			// at 100, Zone3 is 101.14 and Zone2 is 102.14. The entry is then 101.14 − 0.236 =
			// 100.904, and the entry stop is 100.904 − 8 × 0.25 = 98.904.
			double dSpan = dStop[i] - dSwing[i], dSide = dTrend[i] == 1 ? -1 : 1;
			Assert.Equal(dSwing[i] + dSpan * 0.5, dZone1[i], 9);
			Assert.Equal(dSwing[i] + dSpan * 0.786, dZone2[i], 9);
			Assert.Equal(dSwing[i] + dSpan * 0.886, dZone3[i], 9);
			Assert.Equal(dSwing[i] + dSpan * 0.382, dContinuation[i], 9);
			Assert.Equal(dZone3[i] + dSide * Math.Abs(dZone3[i] - dZone2[i]) * 0.236, dEntry[i], 9);
			Assert.Equal(dEntry[i] + dSide * 8 * 0.25, dEntryStop[i], 9);
		}
	}

	[Theory]
	[MemberData(nameof(Types))]
	public void Warm_up_bars_hold_no_trend_and_shading_waits_until_past_bar_ten(Type pType)
	{
		Indicator pShort = Host.Run(Host.Create(pType), lWalk.Take(11).ToList());
		// Bars 0 and 1 hold no trend and a zero swing; bar 2 is the first with a trend value.
		Assert.False(Host.Plot(pShort, "TestInt").IsValidDataPointAt(1));
		Assert.True(Host.Plot(pShort, "TestInt").IsValidDataPointAt(2));
		Assert.Equal(0, Host.Plot(pShort, "SwingRange").GetValueAt(1));
		Assert.Empty(pShort.DrawObjects);

		// With 12 bars the last index is 11, which is past ten, so three regions appear.
		Assert.Equal(3, Host.Run(Host.Create(pType), lWalk.Take(12).ToList()).DrawObjects.Count);
	}

	[Theory]
	[MemberData(nameof(Types))]
	public void Each_trend_keeps_its_own_three_tagged_regions_from_its_first_bar(Type pType)
	{
		Indicator pIndicator = Host.Run(Host.Create(pType, ("ZoneOpacity", 35)), lWalk);
		double[] dTrend = Values(pIndicator, "TestInt");
		List<Region> lExpected = new List<Region>();
		Series<double>[] pSeries = new[] { "Zone1", "Zone2", "Zone3", "TrailingStop" }.Select(s => Host.Plot(pIndicator, s)).ToArray();
		for (int nFirst = 2, nLast; nFirst < 200; nFirst = nLast + 1)
		{
			// Extends nLast to the end of the run of bars that share nFirst's trend.
			for (nLast = nFirst; nLast < 199 && dTrend[nLast + 1] == dTrend[nFirst]; nLast++) { }
			Brush[] pColors = dTrend[nFirst] == 1 ? new[] { Brushes.LightGreen, Brushes.Lime, Brushes.DarkGreen } : new[] { Brushes.Chocolate, Brushes.Red, Brushes.DarkRed };
			// Runs ending by bar 10 draw nothing. Every other run gets one region per zone, tagged
			// with the zone number and then the first bar, such as Zone237 for zone 2 of a trend
			// starting at bar 37. Each region is filled between its zone's level and the next
			// series toward the stop.
			if (nLast > 10)
				for (int z = 0; z < 3; z++)
					lExpected.Add(new Region("Zone" + (z + 1) + nFirst, nLast, nFirst, pSeries[z], pSeries[z + 1], Brushes.Transparent, pColors[z], 35, 0));
		}
		Assert.Equal(lExpected.OrderBy(r => r.Tag), pIndicator.DrawObjects.Values.OrderBy(r => r.Tag));

		// With DisplayZones off, no regions are drawn.
		Assert.Empty(Host.Run(Host.Create(pType, ("DisplayZones", false)), lWalk).DrawObjects);
	}

	[Theory]
	[MemberData(nameof(Types))]
	public void Settings_are_clamped_to_their_lower_bounds(Type pType)
	{
		(string, object, object)[] pClamps = { ("Zone1Level", 0.0, 1.0), ("ContinuationLevel", -5.0, 1.0), ("ZoneOpacity", -5, 0), ("EntryPercent", 0.0, 0.01),
			("StopInTicks", 0, 1), ("Zone3LineWidth", 0, 1), ("TimeFrameInMinutes", 0, 1) };
		Indicator pIndicator = Host.Create(pType, pClamps.Select(c => (c.Item1, c.Item2)).ToArray());
		// Each value below its bound reads back as the bound, so ZoneOpacity −5 becomes 0.
		foreach ((string sName, object pSet, object pExpected) in pClamps)
			Assert.Equal(pExpected, pType.GetProperty(sName).GetValue(pIndicator));
	}

	[Theory]
	[MemberData(nameof(Types))]
	public void A_specified_time_frame_drives_the_trend_while_the_plots_stay_on_the_chart_bars(Type pType)
	{
		List<Bar> lHourly = Host.Walk(100, TimeSpan.FromHours(1));
		Indicator pIndicator = Host.Run(Host.Create(pType, ("UseSpecifiedTimeFrame", true), ("TimeFrameInMinutes", 120)), lHourly);
		double[] dZone1 = Values(pIndicator, "Zone1");
		// The same indicator on a 120-minute chart gives the trend, levels and shading start of each 120-minute bar.
		Chart pChart = new Chart(lHourly, BarsPeriodType.Minute, 120);
		Indicator pDirect = Host.Create(pType);
		pChart.Add(pDirect);
		pChart.Run();
		double[] dDirectZone1 = Values(pDirect, "Zone1"), dDirectTrend = Values(pDirect, "TestInt");

		Assert.Equal(100, dZone1.Length);
		for (int i = 6; i < 99; i++)
		{
			// The 120-minute bars close on even hours, after that hour's chart bar has been plotted
			// with the levels of the 120-minute bar before.
			bool bSecondaryClose = lHourly[i].Time.Hour % 2 == 0;
			// Index of the last 120-minute bar whose time precedes this hour's bar.
			int nBefore = pChart.Bars.FindLastIndex(b => b.Time < lHourly[i].Time);
			Assert.Equal(bSecondaryClose, Host.Plot(pIndicator, "TestInt").IsValidDataPointAt(i));
			Assert.Equal(dDirectZone1[nBefore], dZone1[i]);
			// On an even hour, the trend is that of the 120-minute bar closing now, one past
			// nBefore.
			if (bSecondaryClose)
				Assert.Equal(dDirectTrend[nBefore + 1], Host.Plot(pIndicator, "TestInt").GetValueAt(i));
		}
		// Region end bars point at the same times whether counted in 120-minute bars or in chart
		// bars.
		Assert.Equal(pDirect.DrawObjects.Values.Select(r => pChart.Bars[r.EndBar].Time), pIndicator.DrawObjects.Values.Select(r => lHourly[r.EndBar].Time));
	}
}
