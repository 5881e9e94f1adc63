/*
 * Builds and drives a WPF 3D attitude view. The constructor loads embedded 3DS models through
 * HelixToolkit's StudioReader, places them in Viewport3D_main with transform groups and starts
 * endless spin and sway animations. The drone body and the four jiang visuals share one rotation
 * instance and one translation instance, so set_Attitude and set_VelocityENU move the whole
 * assembly together while the text fields show roll, pitch, yaw and vertical speed. The mouse drag
 * and wheel handlers orbit and zoom the camera and also move Main_SpotLight to the camera's offset
 * point, aimed at the origin. The quaternion helpers supply the rotation math for these handlers.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;

namespace SydeNex
{
    /// <summary>
    /// Interaction logic for AttitudeDisplayer.xaml
    /// </summary>
    public partial class AttitudeDisplayer : UserControl
    {
        /// <summary>
        /// Per-jiang arrays of four, indexed by corner: 0 at (+10.9, +10.9), 1 at (-10.9, +10.9), 2
        /// at (-10.9, -10.9), 3 at (+10.9, -10.9).
        /// </summary>
        private TranslateTransform3D[] jiang_TranslateTransform3D;
        private RotateTransform3D[] jiang_RotateTransform3D;
        /// <summary>
        /// The animated angle objects; each one spins its jiang about the local Z axis before the
        /// corner offset is applied.
        /// </summary>
        private AxisAngleRotation3D[] jiang_Rotation;
        private DoubleAnimation[] jiang_Animation;
        /// <summary>
        /// One instance is added to the drone's group and to every jiang group, so a single
        /// assignment in set_Attitude turns all five visuals.
        /// </summary>
        private RotateTransform3D drone_Rotation;
        /// <summary>
        /// Also shared by the drone and all jiang groups; set_VelocityENU writes only its OffsetZ.
        /// </summary>
        private TranslateTransform3D drone_translate;
        /// <summary>
        /// The camera orbit; the drag handler replaces its Quaternion in place, so the
        /// RotateTransform3D built around it in the constructor picks up each change.
        /// </summary>
        private QuaternionRotation3D camera_Rotation_Quat_trans;
        /// <summary>
        /// OffsetX is the camera distance along the local X axis before the orbit rotation; the
        /// wheel handler changes it.
        /// </summary>
        private TranslateTransform3D camera_Translate_trans;
        /// <summary>
        /// Set on left button down and cleared on left button up; MouseMove does nothing while it
        /// is false.
        /// </summary>
        private bool camera_rotating;
        /// <summary>
        /// Overwritten on every move, so each move event sees only the delta since the previous
        /// event.
        /// </summary>
        private Point camera_rotation_start_point;
        /// <summary>
        /// The order of the sections matters only in that drone_Rotation and drone_translate must
        /// exist before the jiang groups append them.
        /// </summary>
        public AttitudeDisplayer()
        {
            InitializeComponent();
            var reader = new StudioReader();
            ////////////////////////////Drone
            Stream obj_str = Assembly.GetExecutingAssembly().GetManifestResourceStream("SydeNex.Models3D.drone.3DS");
            Model3DGroup drone_model = reader.Read(obj_str);
            Viewport3D_main.Foreground = new VisualBrush();//是的视图对所以图片不透明
            ModelVisual3D drone_visual = new ModelVisual3D();
            drone_visual.Content = drone_model;
            Viewport3D_main.Children.Add(drone_visual);
            Transform3DGroup drone_trans = new Transform3DGroup();
            // Starts at the identity quaternion (W = 1); set_Attitude replaces its Rotation later.
            drone_Rotation = new RotateTransform3D(new QuaternionRotation3D(new Quaternion(0, 0, 0, 1)));
            drone_translate = new TranslateTransform3D(new Vector3D(0, 0, 0));
            drone_trans.Children.Add(drone_Rotation);
            drone_trans.Children.Add(drone_translate);
            // The transform goes on the model group, not on drone_visual, so
            // drone_visual.Transform stays free.
            drone_model.Transform = drone_trans;

            ////////////////////////////jiang1


            jiang_TranslateTransform3D = new TranslateTransform3D[4];
            jiang_RotateTransform3D = new RotateTransform3D[4];
            jiang_Rotation = new AxisAngleRotation3D[4];
            jiang_Animation = new DoubleAnimation[4];


            Transform3DGroup jiang_trans;


            obj_str = Assembly.GetExecutingAssembly().GetManifestResourceStream("SydeNex.Models3D.jiang1.3DS");
            reader = new StudioReader();
            Model3DGroup jiang_model1 = reader.Read(obj_str);
            ModelVisual3D jiang_visual1 = new ModelVisual3D();
            jiang_visual1.Content = jiang_model1.Clone();
            // Each jiang group first spins about the local Z axis, then moves to its corner, then
            // takes the drone attitude and height. With the spin applied after the offset, the
            // jiang would orbit the origin instead of turning in place.
            jiang_TranslateTransform3D[0] = new TranslateTransform3D(10.9, 10.9, 1.8);
            jiang_Rotation[0] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_RotateTransform3D[0] = new RotateTransform3D(jiang_Rotation[0]);
            jiang_trans = new Transform3DGroup();
            jiang_trans.Children.Add(jiang_RotateTransform3D[0]);//jiang要与原坐标系Z轴平行
            jiang_trans.Children.Add(jiang_TranslateTransform3D[0]);//移动达到适当位置
            jiang_visual1.Transform = jiang_trans;
            // TimeSpan counts 100 ns ticks: 8 * 100 * 10000 = 8,000,000 ticks = 0.8 s per full
            // turn.
            jiang_Animation[0] = new DoubleAnimation(0.0, 360.0, new Duration(new TimeSpan(8 * 100 * 10000)));
            jiang_Animation[0].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[0].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[0]);
            // Appending the shared drone transforms last rotates the already placed jiang about
            // the drone's origin and then lifts it with the drone.
            jiang_trans.Children.Add(drone_Rotation);//move to the aircraft
            jiang_trans.Children.Add(drone_translate);

            ////////////////////////////jiang3

            ModelVisual3D jiang_visual3 = new ModelVisual3D();
            // visual1 received a clone of this group, and visual3 receives the loaded group
            // itself.
            jiang_visual3.Content = jiang_model1;
            jiang_Rotation[2] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_TranslateTransform3D[2] = new TranslateTransform3D(-10.9, -10.9, 1.8);
            jiang_RotateTransform3D[2] = new RotateTransform3D(jiang_Rotation[2]);
            jiang_trans = new Transform3DGroup();
            jiang_trans.Children.Add(jiang_RotateTransform3D[2]);//jiang要与原坐标系Z轴平行
            jiang_trans.Children.Add(jiang_TranslateTransform3D[2]);//移动达到适当位置
            jiang_visual3.Transform = jiang_trans;
            jiang_Animation[2] = new DoubleAnimation(0.0, 360.0, new Duration(new TimeSpan(8 * 100 * 10000)));
            jiang_Animation[2].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[2].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[2]);
            jiang_trans.Children.Add(drone_Rotation);//move to the aircraft
            jiang_trans.Children.Add(drone_translate);

            Viewport3D_main.Children.Add(jiang_visual1);
            Viewport3D_main.Children.Add(jiang_visual3);

            ////////////////////////////jiang2
            obj_str = Assembly.GetExecutingAssembly().GetManifestResourceStream("SydeNex.Models3D.jiang2.3DS");
            reader = new StudioReader();
            Model3DGroup jiang_model2 = reader.Read(obj_str);
            ModelVisual3D jiang_visual2 = new ModelVisual3D();
            jiang_visual2.Content = jiang_model2.Clone();
            jiang_TranslateTransform3D[1] = new TranslateTransform3D(-10.9, 10.9, 1.8);
            jiang_Rotation[1] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_RotateTransform3D[1] = new RotateTransform3D(jiang_Rotation[1]);
            jiang_trans = new Transform3DGroup();
            jiang_trans.Children.Add(jiang_RotateTransform3D[1]);//jiang要与原坐标系Z轴平行
            jiang_trans.Children.Add(jiang_TranslateTransform3D[1]);//移动达到适当位置
            jiang_visual2.Transform = jiang_trans;
            // Jiang 1 and 3 run from 360 to 0, opposite to jiang 0 and 2, so the jiang on each
            // diagonal spin the same way and the two diagonals spin against each other.
            jiang_Animation[1] = new DoubleAnimation(360.0, 0.0, new Duration(new TimeSpan(8 * 100 * 10000)));
            jiang_Animation[1].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[1].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[1]);
            jiang_trans.Children.Add(drone_Rotation);//move to the aircraft
            jiang_trans.Children.Add(drone_translate);

            ////////////////////////////jiang4

            ModelVisual3D jiang_visual4 = new ModelVisual3D();
            jiang_visual4.Content = jiang_model2;
            jiang_TranslateTransform3D[3] = new TranslateTransform3D(10.9, -10.9, 1.8);
            jiang_Rotation[3] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_RotateTransform3D[3] = new RotateTransform3D(jiang_Rotation[3]);
            jiang_trans = new Transform3DGroup();
            jiang_trans.Children.Add(jiang_RotateTransform3D[3]);//jiang要与原坐标系Z轴平行
            jiang_trans.Children.Add(jiang_TranslateTransform3D[3]);//移动达到适当位置
            jiang_visual4.Transform = jiang_trans;
            jiang_Animation[3] = new DoubleAnimation(360.0, 0.0, new Duration(new TimeSpan(8 * 100 * 10000)));
            jiang_Animation[3].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[3].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[3]);
            jiang_trans.Children.Add(drone_Rotation);//move to the aircraft
            jiang_trans.Children.Add(drone_translate);

            Viewport3D_main.Children.Add(jiang_visual2);
            Viewport3D_main.Children.Add(jiang_visual4);

            ////////////////////////////new Aircraft


            var reader2 = new StudioReader();
            obj_str = Assembly.GetExecutingAssembly().GetManifestResourceStream("SydeNex.Models3D.PeldeNix Mark.3DS");
            Model3DGroup model2 = reader2.Read(obj_str);
            ModelVisual3D visual2 = new ModelVisual3D();
            visual2.Content = model2;
            Viewport3D_main.Children.Add(visual2);
            Transform3DGroup transformG3D2 = new Transform3DGroup();
            // This model has its own transforms and does not follow set_Attitude or
            // set_VelocityENU.
            AxisAngleRotation3D ax_rotation = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 45);
            Transform3D transform1 = new RotateTransform3D(ax_rotation);
            Transform3D transform2 = new TranslateTransform3D(new Vector3D(-15, -15, 30));
            transformG3D2.Children.Add(transform1);
            transformG3D2.Children.Add(transform2);
            model2.Transform = transformG3D2;
            // 3 * 6 * 100 * 10000 ticks = 1.8 s. With AutoReverse the angle sweeps 25 to 65
            // degrees and back, so one full cycle is 3.6 s.
            DoubleAnimation ax_animation = new DoubleAnimation(25, 65, new Duration(new TimeSpan(3 * 6 * 100 * 10000)));
            ax_animation.RepeatBehavior = RepeatBehavior.Forever;
            ax_animation.AutoReverse = true;
            ax_rotation.BeginAnimation(AxisAngleRotation3D.AngleProperty, ax_animation);

            ////////////////////////////Compass:1

            var reader3 = new StudioReader();
            obj_str = Assembly.GetExecutingAssembly().GetManifestResourceStream("SydeNex.Models3D.Compass.3DS");
            Model3DGroup model3 = reader3.Read(obj_str);
            ModelVisual3D visual3 = new ModelVisual3D();
            visual3.Content = model3;
            Viewport3D_main.Children.Add(visual3);
            Transform3DGroup transformG3D3 = new Transform3DGroup();
            // The angle stays 0 and is never animated, so the compass sits unrotated 25 units
            // below the origin.
            AxisAngleRotation3D ax_rotation3 = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            Transform3D transform4 = new RotateTransform3D(ax_rotation3);
            Transform3D transform5 = new TranslateTransform3D(new Vector3D(0, 0, -25));
            transformG3D3.Children.Add(transform4);
            transformG3D3.Children.Add(transform5);
            model3.Transform = transformG3D3;

            ///////////////////////// 转换矩阵
            Transform3DGroup camera_trans = new Transform3DGroup();
            // Camera local transform: translate 80 along X, then rotate by the quaternion.
            // Combined with LookDirection (-1, 0, 0) in local space, the camera faces back toward
            // the origin from any orbit angle.
            camera_Translate_trans = new TranslateTransform3D(new Vector3D(80, 0, 0));
            // The start view is a 45 degree turn about Z combined with a -20 degree turn about Y.
            // The Quaternion constructor takes degrees.
            camera_Rotation_Quat_trans = new QuaternionRotation3D(new Quaternion(new Vector3D(0, 0, 1), 45) * new Quaternion(new Vector3D(0, 1, 0), -20));
            camera_trans.Children.Add(camera_Translate_trans);
            camera_trans.Children.Add(new RotateTransform3D(camera_Rotation_Quat_trans));
            Viewport3D_main_Camera.Transform = camera_trans;
            Viewport3D_main_Camera.LookDirection = new Vector3D(-1, 0, 0);
            Viewport3D_main_Camera.UpDirection = new Vector3D(0, 0, 1);
            // The light position is the point (OffsetX, 0, 0) carried through the orbit rotation.
            // At the start that is 80 units out at the initial orbit angle.
            Main_SpotLight.Position = Quaternion_Rotate(camera_Rotation_Quat_trans.Quaternion, new Vector3D(camera_Translate_trans.OffsetX, 0, 0)).ToPoint3D();
            // Pointing along the negated position aims the light at the origin.
            Main_SpotLight.Direction = new Vector3D(-Main_SpotLight.Position.X, -Main_SpotLight.Position.Y, -Main_SpotLight.Position.Z);
            // An angle of 0 gives the identity quaternion whatever the axis, so the labels start
            // at 0.0, 0.0, 0.0.
            set_Attitude(new Quaternion(new Vector3D(1, 1, 1), 0 * 180 / Math.PI));
            // Zero vertical speed leaves OffsetZ at 0 and shows "↓0.00", because only positive
            // values get the up arrow.
            set_VelocityENU(new Vector3D(0, 0, 0));
        }

        private void Viewport3D_main_MouseMove(object sender, MouseEventArgs e)
        {
            if (camera_rotating == true)
            {
                // Horizontal drag turns the view about Z by -300 * dx / width degrees, so dragging
                // across the full width turns 300 degrees.
                Point pt = e.GetPosition(this.Viewport3D_main);
                Vector v = pt - camera_rotation_start_point;
                camera_rotation_start_point = pt;
                camera_Rotation_Quat_trans.Quaternion = new Quaternion(new Vector3D(0, 0, 1), -300 * v.X / Viewport3D_main.ActualWidth) * camera_Rotation_Quat_trans.Quaternion;
                // Vertical drag integrates a turn about the quaternion's local Y axis of -2π * dy
                // / height radians. For example, dy = height / 100 gives about 0.063 rad, roughly
                // 3.6 degrees.
                camera_Rotation_Quat_trans.Quaternion = Quaternion_Integral(camera_Rotation_Quat_trans.Quaternion, new Vector3D(0, -Math.PI * 2 * v.Y / Viewport3D_main.ActualHeight, 0));

                // Resets the local look and up vectors; the orbit itself comes only from the
                // transform group.
                Viewport3D_main_Camera.LookDirection = new Vector3D(-1, 0, 0);
                Viewport3D_main_Camera.UpDirection = new Vector3D(0, 0, 1);
                Main_SpotLight.Position = Quaternion_Rotate(camera_Rotation_Quat_trans.Quaternion, 
                    new Vector3D(camera_Translate_trans.OffsetX, 0, 0)).ToPoint3D();
                Main_SpotLight.Direction = new Vector3D(-Main_SpotLight.Position.X, -Main_SpotLight.Position.Y, -Main_SpotLight.Position.Z);
            }
        }

        private void Viewport3D_main_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)//鼠标左键按下时表示要旋转
        {
            if (camera_rotating == false)
            {
                // Capturing the mouse keeps move and button-up events coming even when the pointer
                // leaves the viewport mid-drag.
                this.Viewport3D_main.CaptureMouse();
                camera_rotating = true;
                camera_rotation_start_point = e.GetPosition(this.Viewport3D_main);
            }
        }

        private void Viewport3D_main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            camera_rotating = false;
            Viewport3D_main.ReleaseMouseCapture();
        }

        private void Viewport3D_main_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The sign is flipped so that wheeling forward (positive Delta) shrinks OffsetX and
            // brings the camera closer.
            double d = -e.Delta;
            // The distance may grow only from 20 or less, may shrink only from 150 or more, and may
            // move either way in between. Each step is Delta * 0.1, so one standard notch of 120
            // moves the camera 12 units.
            if ((camera_Translate_trans.OffsetX <= 20 && d > 0) || (camera_Translate_trans.OffsetX > 20 && camera_Translate_trans.OffsetX < 150) || (camera_Translate_trans.OffsetX >= 150 && d < 0))
            {
                // A step can pass a bound. For example, 25 minus one notch gives 13, after which
                // only growing is allowed.
                camera_Translate_trans.OffsetX += d * 0.1;
                // Only the position changes here: scaling the offset leaves the direction toward
                // the origin the same, so Main_SpotLight.Direction needs no update.
                Main_SpotLight.Position = Quaternion_Rotate(camera_Rotation_Quat_trans.Quaternion, new Vector3D(camera_Translate_trans.OffsetX, 0, 0)).ToPoint3D();
            }
        }

        /// <summary>
        /// One first-order step of q' = q + 0.5 * q ⊗ (0, ω), where delta_angle0 is in radians
        /// about the quaternion's own local axes. Normalizing afterwards keeps the result a unit
        /// quaternion. The step is close to an exact rotation only for small angles, such as one
        /// mouse move.
        /// </summary>
        private Quaternion Quaternion_Integral(Quaternion quat, Vector3D delta_angle0)
        {
            Quaternion quat1 = new Quaternion();
            quat1.W = quat.W + 0.5 * (-quat.X * delta_angle0.X - quat.Y * delta_angle0.Y - quat.Z * delta_angle0.Z);
            quat1.X = quat.X + 0.5 * (+quat.W * delta_angle0.X + quat.Y * delta_angle0.Z - quat.Z * delta_angle0.Y);
            quat1.Y = quat.Y + 0.5 * (+quat.W * delta_angle0.Y - quat.X * delta_angle0.Z + quat.Z * delta_angle0.X);
            quat1.Z = quat.Z + 0.5 * (+quat.W * delta_angle0.Z + quat.X * delta_angle0.Y - quat.Y * delta_angle0.X);
            quat1.Normalize();
            return quat1;
        }
        /// <summary>
        /// Applies the rotation matrix of a unit quaternion to vec, the same as q * v *
        /// conjugate(q). For a non-unit quaternion the result is also scaled.
        /// </summary>
        private Vector3D Quaternion_Rotate(Quaternion quat, Vector3D vec)
        {
            double w2 = quat.W * quat.W;
            double x2 = quat.X * quat.X;
            double y2 = quat.Y * quat.Y;
            double z2 = quat.Z * quat.Z;
            double wx = quat.W * quat.X;
            double wy = quat.W * quat.Y;
            double wz = quat.W * quat.Z;
            double xy = quat.X * quat.Y;
            double xz = quat.X * quat.Z;
            double yz = quat.Y * quat.Z;
            return new Vector3D((w2 + x2 - y2 - z2) * vec.X + (2 * xy - 2 * wz) * vec.Y + (2 * wy + 2 * xz) * vec.Z,
                (2 * wz + 2 * xy) * vec.X + (w2 - x2 + y2 - z2) * vec.Y + (2 * yz - 2 * wx) * vec.Z,
                (2 * xz - 2 * wy) * vec.X + (2 * wx + 2 * yz) * vec.Y + (w2 - x2 - y2 + z2) * vec.Z);
        }

        /// <summary>
        /// Uses the transpose of the matrix in Quaternion_Rotate, so for a unit quaternion it
        /// undoes that rotation.
        /// </summary>
        private Vector3D Quaternion_reverse_Rotate(Quaternion quat, Vector3D vec)
        {
            double w2 = quat.W * quat.W;
            double x2 = quat.X * quat.X;
            double y2 = quat.Y * quat.Y;
            double z2 = quat.Z * quat.Z;
            double wx = quat.W * quat.X;
            double wy = quat.W * quat.Y;
            double wz = quat.W * quat.Z;
            double xy = quat.X * quat.Y;
            double xz = quat.X * quat.Z;
            double yz = quat.Y * quat.Z;
            return new Vector3D((w2 + x2 - y2 - z2) * vec.X + (2 * wz + 2 * xy) * vec.Y + (2 * xz - 2 * wy) * vec.Z,
                (2 * xy - 2 * wz) * vec.X + (w2 - x2 + y2 - z2) * vec.Y + (2 * wx + 2 * yz) * vec.Z,
                (2 * wy + 2 * xz) * vec.X + (2 * yz - 2 * wx) * vec.Y + (w2 - x2 - y2 + z2) * vec.Z);
        }

        /// <summary>
        /// Checks the upper bound first. If min &gt; max, any value above max returns max.
        /// </summary>
        private T Constrain<T>(T x, T min, T max) where T : IComparable<T>//将数值约束在某个范围内
        {
            if (x.CompareTo(max) > 0)
                return max;
            if (x.CompareTo(min) < 0)
                return min;
            return x;
        }

        /// <summary>
        /// Converts the quaternion to roll, pitch and yaw in degrees using the Z-Y-X convention.
        /// For example, 90 degrees about Z gives W = Z ≈ 0.7071, so yaw = atan2(1, 0) = 90 while
        /// roll and pitch stay 0.
        /// </summary>
        public void set_Attitude(Quaternion attitude)//设置飞机的姿态
        {
            // Replacing Rotation on the shared drone_Rotation turns the drone and all four jiang
            // at once.
            drone_Rotation.Rotation = new QuaternionRotation3D(attitude);
            double roll = Math.Atan2(2 * (attitude.W * attitude.X + attitude.Y * attitude.Z), 1 - 2 * (attitude.X * attitude.X + attitude.Y * attitude.Y)) * 180 / Math.PI;
            double pitch = Math.Asin(2 * (attitude.W * attitude.Y - attitude.X * attitude.Z)) * 180 / Math.PI;
            double yaw = Math.Atan2(2 * (attitude.W * attitude.Z + attitude.X * attitude.Y), 1 - 2 * (attitude.Y * attitude.Y + attitude.Z * attitude.Z)) * 180 / Math.PI;
            Text_Roll.Text = roll.ToString("f1");
            Text_Pitch.Text = pitch.ToString("f1");
            Text_Yaw.Text = yaw.ToString("f1");
        }

        /// <summary>
        /// Only vel.Z is used; X and Y do not affect the view.
        /// </summary>
        public void set_VelocityENU(Vector3D vel)//vel.Z是垂直速度
        {
            // T is inferred as double here. Height is 5 units per unit of speed, clamped to ±15;
            // for example, vel.Z = 2 gives 10, and vel.Z = 4 gives 20, clamped to 15.
            drone_translate.OffsetZ = (Constrain(vel.Z * 15 / 3, -15, 15));
            string z_info;
            if (vel.Z > 0)
                z_info = "↑";
            else
                z_info = "↓";
            // The arrow carries the sign and the number is the absolute value with two decimals,
            // so -1.234 shows as "↓1.23".
            Text_VerticalSpeed.Text = z_info + Math.Abs(vel.Z).ToString("f2");
        }
    }
}
