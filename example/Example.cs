// The start: does the host's part for ValmeTec, on the stand-in in stubs/.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;

static class Example
{
	static int Main(string[] args)
	{
		// Without a bars file there is nothing to run, so the exit code 2 marks a usage error.
		if (args.Length < 1)
		{
			Console.Error.WriteLine("Usage: Example <bars.csv> [workspace.xml]");
			return 2;
		}
		// The host gives a script its defaults when it is created, and with them its licence check.
		ValmeTec indicator = new ValmeTec();
		if (indicator.State == State.Terminated)
		{
			Console.Error.WriteLine("ValmeTec is not licensed: {0}, {1}", indicator.LicenseVendor, indicator.LicenseEmail);
			return 1;
		}
		Run(indicator, args[0], args.Length > 1 ? args[1] : null);
		return 0;
	}

	// What the host does next for a licensed script.
	static void Run(ValmeTec indicator, string barsPath, string workspacePath)
	{
		// The invariant culture makes double.Parse below expect '.' decimals and makes the printed
		// numbers use them too.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		XmlSerializer serializer = new XmlSerializer(typeof(ValmeTec));
		// File.Exists returns false for null, so leaving out the workspace argument skips loading.
		// A loaded instance replaces the one created in Main, and its constructor runs SetDefaults
		// again before the saved properties are set.
		if (File.Exists(workspacePath))
			using (Stream stream = File.OpenRead(workspacePath))
				indicator = (ValmeTec)serializer.Deserialize(stream);

		Bars primary = new Bars();
		foreach (string line in File.ReadLines(barsPath))
		{
			// Each line must be time,open,high,low,close with no header row; the time must match
			// the exact format given.
			string[] field = line.Split(',');
			primary.Add(DateTime.ParseExact(field[0], "yyyy-MM-dd HH:mm", null), double.Parse(field[1]), double.Parse(field[2]), double.Parse(field[3]), double.Parse(field[4]));
		}
		// The primary must be in BarsArray before Configure, because AddDataSeries builds its
		// series from BarsArray[0].
		indicator.Instrument = new Instrument { TickSize = 0.25 };
		indicator.BarsArray.Add(primary);
		indicator.SetState(State.Configure);
		indicator.SetState(State.DataLoaded);
		indicator.SetState(State.Historical);

		// Every bar of every series in time order; at the same time the primary comes first.
		foreach (var bar in indicator.BarsArray.SelectMany((bars, i) => bars.Times.Select(time => new { time, i })).OrderBy(b => b.time).ThenBy(b => b.i))
			indicator.Update(bar.i);

		// Plot widths and line values are printed after all updates, so they show any workspace
		// settings.
		Console.WriteLine("plots: {0}; lines: {1}", string.Join(", ", indicator.Plots.Select(p => p.Name + " width " + p.Width)), string.Join(", ", indicator.Lines.Select(l => l.Name + " " + l.Value)));
		for (int bar = 0; bar < primary.Count; bar++)
		{
			Console.Write("{0:yyyy-MM-dd HH:mm} close {1}", primary.Times[bar], primary.Closes[bar]);
			// A plot with no brush for the bar shows its own.
			for (int plot = 0; plot < indicator.Plots.Count; plot++)
				Console.Write(" | {0} {1:0.##} {2}", indicator.Plots[plot].Name, indicator.Values[plot].GetValueAt(bar), indicator.PlotBrushes[plot].GetValueAt(bar) ?? indicator.Plots[plot].Stroke.Brush);
			Brush background = indicator.BackBrushesAll.GetValueAt(bar);
			Console.WriteLine(" | background {0}", background == null ? "none" : background + " opacity " + background.Opacity);
		}
		foreach (DrawingTool tool in indicator.DrawObjects.Values)
			Console.WriteLine("{0}: {1}", tool.GetType().Name, string.Join(", ", tool.GetType().GetFields().Select(f => f.Name + " " + Show(indicator, f.GetValue(tool)))));
		foreach (var sound in indicator.PlayedSounds)
			Console.WriteLine("sound {0} at {1:yyyy-MM-dd HH:mm}", sound.File, sound.Time);

		// The workspace file is created or overwritten, so the next run with the same path loads
		// these settings.
		if (workspacePath != null)
			using (Stream stream = File.Create(workspacePath))
				serializer.Serialize(stream, indicator);
	}

	/// <summary>
	/// Turns a drawing field into readable text; a series is named by the plot whose Values entry
	/// it is.
	/// </summary>
	static string Show(ValmeTec indicator, object value)
	{
		if (value is DateTime time)
			return time.ToString("yyyy-MM-dd HH:mm");
		if (value is Series<double> series)
			return indicator.Plots[indicator.Values.IndexOf(series)].Name;
		if (value is SimpleFont font)
			return font.Family + " " + font.Size + (font.Bold ? " bold" : "");
		return Convert.ToString(value);
	}
}
