// Stand-in for Syncfusion.Blazor.Charts accumulation (pie) charts: each series draws plain SVG slices and a list of its x/y points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Charts
{
    public enum AccumulationLabelPosition { Outside }

    public enum LegendPosition { Right }

    public class SfAccumulationChart : ComponentBase
    {
        /// <summary>
        /// EnableAnimation and EnableSmartLabels are accepted but ignored here; the real chart
        /// animates its slices and moves overlapping labels apart.
        /// </summary>
        [Parameter] public bool EnableAnimation { get; set; }
        [Parameter] public bool EnableSmartLabels { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-accumulationchart");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    public class AccumulationChartSeriesCollection : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }

    public class AccumulationChartSeries : ComponentBase
    {
        [Parameter] public IEnumerable<object> DataSource { get; set; }
        [Parameter] public string XName { get; set; }
        [Parameter] public string YName { get; set; }
        [Parameter] public string Name { get; set; }
        [Parameter] public string Radius { get; set; } = "80%";
        /// <summary>
        /// InnerRadius is ignored, so no doughnut hole is drawn as the real series would draw one.
        /// </summary>
        [Parameter] public string InnerRadius { get; set; }
        [Parameter] public double StartAngle { get; set; }
        [Parameter] public double EndAngle { get; set; } = 360;
        [Parameter] public bool Explode { get; set; }
        [Parameter] public double ExplodeIndex { get; set; }
        [Parameter] public string ExplodeOffset { get; set; } = "30%";
        [Parameter] public RenderFragment ChildContent { get; set; }

        private static readonly string[] Palette = { "#00bdae", "#404041", "#357cd2", "#e56590", "#f8b883", "#70ad47", "#dd8abd", "#7f84e8", "#7bb4eb", "#ea7a57" };

        private static object Read(object item, string field) => field == null ? null : item?.GetType().GetProperty(field)?.GetValue(item);

        private static double Percent(string value, double whole) =>
            double.TryParse(value?.TrimEnd('%'), NumberStyles.Any, CultureInfo.InvariantCulture, out var p) ? p / 100 * whole : whole;

        private static string Point(double r, double degrees, double dx = 0, double dy = 0)
        {
            var a = degrees * Math.PI / 180;
            return (dx + r * Math.Sin(a)).ToString("0.##", CultureInfo.InvariantCulture) + "," + (dy - r * Math.Cos(a)).ToString("0.##", CultureInfo.InvariantCulture);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var points = (DataSource ?? Enumerable.Empty<object>())
                .Select(i => (x: Convert.ToString(Read(i, XName), CultureInfo.CurrentCulture), y: Convert.ToDouble(Read(i, YName) ?? 0, CultureInfo.InvariantCulture)))
                .ToList();
            var total = points.Sum(p => Math.Max(p.y, 0));
            var radius = Percent(Radius, 100);
            var sweep = EndAngle - StartAngle == 0 ? 360 : EndAngle - StartAngle;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-accumulation-series");
            builder.AddAttribute(2, "title", Name);
            builder.OpenElement(3, "svg");
            builder.AddAttribute(4, "viewBox", "-110 -110 220 220");
            builder.AddAttribute(5, "width", "220");
            builder.AddAttribute(6, "height", "220");
            var angle = StartAngle;
            for (var i = 0; i < points.Count && total > 0; i++)
            {
                var share = Math.Max(points[i].y, 0) / total * sweep;
                var mid = (angle + share / 2) * Math.PI / 180;
                var offset = Explode && i == (int)ExplodeIndex ? Percent(ExplodeOffset, radius) : 0;
                var (dx, dy) = (offset * Math.Sin(mid), -offset * Math.Cos(mid));
                builder.OpenElement(7, share >= 360 ? "circle" : "path");
                if (share >= 360)
                {
                    builder.AddAttribute(8, "r", radius.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    builder.AddAttribute(9, "d", "M" + Point(0, 0, dx, dy) + " L" + Point(radius, angle, dx, dy)
                        + " A" + radius.ToString(CultureInfo.InvariantCulture) + "," + radius.ToString(CultureInfo.InvariantCulture)
                        + " 0 " + (share > 180 ? "1" : "0") + ",1 " + Point(radius, angle + share, dx, dy) + " Z");
                }
                builder.AddAttribute(10, "fill", Palette[i % Palette.Length]);
                builder.OpenElement(11, "title");
                builder.AddContent(12, points[i].x + ": " + points[i].y.ToString(CultureInfo.CurrentCulture));
                builder.CloseElement();
                builder.CloseElement();
                angle += share;
            }
            builder.CloseElement();
            // This list of x: y points has no counterpart in the real chart, which shows values
            // through its data labels, legend and tooltip.
            builder.OpenElement(13, "ul");
            builder.AddAttribute(14, "class", "e-chart-points");
            for (var i = 0; i < points.Count; i++)
            {
                builder.OpenElement(15, "li");
                builder.OpenElement(16, "span");
                builder.AddAttribute(17, "style", "display:inline-block;width:10px;height:10px;margin-right:4px;background:" + Palette[i % Palette.Length]);
                builder.CloseElement();
                builder.AddContent(18, points[i].x + ": " + points[i].y.ToString(CultureInfo.CurrentCulture));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddContent(19, ChildContent);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Renders nothing and no series reads it, so no labels appear; in the real chart these
    /// settings draw data labels on the slices.
    /// </summary>
    public class AccumulationDataLabelSettings : ComponentBase
    {
        [Parameter] public bool Visible { get; set; }
        [Parameter] public string Name { get; set; }
        [Parameter] public AccumulationLabelPosition Position { get; set; }
    }

    /// <summary>
    /// Renders nothing; the real legend settings show a legend at the given position.
    /// </summary>
    public class AccumulationChartLegendSettings : ComponentBase
    {
        [Parameter] public bool Visible { get; set; }
        [Parameter] public LegendPosition Position { get; set; }
    }

    /// <summary>
    /// Renders nothing; the real chart shows a tooltip on hover, while here each slice has only an
    /// SVG title.
    /// </summary>
    public class AccumulationChartTooltipSettings : ComponentBase
    {
        [Parameter] public bool Enable { get; set; }
    }
}
