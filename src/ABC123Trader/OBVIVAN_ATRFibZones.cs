/*
 * Draws an ATR-style trailing stop and tracks the swing extreme reached since the trend last
 * flipped. It splits the distance between that extreme and the stop into three retracement zones,
 * and adds a break-even target, a limit-entry line and a stop line. OnStateChange registers nine
 * plots, restyles them from the properties, can add a minute series, and binds the working series
 * to whichever bars series nBarsInProgress selects. OnBarUpdate then makes three passes over
 * shared fields: band and trend math, zone and line prices derived from it, and, on the primary
 * series only, copying those fields into plots and shading the zones. The generated factory at the
 * end reuses cached instances keyed on the four NinjaScriptProperty settings and the input series.
 */
#region Using declarations
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Timers;
using NinjaTrader.Cbi;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.SuperDom;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using SharpDX;
using SharpDX.DirectWrite;
using SharpDX.Direct2D1;
using RectangleF = SharpDX.RectangleF;
using NinjaTrader.NinjaScript.Indicators.ABC123Trader;
using TextAlignment = SharpDX.DirectWrite.TextAlignment;
using SharpDX.Mathematics.Interop;
using NinjaTrader.Custom.AddOns;
using System.Windows.Media;
using NinjaTrader.Gui.NinjaScript;
using System.Xml.Serialization;
using System.IO.Ports;
using System.Net.Sockets;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.ABC123Trader
{
	/// <summary>
	/// Sets the order of the property groups in the settings dialog; each name matches a GroupName
	/// used in the Display attributes further down.
	/// </summary>
	[CategoryOrder("Parameters", 1)]
	[CategoryOrder("Zone Retrace Levels", 2)]
	[CategoryOrder("Continuation Line", 3)]
	[CategoryOrder("Zone 1", 4)]
	[CategoryOrder("Zone 2", 5)]
	[CategoryOrder("Zone 3", 6)]
	[CategoryOrder("Trailing Stop", 7)]
	[CategoryOrder("Swing Range", 8)]
	[CategoryOrder("Zone Colors", 9)]
	public class OBVIVAN_ATRFibZones : Indicator
	{
		/// <summary>
		/// Plain holder for one limit entry: its entry and exit times, entry, stop and break-even
		/// prices, the long/short flags and a zone-3 extreme. The constructor copies each argument
		/// into the field of the same meaning.
		/// </summary>
		public class StopLossData
			{
				public DateTime LimitTime;
				public double LimitEntryPrice;
				public double LimitStopPrice;
				public bool LongEntered;
				public bool ShortEntered;
				public DateTime LimitExitTime;
				public double BreakEvenPrice;
				public double Zone3HighLow;
				
				public StopLossData(DateTime tLimitTime, double dLimitEntryPrice, double dLimitStopPrice, bool bLongEntered, bool bShortEntered, DateTime tLimitExitTime, double dBreakEvenPrice, double dZone3HighLow)
				{
					LimitTime = tLimitTime;
					LimitEntryPrice = dLimitEntryPrice;
					LimitStopPrice = dLimitStopPrice;
					LongEntered = bLongEntered;
					ShortEntered = bShortEntered;
					LimitExitTime = tLimitExitTime;
					BreakEvenPrice = dBreakEvenPrice;
					Zone3HighLow = dZone3HighLow;
				} // end constructor
			}
			
			/// <summary>
			/// Working series for the band calculation. DataLoaded creates them against
			/// BarsArray[nBarsInProgress], so index [1] means the previous bar of that series,
			/// which may be the added minute series rather than the chart's bars.
			/// </summary>
			private Series<double> SeriesDHighLow;
		    private Series<double> SeriesDTrueRange;
		    private Series<double> SeriesDWildMovingAverage;
		    private Series<double> SeriesDUpBand;
		    private Series<double> SeriesDDownBand;
		    /// <summary>
		    /// Trend code per bar: 1 for up, -1 for down. It stays 0 through the two warm-up bars
		    /// and for as long as no band has been crossed since.
		    /// </summary>
		    private Series<int> SeriesITrend;
		    /// <summary>
		    /// Unlike the series above, this one is bound to the indicator itself and so follows
		    /// the primary bars; only the BarsInProgress == 0 pass writes it.
		    /// </summary>
		    private Series<double> SeriesDAverageTrueRange;

		    /// <summary>
		    /// Per-bar scratch values for the modified true range: the capped bar range and the two
		    /// gap-adjusted distances from the prior close.
		    /// </summary>
		    private double dHighLowPrice;
		    private double dHighReferencePrice;
		    private double dLowReferencePrice;
 

			/// <summary>
			/// Per-bar colours for the TrailingStop plot, applied through PlotBrushes by trend
			/// direction when Show_fib_entries is on.
			/// </summary>
			private System.Windows.Media.Brush pTrailingStopUpColor = System.Windows.Media.Brushes.Green;
			private System.Windows.Media.Brush pTrailingStopDownColor = System.Windows.Media.Brushes.Red;

		
			private List<StopLossData> lStopLossList = new List<StopLossData>();

			
			/// <summary>
			/// Zone levels are percentages of the distance from the swing extreme toward the
			/// trailing stop, so a higher level sits closer to the stop.
			/// </summary>
			private double dZone1Level = 61.8;
			private double dZone2Level = 78.6;
			private double dZone3Level = 88.6; 
			/// <summary>
			/// Candidate band prices for the current bar, before the ratchet against the previous
			/// band is applied.
			/// </summary>
			private double dUpPrice;
			private double dDownPrice;
			private double dLossPrice;
			/// <summary>
			/// Percentage used for the break-even target; with 38.2 it lies between the swing
			/// extreme and Zone1.
			/// </summary>
			private double dContinuationLevel = 38.2;
			
			// banding
			private System.Windows.Media.Brush pZone1UpColor = System.Windows.Media.Brushes.LightGreen;
			private System.Windows.Media.Brush pZone2UpColor = System.Windows.Media.Brushes.Lime;
			private System.Windows.Media.Brush pZone3UpColor = System.Windows.Media.Brushes.DarkGreen;
			private System.Windows.Media.Brush pZone1DownColor = System.Windows.Media.Brushes.Chocolate;
			private System.Windows.Media.Brush pZone2DownColor = System.Windows.Media.Brushes.Red;
			private System.Windows.Media.Brush pZone3DownColor = System.Windows.Media.Brushes.DarkRed;
			
			private bool bDisplayZones = true;
			/// <summary>
			/// Passed to Draw.Region as the area opacity of every shaded zone. The setter only
			/// clamps it at 0 from below.
			/// </summary>
			private int nZoneOpacity = 20;

			/// <summary>
			/// Primary-bar index at which the current trend's shaded region starts. It is also
			/// appended to the drawing tags, so each trend leg gets its own set of region objects.
			/// </summary>
			private int nRegionCurrentBar;
			/// <summary>
			/// At most one of these flags is true once the first trend is seen, and neither is true
			/// before that, so no zones are drawn until the second pass has run at least once.
			/// </summary>
			private bool bBullTrend;
			private bool bBearTrend;

			private double dEntryPrice;
			private double dStopPrice;

			private bool bOrderFilled;
			private bool bOrderEntered;
			private double dBreakEvenPrice;
			
			private bool bOrderClosed;
			private bool bTrendChange;
			private bool bLongPosition;
			private DateTime tEntryTime;
			private bool bInitialized = false;
			private double dBreakEvenPriceForList = 0.0;
			private bool bBreakEvenHit;


			
			private double dFibRetracePrice;
		
		// MTF control
		private int nTimeFrameInMinutes = 5;
		/// <summary>
		/// Read in Configure. When true, a minute series is added and the band math runs on it
		/// instead of on the chart's bars.
		/// </summary>
		private bool bUseSpecifiedTimeFrame;
		private int nTimeFrameChoice;
		/// <summary>
		/// Index of the bars series that drives the band and zone math: 0 for the primary series, 1
		/// when the minute series was added.
		/// </summary>
		private int nBarsInProgress;
		// local TrailingStop
		public double dDRangeUp;
		/// <summary>
		/// Latest values of the up band and down band, copied out of the band series after each
		/// update.
		/// </summary>
		public double dDRangeDown;
		public int nSeriesIAverageTrueRange1;
		/// <summary>
		/// Current-bar trend code. It starts at 999, outside the 1/0/-1 values the trend logic
		/// produces, until the first trend is computed, so until then every test against 1 or -1
		/// fails and the trailing stop takes the down-trend colour.
		/// </summary>
		public int nSeriesIAverageTrueRange0 = 999;
		private NinjaTrader.Gui.DashStyleHelper eZone1LineStyle = DashStyleHelper.Solid;
		private NinjaTrader.Gui.DashStyleHelper eZone2LineStyle = DashStyleHelper.Solid;
		private NinjaTrader.Gui.DashStyleHelper eZone3LineStyle = DashStyleHelper.Solid;
		// targets and lines
		public double dZone1Price;
		public double dZone2Price;
		public double dZone3Price;
		
		public double dSwingRangePrice;
		
		public double dLimitEntryLinePrice;
		public double dFibZoneStopLinePrice;
		
		public double dBreakEvenPrice1;
		
		/// <summary>
		/// Set to 0 on warm-up bars and then to 1 or -1 from the trend. A 0 trend is stored as -1
		/// here, because the else branch below takes every non-up case.
		/// </summary>
		public int nSeriesIAverageTrueRange = 1;

		/// <summary>
		/// Trailing stop shown on the chart: the up band while the trend is 1, otherwise the down
		/// band, including while the trend is still 0.
		/// </summary>
		public double dTrailingStopPrice;

		// series/plots
		public double dSeriesDAverageTrueRangePrice;

		// Trailing stop options
		public enum TrailingStopChoice
		{
			/// <summary>
			/// Builds true range from a capped bar range and gap-adjusted close distances; see the
			/// modified branch in OnBarUpdate.
			/// </summary>
			modified = 0,
			/// <summary>
			/// Classic true range: the largest of the bar range and the absolute distances from the
			/// prior close to the high and to the low.
			/// </summary>
			unmodified = 1
		}
		
		private NinjaTrader.Gui.DashStyleHelper eTrailingStopLineStyle = DashStyleHelper.Solid;
		private NinjaTrader.Gui.DashStyleHelper eSwingRangeLineStyle = DashStyleHelper.Solid;

		// line settings
		private System.Windows.Media.Brush bZone1Color = System.Windows.Media.Brushes.Green;
		private int nZone1LineWidth = 1;
		private System.Windows.Media.Brush bZone2Color = System.Windows.Media.Brushes.Yellow;
		private int nZone2LineWidth = 1;
		private System.Windows.Media.Brush bZone3Color = System.Windows.Media.Brushes.Orange;
		private int nZone3LineWidth = 1;
		private int nTrailingStopLineWidth = 3;
		private System.Windows.Media.Brush bSwingRangeColor = System.Windows.Media.Brushes.Red;
		/// <summary>
		/// Default draw style of the SwingRange plot; Configure copies it onto Plots[4].
		/// </summary>
		private PlotStyle eSwingRangePlotStyle = PlotStyle.Hash;
		private int nSwingRangeLineWidth = 3;
		private System.Windows.Media.Brush bContinuationRangeColor = System.Windows.Media.Brushes.Orange;
		private NinjaTrader.Gui.DashStyleHelper eContinuationRangeLineStyle = DashStyleHelper.Dash;
		private int nContinuationRangeLineWidth = 1;
		/// <summary>
		/// Percentage of the gap between Zone2 and Zone3 by which the limit-entry line is set past
		/// Zone3.
		/// </summary>
		private double dEntryPercent = 23.6;
		private int nEntryLineWidth = 1;
		private System.Windows.Media.Brush bEntryLineColor = System.Windows.Media.Brushes.OliveDrab;
		private NinjaTrader.Gui.DashStyleHelper eEntryLineStyle = DashStyleHelper.Dash;
		/// <summary>
		/// Distance in ticks between the limit-entry line and the stop line; the setter keeps it at
		/// least 1.
		/// </summary>
		private int nStopInTicks = 20;
		private int nStopLossLineWidth = 1;
		private System.Windows.Media.Brush bStopLossFibColor = System.Windows.Media.Brushes.Orchid;
		private NinjaTrader.Gui.DashStyleHelper eStopLossLineStyle = DashStyleHelper.Dash;

		//
		protected override void OnStateChange()
		{
			// Plot creation order here fixes the Values indexes used by the series properties
			// below: 0 Zone1, 1 Zone2, 2 Zone3, 3 TrailingStop, 4 SwingRange, 5 TestInt, 6
			// BreakEvenTarget, 7 LimitEntryLine, 8 FibZoneStopLine.
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "OBVIVAN_ATRFibZones";
				// With OnBarClose each bar is processed once when it closes, which also makes
				// IsFirstTickOfBar true on every call to the drawing block.
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				
				//Trailing Stop options
				TrailingStopType = TrailingStopChoice.modified;
				
				IsSuspendedWhileInactive  = true;
				// Smoothing period and multiplier for the bands. The period is also the divisor in
				// the Wilder step, so it needs to be positive.
				SeriesDAverageTrueRangePeriod 	= 28;
				SeriesDAverageTrueRangeFactor 	= 5.0;
				// Cap on a single bar's range, in multiples of its simple average, used only by
				// the modified true range.
				dExpansionFactor = 1.5;
				Show_fib_entries = true;
				
				AddPlot(new Stroke(bZone1Color, eZone1LineStyle, nZone1LineWidth) , PlotStyle.Line, "Zone1");
				AddPlot(new Stroke(bZone2Color, eZone2LineStyle, nZone2LineWidth) , PlotStyle.Line, "Zone2");
				AddPlot(new Stroke(bZone3Color, eZone3LineStyle, nZone3LineWidth) , PlotStyle.Line, "Zone3");
				AddPlot(new Stroke(System.Windows.Media.Brushes.Red, eTrailingStopLineStyle, nTrailingStopLineWidth) , PlotStyle.Line, "TrailingStop");
				AddPlot(new Stroke(bSwingRangeColor, eSwingRangeLineStyle, nSwingRangeLineWidth) , eSwingRangePlotStyle, "SwingRange");
				
				// Transparent debug plot that shows the raw trend code per bar in the data box
				// without drawing on the chart.
				AddPlot(new Stroke(System.Windows.Media.Brushes.Transparent, DashStyleHelper.Solid, 3) , PlotStyle.Hash, "TestInt");
				
				AddPlot(new Stroke(bContinuationRangeColor, eContinuationRangeLineStyle, nContinuationRangeLineWidth) , PlotStyle.Line, "BreakEvenTarget");
				AddPlot(new Stroke(bContinuationRangeColor, eContinuationRangeLineStyle, nContinuationRangeLineWidth) , PlotStyle.Line, "LimitEntryLine");
				AddPlot(new Stroke(bContinuationRangeColor, eContinuationRangeLineStyle, nContinuationRangeLineWidth) , PlotStyle.Line, "FibZoneStopLine");
				// With the plots marked as not configurable, their look comes only from the style
				// properties, which Configure copies onto them.
				ArePlotsConfigurable = false;
				IsAutoScale = false;
			}
			else if (State == State.Configure)
			{
				// Reset on every Configure so a reloaded instance starts from the same sentinel
				// value.
				nSeriesIAverageTrueRange0 = 999;
				
				// The added series must be requested here in Configure. Its BarsInProgress index
				// becomes 1, which is why nBarsInProgress is set to match.
				if (bUseSpecifiedTimeFrame)
				{
					nBarsInProgress = 1;
					AddDataSeries(Data.BarsPeriodType.Minute, nTimeFrameInMinutes); 
				}   
				else
				{
					nBarsInProgress = 0;
				}
				
				// Property values are applied after SetDefaults, so the user's colours, dash
				// styles and widths are copied onto the plots here.
				Plots[0].Brush = bZone1Color;
				Plots[0].DashStyleHelper = eZone1LineStyle;
				Plots[0].Width = nZone1LineWidth;
				
				Plots[1].Brush = bZone2Color;
				Plots[1].DashStyleHelper = eZone2LineStyle;
				Plots[1].Width = nZone2LineWidth;
				
				Plots[2].Brush = bZone3Color;
				Plots[2].DashStyleHelper = eZone3LineStyle;
				Plots[2].Width = nZone3LineWidth;
				
				// No brush is set on the trailing stop plot; its colour is assigned per bar from
				// the trend in OnBarUpdate.
				Plots[3].DashStyleHelper = eTrailingStopLineStyle;
				Plots[3].Width = nTrailingStopLineWidth;
				
				Plots[4].Brush = bSwingRangeColor;
				Plots[4].DashStyleHelper = eSwingRangeLineStyle;
				Plots[4].Width = nSwingRangeLineWidth;
				Plots[4].PlotStyle = eSwingRangePlotStyle;
				
				// BreakEvenTarget takes the continuation-line style. Plot 5 (TestInt) keeps its
				// transparent default.
				Plots[6].Brush = bContinuationRangeColor;
				Plots[6].DashStyleHelper = eContinuationRangeLineStyle;
				Plots[6].Width = nContinuationRangeLineWidth;
				
				Plots[7].Brush = bEntryLineColor;
				Plots[7].DashStyleHelper = eEntryLineStyle;
				Plots[7].Width = nEntryLineWidth;
				
				Plots[8].Brush = bStopLossFibColor;
				Plots[8].DashStyleHelper = eStopLossLineStyle;
				Plots[8].Width = nStopLossLineWidth;
			}
			else if (State == State.DataLoaded)				
			{				
				// Created in DataLoaded because BarsArray, including any added series, only exists
				// from this state on.
				SeriesDHighLow 										= new Series<double>(BarsArray[nBarsInProgress]);
				SeriesDTrueRange 									= new Series<double>(BarsArray[nBarsInProgress]);
		        SeriesDWildMovingAverage							= new Series<double>(BarsArray[nBarsInProgress]);
				SeriesDUpBand										= new Series<double>(BarsArray[nBarsInProgress]);
		        SeriesDDownBand										= new Series<double>(BarsArray[nBarsInProgress]);
				SeriesITrend										= new Series<int>(BarsArray[nBarsInProgress]);
 				// Bound with this rather than BarsArray, so it stays aligned with the primary bars
 				// even when the math runs on the added series.
 				SeriesDAverageTrueRange								= new Series<double>(this);
			}
		}

		//
		protected override void OnBarUpdate()
		{
			# region OnBarUpdate() BIP == nBarsInProgress
			// First pass: true range, Wilder smoothing, the two ratcheting bands and the trend,
			// all on the series chosen by nBarsInProgress.
			if (BarsInProgress == nBarsInProgress)
			{
				// Needs one prior bar for Close[1], High[1] and Low[1]. Seeding the smoothed value
				// and trend with 0 gives the recursions below a starting point, and the return
				// ends the whole OnBarUpdate call for this bar.
				if (CurrentBar < 2)
				{
					SeriesDWildMovingAverage[0] = 0.0;
					SeriesITrend[0] = 0;
					nSeriesIAverageTrueRange = 0;
					SwingRange[0] = 0.0;
					return;
				}
				
			    // Stores the raw bar range so its simple average can be taken in the next line.
			    SeriesDHighLow[0] = High[0] - Low[0];
			    // Limits an outsized bar. For example, with a range of 6, an average range of 3
			    // and a factor of 1.5, the capped value is min(6, 4.5) = 4.5.
			    dHighLowPrice = Math.Min(High[0] - Low[0], dExpansionFactor * SMA(SeriesDHighLow, SeriesDAverageTrueRangePeriod)[0]);
			    // When the bar gaps above the prior high, half the gap is taken off. For example,
			    // with High[1] 100, Low[0] 102, High[0] 105 and Close[1] 99: 105 - 99 - 0.5*2 = 5
			    // instead of 6.
			    dHighReferencePrice = Low[0] <= High[1] ? High[0] - Close[1] : High[0] - Close[1] - 0.5 * (Low[0] - High[1]);
			    // Mirror of the high case for a gap below the prior low: half of Low[1] - High[0]
			    // is taken off the close-to-low distance.
			    dLowReferencePrice = High[0] >= Low[1] ? Close[1] - Low[0] : Close[1] - Low[0] - 0.5 * (Low[1] - High[0]);
				if (TrailingStopType == TrailingStopChoice.modified)
				{
					// The largest of the capped range and the two gap-adjusted distances becomes
					// this bar's true range.
					SeriesDTrueRange[0] = Math.Max(dHighLowPrice, Math.Max(dHighReferencePrice, dLowReferencePrice));
				}
				else	// unmodified TrueRange
				{
					SeriesDTrueRange[0] = Math.Max(SeriesDHighLow[0], Math.Max(Math.Abs(High[0] - Close[1]), Math.Abs(Low[0] - Close[1])));
				}
			    // Wilder smoothing moves the average 1/period of the way toward the new true
			    // range. With a previous value of 2.0, a true range of 4.0 and a period of 28: 2.0
			    // + 2.0/28 ≈ 2.071.
			    SeriesDWildMovingAverage[0] = SeriesDWildMovingAverage[1] + (SeriesDTrueRange[0] - SeriesDWildMovingAverage[1]) / SeriesDAverageTrueRangePeriod;            
				
				// Band offset from the close. With a factor of 5 and a smoothed range of 2.071,
				// the offset is about 10.36, so the up candidate is Close - 10.36 and the down
				// candidate is Close + 10.36.
				dLossPrice = SeriesDAverageTrueRangeFactor * SeriesDWildMovingAverage[0];
				dUpPrice = Close[0] - dLossPrice;
				dDownPrice = Close[0] + dLossPrice;
			    // While the prior close stayed above the previous up band, the band can only rise
			    // (max with the previous value). Once the close falls through, the band resets to
			    // the fresh candidate.
			    SeriesDUpBand[0] = Close[1] > SeriesDUpBand[1] ? Math.Max(dUpPrice, SeriesDUpBand[1]) : dUpPrice;
				dDRangeUp = SeriesDUpBand[0];
			    // Mirror ratchet for the down band: it only falls while the prior close stayed
			    // below it, and resets after the close moves above it.
			    SeriesDDownBand[0] = Close[1] < SeriesDDownBand[1] ? Math.Min(dDownPrice, SeriesDDownBand[1]) : dDownPrice;
				dDRangeDown = SeriesDDownBand[0];
				
				// Compares with the previous bar's bands. A close above the old down band turns
				// the trend up and is tested first; a close below the old up band turns it down;
				// otherwise the previous code carries over.
				SeriesITrend[0] = Close[0] > SeriesDDownBand[1] ? 1 : Close[0] < SeriesDUpBand[1] ? -1 : SeriesITrend[1];				
				// Copies the current and previous trend codes into fields so the second and third
				// passes can test for a flip without reading the series again.
				nSeriesIAverageTrueRange0 = SeriesITrend[0];
				nSeriesIAverageTrueRange1 = SeriesITrend[1];
			}
			# endregion
			# region OnBarUpdate() BIP == nBarsInProgress & CurrentBars[nBarsInProgress] > 1
			// Second pass on the same series: trailing stop, swing extreme, zone prices and entry
			// and stop lines, all derived from the trend and bands just computed.
			if (BarsInProgress == nBarsInProgress )
			{
				if (CurrentBars[nBarsInProgress] > 1)
				{
					// Writes the trend code into the hidden TestInt plot.
					TestInt[0] = nSeriesIAverageTrueRange0;	//Just for testing
				
				// Picks the trailing stop from the band on the protective side of the trend.
				if (nSeriesIAverageTrueRange0 == 1)
					dTrailingStopPrice = dDRangeUp;
				else
					dTrailingStopPrice = dDRangeDown;
				

				//Swing range
				if (nSeriesIAverageTrueRange0 > 0 && nSeriesIAverageTrueRange1 <= 0)
				{
					// short to long - new swing created
					dSwingRangePrice = High[0];
				}
				else if (nSeriesIAverageTrueRange0 < 0 && nSeriesIAverageTrueRange1 >= 0)
				{
					// long to short - new swing created
					dSwingRangePrice = Low[0];
				}
				else if (nSeriesIAverageTrueRange0 == 1)
				{
					// in long trend - keep current swing value or replace if higher
					dSwingRangePrice = Math.Max(dSwingRangePrice, High[0]);
				}
				else if (nSeriesIAverageTrueRange0 == -1)
				{
					// in short trend - keep current swing value or replace if lower
					dSwingRangePrice = Math.Min(dSwingRangePrice, Low[0]);
				}

					// determine distance to go between swingrange and trailing stop levels
					double dIntervalLength = dTrailingStopPrice - dSwingRangePrice;
					// Zone prices run from the swing extreme toward the stop. For example, a long
					// swing high of 110 with a stop of 100 gives an interval of -10, so Zone1 =
					// 103.82, Zone2 = 102.14 and Zone3 = 101.14.
					dZone1Price = dSwingRangePrice + (dIntervalLength * dZone1Level / 100.0);
					dZone2Price = dSwingRangePrice + (dIntervalLength * dZone2Level / 100.0);
					dZone3Price = dSwingRangePrice + (dIntervalLength * dZone3Level / 100.0);
					// Break-even target at the continuation level along the same interval; with
					// the numbers above it is 110 - 3.82 = 106.18.
					dBreakEvenPrice = (dSwingRangePrice + (dIntervalLength * dContinuationLevel / 100.0));
					
					
					// Offset for the entry line, taken as an absolute value so it works for both
					// directions. With Zone2 at 102.14 and Zone3 at 101.14: 1.0 * 23.6 / 100 =
					// 0.236.
					dFibRetracePrice = 	Math.Abs((dZone3Price - dZone2Price)) * dEntryPercent/100.0;
					
					if (nSeriesIAverageTrueRange0 == 1)
					{
						// In an up trend the entry sits past Zone3 toward the stop (101.14 - 0.236
						// = 100.904). The stop line is StopInTicks further down; with a 0.25 tick
						// and 20 ticks that is 95.904.
						dLimitEntryLinePrice = dZone3Price - dFibRetracePrice;
						dFibZoneStopLinePrice = dLimitEntryLinePrice - nStopInTicks * TickSize;
					}
					else
					{
						// Any trend other than 1, including 0, takes the short layout, with the
						// entry and stop placed above Zone3.
						dLimitEntryLinePrice = dZone3Price + dFibRetracePrice;
						dFibZoneStopLinePrice = dLimitEntryLinePrice + nStopInTicks * TickSize;
					}

					// series/plots
	                
					dSeriesDAverageTrueRangePrice = SMA(SeriesDTrueRange, 14)[0];
					// flag for Region
	                if (nSeriesIAverageTrueRange0 == 1)
	                {
						// A new bull leg is recorded only on the first up bar after a non-up
						// state. The start index comes from CurrentBars[0], so it counts primary
						// bars even when the math runs on the added series.
						nSeriesIAverageTrueRange = 1;
						if (!bBullTrend)
						{
							bBullTrend = true;
							bBearTrend = false;
							nRegionCurrentBar = CurrentBars[0];
						}
	                }
	                else
	                {
						nSeriesIAverageTrueRange = -1;
						if (!bBearTrend)
						{
							bBullTrend = false;
							bBearTrend = true;
							// Same bookkeeping for a bear leg; a trend of 0 also lands here and
							// starts a bear region.
							nRegionCurrentBar = CurrentBars[0];
						}
	                }
				} // end if (CurrentBars[nBarsInProgress] > 1)
			} // end OnBarUpdate() BIP == nBarsInProgress & CurrentBars[nBarsInProgress] > 1
			# endregion
			# region OnBarUpdate() BIP == 0
			// Third pass, primary series only. The plots hold whatever the last math pass left in
			// the fields, so with the added series each value holds steady across primary bars
			// until that series closes a bar.
			if (BarsInProgress == 0 )
			{
				// Each field is copied into its plot; the Draw.Region calls below read these plot
				// series, so these assignments must come first.
				Zone1[0] = dZone1Price;
				Zone2[0] = dZone2Price;
				Zone3[0] = dZone3Price;
				BreakEvenTarget[0] = dBreakEvenPrice;
				SwingRange[0] = dSwingRangePrice;
				TrailingStop[0] = dTrailingStopPrice;
				LimitEntryLine[0] = dLimitEntryLinePrice;
				FibZoneStopLine[0] = dFibZoneStopLinePrice;
				SeriesDAverageTrueRange[0] = dSeriesDAverageTrueRangePrice;
				
				if(Show_fib_entries)
				{
					if (nSeriesIAverageTrueRange0 == 1)
					{
						// Colours the trailing stop by trend direction. When Show_fib_entries is
						// off, no per-bar brush is set and the plot keeps its default brush.
						PlotBrushes[3][0] = pTrailingStopUpColor;
					}
					else
						PlotBrushes[3][0] = pTrailingStopDownColor;
				}
				# endregion
				
				# region OnBarUpdate() IsFirstTickOfBar Draw Region
				// draw zones
				if (IsFirstTickOfBar && BarsInProgress == 0 && CurrentBars[nBarsInProgress] > 10)
				{
					// Requires more than 10 bars on the math series before any zone is shaded.
					if (bDisplayZones)
					{
						// plot Up zones
						if (bBullTrend)
						{
							// Redrawing with the same tag updates the existing region, so each bar
							// stretches the current leg's shading from the leg start (CurrentBar -
							// nRegionCurrentBar bars ago) to now. A new leg gets a new tag and
							// leaves the old shading in place.
							Draw.Region(	this, "Zone1" + nRegionCurrentBar.ToString(), 0, CurrentBar - nRegionCurrentBar, Zone1, Zone2, System.Windows.Media.Brushes.Transparent, pZone1UpColor, nZoneOpacity, 0);
							Draw.Region(   	this, "Zone2" + nRegionCurrentBar.ToString(), 0, CurrentBar - nRegionCurrentBar, Zone2, Zone3, System.Windows.Media.Brushes.Transparent, pZone2UpColor, nZoneOpacity, 0);
							Draw.Region(  	this, "Zone3" + nRegionCurrentBar.ToString(), 0, CurrentBar - nRegionCurrentBar, Zone3, TrailingStop, System.Windows.Media.Brushes.Transparent, pZone3UpColor, nZoneOpacity, 0);
						}
	
						// plot Dn zones
						if (bBearTrend)
						{
							// Same three bands for a bear leg, filled with the down-trend colours;
							// Zone3 is again shaded up to the trailing stop.
							Draw.Region(	this, "Zone1" + nRegionCurrentBar.ToString(), 0, CurrentBar - nRegionCurrentBar, Zone1, Zone2, System.Windows.Media.Brushes.Transparent, pZone1DownColor, nZoneOpacity, 0);
						   	Draw.Region(   	this, "Zone2" + nRegionCurrentBar.ToString(), 0, CurrentBar - nRegionCurrentBar, Zone2, Zone3, System.Windows.Media.Brushes.Transparent, pZone2DownColor, nZoneOpacity, 0);
							Draw.Region(  	this, "Zone3" + nRegionCurrentBar.ToString(), 0, CurrentBar - nRegionCurrentBar, Zone3, TrailingStop, System.Windows.Media.Brushes.Transparent, pZone3DownColor, nZoneOpacity, 0);
						}
					}	// if (bDisplayZones)
				}	// if (IsFirstTickOfBar && BarsInProgress == 0)
			}	// end if (BarsInProgress == 0)
			
			# endregion
	    } // end OnBarUpdate

		#region Properties
		/// <summary>
		/// Hidden accessors exposing each plot by name; the Values index must match the AddPlot
		/// order in SetDefaults.
		/// </summary>
		[Browsable(false)]
			[XmlIgnore]
			public Series<double> Zone1
			{
				get { return Values[0]; }
			}

			[Browsable(false)]
			[XmlIgnore]
			public Series<double> Zone2
			{
				get { return Values[1]; }
			}

			[Browsable(false)]
			[XmlIgnore]
			public Series<double> Zone3
			{
				get { return Values[2]; }
			}
			
			[Browsable(false)]
			[XmlIgnore]
			public Series<double> TrailingStop
			{
				get { return Values[3]; }
			}
			
			[Browsable(false)]
			[XmlIgnore]
			public Series<double> SwingRange
			{
				get { return Values[4]; }
			}

			[Browsable(false)]
			[XmlIgnore]
			public Series<double> TestInt
			{
				// Exposes the transparent debug plot that carries the trend code.
				get { return Values[5]; }
			}
			
			
			[Browsable(false)]
			[XmlIgnore]
			public Series<double> BreakEvenTarget
			{
				get { return Values[6]; }
			}
			
			[Browsable(false)]
			[XmlIgnore]
			public Series<double> LimitEntryLine
			{
				get { return Values[7]; }
			}
			
			[Browsable(false)]
			[XmlIgnore]
			public Series<double> FibZoneStopLine
			{
				get { return Values[8]; }
			}
		#region Zone Properties
		#region Zone 1
			/// <summary>
			/// Brushes cannot go into the saved workspace XML directly, so the Brush property is
			/// excluded and the hidden string property below carries it through
			/// Serialize.BrushToString and StringToBrush.
			/// </summary>
			[XmlIgnore()]
			[Display(Name = "Line Color", Description = "", GroupName = "Zone 1", Order = 1)]
			public System.Windows.Media.Brush Zone1Color
			{			
				get {return bZone1Color;}
				set {bZone1Color = value;}
			}
			/// <summary>
			/// Hidden from the grid; used only for saving and restoring the brush as a string.
			/// </summary>
			[Browsable(false)]
			public string bZone1ColorSerialize
			{
				get { return Serialize.BrushToString(bZone1Color); }
				set { bZone1Color = Serialize.StringToBrush(value); }
			}
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Zone 1", Order = 2)]
			public NinjaTrader.Gui.DashStyleHelper Zone1LineStyle
			{
				get { return eZone1LineStyle; }
				set { eZone1LineStyle = value; }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Zone 1", Order = 3)]
			public int Zone1LineWidth
			{
				get { return nZone1LineWidth; }
				// Widths below 1 are raised to 1; the same clamp is used by every line-width
				// setter.
				set { nZone1LineWidth = Math.Max(1, value); }
			}
		#endregion
		
		#region Zone 2
			[XmlIgnore()]	
			[Display(Name = "Line Color", Description = "", GroupName = "Zone 2", Order = 4)]		
			public System.Windows.Media.Brush Zone2Color
			{			
				get {return bZone2Color;}
				set {bZone2Color = value;}
			}
			[Browsable(false)]
			public string bZone2ColorSerialize
			{
				get { return Serialize.BrushToString(bZone2Color); }
				set { bZone2Color = Serialize.StringToBrush(value); }
			}
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Zone 2", Order = 5)]
			public NinjaTrader.Gui.DashStyleHelper Zone2LineStyle
			{
				get { return eZone2LineStyle; }
				set { eZone2LineStyle = value; }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Zone 2", Order = 6)]
			public int Zone2LineWidth
			{
				get { return nZone2LineWidth; }
				set { nZone2LineWidth = Math.Max(1, value); }
			}
		#endregion      

		#region Zone 3
			[XmlIgnore()]	
			[Display(Name = "Line Color", Description = "", GroupName = "Zone 3", Order = 4)]		
			public System.Windows.Media.Brush Zone3Color
			{			
				get {return bZone3Color;}
				set {bZone3Color = value;}
			}
			[Browsable(false)]
			public string bZone3ColorSerialize
			{
				get { return Serialize.BrushToString(bZone3Color); }
				set { bZone3Color = Serialize.StringToBrush(value); }
			}
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Zone 3", Order = 5)]
			public NinjaTrader.Gui.DashStyleHelper Zone3LineStyle
			{
				get { return eZone3LineStyle; }
				set { eZone3LineStyle = value; }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Zone 3", Order = 6)]
			public int Zone3LineWidth
			{
				get { return nZone3LineWidth; }
				set { nZone3LineWidth = Math.Max(1, value); }
			}
		#endregion 
		#region Trailing Stop
			/// <summary>
			/// Colour used for the trailing stop on up-trend bars; stored through the string
			/// companion below.
			/// </summary>
			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "TrailStop UpTrend Color", GroupName = "Trailing Stop", Order = 1)]
			public System.Windows.Media.Brush TrailingStopUpColor
			{
				get {return pTrailingStopUpColor;}
				set {pTrailingStopUpColor = value;}
			}
			[Browsable(false)]
			public string pTrailingStopUpColorSerialize
			{
				get { return Serialize.BrushToString(pTrailingStopUpColor); }
				set { pTrailingStopUpColor = Serialize.StringToBrush(value); }
			}

			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "TrailStop DownTrend Color", GroupName = "Trailing Stop", Order = 2)]
			public System.Windows.Media.Brush TrailingStopDownColor
			{
				get {return pTrailingStopDownColor;}
				set {pTrailingStopDownColor = value;}
			}
			[Browsable(false)]
			public string pTrailingStopDownColorSerialize
			{
				get { return Serialize.BrushToString(pTrailingStopDownColor); }
				set { pTrailingStopDownColor = Serialize.StringToBrush(value); }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Trailing Stop", Order = 5)]
			public NinjaTrader.Gui.DashStyleHelper TrailingStopLineStyle
			{
				get { return eTrailingStopLineStyle; }
				set { eTrailingStopLineStyle = value; }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Trailing Stop", Order = 6)]
			
			public int TrailingStopLineWidth
			{
				get { return nTrailingStopLineWidth; }
				set { nTrailingStopLineWidth = Math.Max(1, value); }
			}
		#endregion
		#region Swing Range
			[XmlIgnore()]	
			[Display(Name = "Line Color", Description = "", GroupName = "Swing Range", Order = 4)]		
			public System.Windows.Media.Brush SwingRangeColor
			{			
				get {return bSwingRangeColor;}
				set {bSwingRangeColor = value;}
			}
			[Browsable(false)]
			public string bSwingRangeColorSerialize
			{
				get { return Serialize.BrushToString(bSwingRangeColor); }
				set { bSwingRangeColor = Serialize.StringToBrush(value); }
			}
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Swing Range", Order = 5)]
			public NinjaTrader.Gui.DashStyleHelper SwingRangeLineStyle
			{
				get { return eSwingRangeLineStyle; }
				set { eSwingRangeLineStyle = value; }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Plot Style", GroupName = "Swing Range", Order = 6)]
			public PlotStyle SwingRangePlotStyle
			{
				get { return eSwingRangePlotStyle; }
				set { eSwingRangePlotStyle = value; }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Swing Range", Order = 7)]
			public int SwingRangeLineWidth
			{
				get { return nSwingRangeLineWidth; }
				set { nSwingRangeLineWidth = Math.Max(1, value); }
			}
		#endregion
		#region Continuation Line
			[XmlIgnore()]	
			[Display(Name = "Line Color", Description = "", GroupName = "Continuation Line", Order = 4)]		
			public System.Windows.Media.Brush ContinuationRangeColor
			{			
				get {return bContinuationRangeColor;}
				set {bContinuationRangeColor = value;}
			}
			[Browsable(false)]
			public string bContinuationRangeColorSerialize
			{
				get { return Serialize.BrushToString(bContinuationRangeColor); }
				set { bContinuationRangeColor = Serialize.StringToBrush(value); }
			}
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Continuation Line", Order = 5)]
			public NinjaTrader.Gui.DashStyleHelper ContinuationRangeLineStyle
			{
				get { return eContinuationRangeLineStyle; }
				set { eContinuationRangeLineStyle = value; }
			}

			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Continuation Line", Order = 7)]
			public int ContinuationRangeLineWidth
			{
				get { return nContinuationRangeLineWidth; }
				set { nContinuationRangeLineWidth = Math.Max(1, value); }
			}
		#endregion
			
			#region Entry Line
			[Display(ResourceType = typeof(Custom.Resource), Name = "Fib Perent Entry", GroupName = "Entry Line", Order = 1)]	
			public double EntryPercent
			{
				get { return dEntryPercent; }
				// Keeps the entry offset above zero, so the entry line never sits exactly on
				// Zone3.
				set { dEntryPercent = Math.Max(0.01, value); }
			}
		
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Entry Line", Order = 2)]	
			public int EntryLineWidth
			{
				get { return nEntryLineWidth; }
				set { nEntryLineWidth = Math.Max(1, value); }
			}

			[XmlIgnore()]	
			[Display(Name = "Line Color", Description = "", GroupName = "Entry Line", Order = 4)]		
			public System.Windows.Media.Brush EntryLineColor
			{			
				get {return bEntryLineColor;}
				set {bEntryLineColor = value;}
			}
			[Browsable(false)]
			public string bEntryLineColorSerialize
			{
				get { return Serialize.BrushToString(bEntryLineColor); }
				set { bEntryLineColor = Serialize.StringToBrush(value); }
			}
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Entry Line", Order = 5)]
			public NinjaTrader.Gui.DashStyleHelper EntryLineStyle
			{
				get { return eEntryLineStyle; }
				set { eEntryLineStyle = value; }
			}
			#endregion
			
			#region StopEntry Line
			[Display(ResourceType = typeof(Custom.Resource), Name = "Stop Loss in Ticks", GroupName = "StopEntry Line", Order = 2)]	
			public int StopInTicks
			{
				get {return nStopInTicks;}
				// At least one tick, so the stop line always sits apart from the entry line.
				set {nStopInTicks = Math.Max(1, value);}
			}
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Stop Loss Parameters", Order = 3)]	
			public int StopLossLineWidth
			{
				get { return nStopLossLineWidth; }
				set { nStopLossLineWidth = Math.Max(1, value); }
			}
	
			[XmlIgnore()]
			[Display(Name = "Line Color", Description = "", GroupName = "Stop Loss Parameters", Order = 4)]		
			public System.Windows.Media.Brush StopLossFibColor
			{			
				get {return bStopLossFibColor;}
				set {bStopLossFibColor = value;}
			}
			[Browsable(false)]
			public string bStopLossFibColorSerialize
			{
				get { return Serialize.BrushToString(bStopLossFibColor); }
				set { bStopLossFibColor = Serialize.StringToBrush(value); }
			}
			
			
			[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Stop Loss Parameters", Order = 5)]
			
			public NinjaTrader.Gui.DashStyleHelper StopLossLineStyle
			{
				get { return eStopLossLineStyle; }
				set { eStopLossLineStyle = value; }
			}
		#endregion
		#endregion
			
			/// <summary>
			/// Marked NinjaScriptProperty, so it is one of the four parameters of the generated
			/// factory method and is part of the cache key.
			/// </summary>
			[NinjaScriptProperty]
			[Display(Name="Trailing Stop Type", Order=1, GroupName="Parameters")]
			public TrailingStopChoice TrailingStopType
			{ get; set; }
			
			/// <summary>
			/// Smoothing period used by both the Wilder step and the SMA of bar ranges.
			/// </summary>
			[NinjaScriptProperty]
			[Display(Name="Range Period", Order=2, GroupName="Parameters")]
		    public int SeriesDAverageTrueRangePeriod
			{ get; set; }
			
			/// <summary>
			/// Multiplier applied to the smoothed true range to set how far the bands sit from the
			/// close.
			/// </summary>
			[NinjaScriptProperty]
		    [Display(Name="Range Factor", Order=3, GroupName="Parameters")]
		    public double SeriesDAverageTrueRangeFactor
			{ get; set; }
			
		    /// <summary>
		    /// Hidden from the grid and not a factory parameter, so it keeps the 1.5 default unless
		    /// set in code.
		    /// </summary>
		    [Display(Name="Expansion Factor", Order=3, GroupName="Parameters")]
			[Browsable(false)]
		    public double dExpansionFactor
			{ get; set; }
			
			/// <summary>
			/// Hidden from the grid but still a factory parameter; it controls the per-bar trailing
			/// stop colouring.
			/// </summary>
			[NinjaScriptProperty]
			[Browsable (false)]
		    [Display(Name="Show_fib_entries", Order=4, GroupName="Parameters")]
		    public bool Show_fib_entries
			{ get; set; }
			[Display(Name="Zone 1 Level", Order=3, GroupName="Zone Retrace Levels")]
			public double Zone1Level
			{
	            get { return dZone1Level; }
	            // Zone levels are clamped at 1.0 from below only, so values above 100 would place
	            // a zone beyond the trailing stop.
	            set { dZone1Level = Math.Max(1.0, value); }
			}

			[Display(Name="Zone 2 Level", Order=4, GroupName="Zone Retrace Levels")]
			public double Zone2Level
			{
	            get { return dZone2Level; }
	            set { dZone2Level = Math.Max(1.0, value); }
			}

			[Display(Name="Zone 3 Level", Order=5, GroupName="Zone Retrace Levels")]
			public double Zone3Level
			{
	            get { return dZone3Level; }
	            set { dZone3Level = Math.Max(1.0, value); }
			}

			[Display(Name="Continuation Level", Order=6, GroupName="Zone Retrace Levels")]
			public double ContinuationLevel
			{
	            get { return dContinuationLevel; }
	            set { dContinuationLevel = Math.Max(1.0, value); }
			}

			// Zone band colours
			[Display(ResourceType = typeof(Custom.Resource), Name = "Display Zones", GroupName = "Zone Colors", Order = 0)]
			public bool DisplayZones
			{
				get { return bDisplayZones; }
				set { bDisplayZones = value; }
			}
			
			[Display(Name="Zone Opacity", Order=1, GroupName="Zone Colors")]
			public int ZoneOpacity
			{
	            get { return nZoneOpacity; }
	            // Opacity is only kept non-negative here.
	            set { nZoneOpacity = Math.Max(0, value); }
			}
			
			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 1 UpTrend Color", GroupName = "Zone Colors", Order = 2)]		
			public System.Windows.Media.Brush Zone1UpColor
			{			
				get {return pZone1UpColor;}
				set {pZone1UpColor = value;}
			}
			[Browsable(false)]
			public string pZone1UpColorSerialize
			{
				get { return Serialize.BrushToString(pZone1UpColor); }
				set { pZone1UpColor = Serialize.StringToBrush(value); }
			}

			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 2 UpTrend Color", GroupName = "Zone Colors", Order = 3)]		
			public System.Windows.Media.Brush Zone2UpColor
			{			
				get {return pZone2UpColor;}
				set {pZone2UpColor = value;}
			}
			[Browsable(false)]
			public string pZone2UpColorSerialize
			{
				get { return Serialize.BrushToString(pZone2UpColor); }
				set { pZone2UpColor = Serialize.StringToBrush(value); }
			}

			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 3 UpTrend Color", GroupName = "Zone Colors", Order = 4)]		
			public System.Windows.Media.Brush Zone3UpColor
			{			
				get {return pZone3UpColor;}
				set {pZone3UpColor = value;}
			}
			[Browsable(false)]
			public string pZone3UpColorSerialize
			{
				get { return Serialize.BrushToString(pZone3UpColor); }
				set { pZone3UpColor = Serialize.StringToBrush(value); }
			}

			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 1 DownTrend Color", GroupName = "Zone Colors", Order = 5)]		
			public System.Windows.Media.Brush Zone1DownColor
			{			
				get {return pZone1DownColor;}
				set {pZone1DownColor = value;}
			}
			[Browsable(false)]
			public string pZone1DownColorSerialize
			{
				get { return Serialize.BrushToString(pZone1DownColor); }
				set { pZone1DownColor = Serialize.StringToBrush(value); }
			}

			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 2 DownTrend Color", GroupName = "Zone Colors", Order = 6)]		
			public System.Windows.Media.Brush Zone2DownColor
			{			
				get {return pZone2DownColor;}
				set {pZone2DownColor = value;}
			}
			[Browsable(false)]
			public string pZone2DownColorSerialize
			{
				get { return Serialize.BrushToString(pZone2DownColor); }
				set { pZone2DownColor = Serialize.StringToBrush(value); }
			}

			[XmlIgnore()]
			[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 3 DownTrend Color", GroupName = "Zone Colors", Order = 7)]		
			public System.Windows.Media.Brush Zone3DownColor
			{			
				get {return pZone3DownColor;}
				set {pZone3DownColor = value;}
			}
			[Browsable(false)]
			public string pZone3DownColorSerialize
			{
				get { return Serialize.BrushToString(pZone3DownColor); }
				set { pZone3DownColor = Serialize.StringToBrush(value); }
			}
		
			// time frame
			[Display(ResourceType = typeof(Custom.Resource), Name = "Use Different Time Frame", GroupName = "Time Frame", Order = 0)]
			[Browsable(false)]
			public bool UseSpecifiedTimeFrame
			{
				// Hidden switch read in Configure to add a minute series; changing it after
				// Configure has no effect until the indicator reloads.
				get { return bUseSpecifiedTimeFrame; }
				set { bUseSpecifiedTimeFrame = value; }
			}
			
			[Display(Name="Time Frame to use", Order=1, GroupName="Time Frame")]
			[Browsable(false)]
			public int TimeFrameInMinutes
			{
				get { return nTimeFrameInMinutes; }
				// Minute interval of the added series, kept at least 1.
				set { nTimeFrameInMinutes = Math.Max(1, value); }
			}
		#endregion 
	}
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		/// <summary>
		/// Instances already created through the factory, searched before a new one is built.
		/// </summary>
		private ABC123Trader.OBVIVAN_ATRFibZones[] cacheOBVIVAN_ATRFibZones;
		public ABC123Trader.OBVIVAN_ATRFibZones OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice trailingStopType, int seriesDAverageTrueRangePeriod, double seriesDAverageTrueRangeFactor, bool show_fib_entries)
		{
			// Overload that uses the calling script's own Input series.
			return OBVIVAN_ATRFibZones(Input, trailingStopType, seriesDAverageTrueRangePeriod, seriesDAverageTrueRangeFactor, show_fib_entries);
		}

		public ABC123Trader.OBVIVAN_ATRFibZones OBVIVAN_ATRFibZones(ISeries<double> input, ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice trailingStopType, int seriesDAverageTrueRangePeriod, double seriesDAverageTrueRangeFactor, bool show_fib_entries)
		{
			// Linear search for an instance whose four parameters and input series all match; the
			// first match is returned and reused.
			if (cacheOBVIVAN_ATRFibZones != null)
				for (int idx = 0; idx < cacheOBVIVAN_ATRFibZones.Length; idx++)
					if (cacheOBVIVAN_ATRFibZones[idx] != null && cacheOBVIVAN_ATRFibZones[idx].TrailingStopType == trailingStopType && cacheOBVIVAN_ATRFibZones[idx].SeriesDAverageTrueRangePeriod == seriesDAverageTrueRangePeriod && cacheOBVIVAN_ATRFibZones[idx].SeriesDAverageTrueRangeFactor == seriesDAverageTrueRangeFactor && cacheOBVIVAN_ATRFibZones[idx].Show_fib_entries == show_fib_entries && cacheOBVIVAN_ATRFibZones[idx].EqualsInput(input))
						return cacheOBVIVAN_ATRFibZones[idx];
			// No match was found, so a new instance is created with the four parameters set and
			// registered in the cache through CacheIndicator.
			return CacheIndicator<ABC123Trader.OBVIVAN_ATRFibZones>(new ABC123Trader.OBVIVAN_ATRFibZones(){ TrailingStopType = trailingStopType, SeriesDAverageTrueRangePeriod = seriesDAverageTrueRangePeriod, SeriesDAverageTrueRangeFactor = seriesDAverageTrueRangeFactor, Show_fib_entries = show_fib_entries }, input, ref cacheOBVIVAN_ATRFibZones);
		}
	}
}

#endregion
