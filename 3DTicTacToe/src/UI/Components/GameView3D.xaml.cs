/*
 * Draws the board as a WPF 3D scene, which the user turns by dragging and zooms with the wheel. A
 * piece is a cube for player one and a ball otherwise. It is placed by mapping each board index to
 * one of four evenly spaced coordinates. A half-opacity preview piece is kept apart so it can be
 * replaced or removed before a real piece lands. Each drag move appends a small rotation to the
 * model's transform group, so turns add up until ResetCameraRotation replaces the group.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using _3DTicTacToe._3D;

namespace _3DTicTacToe.UI.Components
{
    internal partial class GameView3D : UserControl
    {
        private bool mMouseDown;
        private Point mLastMousePosition;
        /// <summary>
        /// Holds only the latest preview; UpdatePreview removes the previous one before creating a
        /// new one.
        /// </summary>
        private ModelVisual3D mPreviewModel;

        public GameView3D()
        {
            InitializeComponent();
            // MouseMove casts Transform to Transform3DGroup, so it has to be a group from
            // construction onward.
            model.Transform = new Transform3DGroup();
        }

        public void UpdatePreview(Triple point, Color color, bool isPlayerOne)
        {
            ClearPreview();
            mPreviewModel = CreatePiece(point, CreateMaterial(color, 0.5), isPlayerOne);
            model.Children.Add(mPreviewModel);
        }

        public void UpdateGameView(Triple point, Color color, bool isPlayerOne)
        {
            ClearPreview();
            model.Children.Add(CreatePiece(point, CreateMaterial(color, 0.8), isPlayerOne));
        }

        public void ClearPreview()
        {
            // mPreviewModel is not cleared here, so after a real piece is placed a later call
            // looks for a model that is no longer a child.
            model.Children.Remove(mPreviewModel);
        }

        public void ClearField()
        {
            // Removes the preview too, since it is just another child of the model.
            model.Children.Clear();
        }

        public void ResetCameraRotation()
        {
            model.Transform = new Transform3DGroup();
        }

        public void ResetCameraZoom()
        {
            // Puts the camera back on the negative Y axis, 260 units from the board's centre.
            camera.Position = new Point3D(0, -260, 0);
        }

        private static ModelVisual3D CreatePiece(Triple point, Material material, bool isPlayerOne)
        {
            Point3D position = Compute3DPositions(point);
            if (isPlayerOne)
            {
                return new Cube(35, position) { Material = material };
            }
            return new Ball(40, position) { Material = material };
        }

        private static Material CreateMaterial(Color color, double opacity)
        {
            var colorBrush = new SolidColorBrush(color) { Opacity = opacity };
            var specularBrush = new SolidColorBrush(Colors.Silver) { Opacity = opacity };

            var group = new MaterialGroup();
            group.Children.Add(new DiffuseMaterial(colorBrush));
            group.Children.Add(new SpecularMaterial(specularBrush, 5));
            return group;
        }

        private static Point3D Compute3DPositions(Triple triple)
        {
            // Y and Z are negated. For example, the triple (0, 1, 3) becomes (-75, 25, -75).
            return new Point3D(ToCoordinate(triple.Item1), -ToCoordinate(triple.Item2), -ToCoordinate(triple.Item3));
        }

        private static int ToCoordinate(int index)
        {
            // Indices 0, 1, 2 and 3 map to -75, -25, 25 and 75: steps of 50 centred on the origin.
            // Any other index also gives 75.
            return index == 0 ? -75 : index == 1 ? -25 : index == 2 ? 25 : 75;
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            mMouseDown = true;
            Point position = Mouse.GetPosition(this);
            // Stores the position with the origin at the centre and Y pointing up, matching what
            // MouseMove computes.
            mLastMousePosition = new Point(position.X - viewport.ActualWidth / 2, viewport.ActualHeight / 2 - position.Y);
        }

        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            mMouseDown = false;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            mMouseDown = false;
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only the sign of Delta is used, so each wheel event moves the camera 5 units along Y
            // (100 × 1 / 20). A positive delta moves it toward the board.
            camera.Position = new Point3D(camera.Position.X, camera.Position.Y + 100 * Math.Sign(e.Delta) / 20.0, camera.Position.Z);
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!mMouseDown)
            {
                return;
            }

            Point position = Mouse.GetPosition(this);
            var current = new Point(position.X - ActualWidth / 2, ActualHeight / 2 - position.Y);

            double dx = current.X - mLastMousePosition.X;
            double dy = current.Y - mLastMousePosition.Y;
            double distance = Math.Sqrt(dx * dx + dy * dy);

            // Turns the drag direction by π/2 and lays it in the X–Z plane. A drag straight right
            // gives angle 0, then π/2, then an axis of about (0, 0, 4).
            double axisAngle = GetDirectionAngle(dx, dy, distance) + Math.PI / 2;
            var axis = new Vector3D(Math.Cos(axisAngle) * 4, 0, Math.Sin(axisAngle) * 4);
            // Converts 0.02 radians per pixel to degrees, which Quaternion expects; a 50-pixel
            // move gives about 57.3°.
            double rotation = 0.02 * distance * 180 / Math.PI;

            var transforms = model.Transform as Transform3DGroup;
            var quaternion = new QuaternionRotation3D(new Quaternion(axis, rotation));
            // Each move adds another child, so the group keeps growing while the user drags.
            transforms.Children.Add(new RotateTransform3D(quaternion));

            // Updating the last position makes each rotation relative to the previous move rather
            // than to the press.
            mLastMousePosition = current;
        }

        private static double GetDirectionAngle(double dx, double dy, double distance)
        {
            // The axis cases are handled before Asin. A zero-length move returns 0.
            if (dx == 0 || dy == 0)
            {
                if (dx == 0 && dy != 0)
                {
                    return dy > 0 ? Math.PI / 2 : Math.PI * 1.5;
                }
                if (dx != 0 && dy == 0)
                {
                    return dx > 0 ? 0 : Math.PI;
                }
                return 0;
            }

            // This reference angle is in [0, π/2]. The branches below turn it into the angle of
            // the drag's own quadrant.
            double angle = Math.Asin(Math.Abs(dy) / distance);
            // For example, dx = -3, dy = 4, distance 5: Asin(0.8) ≈ 0.927, and the second quadrant
            // gives π − 0.927 ≈ 2.214.
            if (dx < 0 && dy > 0)
            {
                angle = Math.PI - angle;
            }
            else if (dx < 0 && dy < 0)
            {
                angle += Math.PI;
            }
            else if (dx > 0 && dy < 0)
            {
                angle = Math.PI * 2 - angle;
            }
            return angle;
        }
    }
}
