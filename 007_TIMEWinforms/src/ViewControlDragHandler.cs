/*
 * Declares draw and drag handler signatures for ViewControl events, plus three enums: ViewMode,
 * ZoomType and nePrecisions (Integer, Double, Scientific).
 */
using System;

namespace TIME.Winforms
{
    public delegate void ViewControlDrawHandler(object obj, ViewControlDrawEventArgs drawArgs);

    public delegate void ViewControlDragHandler(object sender, ViewControlDragArgs args);

    public enum ViewMode { path, ViewControl }

    public enum ZoomType { ZoomIn, ZoomOut, ZoomInAndOut, GestureZoom }

    public enum nePrecisions { Integer, Double, Scientific };



}
