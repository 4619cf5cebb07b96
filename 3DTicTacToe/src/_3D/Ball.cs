/*
 * A WPF 3D sphere. Its mesh is built once per ball as a unit sphere centred on the origin.
 * Position and Radius are dependency properties. Their change callbacks do not rebuild the mesh;
 * each one appends another transform to a Transform3DGroup on the model, so the effects build up
 * over time. Material is shared with GeometryModel3D's own property and copied onto the inner
 * model.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace _3DTicTacToe._3D
{
    internal sealed class Ball : ModelVisual3D
    {
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof (Point3D), typeof (Ball),
                new PropertyMetadata(new Point3D(0, 0, 0), PositionChanged));

        /// <summary>
        /// The only model this ball renders. It is assigned to Content, so its Transform is the
        /// group that the callbacks cast to.
        /// </summary>
        private readonly GeometryModel3D mGeoModel;

        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof (double), typeof (Ball), new PropertyMetadata(1.0, RadiusChanged));

        /// <summary>
        /// AddOwner reuses GeometryModel3D's Material property. The callback only mirrors the value
        /// onto mGeoModel.
        /// </summary>
        public static readonly DependencyProperty MaterialProperty =
            GeometryModel3D.MaterialProperty.AddOwner(typeof (Ball), new PropertyMetadata(MaterialChanged));

        public Point3D Position
        {
            get { return (Point3D) GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public double Radius
        {
            get { return (double) GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        public Material Material
        {
            get { return (Material) GetValue(MaterialProperty); }
            set { SetValue(MaterialProperty, value); }
        }

        public Ball()
            : this(1, new Point3D(0, 0, 0))
        {
        }

        public Ball(double radius, Point3D position)
        {
            mGeoModel = new GeometryModel3D {Geometry = Tessellate()};
            Content = mGeoModel;
            // This must come before Position and Radius are set. The callbacks cast Transform to
            // Transform3DGroup, and the model's default transform is not a group, so that cast
            // would fail without this line.
            Content.Transform = new Transform3DGroup();

            // The callback runs only when the value differs from the default (0,0,0). A ball
            // placed at the origin gets no translation.
            Position = position;
            Radius = radius;
        }

        #region Event Handling

        private static void MaterialChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ball = (Ball) d;

            if (e.Property == MaterialProperty)
            {
                // The as cast passes null to the model for anything that is not a Material.
                ball.mGeoModel.Material = e.NewValue as Material;
            }
        }

        private static void PositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ball = (Ball) d;
            var newPosition = (Point3D) e.NewValue;
            var oldPosition = (Point3D) e.OldValue;

            // Only the difference from the old position is appended. The group sums all deltas, so
            // the net offset equals Position.
            var translation = newPosition - oldPosition;
            var translate = new TranslateTransform3D(translation);

            ((Transform3DGroup) ball.mGeoModel.Transform).Children.Add(translate);
        }

        private static void RadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ball = (Ball) d;

            // This reduces to 0.5 × new / old. For example, going from the default 1.0 to 2 gives
            // a factor of 1. The scale is centred on the current Position.
            var scale = 0.5*(1/((double) e.OldValue/(double) e.NewValue));
            var radius = new ScaleTransform3D(new Vector3D(scale, scale, scale), ball.Position);

            ((Transform3DGroup) ball.mGeoModel.Transform).Children.Add(radius);
        }

        #endregion

        /// <summary>
        /// Gives a point on the unit sphere at height y (from -1 to 1) and angle t. The ring radius
        /// h is √(1−y²), so y=0 gives h=1 and the poles give h=0.
        /// </summary>
        private static Point3D GetPosition(double t, double y)
        {
            var h = Math.Sqrt(1 - (y*y));
            var x = h*Math.Cos(t);
            var z = h*Math.Sin(t);

            return new Point3D(x, y, z);
        }

        private static Vector3D GetNormal(double t, double y)
        {
            // On a unit sphere centred at the origin, the outward normal equals the position
            // vector.
            return (Vector3D) GetPosition(t, y);
        }

        private static Point GetTextureCoordinate(double t, double y)
        {
            var textureTransform = new Matrix();
            // This maps t from 0 to 2π onto u from 0 to 1, and y from -1 to 1 onto v from 0.5 to
            // -0.5.
            textureTransform.Scale((1/(2*Math.PI)), -0.5);
            var point = new Point(t, y);
            point *= textureTransform;
            return point;
        }

        private static Geometry3D Tessellate()
        {
            var mGeometry = new MeshGeometry3D();
            // There are 33 rings from y=-1 to y=1 in steps of 0.0625, and 33 points per ring.
            // Point j=32 repeats j=0 at t=2π, so the texture seam reaches u=1. That makes 1089
            // vertices in all.
            for (var i = 0; i <= 32; i++)
            {
                var y = -1 + (i*0.0625);
                for (var j = 0; j <= 32; j++)
                {
                    var t = j*(2*Math.PI/32);
                    mGeometry.Positions.Add(GetPosition(t, y));
                    mGeometry.Normals.Add(GetNormal(t, y));
                    mGeometry.TextureCoordinates.Add(GetTextureCoordinate(t, y));
                }
            }

            for (var i = 0; i < 32; i++)
            {
                for (var j = 0; j < 32; j++)
                {
                    var n0 = j;
                    var n1 = j + 1;
                    // Ring i starts at vertex index i×33. Each quad between two rings becomes two
                    // triangles, giving 2048 triangles.
                    var y0 = i*33;
                    var y1 = (i + 1)*33;

                    mGeometry.TriangleIndices.Add(n0 + y0);
                    mGeometry.TriangleIndices.Add(n0 + y1);
                    mGeometry.TriangleIndices.Add(n1 + y0);

                    mGeometry.TriangleIndices.Add(n1 + y0);
                    mGeometry.TriangleIndices.Add(n0 + y1);
                    mGeometry.TriangleIndices.Add(n1 + y1);
                }
            }

            // Freezing makes the mesh read-only. Later changes go only through the model's
            // transform group.
            mGeometry.Freeze();

            return mGeometry;
        }
    }
}
