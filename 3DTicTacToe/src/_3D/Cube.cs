/*
 * A WPF 3D cube whose mesh is the "CubeMesh" entry of a resource dictionary that is loaded once
 * for the class. Position and SideLength changes are not applied directly; each change appends a
 * new transform to one Transform3DGroup, so the cube's placement is the combined result of every
 * change made so far. Material is copied onto the inner GeometryModel3D. The constructor builds
 * the model and transform group first, because the change callbacks add to that group.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace _3DTicTacToe._3D
{
    sealed class Cube : ModelVisual3D
    {
        private readonly GeometryModel3D mGeoModel;
        private readonly Transform3DGroup mTrGroup;

        public static readonly DependencyProperty MaterialProperty;
        public static readonly DependencyProperty SideLengthProperty;
        public static readonly DependencyProperty PositionProperty;

        static Cube()
        {
            MaterialProperty = GeometryModel3D.MaterialProperty.AddOwner(typeof (Cube), 
                                                                         new PropertyMetadata(null, 
                                                                                              MaterialChanged));

            SideLengthProperty = DependencyProperty.Register("SideLength", 
                                                     typeof (double), 
                                                     typeof (Cube), 
                                                     new PropertyMetadata(1d, SideLengthChanged));

            PositionProperty = DependencyProperty.Register("Position", 
                                                           typeof (Point3D), 
                                                           typeof (Cube), 
                                                           new PropertyMetadata(new Point3D(0, 
                                                                                            0, 
                                                                                            0), PositionChanged));

            _Resources = new ResourceDictionary {Source = new Uri("/3DTicTacToe;component/3D/3DResources.xaml",
                                                                 UriKind.RelativeOrAbsolute)};
        }

        private static void PositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cube = (Cube) d;
            // Only the change since the last value is appended; for example, a move from (0,0,0)
            // to (2,0,0) adds a translation of (2,0,0), and the earlier transforms stay in the
            // group.
            var diff = ((Point3D) e.NewValue) - ((Point3D) e.OldValue);
            var translateTransform = new TranslateTransform3D(diff);
            cube.mTrGroup.Children.Add(translateTransform);
        }

        private static void SideLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cube = (Cube) d;
            // Works out to new/old; for example, going from 1 to 2 gives 1/(1/2) = 2, which
            // doubles the current size. The scale is centered on the current Position.
            var diff = 1d/(((double) e.OldValue)/((double) e.NewValue));
            var scaleTransform = new ScaleTransform3D(new Vector3D(diff, diff, diff), cube.Position);
            cube.mTrGroup.Children.Add(scaleTransform);
        }

        private static void MaterialChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cube = (Cube) d;
            if (e.Property == MaterialProperty)
            {
                cube.mGeoModel.Material = e.NewValue as Material;
            }
        }

        /// <summary>
        /// Returns null if the resource is not a MeshGeometry3D.
        /// </summary>
        private static MeshGeometry3D GenerateGeometry()
        {
            return _Resources["CubeMesh"] as MeshGeometry3D;
        }

        public Point3D Position
        {
            get { return (Point3D) GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public double SideLength
        {
            get { return (double) GetValue(SideLengthProperty); }
            set { SetValue(SideLengthProperty, value); }
        }

        public Material Material
        {
            get { return (Material) GetValue(MaterialProperty); }
            set { SetValue(MaterialProperty, value); }
        }

        private static readonly ResourceDictionary _Resources;

        public Cube() : this(1, new Point3D(0, 0, 0))
        {
        }

        public Cube(double sideLength, Point3D position)
        {
            mGeoModel = new GeometryModel3D(GenerateGeometry(), null);
            mTrGroup = new Transform3DGroup();
            mGeoModel.Transform = mTrGroup;
            Content = mGeoModel;

            // SideLength is set before Position, so a scale added here is centered on the default
            // (0,0,0). A value equal to the default (1 or the origin) does not raise a change, so
            // it adds no transform.
            SideLength = sideLength;
            Position = position;
        }
    }
}
