/*
 * Checks the multi-timeframe panel end to end. Render builds a chart from the sample bars, adds a
 * panel, runs it, draws it at 1200 by 600 and closes the chart, then returns the panel and the
 * render target that recorded the drawing. The drawing tests match each of the thirteen boxes to
 * the hosted zone indicator that Hosted fetches for the same input series. Box colour and label
 * are then checked against that indicator's trend and levels. Other tests cover the caching of
 * hosted instances and how the bull brush setter applies the region opacity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using SharpDX.Direct2D1;
using Xunit;
using ZoneIndicator = NinjaTrader.NinjaScript.Indicators.ABC123Trader.OBVIVAN_ATRFibZones;

public class PanelTests
{
	/// <summary>
	/// Label prefixes for input series 1 to 13 in drawing order; the week box shows WEEK when no
	/// zone applies and WK with a zone suffix otherwise.
	/// </summary>
	private static readonly string[] sLabels = { "1", "2", "3", "5", "10", "15", "30", "60", "2HR", "4HR", "8HR", "DAY", "WK" };
	/// <summary>
	/// Left offsets of the boxes from x = 600: steps of 35 for the first eight boxes, then steps of
	/// 45, so box 9 (2HR) spans 880 to 925.
	/// </summary>
	private static readonly float[] fOffsets = { 0, 35, 70, 105, 140, 175, 210, 245, 280, 325, 370, 415, 460 };

	private static ZoneIndicator Hosted(ABC123siATRFibZonePanel pPanel, int nSeries)
	{
		// The tests compare this instance's trend and levels with what the panel drew.
		return pPanel.OBVIVAN_ATRFibZones(pPanel.Inputs[nSeries], ZoneIndicator.TrailingStopChoice.modified, 28, 5, true);
	}

	private static (ABC123siATRFibZonePanel, RenderTarget) Render()
	{
		ABC123siATRFibZonePanel pPanel = new ABC123siATRFibZonePanel();
		Chart pChart = new Chart(Bars.ReadCsv(Host.SamplePath));
		pChart.Add(pPanel);
		pChart.Run();
		RenderTarget pTarget = pChart.Render(1200, 600);
		// Set after rendering, so the assertion below shows that closing the chart puts the right
		// bar margin back to 8.
		pChart.ChartControl.Properties.BarMarginRight = 99;
		pChart.Close();
		Assert.Equal(8, pChart.ChartControl.Properties.BarMarginRight);
		return (pPanel, pTarget);
	}

	[Fact]
	public void Renders_each_timeframes_trend_as_a_labelled_box()
	{
		(ABC123siATRFibZonePanel pPanel, RenderTarget pTarget) = Render();
		List<Drawing> lDrawings = pTarget.Drawings;
		Drawing[] pFills = lDrawings.Where(d => d.Kind == "fill").ToArray(), pOutlines = lDrawings.Where(d => d.Kind == "outline").ToArray();

		Assert.Equal(13, pFills.Length);
		for (int i = 0; i < 13; i++)
		{
			float fWidth = i < 8 ? 35 : 45;
			Assert.Equal((600 + fOffsets[i], 10, 600 + fOffsets[i] + fWidth, 25), (pFills[i].Rectangle.Left, pFills[i].Rectangle.Top, pFills[i].Rectangle.Right, pFills[i].Rectangle.Bottom));
			Assert.Equal(pFills[i].Rectangle, pOutlines[i].Rectangle);
			double dTrend = Hosted(pPanel, i + 1).TestInt[0];
			Assert.True(dTrend == 1 || dTrend == -1);
			// An up trend fills in green (0, 128/255, 0) and a down trend in pure red; fill and
			// outline are both at 0.4 opacity.
			Assert.Equal(dTrend == 1 ? (0f, 128 / 255f, 0f) : (1f, 0f, 0f), (pFills[i].Color.R, pFills[i].Color.G, pFills[i].Color.B));
			Assert.Equal((1f, 0.4f), (pOutlines[i].Color.R, pOutlines[i].Opacity));
			Assert.Equal(0.4f, pFills[i].Opacity);
			// A prefix match, because a zoned box appends :Z and a number, and the week box reads
			// WEEK or WK:Z…, both starting with W.
			Assert.Contains(lDrawings, d => d.Kind == "text" && d.Rectangle.Left == pFills[i].Rectangle.Left && d.Text.StartsWith(i == 12 ? "W" : sLabels[i]));
		}
		// The text format made for a render is released at its end.
		Assert.All(pTarget.TextFormats, f => Assert.True(f.IsDisposed));
	}

	[Fact]
	public void A_label_names_the_zone_that_the_close_lies_in_for_up_and_down_trends()
	{
		(ABC123siATRFibZonePanel pPanel, RenderTarget pTarget) = Render();
		List<Drawing> lDrawings = pTarget.Drawings;
		HashSet<double> lZonedTrends = new HashSet<double>();
		for (int i = 0; i < 13; i++)
		{
			ZoneIndicator pHosted = Hosted(pPanel, i + 1);
			double dClose = pPanel.Inputs[i + 1][0], dSide = pHosted.TestInt[0];
			double[] dLevels = { pHosted.TrailingStop[0], pHosted.Zone3[0], pHosted.Zone2[0], pHosted.Zone1[0] };
			// Zone 3 lies between the stop and Zone3, Zone 2 between Zone3 and Zone2, Zone 1 between Zone2 and Zone1.
			int nZone = Enumerable.Range(0, 3).Where(z => dSide * (dClose - dLevels[z]) > 0 && dSide * (dClose - dLevels[z + 1]) < 0).Select(z => 3 - z).FirstOrDefault();
			if (nZone > 0)
				lZonedTrends.Add(dSide);
			string sText = lDrawings.First(d => d.Kind == "text" && d.Rectangle.Left == 600 + fOffsets[i]).Text;
			Assert.Equal(nZone > 0 ? sLabels[i] + ":Z" + nZone : i == 12 ? "WEEK" : sLabels[i], sText);
		}
		// An up trend and a down trend must each have landed in some zone, so both label
		// directions are exercised.
		Assert.Equal(2, lZonedTrends.Count);
	}

	[Fact]
	public void Each_series_and_argument_set_gets_its_own_hosted_instance()
	{
		(ABC123siATRFibZonePanel pPanel, _) = Render();
		ZoneIndicator[] pHosted = Enumerable.Range(1, 13).Select(i => Hosted(pPanel, i)).ToArray();

		Assert.Equal(13, pHosted.Distinct().Count());
		Assert.Same(pHosted[3], Hosted(pPanel, 4));
		// A different second numeric argument (14 instead of 28) must yield a separate instance.
		Assert.NotSame(pHosted[3], pPanel.OBVIVAN_ATRFibZones(pPanel.Inputs[4], ZoneIndicator.TrailingStopChoice.modified, 14, 5, true));
		// Each instance is computed on its own series: the week instance has one value per weekly bar.
		Assert.Equal(pPanel.Inputs[13].Count, pHosted[12].TestInt.Count);
		Assert.Equal(5, pHosted[12].TestInt.Count);
	}

	[Fact]
	public void Box_brushes_take_the_bar_opacity_on_a_copy_of_a_frozen_brush()
	{
		ABC123siATRFibZonePanel pPanel = new ABC123siATRFibZonePanel { nRegionColorOpacity = 70 };
		pPanel.pBullBrush = Brushes.Yellow;
		pPanel.pFontColor = Brushes.Yellow;

		// The setter stores a frozen copy carrying the 0.7 opacity and leaves the shared stock
		// brush at 1.0, while the font colour is kept as given.
		Assert.NotSame(Brushes.Yellow, pPanel.pBullBrush);
		Assert.Equal((0.7, true), (pPanel.pBullBrush.Opacity, pPanel.pBullBrush.IsFrozen));
		Assert.Equal(1.0, Brushes.Yellow.Opacity);
		Assert.Same(Brushes.Yellow, pPanel.pFontColor);
	}
}
