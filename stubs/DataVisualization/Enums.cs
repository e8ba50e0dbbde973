// Stand-in for the MS Chart control library (System.Windows.Forms.DataVisualization), which Mono does not implement.
using System;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AxisType { Primary, Secondary }

    public enum AxisEnabled { Auto, True, False }

    /// <summary>Point types are drawn as markers only, the others as lines through the points.</summary>
    public enum SeriesChartType { Point, FastPoint, Line, FastLine, Spline, StepLine }

    /// <summary>In the order of System.Drawing.Drawing2D.DashStyle; NotSet draws solid.</summary>
    public enum ChartDashStyle { Solid, Dash, Dot, DashDot, DashDotDot, NotSet }

    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross }

    public enum ChartValueType { Auto, DateTime }

    public enum DateTimeIntervalType { Auto, Number, Days }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    [Flags]
    public enum AntiAliasingStyles { None = 0, Text = 1, Graphics = 2, All = 3 }

    public enum Docking { Top, Right, Bottom, Left }

    public enum ChartImageFormat { Jpeg, Png, Bmp, Tiff, Gif, Emf, EmfDual, EmfPlus }
}
