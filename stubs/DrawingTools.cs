// Plain stand-in of the host's API, written from this project's calls: not the host itself.
using System;
using System.Windows;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	/// <summary>
	/// A drawing object records what it was given; the host draws it.
	/// </summary>
	public abstract class DrawingTool
	{
		public string Tag;
		public bool IsOnPricePanel;
	}

	public class RegionHighlightY : DrawingTool
	{
		public bool IsAutoScale;
		public double StartY, EndY;
		public Brush Brush, AreaBrush;
		public int AreaOpacity;
	}

	public class Region : DrawingTool
	{
		public DateTime StartTime, EndTime;
		public Series<double> Series;
		public double Price;
		public Brush AreaBrush;
		public int AreaOpacity, Displacement;
	}

	public class Text : DrawingTool
	{
		public bool IsAutoScale;
		public string DisplayText;
		public DateTime Time;
		public double Y;
		public int YPixelOffset;
		public Brush TextBrush;
		public SimpleFont Font;
		public TextAlignment Alignment;
		public Brush OutlineBrush, AreaBrush;
		public int AreaOpacity;
	}

	public class VerticalLine : DrawingTool
	{
		public DateTime Time;
		public Brush Brush;
		public DashStyleHelper DashStyle;
		public int Width;
	}

	/// <summary>
	/// A level of a drawing tool; the host gives it its settings.
	/// </summary>
	public class PriceLevel
	{
	}

	/// <summary>
	/// Each call keeps its object in the owner's drawings by tag: the same tag replaces the earlier
	/// one. Bars-ago anchors are kept as the bar times they meant at the call.
	/// </summary>
	public static class Draw
	{
		public static RegionHighlightY RegionHighlightY(Indicator owner, string tag, bool isAutoScale, double startY, double endY, Brush brush, Brush areaBrush, int areaOpacity)
		{
			return Keep(owner, tag, new RegionHighlightY { IsAutoScale = isAutoScale, StartY = startY, EndY = endY, Brush = brush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static Region Region(Indicator owner, string tag, int startBarsAgo, int endBarsAgo, Series<double> series, double price, Brush areaBrush, int areaOpacity, int displacement)
		{
			return Keep(owner, tag, new Region { StartTime = owner.Time[startBarsAgo], EndTime = owner.Time[endBarsAgo], Series = series, Price = price, AreaBrush = areaBrush, AreaOpacity = areaOpacity, Displacement = displacement });
		}

		public static Text Text(Indicator owner, string tag, bool isAutoScale, string text, int barsAgo, double y, int yPixelOffset, Brush textBrush, SimpleFont font, TextAlignment alignment, Brush outlineBrush, Brush areaBrush, int areaOpacity)
		{
			return Keep(owner, tag, new Text { IsAutoScale = isAutoScale, DisplayText = text, Time = owner.Time[barsAgo], Y = y, YPixelOffset = yPixelOffset, TextBrush = textBrush, Font = font, Alignment = alignment, OutlineBrush = outlineBrush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static VerticalLine VerticalLine(Indicator owner, string tag, DateTime time, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Keep(owner, tag, new VerticalLine { Time = time, Brush = brush, DashStyle = dashStyle, Width = width });
		}

		private static T Keep<T>(Indicator owner, string tag, T tool) where T : DrawingTool
		{
			tool.Tag = tag;
			tool.IsOnPricePanel = owner.DrawOnPricePanel;
			owner.DrawObjects[tag] = tool;
			return tool;
		}
	}
}
