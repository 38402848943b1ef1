/*
 * Shows a one-row dashboard of trend and zone state for thirteen timeframes, from 1 minute up to
 * weekly. Configure adds thirteen extra bar series. Each time a bar of one of them closes,
 * OnBarUpdate routes it to CallSwingBar. CallSwingBar asks OBVIVAN_ATRFibZones for the trend
 * direction and for the band the close sits in, and writes the answer into that timeframe's own
 * set of flags. OnRender then reads every flag set and draws coloured boxes with text labels at a
 * pixel origin the user can set. The colours are WPF brushes held in dxmBrushes, and
 * OnRenderTargetChanged turns them into Direct2D brushes for drawing.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using SharpDX;
using SharpDX.Direct2D1;
using NinjaTrader.NinjaScript.Indicators;
using System.Windows.Media;
using System.Linq; 
using System.Windows.Controls;
using System.Collections.Generic;

#endregion

namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
    public class ABC123siATRFibZonePanel : Indicator
    {
		#region Variables
		/// <summary>
		/// Left pixel offset of the first box, measured from the render target's left edge. The
		/// PixelOriginx setter keeps it at zero or above.
		/// </summary>
		private int nPixelOriginx					= 600;
		/// <summary>
		/// Top pixel offset of the box row. The PixelOriginy setter keeps it at zero or above.
		/// </summary>
		private int nPixelOriginy					= 10;
		/// <summary>
		/// Passed as the period argument on every OBVIVAN_ATRFibZones call in CallSwingBar. The
		/// RangePeriod setter clamps negative values to 0.
		/// </summary>
		private int nRangePeriod								= 28; // Default setting for RangePeriod
		/// <summary>
		/// Passed as the factor argument on every OBVIVAN_ATRFibZones call in CallSwingBar. The
		/// RangeFactor setter clamps negative values to 0.
		/// </summary>
		private double dRangeFactor								= 5; // Default setting for RangeFactor
		#region bar parameters
		/// <summary>
		/// Holds the chart's right bar margin, read when the indicator enters Historical, so that
		/// Terminated can write the same value back.
		/// </summary>
		private int nTmpMargin;
		#endregion
		
		#region swingbar parameters
		/// <summary>
		/// Each timeframe has one group of four flags, all written only through CallSwingBar's ref
		/// parameters. The SwingArm flag picks a green or red box in OnRender. The three Zone flags
		/// pick the label suffix, and CallSwingBar leaves at most one of them true.
		/// </summary>
		private bool bSwingArm1Long;
		private bool bZone11Hit;
		private bool bZone12Hit;
		private bool bZone13Hit;

		/// <summary>
		/// Flags for the 2-minute series, BarsInProgress 2.
		/// </summary>
		private bool bSwingArm2Long;
		private bool bZone21Hit;
		private bool bZone22Hit;
		private bool bZone23Hit;

		/// <summary>
		/// Flags for the 3-minute series, BarsInProgress 3.
		/// </summary>
		private bool bSwingArm3Long;
		private bool bZone31Hit;
		private bool bZone32Hit;
		private bool bZone33Hit;

		/// <summary>
		/// Flags for the 5-minute series, BarsInProgress 4.
		/// </summary>
		private bool bSwingArm5Long;
		private bool bZone51Hit;
		private bool bZone52Hit;
		private bool bZone53Hit;

		/// <summary>
		/// Flags for the 10-minute series, BarsInProgress 5.
		/// </summary>
		private bool bSwingArm10Long;
		private bool bZone101Hit;
		private bool bZone102Hit;
		private bool bZone103Hit;

		/// <summary>
		/// Flags for the 15-minute series, BarsInProgress 6.
		/// </summary>
		private bool bSwingArm15Long;
		private bool bZone151Hit;
		private bool bZone152Hit;
		private bool bZone153Hit;

		/// <summary>
		/// Flags for the 30-minute series, BarsInProgress 7.
		/// </summary>
		private bool bSwingArm30Long;
		private bool bZone301Hit;
		private bool bZone302Hit;
		private bool bZone303Hit;

		/// <summary>
		/// Flags for the 60-minute series, BarsInProgress 8. OnRender draws this slot with the bare
		/// label "60".
		/// </summary>
		private bool bSwingArm60Long;
		private bool bZone601Hit;
		private bool bZone602Hit;
		private bool bZone603Hit;

		/// <summary>
		/// Flags for the 120-minute series, BarsInProgress 9. OnRender labels this slot "2HR".
		/// </summary>
		private bool bSwingArm120Long;
		private bool bZone1201Hit;
		private bool bZone1202Hit;
		private bool bZone1203Hit;

		/// <summary>
		/// Flags for the 240-minute series, BarsInProgress 10. OnRender labels this slot "4HR".
		/// </summary>
		private bool bSwingArm240Long;
		private bool bZone2401Hit;
		private bool bZone2402Hit;
		private bool bZone2403Hit;

		/// <summary>
		/// Flags for the 480-minute series, BarsInProgress 11. OnRender labels this slot "8HR".
		/// </summary>
		private bool bSwingArm480Long;
		private bool bZone4801Hit;
		private bool bZone4802Hit;
		private bool bZone4803Hit;

		/// <summary>
		/// Flags for the daily series, BarsInProgress 12.
		/// </summary>
		private bool bSwingArmDayLong;
		private bool bZoneDay1Hit;
		private bool bZoneDay2Hit;
		private bool bZoneDay3Hit;
	
		/// <summary>
		/// Flags for the weekly series, BarsInProgress 13.
		/// </summary>
		private bool bSwingArmWeekLong;
		private bool bZoneWeek1Hit;
		private bool bZoneWeek2Hit;
		private bool bZoneWeek3Hit;

		#endregion
		/// <summary>
		/// Pairs a user-facing WPF brush with the Direct2D brush built from it. The Direct2D brush
		/// belongs to one render target, so it is replaced whenever the target changes.
		/// </summary>
		private class DXMediaMap
        {
            public SharpDX.Direct2D1.Brush DxBrush;
            public System.Windows.Media.Brush MediaBrush;
        }
        /// <summary>
        /// Keyed by the four brush property names. The brush properties and OnRender read it
        /// through string lookups, so it must exist before any brush property is set or read.
        /// </summary>
        private Dictionary<string, DXMediaMap> dxmBrushes;

        /// <summary>
        /// Holds a closed polygon in screen coordinates. Color is a key into dxmBrushes, not a
        /// colour value.
        /// </summary>
        private class SharpDXFigure
        {
            public Vector2[] Points;
            public string    Color;

            public SharpDXFigure(Vector2[] points, string color)
            {
                Points    = points;
                Color     = color;
            }
        }


		#endregion
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description	= @"";
				Name		= "ABC123siATRFIBZonePanel";
				Calculate				= Calculate.OnBarClose;
				IsOverlay				= true;
				DisplayInDataBox		= true;
				DrawOnPricePanel		= true;
				PaintPriceMarkers			= true;
				ScaleJustification		= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				IsSuspendedWhileInactive = false;
				dxmBrushes							    = new Dictionary<string, DXMediaMap>();
                // These keys must match the literal strings used by the brush properties and
                // OnRender, or a lookup will throw KeyNotFoundException.
                foreach (string sv in new List<string> { "pBullBrush", "pDownTrendBrush", "pOutlineBrush", "pFontColor" })
                {
                    dxmBrushes.Add(sv, new DXMediaMap());
                }
				// This is set before the brushes are assigned below, because each brush setter
				// calls SetOpacity, which reads this value. With the default of 40, the green, red
				// and orange brushes get opacity 0.4.
				nRegionColorOpacity = 40;

                pBullBrush = Brushes.Green;
                pDownTrendBrush = Brushes.Red;
                pOutlineBrush = Brushes.Orange;
                // The pFontColor setter does not call SetOpacity, so label text keeps the opacity
                // of the brush it is given.
                pFontColor = Brushes.White;
			}
			else if (State == State.Configure)
			{
				// The order of these calls fixes the BarsInProgress index of each series, 1
				// through 13, that OnBarUpdate tests. For example, the 5-minute series is index 4
				// because three series come before it. Inserting or reordering a call shifts every
				// later mapping.
				AddDataSeries(BarsPeriodType.Minute, 1);
				AddDataSeries(BarsPeriodType.Minute, 2);
				AddDataSeries(BarsPeriodType.Minute, 3);
				AddDataSeries(BarsPeriodType.Minute, 5);
				AddDataSeries(BarsPeriodType.Minute, 10);
				AddDataSeries(BarsPeriodType.Minute, 15);
				AddDataSeries(BarsPeriodType.Minute, 30);
				AddDataSeries(BarsPeriodType.Minute, 60);
				AddDataSeries(BarsPeriodType.Minute, 120);
				AddDataSeries(BarsPeriodType.Minute, 240);
				AddDataSeries(BarsPeriodType.Minute, 480);
				AddDataSeries(BarsPeriodType.Day, 1);
				AddDataSeries(BarsPeriodType.Week, 1);
				
				Name						= "";
				
			}
			else if (State == State.Historical)
			{
				
				if (ChartControl != null)
				{
					// Keeps the chart's current right margin so Terminated can restore it.
					nTmpMargin = ChartControl.Properties.BarMarginRight;
				}
			}
			else if (State == State.Terminated)
			{
				
				// The restore is skipped when no chart is attached, or when the saved margin is 0,
				// which is also the field's default when Historical never read a value.
				if (ChartControl != null && nTmpMargin != 0)
				{
					ChartControl.Properties.BarMarginRight = nTmpMargin;
				}
			}
		}


		/// <summary>
		/// BarsInProgress 0, the primary chart series, matches no branch and changes nothing. Each
		/// other index passes its own timeframe's flags by ref, so one call updates only that
		/// timeframe's state.
		/// </summary>
		protected override void OnBarUpdate()
		{
			// 1 minute chart.
			if(BarsInProgress == 1)
			{
				// Inside this branch, Close[0] in CallSwingBar refers to the 1-minute series,
				// because Close follows the series whose bar is being processed.
				CallSwingBar(ref bZone11Hit, ref bZone12Hit, ref bZone13Hit, ref bSwingArm1Long);
			}
				// 2 minute chart
				if(BarsInProgress == 2)
				{
				
				CallSwingBar(ref bZone21Hit, ref bZone22Hit, ref bZone23Hit, ref bSwingArm2Long);
				}
						
				// 3 minute chart
				if(BarsInProgress == 3)
				{
				CallSwingBar(ref bZone31Hit, ref bZone32Hit, ref bZone33Hit, ref bSwingArm3Long);
				}
			
				// 5 minute chart	
				if(BarsInProgress == 4 )
				{
				CallSwingBar(ref bZone51Hit, ref bZone52Hit, ref bZone53Hit, ref bSwingArm5Long);
				}
				
				// 10 minute chart
				if(BarsInProgress == 5)
				{
				CallSwingBar(ref bZone101Hit, ref bZone102Hit, ref bZone103Hit, ref bSwingArm10Long);
				}
			
				// 15 minute chart
				if(BarsInProgress == 6)
				{
				CallSwingBar(ref bZone151Hit, ref bZone152Hit, ref bZone153Hit, ref bSwingArm15Long);
				}
				
				// 30 minute chart
				if(BarsInProgress == 7)
				{
				CallSwingBar(ref bZone301Hit, ref bZone302Hit, ref bZone303Hit, ref bSwingArm30Long);
				}
			
				// 60 minute chart
				if(BarsInProgress == 8)
				{
				CallSwingBar(ref bZone601Hit, ref bZone602Hit, ref bZone603Hit, ref bSwingArm60Long);
				}
				
				// 120 minute chart	
				if(BarsInProgress == 9)
				{
				CallSwingBar(ref bZone1201Hit, ref bZone1202Hit, ref bZone1203Hit, ref bSwingArm120Long);
				}
			
				// 240 minute chart
				if(BarsInProgress == 10)
				{
				CallSwingBar(ref bZone2401Hit, ref bZone2402Hit, ref bZone2403Hit, ref bSwingArm240Long);
				}
				
				// 480 minute chart
				if(BarsInProgress == 11)
				{
				CallSwingBar(ref bZone4801Hit, ref bZone4802Hit, ref bZone4803Hit, ref bSwingArm480Long);
				}
				
				// 1 day chart
				if(BarsInProgress == 12)
				{
				CallSwingBar(ref bZoneDay1Hit, ref bZoneDay2Hit, ref bZoneDay3Hit, ref bSwingArmDayLong);
				}
				
				// 1 week chart
				if(BarsInProgress == 13)
				{
				CallSwingBar(ref bZoneWeek1Hit, ref bZoneWeek2Hit, ref bZoneWeek3Hit, ref bSwingArmWeekLong);
				}
			
		}
		

		#region SharpDX render
        /// <summary>
        /// Every cached Direct2D brush is disposed and rebuilt from its WPF brush for the new
        /// RenderTarget. An exception is logged rather than thrown, which leaves the remaining
        /// brushes in whatever state they reached.
        /// </summary>
        public override void OnRenderTargetChanged()
        {
            try
            {
                foreach (KeyValuePair<string, DXMediaMap> kvp in dxmBrushes)
                {
                    if (kvp.Value.DxBrush != null)
                        kvp.Value.DxBrush.Dispose();
                    if (RenderTarget != null)
                        kvp.Value.DxBrush = kvp.Value.MediaBrush.ToDxBrush(RenderTarget);
                }
            }
            catch (Exception ex)
            {
                // Logged at Error level into the platform log, and the method returns normally.
                Log(ex.ToString(), LogLevel.Error);
            }
        }

        /// <summary>
        /// Draws one box per timeframe, left to right from 1 minute to weekly. A box is filled with
        /// pBullBrush when its SwingArm flag is true, otherwise with pDownTrendBrush, and then
        /// outlined in pOutlineBrush. A text label is drawn over each box. The method reads only
        /// the flag fields, so it shows the state left by the latest CallSwingBar call for each
        /// series.
        /// </summary>
        protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
        {
            base.OnRender(chartControl, chartScale);

            AntialiasMode oldAntiAliasMode = RenderTarget.AntialiasMode;
            RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive;
            RenderTarget.AntialiasMode = oldAntiAliasMode;

				// Each box is 15 px tall. The first eight are 35 px wide and sit at offsets 0, 35,
				// 70 and so on up to 245.
				RectangleF areaRect = new RectangleF(nPixelOriginx, nPixelOriginy, 35f, 15f);
					
				// A false flag draws the down-trend colour. That covers both a -1 trend and a
				// series that has not yet produced any bar.
				if(bSwingArm1Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				// The outline is drawn after the fill so that it stays visible on top of it.
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				// Second slot
				areaRect                           = new RectangleF(nPixelOriginx+35, nPixelOriginy, 35f, 15f);
				
				if(bSwingArm2Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Third slot
				areaRect                           = new RectangleF(nPixelOriginx+70, nPixelOriginy, 35f, 15f);
				
				if(bSwingArm3Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Fourth slot
				areaRect                           = new RectangleF(nPixelOriginx+105, nPixelOriginy, 35f, 15f);
				
				if(bSwingArm5Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Fifth slot
				areaRect                           = new RectangleF(nPixelOriginx+140, nPixelOriginy, 35f, 15f);
				
				if(bSwingArm10Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Sixth slot
				areaRect = new RectangleF(nPixelOriginx+175, nPixelOriginy, 35f, 15f);

				if(bSwingArm15Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Seventh slot
				areaRect = new RectangleF(nPixelOriginx+210, nPixelOriginy, 35f, 15f);
				
				if(bSwingArm30Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Eighth slot
				areaRect = new RectangleF(nPixelOriginx+245, nPixelOriginy, 35f, 15f);
				
				if(bSwingArm60Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Ninth slot
				areaRect = new RectangleF(nPixelOriginx+280, nPixelOriginy, 45f, 15f);
				
				// The last five boxes are 45 px wide so their longer labels fit, starting at
				// offset 280. Each later box is moved by an extra 10 px so the row stays gap-free:
				// 280 + 45 = 325 = 315 + 10, then 370, 415 and 460, ending at 505.
				if(bSwingArm120Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Tenth slot
				areaRect = new RectangleF(nPixelOriginx+315+10, nPixelOriginy, 45f, 15f);
				
				if(bSwingArm240Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Eleventh slot
				areaRect = new RectangleF(nPixelOriginx+350+20, nPixelOriginy, 45f, 15f);
				
				if(bSwingArm480Long)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Twelfth slot
				areaRect = new RectangleF(nPixelOriginx+385+30, nPixelOriginy, 45f, 15f);
				
				
				if(bSwingArmDayLong)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Thirteenth slot
				areaRect = new RectangleF(nPixelOriginx+420+40, nPixelOriginy, 45f, 15f);
				
				if(bSwingArmWeekLong)
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pBullBrush"].DxBrush);
				}
				else
				{
					RenderTarget.FillRectangle(areaRect, dxmBrushes["pDownTrendBrush"].DxBrush);
				}
				RenderTarget.DrawRectangle(areaRect, dxmBrushes["pOutlineBrush"].DxBrush, 1);
				
				// Draw labels.
				Vector2 p1 = new Vector2(ChartPanel.X+nPixelOriginx, ChartPanel.Y+nPixelOriginy);
				// One text format, 12-point Arial, is created for each render pass, shared by all
				// thirteen labels, and disposed at the end of the pass.
				SharpDX.DirectWrite.TextFormat textFormat = new SharpDX.DirectWrite.TextFormat(NinjaTrader.Core.Globals.DirectWriteFactory, "Arial", 12);
				// The rectangle is as large as the whole panel so a label is never wrapped or
				// clipped. Only its top-left corner, the left edge of the matching box shifted by
				// the panel's X and Y, controls placement.
				RectangleF textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				string txt = "";
				// Zone 1 is checked first, then 2, then 3. Because CallSwingBar sets at most one
				// zone flag, this gives the single active zone, or the bare timeframe name when no
				// zone is set.
				if(bZone11Hit)
				{
					txt = "1:Z1";
				}
				else if(bZone12Hit)
				{
					txt = "1:Z2";
				}
				else if(bZone13Hit)
				{
					txt = "1:Z3";
				}
				else
				{
					txt = "1";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+35, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone21Hit)
				{
					txt = "2:Z1";
				}
				else if(bZone22Hit)
				{
					txt = "2:Z2";
				}
				else if(bZone23Hit)
				{
					txt = "2:Z3";
				}
				else
				{
					txt = "2";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+70, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone31Hit)
				{
					txt = "3:Z1";
				}
				else if(bZone32Hit)
				{
					txt = "3:Z2";
				}
				else if(bZone33Hit)
				{
					txt = "3:Z3";
				}
				else
				{
					txt = "3";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+105, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone51Hit)
				{
					txt = "5:Z1";
				}
				else if(bZone52Hit)
				{
					txt = "5:Z2";
				}
				else if(bZone53Hit)
				{
					txt = "5:Z3";
				}
				else
				{
					txt = "5";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+140, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone101Hit)
				{
					txt = "10:Z1";
				}
				else if(bZone102Hit)
				{
					txt = "10:Z2";
				}
				else if(bZone103Hit)
				{
					txt = "10:Z3";
				}
				else
				{
					txt = "10";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+175, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone151Hit)
				{
					txt = "15:Z1";
				}
				else if(bZone152Hit)
				{
					txt = "15:Z2";
				}
				else if(bZone153Hit)
				{
					txt = "15:Z3";
				}
				else
				{
					txt = "15";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+210, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone301Hit)
				{
					txt = "30:Z1";
				}
				else if(bZone302Hit)
				{
					txt = "30:Z2";
				}
				else if(bZone303Hit)
				{
					txt = "30:Z3";
				}
				else
				{
					txt = "30";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+245, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone601Hit)
				{
					txt = "60:Z1";
				}
				else if(bZone602Hit)
				{
					txt = "60:Z2";
				}
				else if(bZone603Hit)
				{
					txt = "60:Z3";
				}
				else
				{
					txt = "60";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+280, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone1201Hit)
				{
					txt = "2HR:Z1";
				}
				else if(bZone1202Hit)
				{
					txt = "2HR:Z2";
				}
				else if(bZone1203Hit)
				{
					txt = "2HR:Z3";
				}
				else
				{
					txt = "2HR";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+315+10, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone2401Hit)
				{
					txt = "4HR:Z1";
				}
				else if(bZone2402Hit)
				{
					txt = "4HR:Z2";
				}
				else if(bZone2403Hit)
				{
					txt = "4HR:Z3";
				}
				else
				{
					txt = "4HR";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+350+20, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZone4801Hit)
				{
					txt = "8HR:Z1";
				}
				else if(bZone4802Hit)
				{
					txt = "8HR:Z2";
				}
				else if(bZone4803Hit)
				{
					txt = "8HR:Z3";
				}
				else
				{
					txt = "8HR";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+385+30, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZoneDay1Hit)
				{
					txt = "DAY:Z1";
				}
				else if(bZoneDay2Hit)
				{
					txt = "DAY:Z2";
				}
				else if(bZoneDay3Hit)
				{
					txt = "DAY:Z3";
				}
				else
				{
					txt = "DAY";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				
				p1 = new Vector2(ChartPanel.X+nPixelOriginx+420+40, ChartPanel.Y+nPixelOriginy);
				textRectangle = new RectangleF(p1.X, p1.Y, ChartPanel.W, ChartPanel.H);
				if(bZoneWeek1Hit)
				{
					txt = "WK:Z1";
				}
				else if(bZoneWeek2Hit)
				{
					txt = "WK:Z2";
				}
				else if(bZoneWeek3Hit)
				{
					txt = "WK:Z3";
				}
				else
				{
					txt = "WEEK";
				}
				RenderTarget.DrawText(txt, textFormat, textRectangle, dxmBrushes["pFontColor"].DxBrush);
				// Frees the DirectWrite text format created at the start of this pass.
				textFormat.Dispose();

              
        }
				#endregion

       /// <summary>
       /// Intersects the infinite line through p1 and p2 with the line through p3 and p4. The
       /// denominator d is a cross product of the two direction vectors, and f is the fraction of
       /// the way along p1 to p2 where the lines meet. For example, with p1 (0,0), p2 (2,2), p3
       /// (0,2) and p4 (2,0): d = 2·2 − 2·(−2) = 8, f = (0 + 2·2)/8 = 0.5, and the result is (1,1).
       /// </summary>
       private Vector2 FindIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            Vector2 result = new Vector2();

            float d = (p2.Y - p1.Y) * (p4.X - p3.X) - (p2.X - p1.X) * (p4.Y - p3.Y);
            float f = ((p1.X - p3.X) * (p4.Y - p3.Y) + (p3.Y - p1.Y) * (p4.X - p3.X)) / d;

            if (float.IsInfinity(f))
                result = new Vector2(float.NaN, float.NaN);

            result = new Vector2(p1.X + (p2.X - p1.X) * f, p1.Y + (p2.Y - p1.Y) * f);

            return result;
        }

        /// <summary>
        /// Turns the named WPF brush into a frozen copy whose opacity is nRegionColorOpacity
        /// percent. A null brush is left alone.
        /// </summary>
        private void SetOpacity(string brushName)
        {
            // Return if there is no media brush
            if (dxmBrushes[brushName].MediaBrush == null)
                return;

            // Check if the media brush is frozen (fast check)
            if (dxmBrushes[brushName].MediaBrush.IsFrozen)
            {
                // If it is frozen we need to make a clone (slow operation)
                dxmBrushes[brushName].MediaBrush = dxmBrushes[brushName].MediaBrush.Clone();
            }

            // Converts the percent to WPF's 0 to 1 scale, so 40 gives 0.4.
            dxmBrushes[brushName].MediaBrush.Opacity = nRegionColorOpacity / 100d;
            // Freezing makes the brush read-only. That is why the next call to this method has to
            // clone the brush before it can change the opacity again.
            dxmBrushes[brushName].MediaBrush.Freeze();
        }

        /// <summary>
        /// Builds a filled, closed path from the figure's points and fills it with the Direct2D
        /// brush stored under figure.Color. It must run during rendering, when RenderTarget and the
        /// cached brushes are valid.
        /// </summary>
        private void DrawFigure(SharpDXFigure figure)
        {
            SharpDX.Direct2D1.PathGeometry figureGeo = new SharpDX.Direct2D1.PathGeometry(NinjaTrader.Core.Globals.D2DFactory);
            GeometrySink figureSink = figureGeo.Open();
            figureSink.BeginFigure(figure.Points[0], FigureBegin.Filled);

            for (int i = 0; i < figure.Points.Length; i++)
            {
                figureSink.AddLine(figure.Points[i]);
            }

            figureSink.AddLine(figure.Points[0]);
            figureSink.EndFigure(FigureEnd.Closed);
            // The sink must be closed before the geometry is used in FillGeometry.
            figureSink.Close();

            RenderTarget.FillGeometry(figureGeo, dxmBrushes[figure.Color].DxBrush);
            figureGeo.Dispose();
            figureSink.Dispose();
        }

        /// <summary>
        /// Fills the area between two series on screen, using one colour where the first series is
        /// above and another where it is below. Each bar's screen point is shifted right by
        /// displacement bars. Points are collected only for bars where firstSeries is valid, so the
        /// two point lists always stay the same length and matched by index.
        /// </summary>
        private void DrawRegionBetweenSeries(ChartScale chartScale, Series<double> firstSeries, Series<double> secondSeries,
            string upperColor, string lowerColor, int displacement)
        {
            List<Vector2> firstSeriesYs = new List<Vector2>();
            List<Vector2> secondSeriesYs = new List<Vector2>();
            List<Vector2> figurePoints = new List<Vector2>();
            List<SharpDXFigure> figures = new List<SharpDXFigure>();

            // Starts displacement bars before the first visible bar so that shifted values can
            // reach the left edge, and never starts below bar 0.
            int firstBar = ChartBars.FromIndex - displacement > 0 ? ChartBars.FromIndex - displacement : 0;
            int lastBar = ChartBars.ToIndex;

            for (int barNumber = firstBar; barNumber <= lastBar; barNumber++)
            {
                if (firstSeries.IsValidDataPointAt(barNumber))
                {
                    firstSeriesYs.Add(new Vector2(ChartControl.GetXByBarIndex(ChartBars, barNumber + displacement), chartScale.GetYByValue(firstSeries.GetValueAt(barNumber))));
                    secondSeriesYs.Add(new Vector2(ChartControl.GetXByBarIndex(ChartBars, barNumber + displacement), chartScale.GetYByValue(secondSeries.GetValueAt(barNumber))));
                }
            }

            // this is the index of the bar from which the new figure is started.
            int figureStartIndex = 0;
            // if this flag is set to true in concersions below,
            // it won't close the new figure inside the loop, assuming it'll continue with changes
            bool figureNotClosed = false;
            // if this flag is set to true it means the first series is equal to the second, therefore changing the upper/lower figure color
            bool reverseColor = true;

            // Walks the paired points and builds polygons. Each polygon runs forward along the
            // first series, then turns at a crossing or at the last point and returns backward
            // along the second series to figureStartIndex.
            for (int i = 0; i < firstSeriesYs.Count; i++)
            {
                // This branch handles the first point. When the two series are equal there, no
                // point is added and figureStartIndex moves, so the first polygon begins at that
                // point of equality.
                if (reverseColor)
                {
                    reverseColor = false;

                    //if flow enters here then either this is the first figure or the previous figure is closed
                    //by assigning its last points as its first ones

                    //check if both seriesses are equal - in this case first point the of new figure
                    //should be where the equality is met
                    if (firstSeriesYs[i].Y == secondSeriesYs[i].Y)
                    {
                        reverseColor = true;
                        figureStartIndex = i;
                    }

                    if (!reverseColor)
                    {
                        figurePoints.Add(firstSeriesYs[i]);
                    }
                    continue;
                }

                // conditional if check for equality or crossovers...
                if ((firstSeriesYs[i].Y == secondSeriesYs[i].Y && !figureNotClosed) || (firstSeriesYs[i].Y > secondSeriesYs[i].Y && firstSeriesYs[i - 1].Y < secondSeriesYs[i - 1].Y) || (secondSeriesYs[i].Y > firstSeriesYs[i].Y && secondSeriesYs[i - 1].Y < firstSeriesYs[i - 1].Y))
                {
                    figureNotClosed = false;
                    Vector2 intersection = new Vector2();

                    if (firstSeriesYs[i].Y != secondSeriesYs[i].Y)
                    {
                        intersection = FindIntersection(
                            new Vector2(firstSeriesYs[i - 1].X, firstSeriesYs[i - 1].Y),
                            new Vector2(firstSeriesYs[i].X, firstSeriesYs[i].Y),
                            new Vector2(secondSeriesYs[i - 1].X, secondSeriesYs[i - 1].Y),
                            new Vector2(secondSeriesYs[i].X, secondSeriesYs[i].Y)
                            );
                    }
                    else
                    {
                        intersection = firstSeriesYs[i];
                    }

                    figurePoints.Add(intersection);

                    // go back from current point till figureStartIndex adding points from second series
                    for (int j = i - 1; j >= figureStartIndex; j--)
                    {
                        figurePoints.Add(secondSeriesYs[j]);
                    }

                    // The colour comes from the order at the previous point. If the first series
                    // was higher on screen (smaller Y) it gets upperColor, otherwise lowerColor.
                    SharpDXFigure figure = new SharpDXFigure(figurePoints.ToArray(), firstSeriesYs[i - 1].Y < secondSeriesYs[i - 1].Y ? upperColor : lowerColor);
                    figures.Add(figure);
                    figurePoints.Clear();

                    // if the crossover wasn't because of series equality, we can add intersection points to the current bar
                    if (firstSeriesYs[i].Y != secondSeriesYs[i].Y)
                    {
                        // The next polygon starts at the crossing: second-series point,
                        // intersection, then first-series point. This matches the order in which
                        // its trace will later return.
                        figurePoints.Add(secondSeriesYs[i]);
                        figurePoints.Add(intersection);
                        figurePoints.Add(firstSeriesYs[i]);
                    }
                    else
                    {
                        // otherwise if the crossover was because of series equality
                        // then all next bars will be also equal, and so we can jump to the next point right away
                        figureNotClosed = true;
                    }

                    // The next polygon's return trace along the second series stops at this index.
                    figureStartIndex = i;
                    continue;
                }

                // last bar
                if (i == firstSeriesYs.Count - 1)
                {
                    figurePoints.Add(firstSeriesYs[i]);
                    for (int j = i; j >= figureStartIndex; j--)
                    {
                        figurePoints.Add(secondSeriesYs[j]);
                    }

                    SharpDXFigure figure = new SharpDXFigure(figurePoints.ToArray(), firstSeriesYs[i].Y < secondSeriesYs[i].Y ? upperColor : lowerColor);
                    figures.Add(figure);
                    figurePoints.Clear();

                    break;
                }

                // Equal points add nothing here. After a touch, the previous first-series point is
                // added again and made the new start, so the polygon resumes where the series
                // separated.
                if (firstSeriesYs[i].Y != secondSeriesYs[i].Y)
                {
                    if (figureNotClosed)
                    {
                        figurePoints.Add(firstSeriesYs[i - 1]);
                        figureStartIndex = i - 1;
                    }
                    figurePoints.Add(firstSeriesYs[i]);
                    figureNotClosed = false;
                }
            }

            // Polygons are collected first and filled afterward, in the order they were built.
            foreach (SharpDXFigure fig in figures)
            {
                DrawFigure(fig);
            }
        }
		
		/// <summary>
		/// Sets the trend flag from TestInt[0], where 1 means long and -1 means short. Any other
		/// value returns without changing any flag. The three zone branches use strict bounds on
		/// Close[0] of the current series, so at most one zone flag ends true. A close exactly on a
		/// boundary, or outside every band, clears all three.
		/// </summary>
		public void CallSwingBar(ref bool bFirstZoneHit, ref bool bSecondZoneHit, ref bool bThirdZoneHit, ref bool bSwingArmLongActivated)
		{
			if(OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).TestInt[0] == 1) // test for trend
			{
				bSwingArmLongActivated = true;
				
				// In a long trend, zone 3 is the band between TrailingStop and Zone3. For example,
				// with TrailingStop 100, Zone3 102, Zone2 104 and Zone1 106, a close of 101 sets
				// zone 3, 103 sets zone 2, 105 sets zone 1, and 107 clears all three.
				if (Close[0] < OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone3[0]
					&& Close[0] > OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).TrailingStop[0])
				{
					bThirdZoneHit = true;
					bSecondZoneHit = false;
					bFirstZoneHit = false;
				}
				else if(Close[0] < OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone2[0]
					&& Close[0] > OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone3[0])
				{
					bSecondZoneHit = true;
					bThirdZoneHit = false;
					bFirstZoneHit = false;
				}
				else if(Close[0] < OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone1[0] 
					&& Close[0] > OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone2[0])
				{
					bFirstZoneHit = true;
					bSecondZoneHit = false;
					bThirdZoneHit = false;
				}
				else
				{
					bFirstZoneHit = false;
					bSecondZoneHit = false;
					bThirdZoneHit = false;
				}
			}
			else if(OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).TestInt[0] == -1)
			{
				bSwingArmLongActivated = false;
				
				// In a short trend the bands are mirrored, so each test is reversed. Zone 3 lies
				// between Zone3 and a TrailingStop above it.
				if (Close[0] > OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone3[0] 
					&& Close[0] < OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).TrailingStop[0])
				{
					bThirdZoneHit = true;
					bSecondZoneHit = false;
					bFirstZoneHit = false;
				}
				else if(Close[0] > OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone2[0] 
					&& Close[0] < OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone3[0])
				{
					bSecondZoneHit = true;
					bThirdZoneHit = false;
					bFirstZoneHit = false;
				}
				else if(Close[0] > OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone1[0]
					&& Close[0] < OBVIVAN_ATRFibZones(ABC123Trader.OBVIVAN_ATRFibZones.TrailingStopChoice.modified, nRangePeriod, dRangeFactor, true).Zone2[0])
				{
					bFirstZoneHit = true;
					bSecondZoneHit = false;
					bThirdZoneHit = false;
				}
				else
				{
					bFirstZoneHit = false;
					bSecondZoneHit = false;
					bThirdZoneHit = false;
				}

			}
		}
			#region Properties
			
			// Lets the user adjust the opacity of the color on the Long/Short regions
			[Display(Name="Bar Opacity", Description="", Order=6, GroupName="Bar Parameters")]
			[NinjaScriptProperty]
			[Range(1, int.MaxValue)]
			public int nRegionColorOpacity { get; set; }

			// Customise origin from left and top of panel.
			[Display(Name="Origin x axis", Order=0, GroupName="Bar Parameters")]
			public int PixelOriginx
			{ get { return nPixelOriginx; } set { nPixelOriginx = Math.Max(0, value); } }
			
			// Customise origin from left and top of panel.
			[Display(Name="Origin y axis", Order=0, GroupName="Bar Parameters")]
			public int PixelOriginy
			{ get { return nPixelOriginy; } set { nPixelOriginy = Math.Max(0, value); } }
			
			/// <summary>
			/// Sent to the zone indicator as its period. The setter keeps it at zero or above.
			/// </summary>
			[Display(Name="Range Period", Order=0, GroupName="Swing Bar Parameters")]
			public int RangePeriod
			{ get { return nRangePeriod; } set { nRangePeriod = Math.Max(0, value); } }
				
			/// <summary>
			/// Sent to the zone indicator as its factor. The setter keeps it at zero or above.
			/// </summary>
			[Display(Name="Range Factor", Order=1, GroupName="Swing Bar Parameters")]
			public double RangeFactor
			{ get { return dRangeFactor; } set { dRangeFactor = Math.Max(0, value); } }
			
			/// <summary>
			/// Drives the box fill for a long trend. Each assignment also goes through SetOpacity.
			/// </summary>
			[Display(Name="Trend Up", Description="", Order=2, GroupName="Swing Bar Parameters")]
            [XmlIgnore]
            public System.Windows.Media.Brush pBullBrush
            {
                get { return dxmBrushes["pBullBrush"].MediaBrush; }
                // The setter stores the brush and then replaces it with a frozen copy at the set
                // opacity, so the getter returns that adjusted copy, not the original object.
                set { dxmBrushes["pBullBrush"].MediaBrush = value; SetOpacity("pBullBrush"); }
            }

            /// <summary>
            /// A hidden string form of pBullBrush, used to save and load settings because the brush
            /// itself is marked XmlIgnore.
            /// </summary>
            [Browsable(false)]
            public string pBullBrushSerializable
            {
                get { return Serialize.BrushToString(pBullBrush ); }
                // Loading goes back through the brush setter, so a restored brush also gets the
                // configured opacity.
                set { pBullBrush = Serialize.StringToBrush(value ); }
            }
			
			/// <summary>
			/// Drives the box fill whenever the SwingArm flag is false.
			/// </summary>
			[Display(Name="Down Trend", Description="", Order=3, GroupName="Swing Bar Parameters")]
            [XmlIgnore]
            public System.Windows.Media.Brush pDownTrendBrush
            {
                get { return dxmBrushes["pDownTrendBrush"].MediaBrush; }
                set { dxmBrushes["pDownTrendBrush"].MediaBrush = value; SetOpacity("pDownTrendBrush"); }
            }

            [Browsable(false)]
            public string pDownTrendBrushSerializable
            {
                get { return Serialize.BrushToString(pDownTrendBrush ); }
                set { pDownTrendBrush = Serialize.StringToBrush(value ); }
            }

			/// <summary>
			/// Drives the 1-pixel border drawn around every box.
			/// </summary>
			[Display(Name="Outline Color", Description="", Order=4, GroupName="Swing Bar Parameters")]
            [XmlIgnore]
            public System.Windows.Media.Brush pOutlineBrush
            {
                get { return dxmBrushes["pOutlineBrush"].MediaBrush; }
                set { dxmBrushes["pOutlineBrush"].MediaBrush = value; SetOpacity("pOutlineBrush"); }
            }

            [Browsable(false)]
            public string pOutlineBrushSerializable
            {
                get { return Serialize.BrushToString(pOutlineBrush ); }
                set { pOutlineBrush = Serialize.StringToBrush(value ); }
            }
			
			/// <summary>
			/// Drives the colour of every timeframe label.
			/// </summary>
			[Display(Name="Font Color", Description="", Order=5, GroupName="Swing Bar Parameters")]
            [XmlIgnore]
            public System.Windows.Media.Brush pFontColor
            {
                get { return dxmBrushes["pFontColor"].MediaBrush; }
                // Unlike the other three brush setters, this one skips SetOpacity, so the region
                // opacity setting does not change the labels.
                set { dxmBrushes["pFontColor"].MediaBrush = value; }
            }
            [Browsable(false)]
            public string pFontColorSerializable
            {
                get { return Serialize.BrushToString(pFontColor); }
                set { pFontColor = Serialize.StringToBrush(value); }
            }
			#endregion
			
    }
}
