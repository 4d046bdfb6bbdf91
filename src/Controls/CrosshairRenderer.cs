/*
 * Draws a crosshair into a WPF DrawingContext from a CrosshairSettings object, centred on the
 * middle of a bounding rectangle. Draw pushes a rotation about that centre and an opacity, builds
 * frozen brushes and pens, then runs DrawShape up to twice: first an outline pass with a wider pen
 * in the outline colour when ShowOutline is set, then the main pass, so the main strokes land on
 * top of the outline. DrawShape turns Size and Gap into distances, defines local helpers that take
 * offsets from the centre, and picks a figure from the shape enum. The two pushes are undone by
 * two pops at the end of Draw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using CrosshairNova.Models;

namespace CrosshairNova.Controls;

/// <summary>
/// Holds no state, so every call gets everything it needs through its arguments.
/// </summary>
public static class CrosshairRenderer
{
    /// <summary>
    /// The shape is drawn relative to the centre of bounds, so the same call works for any control
    /// size. The caller's context keeps no extra transform or opacity once the call returns.
    /// </summary>
    public static void Draw(DrawingContext dc, CrosshairSettings settings, Rect bounds)
    {
        // This return comes before any push, so the two pops at the end never run without matching
        // pushes.
        if (!settings.Enabled || bounds.Width <= 0 || bounds.Height <= 0) return;
        // The centre of bounds: for a rect at (10,20) sized 100×50 this gives (60,45).
        var c = new Point(bounds.Left + bounds.Width / 2.0, bounds.Top + bounds.Height / 2.0);
        // Rotation is in degrees about the centre. Every helper draws relative to c, so the whole
        // figure spins in place rather than around the corner of bounds.
        dc.PushTransform(new RotateTransform(settings.Rotation, c.X, c.Y));
        // Opacity is held between 0.05 and 1, so 0 becomes 0.05 and 1.5 becomes 1.
        dc.PushOpacity(Math.Clamp(settings.Opacity, 0.05, 1));
        var brush = new SolidColorBrush(settings.PrimaryColor); var outlineBrush = new SolidColorBrush(settings.OutlineColor); brush.Freeze(); outlineBrush.Freeze();
        // The outline pen is wider by OutlineThickness on each side: Thickness 2 with
        // OutlineThickness 1 gives a 4-wide pen that shows 1 unit of outline beyond each edge of
        // the 2-wide main stroke.
        if (settings.ShowOutline) { var pen = CreatePen(outlineBrush, settings.Thickness + settings.OutlineThickness * 2); DrawShape(dc, settings, c, pen, outlineBrush, true); }
        // The main pass runs after the outline pass and uses the same geometry, so it covers the
        // centre of each outline stroke.
        var normal = CreatePen(brush, settings.Thickness);
        DrawShape(dc, settings, c, normal, brush, false);
        // Pops remove the opacity first and then the rotation, the reverse of the order they were
        // pushed.
        dc.Pop(); dc.Pop();
    }
    /// <summary>
    /// Thickness has a floor of 0.5. The round caps stick out half a pen width past each endpoint,
    /// so the wider outline pen also wraps around line ends and not just their sides.
    /// </summary>
    private static Pen CreatePen(Brush brush, double thickness) { var p = new Pen(brush, Math.Max(0.5, thickness)) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round, LineJoin = PenLineJoin.Round }; p.Freeze(); return p; }
    /// <summary>
    /// Both passes compute the same geometry. The pen, the brush and the outline flag differ, and
    /// the flag only enlarges the default dot, because dots are filled and have no pen stroke to
    /// widen them.
    /// </summary>
    private static void DrawShape(DrawingContext dc, CrosshairSettings s, Point c, Pen pen, Brush brush, bool outline)
    {
        // Size has a floor of 1 and Gap a floor of 0, so a negative gap draws as if it were zero.
        double size = Math.Max(1, s.Size), gap = Math.Max(0, s.Gap);
        // The Dot shape takes its diameter from Size and all other shapes from DotSize, each at
        // least 1. The outline pass adds twice OutlineThickness: DotSize 4 with OutlineThickness 1
        // gives radius 3 in the outline pass and 2 in the main pass.
        double dotSizeForDraw = (s.Shape == CrosshairShape.Dot ? Math.Max(1, s.Size) : Math.Max(1, s.DotSize)) + (outline ? s.OutlineThickness * 2 : 0); double dotRadius = dotSizeForDraw / 2.0;
        void DrawLine(double x1, double y1, double x2, double y2) => dc.DrawLine(pen, new Point(c.X + x1, c.Y + y1), new Point(c.X + x2, c.Y + y2));
        // Circles are stroked only, with a null fill, so the area inside stays transparent.
        void DrawCircle(double radius) => dc.DrawEllipse(null, pen, c, radius, radius);
        void DrawOffsetCircle(double x, double y, double radius) => dc.DrawEllipse(null, pen, new Point(c.X + x, c.Y + y), radius, radius);
        // A given radius replaces dotRadius and skips the outline enlargement from the line above,
        // so callers that pass one derive it from pen.Thickness instead.
        void DrawDot(double x = 0, double y = 0, double? radius = null) => dc.DrawEllipse(brush, null, new Point(c.X + x, c.Y + y), radius ?? dotRadius, radius ?? dotRadius);
        void DrawRect(double left, double top, double width, double height) => dc.DrawRectangle(null, pen, new Rect(c.X + left, c.Y + top, width, height));
        // The square is given by its centre offset and half its side, and then converted into
        // DrawRect's top-left and size.
        void DrawSquare(double x, double y, double halfSize) => DrawRect(x - halfSize, y - halfSize, halfSize * 2, halfSize * 2);
        // Points are offsets from the centre. A closed path gets a segment from the last point
        // back to the first.
        void DrawPath(bool closed, params Point[] points)
        {
            // A single point or an empty list draws nothing.
            if (points.Length < 2) return;
            var geom = new StreamGeometry();
            using (var ctx = geom.Open())
            {
                // The figure is not filled, so closed shapes such as Diamond stay hollow.
                ctx.BeginFigure(new Point(c.X + points[0].X, c.Y + points[0].Y), false, closed);
                // The first point starts the figure, so only the rest go to PolyLineTo, each moved
                // by the centre.
                ctx.PolyLineTo(points.Skip(1).Select(p => new Point(c.X + p.X, c.Y + p.Y)).ToList(), true, true);
            }
            geom.Freeze();
            dc.DrawGeometry(null, pen, geom);
        }
        void DrawClosedPath(params Point[] points) => DrawPath(true, points);
        void DrawOpenPath(params Point[] points) => DrawPath(false, points);
        // Angles are in degrees from the +X axis. Y grows downward in WPF, so rising angles move
        // clockwise on screen, which matches the Clockwise choice for a positive sweep. Start 180
        // with sweep 180 runs from (-r,0) through 270°, which is above the centre, to (r,0),
        // giving the top half.
        void DrawArc(double radius, double startDegrees, double sweepDegrees)
        {
            double a1 = startDegrees * Math.PI / 180.0, a2 = (startDegrees + sweepDegrees) * Math.PI / 180.0;
            var p1 = new Point(c.X + Math.Cos(a1) * radius, c.Y + Math.Sin(a1) * radius);
            var p2 = new Point(c.X + Math.Cos(a2) * radius, c.Y + Math.Sin(a2) * radius);
            var geom = new StreamGeometry();
            using (var ctx = geom.Open())
            {
                ctx.BeginFigure(p1, false, false);
                // The large-arc flag is set only for sweeps over 180°, so an arc such as 285°
                // takes the long way between its endpoints rather than the short one.
                ctx.ArcTo(p2, new Size(radius, radius), 0, Math.Abs(sweepDegrees) > 180, sweepDegrees >= 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, false);
            }
            geom.Freeze();
            dc.DrawGeometry(null, pen, geom);
        }
        // Four arms run along the axes from inner to outer. Passing the gap as inner leaves the
        // centre empty.
        void DrawCross(double inner, double outer)
        {
            DrawLine(-inner, 0, -outer, 0); DrawLine(inner, 0, outer, 0); DrawLine(0, -inner, 0, -outer); DrawLine(0, inner, 0, outer);
        }
        // Spokes are spaced evenly starting at angleOffset in radians: count 6 puts them 60° apart
        // beginning on +X, and count 12 puts them 30° apart.
        void DrawSpokes(int count, double inner, double outer, double angleOffset = 0)
        {
            for (int i = 0; i < count; i++)
            {
                double a = angleOffset + i * Math.PI * 2 / count;
                DrawLine(Math.Cos(a) * inner, Math.Sin(a) * inner, Math.Cos(a) * outer, Math.Sin(a) * outer);
            }
        }
        // Vertices lie on a circle of the given radius. An offset of π/8 on an octagon puts
        // vertices at 22.5°, 67.5°, and so on, so its edges line up with the axes. π/6 on a
        // hexagon puts a vertex straight up and straight down.
        void DrawPolygon(int sides, double radius, double angleOffset = 0)
        {
            var pts = new Point[sides];
            for (int i = 0; i < sides; i++) { double a = angleOffset + i * Math.PI * 2 / sides; pts[i] = new Point(Math.Cos(a) * radius, Math.Sin(a) * radius); }
            DrawClosedPath(pts);
        }
        // Four L shapes have corners at (±distance, ±distance), and each arm runs arm units back
        // toward the centre along x and along y.
        void DrawCornerBrackets(double distance, double arm)
        {
            DrawOpenPath(new Point(-distance + arm, -distance), new Point(-distance, -distance), new Point(-distance, -distance + arm));
            DrawOpenPath(new Point(distance - arm, -distance), new Point(distance, -distance), new Point(distance, -distance + arm));
            DrawOpenPath(new Point(-distance + arm, distance), new Point(-distance, distance), new Point(-distance, distance - arm));
            DrawOpenPath(new Point(distance - arm, distance), new Point(distance, distance), new Point(distance, distance - arm));
        }
        // Every case sizes its parts as gap plus a fraction of size. Most strokes start at the gap
        // radius so the middle stays clear, and a few parts ignore gap and scale with size alone.
        switch (s.Shape)
        {
            case CrosshairShape.Dot: DrawDot(); break;
            // Gap 3 and size 10 give four arms that each run from 3 to 13 units out.
            case CrosshairShape.Classic: DrawCross(gap, gap + size); break;
            case CrosshairShape.Ring: DrawCircle(gap + size * 0.55); break;
            case CrosshairShape.DotRing: DrawCircle(gap + size * 0.55); DrawDot(); break;
            case CrosshairShape.TShape:
            // Both names draw the same figure: left, right and down arms with no upward arm.
            case CrosshairShape.OpenTop: DrawLine(-gap, 0, -gap - size, 0); DrawLine(gap, 0, gap + size, 0); DrawLine(0, gap, 0, gap + size); break;
            // The factor 0.72 puts diagonal points at about 1.02 times the axis distance, so the
            // diagonal arms reach about as far as Classic's straight ones.
            case CrosshairShape.XCross:
                DrawLine(-gap * 0.72, -gap * 0.72, -(gap + size) * 0.72, -(gap + size) * 0.72); DrawLine(gap * 0.72, gap * 0.72, (gap + size) * 0.72, (gap + size) * 0.72);
                DrawLine(gap * 0.72, -gap * 0.72, (gap + size) * 0.72, -(gap + size) * 0.72); DrawLine(-gap * 0.72, gap * 0.72, -(gap + size) * 0.72, (gap + size) * 0.72); break;
            // L-shaped corners sit at (±gap, ±gap), with two arms each reaching 0.55·size outward.
            case CrosshairShape.Corners:
                DrawLine(-gap, -gap, -gap - size * 0.55, -gap); DrawLine(-gap, -gap, -gap, -gap - size * 0.55);
                DrawLine(gap, -gap, gap + size * 0.55, -gap); DrawLine(gap, -gap, gap, -gap - size * 0.55);
                DrawLine(-gap, gap, -gap - size * 0.55, gap); DrawLine(-gap, gap, -gap, gap + size * 0.55);
                DrawLine(gap, gap, gap + size * 0.55, gap); DrawLine(gap, gap, gap, gap + size * 0.55); break;
            // Vertices sit on the axes at gap+size, and negative y is up.
            case CrosshairShape.Diamond: DrawClosedPath(new Point(0, -gap - size), new Point(gap + size, 0), new Point(0, gap + size), new Point(-gap - size, 0)); break;
            // The apex lies above the centre and the two ends lie below it. ChevronDown mirrors
            // this.
            case CrosshairShape.ChevronUp: DrawOpenPath(new Point(-size - gap, size * 0.35), new Point(0, -gap - size * 0.5), new Point(size + gap, size * 0.35)); break;
            case CrosshairShape.ChevronDown: DrawOpenPath(new Point(-size - gap, -size * 0.35), new Point(0, gap + size * 0.5), new Point(size + gap, -size * 0.35)); break;
            case CrosshairShape.DoubleChevron:
                DrawOpenPath(new Point(-size - gap, size * 0.25), new Point(0, -gap - size * 0.42), new Point(size + gap, size * 0.25));
                DrawOpenPath(new Point(-size * 0.7 - gap, size * 0.85), new Point(0, gap), new Point(size * 0.7 + gap, size * 0.85)); break;
            // The bracket height is ±size whatever the gap, and only the horizontal position moves
            // with gap.
            case CrosshairShape.Brackets:
                DrawOpenPath(new Point(-gap, -size), new Point(-gap - size * 0.45, -size), new Point(-gap - size * 0.45, size), new Point(-gap, size));
                DrawOpenPath(new Point(gap, -size), new Point(gap + size * 0.45, -size), new Point(gap + size * 0.45, size), new Point(gap, size)); break;
            case CrosshairShape.CircleCross: DrawCircle(gap + size * 0.38); DrawCross(gap, gap + size); break;
            // The vertical arms are 0.55 times as long as the horizontal ones, and the small
            // circle keeps a radius of at least 2 when gap is small.
            case CrosshairShape.Precision:
                DrawLine(-gap, 0, -gap - size, 0); DrawLine(gap, 0, gap + size, 0); DrawLine(0, -gap, 0, -gap - size * 0.55); DrawLine(0, gap, 0, gap + size * 0.55); DrawCircle(Math.Max(2, gap * 0.45)); break;
            // The upward arm is replaced by a caret whose half-width is a fixed 3 units, so it
            // does not scale with size.
            case CrosshairShape.Tactical: DrawLine(-gap, 0, -gap - size, 0); DrawLine(gap, 0, gap + size, 0); DrawLine(0, gap, 0, gap + size * 0.75); DrawOpenPath(new Point(-3, -gap - size * 0.55), new Point(0, -gap - size), new Point(3, -gap - size * 0.55)); break;
            case CrosshairShape.Burst6: DrawSpokes(6, gap, gap + size); break;
            case CrosshairShape.Burst8: DrawSpokes(8, gap, gap + size); break;
            case CrosshairShape.Triangle: DrawClosedPath(new Point(0, -gap - size), new Point(gap + size * 0.86, gap + size * 0.5), new Point(-gap - size * 0.86, gap + size * 0.5)); break;
            // A square with half-side gap+size/2 plus the default dot.
            case CrosshairShape.BoxDot: DrawRect(-gap - size * 0.5, -gap - size * 0.5, (gap + size * 0.5) * 2, (gap + size * 0.5) * 2); DrawDot(); break;
            case CrosshairShape.Winged: DrawOpenPath(new Point(-gap, 0), new Point(-gap - size * 0.45, -size * 0.45), new Point(-gap - size, 0), new Point(-gap - size * 0.45, size * 0.45)); DrawOpenPath(new Point(gap, 0), new Point(gap + size * 0.45, -size * 0.45), new Point(gap + size, 0), new Point(gap + size * 0.45, size * 0.45)); break;
            case CrosshairShape.TargetRing: DrawCircle(gap + size * 0.65); DrawCircle(gap + size * 0.28); DrawDot(); break;
            case CrosshairShape.DoubleRing: DrawCircle(gap + size * 0.78); DrawCircle(gap + size * 0.46); break;
            case CrosshairShape.TripleRing: DrawCircle(gap + size * 0.88); DrawCircle(gap + size * 0.58); DrawCircle(gap + size * 0.30); break;
            // Twelve ticks sit just outside the circle, from 0.72 to 0.92 of size past the gap,
            // while the circle is at 0.62.
            case CrosshairShape.CircleTicks: DrawCircle(gap + size * 0.62); DrawSpokes(12, gap + size * 0.72, gap + size * 0.92, 0); break;
            case CrosshairShape.CircleQuadrants: DrawCircle(gap + size * 0.62); DrawCross(gap + size * 0.55, gap + size); break;
            case CrosshairShape.SquareTarget: DrawSquare(0, 0, gap + size * 0.65); DrawCross(gap, gap + size * 0.45); break;
            case CrosshairShape.DiamondTarget: DrawClosedPath(new Point(0, -gap - size), new Point(gap + size, 0), new Point(0, gap + size), new Point(-gap - size, 0)); DrawCircle(Math.Max(2, size * 0.14)); break;
            case CrosshairShape.OctagonTarget: DrawPolygon(8, gap + size, Math.PI / 8); DrawCross(gap, gap + size * 0.4); break;
            // The sweep line starts at the exact centre and goes up and to the right at -45°,
            // reaching about 1.02·size. It ignores gap.
            case CrosshairShape.Radar: DrawCircle(gap + size * 0.72); DrawCircle(gap + size * 0.4); DrawLine(0,0,size*0.72,-size*0.72); DrawDot(); break;
            case CrosshairShape.ReticleBox: DrawRect(-gap - size * 0.7, -gap - size * 0.7, (gap + size * 0.7) * 2, (gap + size * 0.7) * 2); DrawCross(gap, gap + size); DrawDot(); break;
            // The four dots sit on the axes at gap+0.48·size. With Thickness 2 the main radius is
            // 1.8, and an OutlineThickness of 1 makes the pen 4 wide and the outline radius 3.6.
            case CrosshairShape.FourDots:
                // The dot radius follows the pen, so these dots grow in the outline pass.
                double smallRadius = Math.Max(1.2, pen.Thickness * 0.9);
                DrawDot(-gap - size * 0.48, 0, smallRadius); DrawDot(gap + size * 0.48, 0, smallRadius); DrawDot(0, -gap - size * 0.48, smallRadius); DrawDot(0, gap + size * 0.48, smallRadius); break;
            case CrosshairShape.CrossDots: DrawCross(gap, gap + size * 0.65); DrawDot(); break;
            // Because y points down, the 25°–155° arc is the lower half and 205°–335° is the upper
            // half. This leaves 50° openings on the horizontal axis where the short side lines sit
            // outside the ring.
            case CrosshairShape.ArcCross: DrawArc(gap + size * 0.58, 25, 130); DrawArc(gap + size * 0.58, 205, 130); DrawLine(-gap-size,0,-gap-size*0.55,0); DrawLine(gap+size*0.55,0,gap+size,0); break;
            // Four 58° arcs, each starting 12° past an axis, leave four 32° openings.
            case CrosshairShape.BrokenRing: for (int i=0;i<4;i++) DrawArc(gap+size*0.65,i*90+12,58); break;
            case CrosshairShape.HexTarget: DrawPolygon(6, gap + size); DrawDot(); break;
            // Eight spokes sit 45° apart. Even indices lie on the axes and get the full size,
            // while odd ones lie on the diagonals and get 0.6·size.
            case CrosshairShape.Compass: for (int i=0;i<8;i++) { double a=i*Math.PI/4, l=i%2==0?size:size*0.6; DrawLine(Math.Cos(a)*gap, Math.Sin(a)*gap, Math.Cos(a)*(gap+l), Math.Sin(a)*(gap+l)); } DrawDot(); break;
            case CrosshairShape.TechSquare: DrawRect(-gap - size * 0.75, -gap - size * 0.75, (gap + size * 0.75) * 2, (gap + size * 0.75) * 2); DrawCross(gap + size * 0.25, gap + size); break;
            case CrosshairShape.Orbit: DrawCircle(gap + size * 0.66); DrawCircle(gap + size * 0.30); DrawLine(-gap - size, 0, gap + size, 0); DrawDot(); break;
            // Twenty-four ticks sit 15° apart on the ring. Every sixth one, at 0°, 90°, 180° and
            // 270°, is about twice as long.
            case CrosshairShape.ScopeTicks: DrawCircle(gap + size * 0.75); for (int i=0;i<24;i++) { double a=i*Math.PI/12, r=gap+size*0.75, l=i%6==0?size*0.25:size*0.12; DrawLine(Math.Cos(a)*r, Math.Sin(a)*r, Math.Cos(a)*(r+l), Math.Sin(a)*(r+l)); } break;
            case CrosshairShape.MinimalCircle: DrawCircle(gap + size * 0.55); DrawDot(); break;
            // The inner circle, square and cross start scale with size and ignore gap. Seven dots
            // spaced 0.25·size apart form a row below at gap+0.92·size, each with a radius taken
            // from pen.Thickness and a floor of 0.7.
            case CrosshairShape.TechAxis: DrawCircle(size*0.24); DrawSquare(0,0,size*0.13); DrawCross(size*0.24,gap+size); DrawSquare(gap+size*0.7,0,size*0.13); for(int i=-3;i<=3;i++) DrawDot(i*size*0.25, gap+size*0.92, Math.Max(0.7, pen.Thickness*0.45)); break;
            // The index sets the quadrant: 0 is top-left, 1 is top-right, 2 is bottom-right and 3
            // is bottom-left. Each bracket corner sits at gap+1.05·size on both axes.
            case CrosshairShape.CornerCircle: DrawCircle(gap+size*0.7); DrawCross(gap,gap+size*0.68); for(int i=0;i<4;i++){ bool left=i==0||i==3; int sx=left?-1:1; int sy=i<2?-1:1; DrawOpenPath(new Point(sx*(gap+size*0.75),sy*(gap+size*0.98)),new Point(sx*(gap+size*1.05),sy*(gap+size*0.98)),new Point(sx*(gap+size*1.05),sy*(gap+size*0.75)));} break;
            // Eight node squares sit 45° apart at gap+0.7·size. Each connector runs from just
            // outside the centre circle to 0.13·size short of its node, stopping just short of the
            // square's 0.1·size half-side.
            case CrosshairShape.NodeMatrix: DrawSquare(0,0,size*0.12); DrawCircle(size*0.3); for(int i=0;i<8;i++){ double a=i*Math.PI/4, r=gap+size*0.7; DrawSquare(Math.Cos(a)*r,Math.Sin(a)*r,size*0.1); DrawLine(Math.Cos(a)*size*0.32,Math.Sin(a)*size*0.32,Math.Cos(a)*(r-size*0.13),Math.Sin(a)*(r-size*0.13)); } DrawCornerBrackets(size*0.98,size*0.28); break;
            // Each diagonal mark uses three points that lie on one line perpendicular to the
            // radius, so it draws as a straight tangent bar 0.44·size long centred at
            // gap+0.88·size.
            case CrosshairShape.ArrowCorners: DrawSquare(0,0,size*0.12); DrawSquare(-gap-size*0.48,0,size*0.1);DrawSquare(gap+size*0.48,0,size*0.1);DrawSquare(0,-gap-size*0.48,size*0.1);DrawSquare(0,gap+size*0.48,size*0.1);DrawCross(size*0.16,gap+size*0.76); for(int i=0;i<4;i++){ double a=Math.PI/4+i*Math.PI/2;double x=Math.Cos(a)*(gap+size*0.88), y=Math.Sin(a)*(gap+size*0.88);DrawOpenPath(new Point(x-Math.Sin(a)*size*0.22,y+Math.Cos(a)*size*0.22),new Point(x,y),new Point(x+Math.Sin(a)*size*0.22,y-Math.Cos(a)*size*0.22));} break;
            // Thirty-six ticks sit 10° apart, and every third one, every 30°, is twice as long.
            case CrosshairShape.DialScope: DrawCircle(gap+size*0.66); DrawCircle(gap+size*0.4); DrawCross(0,gap+size*0.6); for(int i=0;i<36;i++){ double a=i*Math.PI*2/36, r=gap+size*0.76, len=i%3==0?size*0.2:size*0.1;DrawLine(Math.Cos(a)*r,Math.Sin(a)*r,Math.Cos(a)*(r+len),Math.Sin(a)*(r+len)); } break;
            // The corner brackets scale with size alone, so a large gap can push the hexagon out
            // past them.
            case CrosshairShape.HexBracket: DrawPolygon(6,gap+size*0.72,Math.PI/6);DrawCross(gap,gap+size*0.55);for(int i=0;i<4;i++){ bool left=i==0||i==3; int sx=left?-1:1; int sy=i<2?-1:1; DrawOpenPath(new Point(sx*size*0.76,sy*size*0.98),new Point(sx*size*1.02,sy*size*0.98),new Point(sx*size*1.02,sy*size*0.72));} break;
            case CrosshairShape.DiamondCircuit: DrawClosedPath(new Point(0,-gap-size*0.72),new Point(gap+size*0.72,0),new Point(0,gap+size*0.72),new Point(-gap-size*0.72,0));DrawClosedPath(new Point(0,-size*0.34),new Point(size*0.34,0),new Point(0,size*0.34),new Point(-size*0.34,0));DrawCross(gap+size*0.72,gap+size);DrawSquare(0,-gap-size*0.91,size*0.09);DrawSquare(0,gap+size*0.91,size*0.09);DrawSquare(-gap-size*0.91,0,size*0.09);DrawSquare(gap+size*0.91,0,size*0.09); break;
            // Four small circles sit on the axes at 0.34·size, and four 50° arcs leave 40°
            // openings on the outer ring.
            case CrosshairShape.PetalScope: DrawCircle(gap+size*0.72);DrawCross(gap,gap+size*0.52);for(int i=0;i<4;i++){double a=i*Math.PI/2,x=Math.Cos(a)*size*0.34,y=Math.Sin(a)*size*0.34;DrawOffsetCircle(x,y,size*0.12);}for(int i=0;i<4;i++)DrawArc(gap+size*0.56,i*90+20,50); break;
            // Small plus signs sit at the four diagonal corners, at ±(gap+0.75·size) on both axes,
            // using the same quadrant order as CornerCircle.
            case CrosshairShape.FourPlus: DrawCross(gap,gap+size);DrawCircle(Math.Max(2,gap*0.5));for(int i=0;i<4;i++){bool left=i==0||i==3; int sx=left?-1:1; int sy=i<2?-1:1; double x=sx*(gap+size*0.75), y=sy*(gap+size*0.75);DrawLine(x-size*0.12,y,x+size*0.12,y);DrawLine(x,y-size*0.12,x,y+size*0.12);} break;
            case CrosshairShape.CornerX: DrawCornerBrackets(gap+size*0.72,size*0.33);DrawLine(-size*0.3,-size*0.3,size*0.3,size*0.3);DrawLine(size*0.3,-size*0.3,-size*0.3,size*0.3);break;
            // The arc from 180° to 360° is the upper half of the circle. Its ends drop to a base
            // at 0.62·size, and seven ticks at 0.5·size reach 0.66 for even indices and 0.59 for
            // odd ones.
            case CrosshairShape.DomeRange: DrawArc(gap+size*0.7,180,180);DrawLine(-gap-size*0.7,0,-gap-size*0.7,size*0.62);DrawLine(gap+size*0.7,0,gap+size*0.7,size*0.62);DrawLine(-gap-size*0.7,size*0.62,gap+size*0.7,size*0.62);DrawCross(0,gap+size*0.42);for(int i=-3;i<=3;i++)DrawLine(i*size*0.2,size*0.5,i*size*0.2,size*(i%2==0?0.66:0.59)); break;
            // Each arrowhead steps back 0.23·size from the spoke tip and spreads 0.15·size to
            // either side, so the barbs point outward.
            case CrosshairShape.ArrowBurst: for(int i=0;i<8;i++){double a=i*Math.PI/4;double r1=gap,r2=gap+size;double ox=Math.Cos(a)*r1,oy=Math.Sin(a)*r1;double xx=Math.Cos(a)*r2,yy=Math.Sin(a)*r2;DrawLine(ox,oy,xx,yy);double px=-Math.Sin(a)*size*0.15,py=Math.Cos(a)*size*0.15;double barbx=Math.Cos(a)*size*0.23,barby=Math.Sin(a)*size*0.23;DrawOpenPath(new Point(xx-barbx+px,yy-barby+py),new Point(xx,yy),new Point(xx-barbx-px,yy-barby-py));} break;
            case CrosshairShape.NodeSquare: DrawCornerBrackets(gap+size*0.78,size*0.3);DrawCross(size*0.18,gap+size*0.64);DrawSquare(0,0,size*0.1);DrawSquare(-gap-size*0.48,0,size*0.1);DrawSquare(gap+size*0.48,0,size*0.1);DrawSquare(0,-gap-size*0.48,size*0.1);DrawSquare(0,gap+size*0.48,size*0.1); break;
            // Each triangle has its tip at gap+0.4·size and its base 0.2·size further out, so it
            // points in toward the centre.
            case CrosshairShape.OctagonArrows: DrawPolygon(8,gap+size*0.72,Math.PI/8);DrawCross(gap,gap+size*0.34);for(int i=0;i<4;i++){double a=i*Math.PI/2;double r=gap+size*0.4;double tx=Math.Cos(a)*r,ty=Math.Sin(a)*r;double r2=r+size*0.2;double px=-Math.Sin(a)*size*0.12,py=Math.Cos(a)*size*0.12;DrawClosedPath(new Point(tx,ty),new Point(Math.Cos(a)*r2+px,Math.Sin(a)*r2+py),new Point(Math.Cos(a)*r2-px,Math.Sin(a)*r2-py));} break;
            // Ticks fall at every multiple of 0.18·size along both axes. The index 0 is skipped
            // because that tick would cross the centre.
            case CrosshairShape.RangeScale: DrawCross(gap,gap+size);for(int i=-4;i<=4;i++){ if(i!=0){DrawLine(i*size*0.18,-size*0.13,i*size*0.18,size*0.13);DrawLine(-size*0.13,i*size*0.18,size*0.13,i*size*0.18);} }DrawOpenPath(new Point(-gap-size,-size*0.25),new Point(-gap-size,size*0.25),new Point(-gap-size*0.82,size*0.25));DrawOpenPath(new Point(gap+size,-size*0.25),new Point(gap+size,size*0.25),new Point(gap+size*0.82,size*0.25)); break;
            // The rounded square goes through the separate helper below and gets the centre and
            // pen passed in explicitly.
            case CrosshairShape.RoundedSquareCross: RoundedSquare(dc,pen,c,gap+size*0.72,size*0.22);DrawCross(gap,gap+size);break;
            case CrosshairShape.DiamondCross: DrawClosedPath(new Point(0,-gap-size*0.78),new Point(gap+size*0.78,0),new Point(0,gap+size*0.78),new Point(-gap-size*0.78,0));DrawCross(gap,gap+size);break;
            case CrosshairShape.BoxCircle: DrawRect(-gap-size*0.72,-gap-size*0.72,(gap+size*0.72)*2,(gap+size*0.72)*2);DrawCircle(gap+size*0.52);DrawCross(gap,gap+size);break;
            case CrosshairShape.TripleRailCircle: DrawCircle(gap+size*0.72);DrawCircle(gap+size*0.42);DrawLine(-gap-size,-size*0.1,gap+size,-size*0.1);DrawLine(-gap-size,0,gap+size,0);DrawLine(-gap-size,size*0.1,gap+size,size*0.1);break;
            case CrosshairShape.RadialWeb: DrawCircle(gap+size*0.72);DrawCircle(gap+size*0.35);DrawSpokes(12,gap+size*0.35,gap+size*0.72);DrawCross(gap+size*0.72,gap+size);break;
            case CrosshairShape.DiamondCore: DrawCircle(gap+size*0.72);DrawClosedPath(new Point(0,-size*0.28),new Point(size*0.28,0),new Point(0,size*0.28),new Point(-size*0.28,0));DrawCross(gap,gap+size);break;
            // The arcs cover 15°–75° in each quadrant, so the axes fall in the 30° openings. The
            // squares and the cross arms start at that same radius.
            case CrosshairShape.BrokenQuadrants: for(int i=0;i<4;i++)DrawArc(gap+size*0.7,i*90+15,60);DrawCross(gap+size*0.7,gap+size);for(int i=0;i<4;i++){double a=i*Math.PI/2;double x=Math.Cos(a)*(gap+size*0.7),y=Math.Sin(a)*(gap+size*0.7);DrawSquare(x,y,size*0.11);} break;
            case CrosshairShape.BoxDiamond: DrawRect(-gap-size*0.78,-gap-size*0.78,(gap+size*0.78)*2,(gap+size*0.78)*2);DrawClosedPath(new Point(0,-gap-size*0.55),new Point(gap+size*0.55,0),new Point(0,gap+size*0.55),new Point(-gap-size*0.55,0));DrawCross(gap,gap+size);break;
            case CrosshairShape.DiamondBox: DrawClosedPath(new Point(0,-gap-size),new Point(gap+size,0),new Point(0,gap+size),new Point(-gap-size,0));DrawRect(-size*0.48,-size*0.48,size*0.96,size*0.96);DrawCross(gap,gap+size);break;
            case CrosshairShape.SegmentedRing: for(int i=0;i<4;i++){DrawArc(gap+size*0.72,i*90+18,54);DrawArc(gap+size*0.52,i*90+25,40);}DrawCross(gap,gap+size);break;
            case CrosshairShape.FourBlocks: for(int i=0;i<4;i++){double a=i*90;DrawArc(gap+size*0.72,a+18,54);DrawArc(gap+size*0.53,a+24,42);}DrawCross(gap,gap+size*0.36);break;
            // Each of the three arcs is smaller and starts 90° later than the one before. All
            // three sweep more than 180°, so they take the large-arc path.
            case CrosshairShape.SpiralScope: DrawArc(gap+size*0.78,12,285);DrawArc(gap+size*0.56,102,250);DrawArc(gap+size*0.34,192,215);DrawCross(gap,gap+size);break;
            case CrosshairShape.ConcentricTarget: DrawCircle(gap+size*0.82);DrawCircle(gap+size*0.61);DrawCircle(gap+size*0.40);DrawCircle(gap+size*0.19);DrawCross(gap+size*0.82,gap+size);break;
            // Sixteen teeth sit 22.5° apart and alternate between a long and a short length.
            case CrosshairShape.GearRing: DrawCircle(gap+size*0.58);for(int i=0;i<16;i++){double a=i*Math.PI/8;double l1=gap+size*0.62,l2=gap+size*(i%2==0?0.92:0.82);DrawLine(Math.Cos(a)*l1,Math.Sin(a)*l1,Math.Cos(a)*l2,Math.Sin(a)*l2);}DrawCross(gap,gap+size*0.38);break;
            case CrosshairShape.TripleRingX: DrawCircle(gap+size*0.82);DrawCircle(gap+size*0.60);DrawCircle(gap+size*0.38);DrawLine(-size*0.22,-size*0.22,size*0.22,size*0.22);DrawLine(size*0.22,-size*0.22,-size*0.22,size*0.22);break;
            // Any shape value not listed above draws the Classic cross.
            default: DrawCross(gap,gap+size);break;
        }
        // These three shapes are excluded because their own case already draws the default dot at
        // the centre. The extra dot is drawn in both passes, so it gets the same outline as the
        // shape.
        if (s.ShowCenterDot && s.Shape is not CrosshairShape.Dot and not CrosshairShape.DotRing and not CrosshairShape.BoxDot) DrawDot();
    }
    /// <summary>
    /// Builds the same centred square as DrawSquare, with equal x and y corner radii, stroked and
    /// left unfilled.
    /// </summary>
    private static void RoundedSquare(DrawingContext dc, Pen pen, Point center, double halfSize, double cornerRadius) => dc.DrawRoundedRectangle(null, pen, new Rect(center.X - halfSize, center.Y - halfSize, halfSize * 2, halfSize * 2), cornerRadius, cornerRadius);
}
