/*
 * Describes a drawing as data. A view keeps an ordered list of shapes, each holding a colour and
 * fixed coordinates in the view's own units, and the platform renderer paints them. Shapes cannot
 * change once built, and AddGeometry only appends.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Com.Evletro.Common.Efa.Views.Geometry
{
    /// <summary>
    /// A view that draws simple shapes, in its own coordinates; the platform renderer paints them.
    /// </summary>
    public class EvletroGeometry : View
    {
        /// <summary>
        /// Shapes stay in the order they were added.
        /// </summary>
        public List<EvletroShape> Geometries { get; } = new List<EvletroShape>();

        public void AddGeometry(EvletroShape shape)
        {
            Geometries.Add(shape);
        }
    }

    public abstract class EvletroShape
    {
        /// <param name="geometry">The view the shape is drawn in.</param>
        protected EvletroShape(EvletroGeometry geometry, Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class EvletroCircle : EvletroShape
    {
        /// <summary>
        /// For example, the stop sequence draws a stop's dot with centre (25, 8) and radius 6 in a
        /// view 50 wide.
        /// </summary>
        public EvletroCircle(EvletroGeometry geometry, double centerX, double centerY, double radius, Color color) : base(geometry, color)
        {
            CenterX = centerX;
            CenterY = centerY;
            Radius = radius;
        }

        public double CenterX { get; }
        public double CenterY { get; }
        public double Radius { get; }
    }

    public class EvletroLine : EvletroShape
    {
        /// <summary>
        /// Runs from (X1, Y1) to (X2, Y2) with stroke Width. For example, the stop sequence draws a
        /// vertical line at x 25, 4 wide, from the top to the bottom of the row.
        /// </summary>
        public EvletroLine(EvletroGeometry geometry, double x1, double y1, double x2, double y2, double width, Color color) : base(geometry, color)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
            Width = width;
        }

        public double X1 { get; }
        public double Y1 { get; }
        public double X2 { get; }
        public double Y2 { get; }
        public double Width { get; }
    }
}
