/*
 * Builds an oscillator panel from three sources: a 14-period CCI (the energy line), a 7/14/3
 * Stochastics shifted down by 50 (the histogram line), and a DoubleStochastics(14) read from an
 * added 60-minute series (momentum). On each primary bar it shades the background by the order of
 * the 10/20/50/200 EMAs and draws the chop zone bands once. It also extends a shaded region while
 * the histogram stays in one band, and labels and colours the energy line against the histogram,
 * marking crossings on the price panel with a sound. The secondary series only refreshes
 * dDoubleStoch and the momentum colour, which primary bars then copy. Brush settings are saved
 * through string twins of each brush property.
 */
using System;
using System.ComponentModel;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel.DataAnnotations;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Tools;
using System.Xml.Serialization;
using NinjaTrader.Custom;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
	/// <summary>
	/// CategoryOrder sets the position of each named property group in the indicator's settings
	/// grid.
	/// </summary>
	[CategoryOrder("Template", 0)]
	[CategoryOrder("Chop Zone", 8)]
	[CategoryOrder("Energy Line Colors", 2)]
	[CategoryOrder("Histogram Colors", 3)]
	[CategoryOrder("Trend Background", 7)]
	public class ValmeTec : Indicator
	{
		private bool bBelow;
		private int nBarsInProgressCurrentBar;
		/// <summary>
		/// Number appended to "Tag" for histogram regions; each change of band moves it to a new
		/// region, and it wraps from 201 back to 1.
		/// </summary>
		private int nTagCount;
		/// <summary>
		/// Set true again in Configure and cleared after the first primary bar, so the chop zone
		/// regions are drawn once per load.
		/// </summary>
		private bool bPaintedFirstTime = true;
		private bool bTimeFirstPaint = true;

		/// <summary>
		/// Band the histogram was in on the last classified bar: 1 is between -20 and 20, 2 is
		/// above 20, 3 is below -20. A different band starts a new region tag.
		/// </summary>
		int nHistogramFlag = 1;
		/// <summary>
		/// Bars-ago distance back to the first bar of the current histogram run; it is passed as
		/// the region's end and then incremented.
		/// </summary>
		int nHistogramCount = 1;
		/// <summary>
		/// Bold font for the numbered count labels drawn beside the energy line.
		/// </summary>
		SimpleFont fBarFont = new SimpleFont("Arial", 10) { Size = 10, Bold = true };

		/// <summary>
		/// Latest momentum value from the 60-minute series, shared with primary bars; it stays 0
		/// until the first such update, and the primary series treats 0 as no data yet.
		/// </summary>
		double dDoubleStoch;

		[Display(Name = "Buy Alert sound", Order = 2, GroupName = "Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter = "Wav Files (*.wav)|*.wav")]
		public string BuySoundFile
		{ get; set; }

		[Display(Name = "Sell Alert sound", Order = 3, GroupName = "Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter = "Wav Files (*.wav)|*.wav")]
		public string SellSoundFile
		{ get; set; }

		#region Plot Series
		/// <summary>
		/// Plot indexes follow the AddPlot order in SetDefaults: EnergyLine is 0, HistogramLine is
		/// 1 and Momentum is 2. The AddLine calls between them take no plot slot.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> EnergyLine
		{
			get { return Values[0]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> HistogramLine
		{
			get { return Values[1]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Momentum
		{
			get { return Values[2]; }
		}
		#endregion

		#region Trend Background Property
		private bool bShowTrendBackground = true;
		private int nBackGroundOpacity = 15;

		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Trend Background", GroupName = "Trend Background", Order = 1)]
		public bool ShowTrendBackground
		{
			get { return bShowTrendBackground; }
			set { bShowTrendBackground = value; }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Opacity (0-100)", GroupName = "Trend Background", Order = 2)]
		public int BackGroundOpacity
		{
			get { return nBackGroundOpacity; }
			// Only negatives are clamped; the value is divided by 100 when applied to the
			// background brush, so 15 gives 0.15.
			set { nBackGroundOpacity = Math.Max(0, value); }
		}


		#endregion

		#region Histogram Color Properties 
		private bool bShowHistogram = true;
		private Brush pHistogramUp = Brushes.Green;
		private Brush pHistogramDown = Brushes.Red;
		private Brush pHistogramCaution = Brushes.Thistle;
		private int nHistograqmOpacity = 50;

		private int nChopOpacity = 100;



		private bool bShowHistogramLine = true;
		private int nHistogramLineSize = 2;
		private Brush pHistogramLine = Brushes.Purple;


		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Histogram", GroupName = "Histogram Colors", Order = 4)]
		public bool ShowHistogram
		{
			get { return bShowHistogram; }
			set { bShowHistogram = value; }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Histogram Up", GroupName = "Histogram Colors", Order = 5)]
		[XmlIgnore()]
		public Brush HistogramUp
		{
			get { return pHistogramUp; }
			set { pHistogramUp = value; }
		}

		/// <summary>
		/// Brushes are XmlIgnore'd, so this hidden string twin carries HistogramUp through saves
		/// using Serialize.BrushToString and StringToBrush. The same pattern repeats for every
		/// brush property below.
		/// </summary>
		[Browsable(false)]
		public string HistogramUpSerialize
		{
			get { return Serialize.BrushToString(pHistogramUp); }
			set { pHistogramUp = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Histogram Down", GroupName = "Histogram Colors", Order = 6)]
		[XmlIgnore()]
		public Brush HistogramDown
		{
			get { return pHistogramDown; }
			set { pHistogramDown = value; }
		}

		[Browsable(false)]
		public string HistogramDownSerialize
		{
			get { return Serialize.BrushToString(pHistogramDown); }
			set { pHistogramDown = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Histogram Caution", GroupName = "Histogram Colors", Order = 7)]
		[XmlIgnore()]
		public Brush HistogramCaution
		{
			get { return pHistogramCaution; }
			set { pHistogramCaution = value; }
		}

		[Browsable(false)]
		public string HistogramCautionSerialize
		{
			get { return Serialize.BrushToString(pHistogramCaution); }
			set { pHistogramCaution = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Opacity for the up and down histogram regions; the region between -20 and 20 uses
		/// ChopOpacity instead.
		/// </summary>
		[Display(ResourceType = typeof(Custom.Resource), Name = " Histogram Opacity (0-100)", GroupName = "Histogram Colors", Order = 8)]
		public int HistograqmOpacity
		{
			get { return nHistograqmOpacity; }
			set { nHistograqmOpacity = Math.Max(0, value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = " Chop Opacity (0-100)", GroupName = "Histogram Colors", Order = 9)]
		public int ChopOpacity
		{
			get { return nChopOpacity; }
			set { nChopOpacity = Math.Max(0, value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Histogram Line", GroupName = "Histogram Colors", Order = 1)]
		public bool ShowHistogramLine
		{
			get { return bShowHistogramLine; }
			set { bShowHistogramLine = value; }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Histogram Line Size", GroupName = "Histogram Colors", Order = 3)]
		public int HistogramLineSize
		{
			get { return nHistogramLineSize; }
			set { nHistogramLineSize = Math.Max(1, value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Histogram Line", GroupName = "Histogram Colors", Order = 2)]
		[XmlIgnore()]
		public Brush HistogramLiner
		{
			get { return pHistogramLine; }
			set { pHistogramLine = value; }
		}

		[Browsable(false)]
		public string HistogramLineSerialize
		{
			get { return Serialize.BrushToString(pHistogramLine); }
			set { pHistogramLine = Serialize.StringToBrush(value); }
		}


		#endregion

		#region Energy Line Color Properties
		private bool bShowEnergyLine = true;
		private int nEnergyLineSize = 2;
		private Brush pEnergyLine = Brushes.SteelBlue;
		private Brush pEnergyLineCrossover = Brushes.AntiqueWhite;

		/// <summary>
		/// CCI value of the last bar that drew a count label. It is seeded with the first CCI seen
		/// and compared with each new value to decide whether the count goes on or restarts at 1.
		/// </summary>
		double dLastEnergyCCINumber = 0;
		/// <summary>
		/// Run length shown in the count labels; crossings set it to 0.
		/// </summary>
		int nEnergyLineCount = 0;
		/// <summary>
		/// Suffix that keeps each count label's tag unique; it wraps to 0 once it passes 2000.
		/// </summary>
		int nEnergyLineNumber = 0;

		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Energy Line", GroupName = "Energy Line Colors", Order = 1)]
		public bool ShowEnergyLine
		{
			get { return bShowEnergyLine; }
			set { bShowEnergyLine = value; }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Energy Line Size", GroupName = "Energy Line Colors", Order = 4)]
		public int EnergyLineSize
		{
			get { return nEnergyLineSize; }
			set { nEnergyLineSize = Math.Max(1, value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Energy Line", GroupName = "Energy Line Colors", Order = 2)]
		[XmlIgnore()]
		public Brush EnergyLiner
		{
			get { return pEnergyLine; }
			set { pEnergyLine = value; }
		}

		[Browsable(false)]
		public string pEnergyLineSerialize
		{
			get { return Serialize.BrushToString(pEnergyLine); }
			set { pEnergyLine = Serialize.StringToBrush(value); }
		}


		[Display(ResourceType = typeof(Custom.Resource), Name = "Energy Line Crossover", GroupName = "Energy Line Colors", Order = 3)]
		[XmlIgnore()]
		public Brush EnergyLineCrossover
		{
			get { return pEnergyLineCrossover; }
			set { pEnergyLineCrossover = value; }
		}

		[Browsable(false)]
		public string EnergyLineCrossoverSerialize
		{
			get { return Serialize.BrushToString(pEnergyLineCrossover); }
			set { pEnergyLineCrossover = Serialize.StringToBrush(value); }
		}


		#endregion

		#region Chop Zone Properties

		private bool bDisplyChopZone = true;

		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Chop Zone", GroupName = "Chop Zone", Order = 1)]
		public bool DisplyChopZone
		{
			get { return bDisplyChopZone; }
			set { bDisplyChopZone = value; }
		}

		/// <summary>
		/// The Range attributes keep the chop zone at least 20 above and below zero.
		/// </summary>
		[Range(20, double.MaxValue)]
		[Display(Name = "Upper Zone Level", Description = "Upper Level for the Chop Zone", GroupName = "Chop Zone", Order = 2)]
		public double UpperZoneLevel
		{ get; set; }

		[Range(double.MinValue, -20)]
		[Display(Name = "Lower Zone Level", Description = "Lower Level for the Chop Zone", GroupName = "Chop Zone", Order = 3)]
		public double LowerZoneLevel
		{ get; set; }

		[XmlIgnore]
		[Display(Name = "Region color", Description = "Color for the chop region", GroupName = "Chop Zone", Order = 4)]
		public Brush RegionBrush
		{ get; set; }

		[Browsable(false)]
		public string RegionBrushSerializable
		{
			get { return Serialize.BrushToString(RegionBrush); }
			set { RegionBrush = Serialize.StringToBrush(value); }
		}

		[Display(Name = "Chop Zone Opaciy (0-100%)", Description = "Opacity for the chop region", GroupName = "Chop Zone", Order = 5)]
		[Range(0, 100)]
		public int Opacity
		{ get; set; }

		[Range(0, 100)]
		[Display(Name = "Region area opacity (0-100%)", Description = "Opacity for the outside chop region", GroupName = "Chop Zone", Order = 6)]
		public int OutsideOpacity
		{ get; set; }

		#endregion

		#region Histogram Momentum Properties
		private bool bDisplayMomentum = true;
		private Brush pMomentumUpColor = Brushes.Green;
		private Brush pMomentumDownColor = Brushes.Red;
		private int nMomenumLineSize = 2;
		/// <summary>
		/// Gates both the momentum computation on the 60-minute series and its plotting on primary
		/// bars.
		/// </summary>
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Histogram", GroupName = "Momentum Colors", Order = 1)]
		public bool DisplayMomentum
		{
			get { return bDisplayMomentum; }
			set { bDisplayMomentum = value; }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Momentum Up Color", GroupName = "Momentum Colors", Order = 2)]
		[XmlIgnore()]
		public Brush MomentumUpColor
		{
			get { return pMomentumUpColor; }
			set { pMomentumUpColor = value; }
		}

		[Browsable(false)]
		public string MomentumUpColorSerialize
		{
			get { return Serialize.BrushToString(pMomentumUpColor); }
			set { pMomentumUpColor = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Momentum Down Color", GroupName = "Momentum Colors", Order = 3)]
		[XmlIgnore()]
		public Brush MomentumDownColor
		{
			get { return pMomentumDownColor; }
			set { pMomentumDownColor = value; }
		}

		[Browsable(false)]
		public string MomentumDownColorSerialize
		{
			get { return Serialize.BrushToString(pMomentumDownColor); }
			set { pMomentumDownColor = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Histogram Line Size", GroupName = "Momentum Colors", Order = 4)]
		public int MomenumLineSize
		{
			get { return nMomenumLineSize; }
			set { nMomenumLineSize = Math.Max(1, value); }
		}

		/// <summary>
		/// Colour picked by the last 60-minute update and reused on each primary bar until the next
		/// one; it stays null until momentum has once risen or fallen.
		/// </summary>
		private Brush pMomentumColors;

		#endregion




		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description = @"Enter the description for your new custom Indicator here.";
				Name = "ValmeTec";
				Calculate = Calculate.OnBarClose;       // Set to Calculate.OnEachTick then use IsFirstTickOfBar to manage histogram classification.
				IsOverlay = false;
				DisplayInDataBox = true;
				DrawOnPricePanel = false;
				DrawHorizontalGridLines = false;
				DrawVerticalGridLines = false;
				PaintPriceMarkers = true;
				ScaleJustification = NinjaTrader.Gui.Chart.ScaleJustification.Left;
				ArePlotsConfigurable = false;
				AreLinesConfigurable = false;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				IsSuspendedWhileInactive = true;
				// The energy plot starts with the default SteelBlue field value; colours per bar
				// come later from PlotBrushes.
				AddPlot(new Stroke(pEnergyLine, 2), PlotStyle.Dot, "EnergyLine");
				AddPlot(new Stroke(Brushes.Purple, DashStyleHelper.Dash, 3), PlotStyle.Dot, "HistogramLine");

				// Reference lines at 20, 0 and -20 match the thresholds the histogram logic uses
				// to pick its band.
				AddLine(new Stroke(Brushes.Gold, DashStyleHelper.Dash, 1), 20, "UpperLine");
				AddLine(new Stroke(Brushes.Gold, DashStyleHelper.Dash, 1), 0, "MiddleLine");
				AddLine(new Stroke(Brushes.Gold, DashStyleHelper.Dash, 1), -20, "LowerLine");
				AddPlot(new Stroke(Brushes.Beige, 2), PlotStyle.Dot, "Momentum");


				#region Default Chop Zone Region Values
				// Defaults sit exactly at the Range limits of 20 and -20.
				UpperZoneLevel = 20;
				LowerZoneLevel = -20;
				Opacity = 10;
				OutsideOpacity = 10;
				RegionBrush = Brushes.Gold;
				#endregion
				#region vendor license details

				// The four license strings and a null are passed to VendorLicense while defaults
				// are set.
				string cVendorNameWhoEmbedsThis = "ABC123SingleIndicator";
				string mailToAddress = "register@samplevendor.example";
				string companyWhoDevelopedScriptAndItsBaseIndicators = "SampleVendor";
				string certForUrl = @"https://samplevendor.example";
				VendorLicense(companyWhoDevelopedScriptAndItsBaseIndicators, cVendorNameWhoEmbedsThis, certForUrl, mailToAddress, null);
				#endregion

			}
			else if (State == State.Configure)
			{
				Name = "";
				bPaintedFirstTime = true;

				// Plot widths are applied here from the size properties, which hold any values the
				// user has set by this state.
				Plots[0].Width = nEnergyLineSize;
				Plots[1].Width = nHistogramLineSize;
				Plots[2].Width = nMomenumLineSize;

				// The 60-minute series becomes BarsInProgress 1; OnBarUpdate uses it only for the
				// momentum value.
				AddDataSeries(BarsPeriodType.Minute, 60);
			}
		}

		protected override void OnBarUpdate()
		{
			// The check is on the primary series even for secondary calls, so the 60-minute branch
			// does nothing until the primary has two bars.
			if (this.CurrentBars[0] < 1)  // protect index
				return;

			// care primary series
			if (BarsInProgress == 0)
			{
				//******************	BEGIN EXPERIMENTAL ***********************

				// ENERGY LINE  DETAILS ***********************
				double dCCINumber = this.CCI(14)[0]; // energy line

				// Seeds the comparison value on the first primary bar. Because the test is for
				// zero, a stored CCI of exactly 0 is also replaced by the current value.
				if (dLastEnergyCCINumber == 0)
				{
					dLastEnergyCCINumber = dCCINumber;
				}

				// ***** end energy line details *********************





				double dStoch = this.Stochastics(7, 14, 3)[0] - 50;  // the histogram

				// END EXPERIMENTAL ******************************


				// set trend background conditions > for first draw 
				// Setting the trend background colors 
				if (bShowTrendBackground)  // if setting to display trend background
				{

					// Shades only when all four EMAs are strictly stacked one way; any mixed order
					// leaves this bar's background unassigned.
					if (this.EMA(10)[0] > this.EMA(20)[0] && this.EMA(20)[0] > this.EMA(50)[0] && this.EMA(50)[0] > this.EMA(200)[0])
					{
						BackBrushAll = Brushes.Green;
						// The stock brush is frozen, so it is cloned before its opacity is
						// changed, then frozen again so the bar can hold it.
						Brush backBrush = BackBrushAll.Clone();
						backBrush.Opacity = nBackGroundOpacity / 100.0;
						backBrush.Freeze();
						BackBrushAll = backBrush;
					}

					else if (this.EMA(10)[0] < this.EMA(20)[0] && this.EMA(20)[0] < this.EMA(50)[0] && this.EMA(50)[0] < this.EMA(200)[0])
					{
						BackBrushAll = Brushes.Red;
						Brush backBrush = BackBrushAll.Clone();
						backBrush.Opacity = nBackGroundOpacity / 100.0;
						backBrush.Freeze();
						BackBrushAll = backBrush;
					}
				}// end set trend background conditions > for first draw 



				// ********  BEGIN CHOP ZONE  **********
				if (bPaintedFirstTime == true)
				{// draw chop zone if first tick / only draw once to save resources 
				 // no point in redrawing again and again

					// check if to show chopzone
					if (bDisplyChopZone)
					{
						// draw chop zone
						Draw.RegionHighlightY(this, "ChopZone", false, UpperZoneLevel, LowerZoneLevel, RegionBrush, RegionBrush, Opacity);

						//	draw region around the chop zone
						Draw.RegionHighlightY(this, "UpperChopZone", false, 160, UpperZoneLevel, Brushes.Green, Brushes.Green, OutsideOpacity);

						// The outer bands reach fixed levels of 160 and -160, beyond the zone
						// edges.
						Draw.RegionHighlightY(this, "LowerChopZone", false, -160, LowerZoneLevel, Brushes.Red, Brushes.Red, OutsideOpacity);

					}
					// Cleared even when the chop zone is hidden, so turning it on takes effect
					// only after Configure runs again.
					bPaintedFirstTime = false; //now it's done , terminate for future ticks
				}// end of bpainted first time

				// ********  END  CHOP ZONE ***************



				// ******************** BEGIN HISTOGRAM LOGIC ***********************************

				if (bShowHistogram && IsFirstTickOfBar)
				{
					// The histogram is the stochastic minus 50, so it runs from -50 to 50. Above 20
					// means the stochastic is above 70.
					if (dStoch > 20)
					{
						if (CurrentBar > 2)   //avoid IndexOutOfRange
						{
							// Entering the up band starts a new tag and resets the run length.
							// Redrawing the same tag then widens one region over the whole run:
							// the first bar spans 0 to 1 bars ago, the next 0 to 2, and so on.
							if (nHistogramFlag != 2)
							{
								if (nTagCount > 200) { nTagCount = 0; }
								nHistogramCount = 1;
								nTagCount = nTagCount + 1;
								nHistogramFlag = 2;
							}
							// if first time ever, start count : marks start of a new histogram for HistoWidth
							Draw.Region(this, "Tag" + nTagCount, 0, nHistogramCount++, HistogramLine, 0, pHistogramUp, nHistograqmOpacity, 0);
						}

					}
					else if (dStoch < -20)
					{
						if (CurrentBar > 2)   //avoid IndexOutOfRange
						{
							// Same as the up band, with band 3 and the down brush.
							if (nHistogramFlag != 3)
							{
								if (nTagCount > 200) { nTagCount = 0; }
								nHistogramCount = 1;
								nTagCount = nTagCount + 1;
								nHistogramFlag = 3;
							}
							// if first time ever, start count : marks start of a new histogram for HistoWidth
							Draw.Region(this, "Tag" + nTagCount, 0, nHistogramCount++, HistogramLine, 0, pHistogramDown, nHistograqmOpacity, 0);
						}

					}
					else
					{
						// The caution band has no CurrentBar guard and draws with ChopOpacity.
						if (nHistogramFlag != 1)
						{
							if (nTagCount > 200) { nTagCount = 0; }
							nHistogramCount = 1;
							nTagCount = nTagCount + 1;
							nHistogramFlag = 1;
						}
						// if first time ever, start count : marks start of a new histogram for HistoWidth
						Draw.Region(this, "Tag" + nTagCount, 0, nHistogramCount++, HistogramLine, 0, pHistogramCaution, nChopOpacity, 0);
					}// end of histo width caution region
				}// end if shw histo, is first tick

				// The regions drawn above are bounded by this series and zero; its value for the
				// bar is stored here.
				HistogramLine[0] = dStoch;

				// ****************** END HISTOGRAM LOGIC ***********************************



				// **************************_BEGIN ENERGY LINE and CHOP MODE  _**************************

				if (bShowHistogramLine)
				{
					// Colour is set per bar; Transparent hides the line while its values stay in
					// the series.
					PlotBrushes[1][0] = pHistogramLine;
				}
				else
				{
					PlotBrushes[1][0] = Brushes.Transparent;
				}

				// Requires two bars so the crossover test can read EnergyLine[1].
				if (CurrentBar > 1) // c# coding avoid IndexOutOfRange
				{
					EnergyLine[0] = dCCINumber;

					if (bShowEnergyLine)  // if to show energy line
					{
						if (IsFirstTickOfBar)
						{
							// check if it's a colour shift 
							if (nEnergyLineNumber > 2000) { nEnergyLineNumber = 0; }
							// While energy is below the histogram, each bar whose CCI rose from
							// the last labelled value extends the count and is labelled 10 pixels
							// lower; otherwise the count restarts at 1. For example, CCI readings
							// of -80, -60 and -40 give labels 1, 2, 3, because the first compares
							// equal to its seed.
							if (EnergyLine[0] < HistogramLine[0]) // up trend
							{
								// check if not first
								if (dLastEnergyCCINumber < dCCINumber)
								{
									nEnergyLineCount = nEnergyLineCount + 1;

									Draw.Text(this, "EnergyLineCount" + nEnergyLineNumber.ToString(), false, nEnergyLineCount.ToString(), 0, (dCCINumber - 1 * TickSize), -10, Brushes.White, fBarFont, System.Windows.TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 10);
									nEnergyLineNumber = nEnergyLineNumber + 1;
									dLastEnergyCCINumber = dCCINumber;
								}
								else
								{
									nEnergyLineCount = 1;

									Draw.Text(this, "EnergyLineCount" + nEnergyLineNumber.ToString(), false, nEnergyLineCount.ToString(), 0, (dCCINumber - 1 * TickSize), -10, Brushes.White, fBarFont, System.Windows.TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 10);
									nEnergyLineNumber = nEnergyLineNumber + 1;
									dLastEnergyCCINumber = dCCINumber;
								}

							} // end of up trend
							// The mirror case counts falling CCI and labels 10 pixels higher; when
							// energy equals the histogram, neither branch draws a label.
							if (EnergyLine[0] > HistogramLine[0]) // down trend
							{
								// check if not first
								if (dLastEnergyCCINumber > dCCINumber)
								{
									nEnergyLineCount = nEnergyLineCount + 1;

									Draw.Text(this, "EnergyLineCount" + nEnergyLineNumber.ToString(), false, nEnergyLineCount.ToString(), 0, (dCCINumber + 1 * TickSize), 10, Brushes.White, fBarFont, System.Windows.TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 10);
									nEnergyLineNumber = nEnergyLineNumber + 1;
									dLastEnergyCCINumber = dCCINumber;
								}
								else
								{
									nEnergyLineCount = 1;

									Draw.Text(this, "EnergyLineCount" + nEnergyLineNumber.ToString(), false, nEnergyLineCount.ToString(), 0, (dCCINumber + 1 * TickSize), 10, Brushes.White, fBarFont, System.Windows.TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 10);
									nEnergyLineNumber = nEnergyLineNumber + 1;
									dLastEnergyCCINumber = dCCINumber;
								}

							} // end of down trend

						}// end if is first tick of bar..

						// prev < dHisto && current > histo
						// plot as new colour
						if (EnergyLine[1] < HistogramLine[0] && EnergyLine[0] > HistogramLine[0])
						{
							// The test compares the previous energy value with the current
							// histogram value, so a crossing is judged against where the histogram
							// is now.
							if (IsFirstTickOfBar)
							{
								PlotBrushes[0][0] = pEnergyLineCrossover;
								PlaySound(BuySoundFile);

								// DrawOnPricePanel is switched on only around this draw, so just
								// the vertical line lands on the price panel; the fixed tag "Up"
								// keeps only the latest up marker.
								DrawOnPricePanel = true;
								Draw.VerticalLine(this, "Up", Time[0], Brushes.LimeGreen, DashStyleHelper.Dash, 2);
								DrawOnPricePanel = false;
								// Zeroed after this bar's label has been drawn, so a next bar that
								// keeps rising is labelled 1.
								nEnergyLineCount = 0;
							}

						}// prev > dHisto && current < histo
						else if (EnergyLine[1] > HistogramLine[0] && EnergyLine[0] < HistogramLine[0])
						{
							if (IsFirstTickOfBar)
							{
								PlotBrushes[0][0] = pEnergyLineCrossover;
								PlaySound(SellSoundFile);

								// Same as the up crossing, with the sell sound and the fixed tag
								// "Down".
								DrawOnPricePanel = true;
								Draw.VerticalLine(this, "Down", Time[0], Brushes.SteelBlue, DashStyleHelper.Dash, 2);
								DrawOnPricePanel = false;
								nEnergyLineCount = 0;
							}

						}
						else // colour remains same
						{
							if (IsFirstTickOfBar)
							{
								// Bars with no crossing go back to the normal energy colour.
								PlotBrushes[0][0] = pEnergyLine;
							}
						}
					}
					else
						PlotBrushes[0][0] = Brushes.Transparent;


				}// end if > 1 





				// **************************_END ENERGY LINE and CHOP MODE _**************************



				// **************** BEGIN MOMENTUM HISTOGRAM *********************

				if (dDoubleStoch != 0) // if it's blank beginning data
				{

					// Primary bars copy the last 60-minute value and colour, so momentum changes
					// only when a 60-minute bar updates.
					if (bDisplayMomentum == true)
					{
						Momentum[0] = dDoubleStoch;
						PlotBrushes[2][0] = pMomentumColors;

					}
				}
				// ****************  END MOMENTUM HISTOGRAM ************************

			} // end primary series
			else if (bDisplayMomentum == true)
			{
				// Secondary-series branch; for example, a DoubleStochastics reading of 80 gives
				// (80 − 50) × 4 = 120.
				dDoubleStoch = (this.DoubleStochastics(14)[0] - 50) * 4;
				Momentum[0] = dDoubleStoch;

				// Rising or falling momentum picks the up or down colour; an equal reading keeps
				// the colour from the previous update.
				if (Momentum[0] > Momentum[1])
				{
					pMomentumColors = pMomentumUpColor;
					PlotBrushes[2][0] = pMomentumColors;

				}
				else if (Momentum[0] < Momentum[1])
				{
					pMomentumColors = pMomentumDownColor;
					PlotBrushes[2][0] = pMomentumDownColor;
				}

			}

		}
	}
}
