/*
 * Shows a quadcopter in a WPF 3D viewport: one body model and four propeller models are loaded
 * from OBJ files, and each propeller spins forever about its own Z axis at its arm corner. Callers
 * move and turn the whole craft through set_new_Position and set_Attitude, which write the same
 * offset and quaternion into the body transform and into a per-propeller copy, so the body and
 * propellers stay together. The camera orbits the world origin: it sits OffsetX units out along X
 * and is turned by one shared quaternion. Left-drag changes that quaternion in yaw and pitch, the
 * wheel changes the distance, and the spotlight is moved to the camera's position after each
 * change.
 */
using HelixToolkit.Wpf;
using System;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows;

namespace SydeNex
{
    /// <summary>
    /// 3D模型显示用户界面
    /// </summary>
    public partial class FlightDisplayer : UserControl
    {
        /// <summary>
        /// Offset of each propeller hub from the body origin; indexes 0 and 2 sit on one diagonal,
        /// 1 and 3 on the other.
        /// </summary>
        TranslateTransform3D[] jiang_TranslateTransform3D;     
        /// <summary>
        /// Spin transform for each propeller, placed first in its group so the blade turns about
        /// its own hub before it is moved out to its arm.
        /// </summary>
        RotateTransform3D[] jiang_RotateTransform3D;
        /// <summary>
        /// Angle source of each spin transform; its Angle is driven in degrees by the matching
        /// animation.
        /// </summary>
        AxisAngleRotation3D[] jiang_Rotation;
        /// <summary>
        /// One endless 0.8 s turn per propeller; 0 and 2 count up from 0 to 360, 1 and 3 count down
        /// from 360 to 0, so the two diagonal pairs spin in opposite senses.
        /// </summary>
        DoubleAnimation[] jiang_Animation;

        /// <summary>
        /// Body attitude, applied before drone_translate so the craft turns about its own origin
        /// and not about the world origin.
        /// </summary>
        RotateTransform3D drone_Rotation;
        TranslateTransform3D drone_translate;

        /// <summary>
        /// Per-propeller copies of the body attitude and position, placed after the spin and arm
        /// offset in each group so the hubs are carried around with the body; set_Attitude and
        /// set_new_Position must write all of them together with the body transforms.
        /// </summary>
        RotateTransform3D[] jiang_droneBase_Rotation;
        TranslateTransform3D[] jiang_droneBase_translate;

        /// <summary>
        /// Orbit of the camera about the world origin, shared by the drag code and the spotlight
        /// placement.
        /// </summary>
        QuaternionRotation3D camera_Rotation_Quat_trans;
        /// <summary>
        /// Only OffsetX is used, as the orbit radius; the wheel handler keeps it near the 20 to 150
        /// range.
        /// </summary>
        TranslateTransform3D camera_Translate_trans;

        /// <summary>
        /// True from left-button down to left-button up; while it is set, mouse moves turn the
        /// camera.
        /// </summary>
        bool camera_rotating = false;
        /// <summary>
        /// Last pointer position seen while dragging, updated on each move so every move turns the
        /// camera only by the step since the previous one.
        /// </summary>
        Point camera_rotation_start_point;

        public FlightDisplayer()
        {
            InitializeComponent();

       


            //读取obj模型
            ObjReader OBJReader_drone = new ObjReader();
            ObjReader OBJReader_jiang1 = new ObjReader();
            ObjReader OBJReader_jiang2 = new ObjReader();
            // The paths are relative, so the three OBJ files are looked up from the process's
            // current directory.
            Model3DGroup texturedModel = OBJReader_drone.Read("drone.obj");
            Model3DGroup Model_Jiang1 = OBJReader_jiang1.Read("jiang1.obj");
            Model3DGroup Model_Jiang2 = OBJReader_jiang2.Read("jiang2.obj");

            //加载无人机模型
            Viewport3D_main.Foreground = new VisualBrush();
            ModelVisual3D modelsVisual3d = new ModelVisual3D();
            // The body's transform is set later on texturedModel itself, the same object placed
            // here, so it takes effect in this visual.
            modelsVisual3d.Content = texturedModel;
            Viewport3D_main.Children.Add(modelsVisual3d);

            //加载桨叶模型
            jiang_TranslateTransform3D = new TranslateTransform3D[4];
            jiang_RotateTransform3D = new RotateTransform3D[4];
            jiang_Rotation = new AxisAngleRotation3D[4];
            jiang_Animation = new DoubleAnimation[4];
            jiang_droneBase_Rotation = new RotateTransform3D[4];
            jiang_droneBase_translate = new TranslateTransform3D[4];
            ModelVisual3D jiang_visual1 = new ModelVisual3D();
            // Propellers 0 and 2 share the jiang1 mesh, and 1 and 3 share the jiang2 mesh; this
            // one gets a clone so each visual holds its own model instance.
            jiang_visual1.Content = Model_Jiang1.Clone();
            jiang_TranslateTransform3D[0] = new TranslateTransform3D(10.9, 10.9, 1.8);
            jiang_Rotation[0] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_RotateTransform3D[0] = new RotateTransform3D(jiang_Rotation[0]);

            // Children of a Transform3DGroup apply in order: spin about the local Z axis, move to
            // the arm corner, then body attitude, then body position. Swapping the first two would
            // swing the blade around the body centre instead of around its hub.
            Transform3DGroup transform3DGroup = new Transform3DGroup();
            transform3DGroup.Children.Add(jiang_RotateTransform3D[0]);
            transform3DGroup.Children.Add(jiang_TranslateTransform3D[0]);
            jiang_visual1.Transform = transform3DGroup;

            // The angle runs from 0 to 360 degrees every 0.8 s, which is 450 degrees per second or
            // 75 turns per minute, and restarts each cycle.
            jiang_Animation[0] = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(0.8)));
            jiang_Animation[0].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[0].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[0]);

            // Identity quaternion (W = 1) and zero offset: until set_Attitude or set_new_Position
            // is called, the propeller sits at its arm corner relative to the world origin.
            jiang_droneBase_Rotation[0] = new RotateTransform3D(new QuaternionRotation3D(new Quaternion(0, 0, 0, 1)));
            jiang_droneBase_translate[0] = new TranslateTransform3D(new Vector3D(0, 0, 0));
            transform3DGroup.Children.Add(jiang_droneBase_Rotation[0]);
            transform3DGroup.Children.Add(jiang_droneBase_translate[0]);

            ModelVisual3D jiang_visual3 = new ModelVisual3D();
            jiang_visual3.Content = Model_Jiang1;
            jiang_Rotation[2] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_TranslateTransform3D[2] = new TranslateTransform3D(-10.9, -10.9, 1.8);
            jiang_RotateTransform3D[2] = new RotateTransform3D(jiang_Rotation[2]);

            transform3DGroup = new Transform3DGroup();
            transform3DGroup.Children.Add(jiang_RotateTransform3D[2]);
            transform3DGroup.Children.Add(jiang_TranslateTransform3D[2]);
            jiang_visual3.Transform = transform3DGroup;

            jiang_Animation[2] = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(0.8)));
            jiang_Animation[2].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[2].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[2]);

            jiang_droneBase_Rotation[2] = new RotateTransform3D(new QuaternionRotation3D(new Quaternion(0, 0, 0, 1)));
            jiang_droneBase_translate[2] = new TranslateTransform3D(new Vector3D(0, 0, 0));
            transform3DGroup.Children.Add(jiang_droneBase_Rotation[2]);
            transform3DGroup.Children.Add(jiang_droneBase_translate[2]);

            Viewport3D_main.Children.Add(jiang_visual1);
            Viewport3D_main.Children.Add(jiang_visual3);



            ModelVisual3D jiang_visual2 = new ModelVisual3D();
            jiang_visual2.Content = Model_Jiang2.Clone();
            jiang_TranslateTransform3D[1] = new TranslateTransform3D(-10.9, 10.9, 1.8);
            jiang_Rotation[1] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_RotateTransform3D[1] = new RotateTransform3D(jiang_Rotation[1]);

            transform3DGroup = new Transform3DGroup();
            transform3DGroup.Children.Add(jiang_RotateTransform3D[1]);
            transform3DGroup.Children.Add(jiang_TranslateTransform3D[1]);
            jiang_visual2.Transform = transform3DGroup;

            // Counting from 360 down to 0 turns this pair the other way from propellers 0 and 2.
            jiang_Animation[1] = new DoubleAnimation(360, 0, new Duration(TimeSpan.FromSeconds(0.8)));
            jiang_Animation[1].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[1].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[1]);

            jiang_droneBase_Rotation[1] = new RotateTransform3D(new QuaternionRotation3D(new Quaternion(0, 0, 0, 1)));
            jiang_droneBase_translate[1] = new TranslateTransform3D(new Vector3D(0, 0, 0));
            transform3DGroup.Children.Add(jiang_droneBase_Rotation[1]);
            transform3DGroup.Children.Add(jiang_droneBase_translate[1]);

            ModelVisual3D jiang_visual4 = new ModelVisual3D();
            jiang_visual4.Content = Model_Jiang2;
            jiang_TranslateTransform3D[3] = new TranslateTransform3D(10.9, -10.9, 1.8);
            jiang_Rotation[3] = new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0);
            jiang_RotateTransform3D[3] = new RotateTransform3D(jiang_Rotation[3]);

            transform3DGroup = new Transform3DGroup();
            transform3DGroup.Children.Add(jiang_RotateTransform3D[3]);
            transform3DGroup.Children.Add(jiang_TranslateTransform3D[3]);
            jiang_visual4.Transform = transform3DGroup;

            jiang_Animation[3] = new DoubleAnimation(360, 0, new Duration(TimeSpan.FromSeconds(0.8)));
            jiang_Animation[3].RepeatBehavior = RepeatBehavior.Forever;
            jiang_Rotation[3].BeginAnimation(AxisAngleRotation3D.AngleProperty, jiang_Animation[3]);

            jiang_droneBase_Rotation[3] = new RotateTransform3D(new QuaternionRotation3D(new Quaternion(0, 0, 0, 1)));
            jiang_droneBase_translate[3] = new TranslateTransform3D(new Vector3D(0, 0, 0));
            transform3DGroup.Children.Add(jiang_droneBase_Rotation[3]);
            transform3DGroup.Children.Add(jiang_droneBase_translate[3]);

            Viewport3D_main.Children.Add(jiang_visual2);
            Viewport3D_main.Children.Add(jiang_visual4);




            //初始化模型位置、姿态
            Transform3DGroup transform3DGroup_drone = new Transform3DGroup();
            // Same identity start as the propellers, so the body and hubs line up before the first
            // update.
            drone_Rotation = new RotateTransform3D(new QuaternionRotation3D(new Quaternion(0, 0, 0, 1)));
            drone_translate = new TranslateTransform3D(new Vector3D(0, 0, 0));
            transform3DGroup_drone.Children.Add(drone_Rotation);
            transform3DGroup_drone.Children.Add(drone_translate);

            texturedModel.Transform = transform3DGroup_drone;

            //创建相机视角
            Transform3DGroup transform3DGroup_camera = new Transform3DGroup();
           
            // The camera starts 100 units out on +X; the rotation added after it turns that
            // position about the world origin, so the camera orbits instead of spinning in place.
            camera_Translate_trans = new TranslateTransform3D(new Vector3D(100, 0, 0));
            camera_Rotation_Quat_trans = new QuaternionRotation3D(new Quaternion(0, 0, 0, 1));
            transform3DGroup_camera.Children.Add(camera_Translate_trans);
            transform3DGroup_camera.Children.Add(new RotateTransform3D(camera_Rotation_Quat_trans));

            Viewport3D_main_Camera.Transform = transform3DGroup_camera;

            //设置场景变换
            Transform3DGroup transform3DGroup_scene = new Transform3DGroup();
            transform3DGroup_scene.Children.Add(new ScaleTransform3D(new Vector3D(100, 100, 100)));
            transform3DGroup_scene.Children.Add(new TranslateTransform3D(0, 0, -60000));
        }

       

        private void Viewport3D_main_MouseMove(object sender, MouseEventArgs e)
        {
            if (camera_rotating)
            {
                Point mouse_pos = e.GetPosition(Viewport3D_main);

                //计算鼠标偏移
                Vector mouse_delta = mouse_pos - camera_rotation_start_point;
                // Reset so that the next move measures only its own step.
                camera_rotation_start_point = mouse_pos;
                //绕竖直方向，水平移动相机
                camera_Rotation_Quat_trans.Quaternion = new Quaternion(new Vector3D(0, 0, 1), -300 * mouse_delta.X / Viewport3D_main.ActualWidth) * camera_Rotation_Quat_trans.Quaternion;
                // Pitch: the step of -2π·dy/height radians about the camera's own Y axis is added
                // by first-order integration in Quaternion_Integral; for example, 10 px down on a
                // 600 px tall view gives about -0.105 rad, roughly -6 degrees.
                camera_Rotation_Quat_trans.Quaternion = Quaternion_Integral(camera_Rotation_Quat_trans.Quaternion, new Vector3D(0, -2 * Math.PI * mouse_delta.Y / Viewport3D_main.ActualHeight, 0));
                // In the camera's own frame, before its transform, it looks along -X back toward
                // the origin with +Z up; the orbit transform turns both into world space.
                Viewport3D_main_Camera.LookDirection = new Vector3D(-1, 0, 0);
                Viewport3D_main_Camera.UpDirection = new Vector3D(0, 0, 1);

                //设置聚光灯
                Main_SpotLight.Position = Quaternion_Rotate(camera_Rotation_Quat_trans.Quaternion, new Vector3D(camera_Translate_trans.OffsetX, 0, 0)).ToPoint3D();
                // Points from the light to the world origin, where the model starts.
                Main_SpotLight.Direction = new Vector3D(-Main_SpotLight.Position.X, -Main_SpotLight.Position.Y, -Main_SpotLight.Position.Z);
            }
        }

        private void Viewport3D_main_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!camera_rotating)
            {
                // Capture keeps MouseMove and the button-up arriving even if the pointer leaves
                // the viewport mid-drag, so camera_rotating is not left set.
                Viewport3D_main.CaptureMouse();
                camera_rotating = true;
                camera_rotation_start_point = e.GetPosition(Viewport3D_main);
            }
        }

        private void Viewport3D_main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing the flag stops MouseMove from turning the camera; releasing capture hands
            // mouse input back to other elements.
            camera_rotating = false;
            Viewport3D_main.ReleaseMouseCapture();
        }

        private void Viewport3D_main_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel forward (positive Delta) gives a negative step, which moves the camera closer.
            double delta = -e.Delta;
            // Zoom stays roughly between 20 and 150: at or below 20 only zooming out is allowed,
            // at or above 150 only zooming in. One wheel notch (Delta 120) moves the camera 12
            // units.
            if ((camera_Translate_trans.OffsetX <= 20 && (delta > 0)) || (camera_Translate_trans.OffsetX > 20 && camera_Translate_trans.OffsetX < 150) || (camera_Translate_trans.OffsetX >= 150 && delta < 0))
            {
                // The bounds are checked before the step, so one step can carry the radius past
                // them; for example, from 25 one notch forward gives 13, after which only zooming
                // out is allowed. Only the light position is updated below, because moving along
                // the same ray from the origin leaves the existing Direction pointing at the
                // origin.
                camera_Translate_trans.OffsetX += delta * 0.1;
                //设置聚光灯
                Main_SpotLight.Position = Quaternion_Rotate(camera_Rotation_Quat_trans.Quaternion, new Vector3D(camera_Translate_trans.OffsetX, 0, 0)).ToPoint3D();
            }
        }


        //使用角速度积分，更新或矫正四元数
        Quaternion Quaternion_Integral(Quaternion quat, Vector3D delta_angle0)
        {
            // Computes quat + ½·quat⊗(0, delta), the first-order step of q̇ = ½·q·ω, so delta is a
            // small rotation in radians about the axes of the frame quat describes, not the world
            // axes. The sum is no longer unit length, so the Normalize at the end is needed before
            // the result is used as a rotation; large steps lose accuracy because only the
            // first-order term is kept.
            Quaternion return_quat = new Quaternion();
            return_quat.W = quat.W + 0.5 * (-quat.X * delta_angle0.X - quat.Y * delta_angle0.Y - quat.Z * delta_angle0.Z);
            return_quat.X = quat.X + 0.5 * (quat.W * delta_angle0.X + quat.Y * delta_angle0.Z - quat.Z * delta_angle0.Y);
            return_quat.Y = quat.Y + 0.5 * (quat.W * delta_angle0.Y - quat.X * delta_angle0.Z + quat.Z * delta_angle0.X);
            return_quat.Z = quat.Z + 0.5 * (quat.W * delta_angle0.Z + quat.X * delta_angle0.Y - quat.Y * delta_angle0.X);
            return_quat.Normalize();
            return return_quat;
        }
        //使用四元数旋转向量
        Vector3D Quaternion_Rotate(Quaternion quat, Vector3D vec)
        {
            // Applies the rotation matrix of quat to vec, which assumes quat is unit length; the
            // identity (W = 1) returns vec unchanged, and a 90 degree turn about Z (W = Z = √½)
            // maps (1, 0, 0) to (0, 1, 0).
            Vector3D return_vec = new Vector3D();
            double qww = quat.W * quat.W, qxx = quat.X * quat.X, qyy = quat.Y * quat.Y, qzz = quat.Z * quat.Z;
            double qwx = quat.W * quat.X, qwy = quat.W * quat.Y, qwz = quat.W * quat.Z, qxy = quat.X * quat.Y, qxz = quat.X * quat.Z, qyz = quat.Y * quat.Z;

            return_vec.X = (qww + qxx - qyy - qzz) * vec.X + (2 * qxy - 2 * qwz) * vec.Y + (2 * qwy + 2 * qxz) * vec.Z;
            return_vec.Y = (2 * qwz + 2 * qxy) * vec.X + (qww - qxx + qyy - qzz) * vec.Y + (2 * qyz - 2 * qwx) * vec.Z;
            return_vec.Z = (2 * qxz - 2 * qwy) * vec.X + (2 * qwx + 2 * qyz) * vec.Y + (qww - qxx - qyy + qzz) * vec.Z;
            return return_vec;
        }
        //使用四元数反向旋转向量
        Vector3D Quaternion_reverse_Rotate(Quaternion quat, Vector3D vec)
        {
            // Uses the transpose of the matrix in Quaternion_Rotate, which for a unit quat is the
            // inverse rotation; the same 90 degree Z turn maps (0, 1, 0) back to (1, 0, 0).
            Vector3D return_vec = new Vector3D();
            double qww = quat.W * quat.W, qxx = quat.X * quat.X, qyy = quat.Y * quat.Y, qzz = quat.Z * quat.Z;
            double qwx = quat.W * quat.X, qwy = quat.W * quat.Y, qwz = quat.W * quat.Z, qxy = quat.X * quat.Y, qxz = quat.X * quat.Z, qyz = quat.Y * quat.Z;
            return_vec.X = (qww + qxx - qyy - qzz) * vec.X + (2 * qwz + 2 * qxy) * vec.Y + (2 * qxz - 2 * qwy) * vec.Z;
            return_vec.Y = (2 * qxy - 2 * qwz) * vec.X + (qww - qxx + qyy - qzz) * vec.Y + (2 * qwx + 2 * qyz) * vec.Z;
            return_vec.Z = (2 * qwy + 2 * qxz) * vec.X + (2 * qyz - 2 * qwx) * vec.Y + (qww - qxx - qyy + qzz) * vec.Z;
            return return_vec;
        }

        public void set_new_Position(Point3D position)
        {
            // The body and all four propeller base offsets receive the same point; leaving one out
            // would let that propeller stay behind while the body moves.
            drone_translate.OffsetX = position.X;
            drone_translate.OffsetY = position.Y;
            drone_translate.OffsetZ = position.Z;
            jiang_droneBase_translate[0].OffsetX = position.X;
            jiang_droneBase_translate[0].OffsetY = position.Y;
            jiang_droneBase_translate[0].OffsetZ = position.Z;
            jiang_droneBase_translate[1].OffsetX = position.X;
            jiang_droneBase_translate[1].OffsetY = position.Y;
            jiang_droneBase_translate[1].OffsetZ = position.Z;
            jiang_droneBase_translate[2].OffsetX = position.X;
            jiang_droneBase_translate[2].OffsetY = position.Y;
            jiang_droneBase_translate[2].OffsetZ = position.Z;
            jiang_droneBase_translate[3].OffsetX = position.X;
            jiang_droneBase_translate[3].OffsetY = position.Y;
            jiang_droneBase_translate[3].OffsetZ = position.Z;
        }

        public void set_Attitude(Quaternion attitude)
        {
            // The five transforms receive the same attitude, each through its own
            // QuaternionRotation3D instance, so the propellers turn with the body about the shared
            // origin.
            drone_Rotation.Rotation = new QuaternionRotation3D(attitude);
            jiang_droneBase_Rotation[0].Rotation = new QuaternionRotation3D(attitude);
            jiang_droneBase_Rotation[1].Rotation = new QuaternionRotation3D(attitude);
            jiang_droneBase_Rotation[2].Rotation = new QuaternionRotation3D(attitude);
            jiang_droneBase_Rotation[3].Rotation = new QuaternionRotation3D(attitude);
        }
    }


}
