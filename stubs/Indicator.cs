// Plain stand-in of the host's API, written from this project's calls: not the host itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// The host's side of an indicator. The host (here the example) adds the primary bars to
	/// BarsArray, moves the script through its states with SetState and feeds each bar to Update.
	/// </summary>
	public abstract class Indicator
	{
		// The host gives a script its defaults when it is created.
		protected Indicator()
		{
			BackBrushesAll = new Series<Brush>(() => BarsArray[0].CurrentBar, new List<Brush>());
			SetState(State.SetDefaults);
		}

		public string Description { get; set; }
		public string Name { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public Gui.Chart.ScaleJustification ScaleJustification { get; set; }
		public bool ArePlotsConfigurable { get; set; }
		public bool AreLinesConfigurable { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }

		[XmlIgnore]
		public State State { get; private set; }

		[XmlIgnore]
		public Instrument Instrument { get; set; }

		[XmlIgnore]
		public List<Bars> BarsArray { get; } = new List<Bars>();

		[XmlIgnore]
		public int BarsInProgress { get; private set; }

		[XmlIgnore]
		public int[] CurrentBars
		{
			get { return BarsArray.Select(b => b.CurrentBar).ToArray(); }
		}

		[XmlIgnore]
		public int CurrentBar
		{
			get { return BarsArray[BarsInProgress].CurrentBar; }
		}

		// Bars are processed on close, so every update is the first tick of its bar.
		[XmlIgnore]
		public bool IsFirstTickOfBar
		{
			get { return true; }
		}

		[XmlIgnore]
		public double TickSize
		{
			get { return Instrument.TickSize; }
		}

		[XmlIgnore]
		public Series<DateTime> Time
		{
			get { return new Series<DateTime>(() => CurrentBar, BarsArray[BarsInProgress].Times); }
		}

		[XmlIgnore]
		public List<Plot> Plots { get; } = new List<Plot>();

		[XmlIgnore]
		public List<Line> Lines { get; } = new List<Line>();

		// Plot values and brushes belong to the primary series whatever BarsInProgress is.
		[XmlIgnore]
		public List<Series<double>> Values { get; } = new List<Series<double>>();

		[XmlIgnore]
		public List<Series<Brush>> PlotBrushes { get; } = new List<Series<Brush>>();

		[XmlIgnore]
		public Series<Brush> BackBrushesAll { get; private set; }

		[XmlIgnore]
		public Brush BackBrushAll
		{
			get { return BackBrushesAll[0]; }
			set { BackBrushesAll[0] = value; }
		}

		[XmlIgnore]
		public Dictionary<string, DrawingTool> DrawObjects { get; } = new Dictionary<string, DrawingTool>();

		[XmlIgnore]
		public List<(DateTime Time, string File)> PlayedSounds { get; } = new List<(DateTime, string)>();

		[XmlIgnore]
		public string LicenseVendor { get; private set; }

		[XmlIgnore]
		public string LicenseEmail { get; private set; }

		public void SetState(State state)
		{
			State = state;
			OnStateChange();
		}

		public void Update(int barsInProgress)
		{
			BarsInProgress = barsInProgress;
			BarsArray[barsInProgress].CurrentBar++;
			OnBarUpdate();
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Plots.Add(new Plot { Stroke = stroke, PlotStyle = plotStyle, Name = name });
			Values.Add(new Series<double>(() => BarsArray[0].CurrentBar, new List<double>()));
			PlotBrushes.Add(new Series<Brush>(() => BarsArray[0].CurrentBar, new List<Brush>()));
		}

		protected void AddLine(Stroke stroke, double value, string name)
		{
			Lines.Add(new Line { Stroke = stroke, Value = value, Name = name });
		}

		/// <summary>
		/// Adds bars of the given minutes made from the primary's bars as the next BarsInProgress:
		/// first open, highest high, lowest low, last close, timed at the period's close.
		/// </summary>
		protected void AddDataSeries(BarsPeriodType periodType, int value)
		{
			Bars primary = BarsArray[0], bars = new Bars();
			for (int i = 0; i < primary.Count; i++)
			{
				DateTime time = primary.Times[i];
				DateTime close = time.Date.AddMinutes(Math.Ceiling(time.TimeOfDay.TotalMinutes / value) * value);
				int last = bars.Count - 1;
				if (last >= 0 && bars.Times[last] == close)
				{
					bars.Highs[last] = Math.Max(bars.Highs[last], primary.Highs[i]);
					bars.Lows[last] = Math.Min(bars.Lows[last], primary.Lows[i]);
					bars.Closes[last] = primary.Closes[i];
				}
				else
					bars.Add(close, primary.Opens[i], primary.Highs[i], primary.Lows[i], primary.Closes[i]);
			}
			BarsArray.Add(bars);
		}

		/// <summary>
		/// Stands in for the vendor's licence server, which always refuses: the script is
		/// terminated and the vendor's name and e-mail are kept for the host to show.
		/// </summary>
		protected void VendorLicense(string vendor, string product, string url, string email, object details)
		{
			LicenseVendor = vendor;
			LicenseEmail = email;
			State = State.Terminated;
		}

		// Stands in for the sound device: the file is recorded with the bar's time, not played.
		protected void PlaySound(string file)
		{
			PlayedSounds.Add((Time[0], file));
		}

		// The indicators below compute from the bars of the series in progress up to its current bar.
		protected Series<double> EMA(int period)
		{
			return Result(Ema(InProgress(b => b.Closes), period));
		}

		protected Series<double> CCI(int period)
		{
			List<double> highs = InProgress(b => b.Highs), lows = InProgress(b => b.Lows);
			List<double> typical = InProgress(b => b.Closes).Select((c, i) => (highs[i] + lows[i] + c) / 3).ToList();
			return Result(typical.Select((t, i) =>
			{
				List<double> window = Window(typical, i, period);
				double average = window.Average(), deviation = window.Average(v => Math.Abs(v - average));
				return deviation == 0 ? 0 : (t - average) / (0.015 * deviation);
			}).ToList());
		}

		// %D: fast %K over periodK, averaged over smooth bars, then averaged over periodD.
		protected Series<double> Stochastics(int periodD, int periodK, int smooth)
		{
			List<double> fastK = Stochastic(InProgress(b => b.Closes), InProgress(b => b.Highs), InProgress(b => b.Lows), periodK);
			return Result(Average(Average(fastK, smooth), periodD));
		}

		// The stochastic smoothed by a 3-bar EMA, then the stochastic of that line, smoothed again.
		protected Series<double> DoubleStochastics(int period)
		{
			List<double> first = Ema(Stochastic(InProgress(b => b.Closes), InProgress(b => b.Highs), InProgress(b => b.Lows), period), 3);
			return Result(Ema(Stochastic(first, first, first, period), 3));
		}

		private List<double> InProgress(Func<Bars, List<double>> field)
		{
			return field(BarsArray[BarsInProgress]).GetRange(0, CurrentBar + 1);
		}

		private static Series<double> Result(List<double> values)
		{
			return new Series<double>(() => values.Count - 1, values);
		}

		// The last period values up to bar i; fewer at the start.
		private static List<double> Window(List<double> values, int i, int period)
		{
			int start = Math.Max(0, i - period + 1);
			return values.GetRange(start, i - start + 1);
		}

		private static List<double> Average(List<double> values, int period)
		{
			return values.Select((v, i) => Window(values, i, period).Average()).ToList();
		}

		private static List<double> Ema(List<double> values, int period)
		{
			List<double> ema = new List<double>();
			for (int i = 0; i < values.Count; i++)
				ema.Add(i == 0 ? values[0] : ema[i - 1] + 2.0 / (period + 1) * (values[i] - ema[i - 1]));
			return ema;
		}

		// 0 to 100 within the range of the last period bars; a flat range gives the middle.
		private static List<double> Stochastic(List<double> values, List<double> highs, List<double> lows, int period)
		{
			return values.Select((v, i) =>
			{
				double lowest = Window(lows, i, period).Min(), range = Window(highs, i, period).Max() - lowest;
				return range == 0 ? 50 : 100 * (v - lowest) / range;
			}).ToList();
		}
	}
}
