// Plain stand-in of the host's API, written from this project's calls: not the host itself.
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace NinjaTrader.Cbi
{
	public class Instrument
	{
		public double TickSize { get; set; }
	}
}

namespace NinjaTrader.Data
{
	public enum BarsPeriodType
	{
		Minute
	}

	/// <summary>
	/// One data series: time (the bar's closing time), open, high, low and close for each bar.
	/// </summary>
	public class Bars
	{
		public readonly List<DateTime> Times = new List<DateTime>();
		public readonly List<double> Opens = new List<double>();
		public readonly List<double> Highs = new List<double>();
		public readonly List<double> Lows = new List<double>();
		public readonly List<double> Closes = new List<double>();

		// -1 until the host has processed the first bar.
		public int CurrentBar = -1;

		public int Count
		{
			get { return Times.Count; }
		}

		public void Add(DateTime time, double open, double high, double low, double close)
		{
			Times.Add(time);
			Opens.Add(open);
			Highs.Add(high);
			Lows.Add(low);
			Closes.Add(close);
		}
	}
}

namespace NinjaTrader.Custom
{
	/// <summary>
	/// The host's localised strings, named as the ResourceType of [Display].
	/// </summary>
	public class Resource
	{
	}
}

namespace NinjaTrader.Gui
{
	public enum DashStyleHelper
	{
		Solid,
		Dash
	}

	public enum PlotStyle
	{
		Dot
	}

	public class Stroke
	{
		public Stroke(Brush brush, int width)
			: this(brush, DashStyleHelper.Solid, width)
		{
		}

		public Stroke(Brush brush, DashStyleHelper dashStyleHelper, int width)
		{
			Brush = brush;
			DashStyleHelper = dashStyleHelper;
			Width = width;
		}

		public Brush Brush { get; set; }
		public DashStyleHelper DashStyleHelper { get; set; }
		public int Width { get; set; }
	}

	public class Plot
	{
		public Stroke Stroke { get; set; }
		public PlotStyle PlotStyle { get; set; }
		public string Name { get; set; }

		public int Width
		{
			get { return Stroke.Width; }
			set { Stroke.Width = value; }
		}
	}

	public class Line
	{
		public Stroke Stroke { get; set; }
		public double Value { get; set; }
		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order)
		{
			Category = category;
			Order = order;
		}

		public string Category { get; private set; }
		public int Order { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyEditorAttribute : Attribute
	{
		public PropertyEditorAttribute(string editorType)
		{
			EditorType = editorType;
		}

		public string EditorType { get; private set; }
		public string Filter { get; set; }
	}

	/// <summary>
	/// Brush settings to text and back with WPF's own converter, for the workspace file.
	/// </summary>
	public static class Serialize
	{
		public static string BrushToString(Brush brush)
		{
			return new BrushConverter().ConvertToInvariantString(brush);
		}

		public static Brush StringToBrush(string text)
		{
			return (Brush)new BrushConverter().ConvertFromInvariantString(text);
		}
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification
	{
		Left
	}
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public SimpleFont(string family, int size)
		{
			Family = family;
			Size = size;
		}

		public string Family { get; set; }
		public int Size { get; set; }
		public bool Bold { get; set; }
	}
}

namespace NinjaTrader.NinjaScript
{
	public enum State
	{
		SetDefaults,
		Configure,
		DataLoaded,
		Historical,
		Terminated
	}

	public enum Calculate
	{
		OnBarClose
	}

	/// <summary>
	/// One value per bar of the series it belongs to; [barsAgo] is the bar CurrentBar - barsAgo.
	/// </summary>
	public class Series<T>
	{
		private readonly Func<int> currentBar;
		private readonly List<T> values;

		internal Series(Func<int> currentBar, List<T> values)
		{
			this.currentBar = currentBar;
			this.values = values;
		}

		public T this[int barsAgo]
		{
			get { return GetValueAt(currentBar() - barsAgo); }
			set
			{
				int bar = currentBar() - barsAgo;
				while (values.Count <= bar)
					values.Add(default(T));
				values[bar] = value;
			}
		}

		// An unset bar reads as the default.
		public T GetValueAt(int bar)
		{
			return bar < values.Count ? values[bar] : default(T);
		}
	}
}
