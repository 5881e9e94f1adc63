/*
 * Shows a 3D scene of fitted sample points and an ellipsoid, with a camera that orbits the origin
 * when the mouse is dragged and zooms with the wheel. The camera's transform is a translation
 * along X followed by a quaternion rotation about the origin. The mouse handlers change those two
 * transform objects in place, and a spotlight is moved to the camera's rotated position so the lit
 * side follows the view. Callers add points one at a time and draw a fitted ellipsoid with axes
 * and scale labels; nothing here removes earlier visuals.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;

namespace SydeNex
{
    /// <summary>
    /// _3DFittingViewer.xaml 的交互逻辑
    /// </summary>
    public partial class _3DFittingViewer : UserControl
    {
        /// <summary>
        /// Every point passed to Add_Fitting_Point, in call order; here it only grows.
        /// </summary>
        private List<Point3D> Fit_Points;
        PointsVisual3D Fitting_points;
        /// <summary>
        /// Half the span of the backdrop grids; it stays 50 until Edit_Vision sets it.
        /// </summary>
        private double Vision_Size = 50;
        public _3DFittingViewer()
        {
            InitializeComponent();

            // Children of a Transform3DGroup apply in order, so the camera is first pushed 100
            // units out along X and then swung around the origin by the quaternion. Keeping both
            // transforms in fields lets distance and orientation change separately. The identity
            // quaternion (0,0,0,1) starts the camera on the +X axis.
            Transform3DGroup cameraTransformGroup = new Transform3DGroup();
            camera_Translate_trans = new TranslateTransform3D(new Vector3D(100, 0, 0	));
            camera_Rotation_Quat_trans = new QuaternionRotation3D(new Quaternion(0, 0, 0, 1));

            cameraTransformGroup.Children.Add(camera_Translate_trans);
            cameraTransformGroup.Children.Add(new RotateTransform3D(camera_Rotation_Quat_trans));

            Viewport3D_main_Camera.Transform = cameraTransformGroup;
            Fit_Points = new List<Point3D>();

        }

        #region ==========3DViewer摄像机控制变量==========
        private QuaternionRotation3D camera_Rotation_Quat_trans;
        private TranslateTransform3D camera_Translate_trans;

        private bool camera_rotating;
        private Point camera_rotation_start_point;

        /// <summary>
        /// Acts only during a left-button drag. Each event turns the camera by the movement since
        /// the previous event and then stores the current point, so the turns add up over the drag.
        /// </summary>
        private void Viewport3D_main_MouseMove(object sender, MouseEventArgs e)
        {
            if (camera_rotating)
            {
              
                Point pt = e.GetPosition(Viewport3D_main);
                Vector delta = pt - camera_rotation_start_point;
                camera_rotation_start_point = pt;
               
                // A horizontal drag turns the camera about Z. WPF's axis-angle constructor takes
                // degrees, so a 30-pixel move in a 600-pixel-wide view gives -300*30/600 = -15
                // degrees.
                camera_Rotation_Quat_trans.Quaternion = new Quaternion(new Vector3D(0, 0, 1), -300 * delta.X / Viewport3D_main.ActualWidth) * (camera_Rotation_Quat_trans.Quaternion);
                
                // A vertical drag pitches about the camera's own Y axis. The increment is in
                // radians, 2π per full viewport height, and Quaternion_Integral applies it as a
                // small-step update rather than an exact rotation.
                camera_Rotation_Quat_trans.Quaternion = Quaternion_Integral(camera_Rotation_Quat_trans.Quaternion, new Vector3D(0, -2 * Math.PI * delta.Y / Viewport3D_main.ActualHeight, 0));
                
                // In its local frame the camera always looks back along -X toward the origin with
                // Z up; the transform does the rotating.
                Viewport3D_main_Camera.LookDirection = new Vector3D(-1, 0, 0);
                Viewport3D_main_Camera.UpDirection = new Vector3D(0, 0, 1);

                // The spotlight sits at the camera's world position, the X offset rotated by the
                // same quaternion, and points at the origin.
                Main_SpotLight.Position = Quaternion_Rotate(camera_Rotation_Quat_trans.Quaternion, new Vector3D(camera_Translate_trans.OffsetX, 0, 0)).ToPoint3D();
                Main_SpotLight.Direction = new Vector3D(-Main_SpotLight.Position.X, -Main_SpotLight.Position.Y, -Main_SpotLight.Position.Z);
               

            }
        }

        private void Viewport3D_main_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
            if (!camera_rotating)
            {
                // Capturing the mouse keeps move and button-up events arriving even when the
                // pointer leaves the viewport, so the drag still ends.
                Viewport3D_main.CaptureMouse();
                camera_rotating = true;

                camera_rotation_start_point = e.GetPosition(Viewport3D_main);
               
            }
        }

        private void Viewport3D_main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            camera_rotating = false;
            Viewport3D_main.ReleaseMouseCapture();

        }

        /// <summary>
        /// A standard wheel notch reports a Delta of ±120, so each notch moves the camera 12 units;
        /// scrolling forward (positive Delta) brings it closer.
        /// </summary>
        private void Viewport3D_main_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double nowDis = -e.Delta;
            // Distance is held near 20..150, and outside that band only steps back toward it are
            // accepted. The test uses the value before the step, so one notch can overshoot: from
            // 25, a forward notch lands at 13, after which only backward notches are accepted.
            if ((camera_Translate_trans.OffsetX <= 20 && nowDis > 0) || (camera_Translate_trans.OffsetX > 20 && camera_Translate_trans.OffsetX < 150) || (camera_Translate_trans.OffsetX >= 150 && nowDis < 0))
            {

                camera_Translate_trans.OffsetX += nowDis * 0.1;
                // Only the position needs updating: a new distance keeps the light on the same ray
                // from the origin, so the earlier direction still points at the origin.
                Main_SpotLight.Position = Quaternion_Rotate(camera_Rotation_Quat_trans.Quaternion, new Vector3D(camera_Translate_trans.OffsetX, 0, 0)).ToPoint3D();
               
            }
        }

        /// <summary>
        /// First-order quaternion integration: adds half of quat multiplied on the right by the
        /// pure quaternion (0, delta_angle0), which is a turn in the rotated frame, then
        /// normalizes. The result is exact only for small angles, but normalizing keeps it a unit
        /// quaternion.
        /// </summary>
        private Quaternion Quaternion_Integral(Quaternion quat, Vector3D delta_angle0)
        {
            Quaternion q = new Quaternion();
            q.W = quat.W + 0.5 * (-quat.X * delta_angle0.X - quat.Y * delta_angle0.Y - quat.Z * delta_angle0.Z);
            q.X = quat.X + 0.5 * (quat.W * delta_angle0.X + quat.Y * delta_angle0.Z - quat.Z * delta_angle0.Y);
            q.Y = quat.Y + 0.5 * (quat.W * delta_angle0.Y - quat.X * delta_angle0.Z + quat.Z * delta_angle0.X);
            q.Z = quat.Z + 0.5 * (quat.W * delta_angle0.Z + quat.X * delta_angle0.Y - quat.Y * delta_angle0.X);
            q.Normalize();
            return q;
        }

        /// <summary>
        /// Rotates vec by the matrix built from quat's components. The matrix is a pure rotation
        /// only for a unit quaternion, which the camera quaternion is once Quaternion_Integral has
        /// normalized it.
        /// </summary>
        private Vector3D Quaternion_Rotate(Quaternion quat, Vector3D vec)
        {
            double q0q0 = quat.W * quat.W;
            double q1q1 = quat.X * quat.X;
            double q2q2 = quat.Y * quat.Y;
            double q3q3 = quat.Z * quat.Z;
            double q0q1 = quat.W * quat.X;
            double q0q2 = quat.W * quat.Y;
            double q0q3 = quat.W * quat.Z;
            double q1q2 = quat.X * quat.Y;
            double q1q3 = quat.X * quat.Z;
            double q2q3 = quat.Y * quat.Z;
            Vector3D vec_out = new Vector3D((q0q0 + q1q1 - q2q2 - q3q3) * vec.X + (2 * q1q2 - 2 * q0q3) * vec.Y + (2 * q0q2 + 2 * q1q3) * vec.Z,
                (2 * q0q3 + 2 * q1q2) * vec.X + (q0q0 - q1q1 + q2q2 - q3q3) * vec.Y + (2 * q2q3 - 2 * q0q1) * vec.Z,
                (2 * q1q3 - 2 * q0q2) * vec.X + (2 * q0q1 + 2 * q2q3) * vec.Y + (q0q0 - q1q1 - q2q2 + q3q3) * vec.Z);
            return vec_out;
        }

        /// <summary>
        /// The transpose of Quaternion_Rotate's matrix; for a unit quaternion it applies the
        /// inverse rotation.
        /// </summary>
        private Vector3D Quaternion_reverse_Rotate(Quaternion quat, Vector3D vec)
        {
            double q0q0 = quat.W * quat.W;
            double q1q1 = quat.X * quat.X;
            double q2q2 = quat.Y * quat.Y;
            double q3q3 = quat.Z * quat.Z;
            double q0q1 = quat.W * quat.X;
            double q0q2 = quat.W * quat.Y;
            double q0q3 = quat.W * quat.Z;
            double q1q2 = quat.X * quat.Y;
            double q1q3 = quat.X * quat.Z;
            double q2q3 = quat.Y * quat.Z;
            Vector3D vec_out = new Vector3D((q0q0 + q1q1 - q2q2 - q3q3) * vec.X + (2 * q0q3 + 2 * q1q2) * vec.Y + (2 * q1q3 - 2 * q0q2) * vec.Z,
                (2 * q1q2 - 2 * q0q3) * vec.X + (q0q0 - q1q1 + q2q2 - q3q3) * vec.Y + (2 * q0q1 + 2 * q2q3) * vec.Z,
                (2 * q0q2 + 2 * q1q3) * vec.X + (2 * q2q3 - 2 * q0q1) * vec.Y + (q0q0 - q1q1 - q2q2 + q3q3) * vec.Z);
            return vec_out;
        }
        #endregion

        /// <summary>
        /// Each grid sits at -Vision_Size on its own axis and spans 2·Vision_Size. For Size 50,
        /// Vision_Size becomes 60, so the grids sit 60 units back and are 120 long.
        /// </summary>
        private void Edit_Vision(double Size)
        {
            Vision_Size = Size*1.2;
            Grid_X.Center = new Point3D(-Vision_Size, 0, 0);
            Grid_X.Length = Vision_Size * 2;
            Grid_Y.Center = new Point3D(0, -Vision_Size, 0);
            Grid_Y.Length = Vision_Size * 2;
            Grid_Z.Center = new Point3D(0, 0, -Vision_Size);
            Grid_Z.Length = Vision_Size * 2;
        }

        /// <summary>
        /// Marks the point with a red cube 2 units on a side centred on it; duplicate points are
        /// stored and drawn again.
        /// </summary>
        public void Add_Fitting_Point(Point3D point)
        {
            Fit_Points.Add(point);
            BoxVisual3D point_box = new BoxVisual3D();
            point_box.Material = new DiffuseMaterial(Brushes.Red);
            point_box.Center = point;
            point_box.Width = point_box.Length = point_box.Height = 2;

            Viewport3D_main.Children.Add(point_box);
        }

        public void Draw_External_Fitting_Ellipsoid(Point3D center,double radiusX,double radiusY,double radiusZ)
        {
            // An alpha of 20 out of 255 keeps the ellipsoid faint, so points inside it stay
            // visible.
            Color ellipsoid_Color = Color.FromArgb(20, 0, 255, 0);
            SolidColorBrush ellipsoid_Brush = new SolidColorBrush(ellipsoid_Color);
            EllipsoidVisual3D External_Fit_Ellipsoid = new EllipsoidVisual3D();
            External_Fit_Ellipsoid.Center = center;
            External_Fit_Ellipsoid.Material = new DiffuseMaterial(ellipsoid_Brush);
            External_Fit_Ellipsoid.RadiusX = radiusX;
            External_Fit_Ellipsoid.RadiusY = radiusY;
            External_Fit_Ellipsoid.RadiusZ = radiusZ;
            Viewport3D_main.Children.Add(External_Fit_Ellipsoid);

            // An axes marker with 10-unit arrows, as a size reference next to the labels.
            CoordinateSystemVisual3D center_visual = new CoordinateSystemVisual3D();
            center_visual.ArrowLengths = 10;
            Viewport3D_main.Children.Add(center_visual);

            // Scale labels "10" and "20" at Y 10 and 20, with X and Z at -25; billboard text turns
            // to face the camera.
            BillboardTextGroupVisual3D textGroup = new BillboardTextGroupVisual3D();
            BillboardTextItem item;
            item = new BillboardTextItem();
            item.Position =new Point3D(-25,10,-25);
            item.Text = "10";
            textGroup.BorderBrush = Brushes.Black;
            textGroup.FontSize = 10;
            textGroup.Items = new List<BillboardTextItem>();
            textGroup.Items.Add(item);
            Viewport3D_main.Children.Add(textGroup);
            item = new BillboardTextItem();
            item.Position = new Point3D(-25, 20, -25);
            item.Text = "20";
            textGroup.Items.Add(item);
            // Adding to the list raises no change, so the group is handed a new list holding both
            // labels, and is rebuilt with the second one too.
            textGroup.Items = new List<BillboardTextItem>(textGroup.Items);
            textGroup.IsEnabled = true;

            // A separate billboard with the same text and position as the group's first label.
            BillboardTextVisual3D textVisual = new BillboardTextVisual3D();
            textVisual.Position = new Point3D(-25, 10, -25);
            textVisual.Text = "10";

            Viewport3D_main.Children.Add(textVisual);
        }

    }
}
