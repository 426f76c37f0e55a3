/*
 * Holds camera placement and projection settings and pushes them to the Direct3D 9 device owned by
 * D3DManager. CameraParameter carries the plain values and defaults so they can be copied between
 * instances. Camera extends it and, on each change, rebuilds a left-handed view or projection
 * matrix and sets it on the device with SetTransform. Setting a projection also resets the device
 * viewport to the whole render-target back buffer, keeping the device's existing depth range.
 * Camera reads m_manager, its device and its parameters from construction onward, so that manager
 * has to be ready before a Camera is built.
 */
using System;

using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    // 角度変換用 (SlimDXのは360度角だったりするので)
    static class Geometry
    {
        public static float DegreeToRadian(float degree)
        {
            // Example: 180 degrees gives π radians, and 90 gives π/2.
            return degree * (float)Math.PI / 180.0f;
        }
        public static float RadianToDegree(float radian)
        {
            return radian * 180.0f / (float)Math.PI;
        }
    }

    //
    // カメラパラメータ化クラス(設定保存用)
    class CameraParameter
    {
        public Vector3 CameraPosition;
        public Vector3 CameraTarget;
        public Vector3 CameraUpVector;

        // 射影パラメータ
        public float FOV;
        public float AspectRatio;
        public float ZNearPlane;
        public float ZFarPlane;
        public bool OrthoProjection;

        /// <summary>
        /// Defaults are exposed as static properties, so each read builds a fresh value; the field
        /// of view is kept in degrees and converted only when a matrix is built.
        /// </summary>
        public static float DefaultFieldOfViewY_Degree { get { return 25.0f; } }
        public static float DefaultAspectRatio { get { return 4.0f / 3.0f; } }
        public static float DefaultZNearPlane { get { return 1.0f; } }
        public static float DefaultZFarPlane { get { return 1000.0f; } }
        public static Matrix DefaultViewMatrix
        {
            get
            {
                // Camera at (0,0,-10) looking at the origin with +Y up, the same vectors the
                // constructor copies in.
                return Matrix.LookAtLH(DefaultCameraPosition, DefaultCameraTarget, DefaultCameraUpVector);
            }
        }
        public static Vector3 DefaultCameraPosition { get { return new Vector3(0.0f, 0.0f, -10.0f); } }
        public static Vector3 DefaultCameraTarget { get { return new Vector3(0.0f, 0.0f, 0.0f); } }
        public static Vector3 DefaultCameraUpVector { get { return new Vector3(0.0f, 1.0f, 0.0f); } }

        /// <summary>
        /// Only the view vectors and the ortho flag are set here; FOV, aspect and clip planes stay
        /// 0 until SetProjection assigns them.
        /// </summary>
        public CameraParameter()
        {
            OrthoProjection = false;

            CameraPosition = DefaultCameraPosition;
            CameraTarget = DefaultCameraTarget;
            CameraUpVector = DefaultCameraUpVector;
        }

        /// <summary>
        /// With basic true, only position, target and up are copied and dst keeps its own
        /// projection settings. With basic false, the ortho flag, FOV, aspect and clip planes are
        /// copied too. Neither argument is checked for null.
        /// </summary>
        public static void CopyParameter(CameraParameter src, CameraParameter dst, bool basic = false)
        {
            dst.CameraPosition = src.CameraPosition;
            dst.CameraTarget = src.CameraTarget;
            dst.CameraUpVector = src.CameraUpVector;

            if (!basic)
            {
                dst.OrthoProjection = src.OrthoProjection;

                dst.FOV = src.FOV;
                dst.AspectRatio = src.AspectRatio;
                dst.ZNearPlane = src.ZNearPlane;
                dst.ZFarPlane = src.ZFarPlane;
            }
        }
    }

    //
    // カメラ視点制御クラス
    class Camera : CameraParameter
    {
        /// <summary>
        /// The constructor dereferences this at once, so a null manager fails there.
        /// </summary>
        D3DManager m_manager = null;

        // カメラからの見え方
        public Matrix ViewMatrix;

        public static Matrix DefaultProjectMatrix
        {
            get
            {
                // Uses fixed defaults of 25 degrees vertical, 4:3 aspect, near 1 and far 1000, and
                // ignores the current back buffer size.
                return Matrix.PerspectiveFovLH(Geometry.DegreeToRadian(DefaultFieldOfViewY_Degree), DefaultAspectRatio, DefaultZNearPlane, DefaultZFarPlane);
            }
        }

        public Camera(D3DManager manager)
        {
            m_manager = manager;

            // The starting aspect comes from PresentParameters, while the other overloads read
            // RenderTargetParameters; an 800x600 back buffer gives 1.333.
            float aspect = (float)m_manager.PresentParameters.BackBufferWidth / (float)m_manager.PresentParameters.BackBufferHeight;

            // Projection is set before the view, so the device holds both transforms once
            // construction ends.
            SetProjection(DefaultFieldOfViewY_Degree, aspect, DefaultZNearPlane, DefaultZFarPlane);
            UpdateView();
        }

        public void SetProjection(float fov)
        {
            // Changes only the field of view and reuses the stored aspect and clip planes.
            SetProjection(fov, AspectRatio, ZNearPlane, ZFarPlane);
        }

        public void SetProjection(float fov, float znearPlane, float zfarPlane)
        {
            var pp = m_manager.RenderTargetParameters;
            // Takes the aspect from the current render-target back buffer instead of the stored
            // value.
            float aspect = (float)pp.BackBufferWidth / (float)pp.BackBufferHeight;
            SetProjection(fov, aspect, znearPlane, zfarPlane);
        }

        public void SetProjection(float fov, float aspectRatio, float znearPlane, float zfarPlane)
        {
            // The fields are stored before the matrix is built because the ortho path reads the
            // FOV field through GetOrthoScaleMatrix, not the argument. The viewport then starts at
            // (0,0), covers the full render target, and keeps the device's current MinZ and MaxZ.
            FOV = fov;
            AspectRatio = aspectRatio;
            ZNearPlane = znearPlane;
            ZFarPlane = zfarPlane;
            var pp = m_manager.RenderTargetParameters;
            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;
            
            Matrix m;
            GetProjectionMatrix(out m, fov, aspectRatio, znearPlane, zfarPlane);
            m_manager.Direct3DDevice.SetTransform(TransformState.Projection, m);

            Viewport viewport = new Viewport(0, 0, width, height, m_manager.Direct3DDevice.Viewport.MinZ, m_manager.Direct3DDevice.Viewport.MaxZ);
            m_manager.Direct3DDevice.Viewport = viewport;
        }

        public void UpdateProjection(PresentParameters pp = null)
        {
            // Without pp, the stored aspect is reused, so a resize is picked up only if pp is
            // passed or AspectRatio has been updated.
            float aspect = pp != null ? (float)pp.BackBufferWidth / (float)pp.BackBufferHeight : AspectRatio;
            SetProjection(FOV, aspect, ZNearPlane, ZFarPlane);
        }

        public void UpdateProjection(float aspectRatio)
        {
            // The ratio is stored first so that the parameterless overload picks it up.
            AspectRatio = aspectRatio;
            UpdateProjection();
        }

        public void GetProjectionMatrix(out Matrix m, float fov, float aspectRatio, float nearZ, float farZ)
        {
            // In orthographic mode fov and aspectRatio are ignored. The volume spans the render
            // target's width and height, and the scale from GetOrthoScaleMatrix is applied first
            // to zoom it by camera distance and the stored FOV.
            if (OrthoProjection)
            {
                Matrix scale = GetOrthoScaleMatrix();
                m = scale * Matrix.OrthoLH(m_manager.RenderTargetParameters.BackBufferWidth, m_manager.RenderTargetParameters.BackBufferHeight, nearZ, farZ);
            }
            else
            {
                m = Matrix.PerspectiveFovLH(Geometry.DegreeToRadian(fov), aspectRatio, nearZ, farZ);
            }
        }

        public void GetProjectionMatrix(out Matrix m)
        {
            GetProjectionMatrix(out m, FOV, AspectRatio, ZNearPlane, ZFarPlane);
        }

        public Matrix GetOrthoScaleMatrix()
        {
            Matrix scale = Matrix.Identity;
            if (OrthoProjection)
            {
                float dist = Vector3.Distance(CameraPosition, CameraTarget);
                if (dist != 0.0f)
                {
                    var pp = m_manager.RenderTargetParameters;
                    // Zoom grows as the camera nears the target: a 600-pixel buffer at distance 10
                    // with FOV 25 gives 56*600/250 = 134.4. A zero distance keeps the identity and
                    // avoids the division.
                    float yscale = 56.0f * pp.BackBufferHeight / (dist * FOV);
                    // X and Y are scaled uniformly, while Z keeps unit scale and is shifted by 30
                    // before projection.
                    scale = Matrix.Scaling(yscale, yscale, 1) * Matrix.Translation(0, 0, 30);
                }
            }
            return scale;
        }

        // 中央の球を射影したときスクリーンにきっちり映り込むようにする変換行列
        // SetViewMatrix時に適用しないと効果がないので注意
        public Matrix GetScreenFitMatrix()
        {
            Vector3 axisz = (CameraTarget - CameraPosition);
            axisz.Normalize();
            Vector3 axisy = CameraUpVector;
            axisy.Normalize();
            // X is Cross(up, forward), which gives a left-handed basis. Up is normalized but not
            // made perpendicular to forward, so the rows are orthonormal only when up already is.
            Vector3 axisx = Vector3.Cross(axisy, axisz);
            axisx.Normalize();

            // The axes are written as rows and the translation row stays at identity.
            Matrix M = Matrix.Identity;
            M.M11 = axisx.X;
            M.M12 = axisx.Y;
            M.M13 = axisx.Z;

            M.M21 = axisy.X;
            M.M22 = axisy.Y;
            M.M23 = axisy.Z;

            M.M31 = axisz.X;
            M.M32 = axisz.Y;
            M.M33 = axisz.Z;
            return M;
        }

        void SetViewMatrix(Matrix viewMatrix)
        {
            // ViewMatrix is assigned only here within this class, so it mirrors the device's view
            // transform.
            ViewMatrix = viewMatrix;
            m_manager.Direct3DDevice.SetTransform(TransformState.View, ViewMatrix);
        }

        public void SetView(Vector3 position, Vector3 target, Vector3 upVector)
        {
            CameraPosition = position;
            CameraTarget = target;
            CameraUpVector = upVector;

            UpdateView();
        }

        /// <summary>
        /// Call this after changing CameraPosition, CameraTarget or CameraUpVector directly; those
        /// fields do not reach the device by themselves.
        /// </summary>
        public void UpdateView()
        {
            SetViewMatrix(Matrix.LookAtLH(CameraPosition, CameraTarget, CameraUpVector));
        }

        public void Update()
        {
            UpdateView();
            // Uses the stored aspect, since no present parameters are passed.
            UpdateProjection();
        }

        /// <summary>
        /// pos is passed by ref but only read, and the ortho path ignores it. In ortho mode the
        /// result is 9 over the zoom, so 134.4 gives about 0.067 and identity gives 9. In
        /// perspective mode it is distance*7/height*FOV/45, so distance 10, height 600 and FOV 25
        /// give about 0.065.
        /// </summary>
        public float GetNormalizeScale(ref Vector3 pos)
        {
            float scale = 1.0f;
            if (OrthoProjection)
            {
                Matrix m = GetOrthoScaleMatrix();
                if (m.M11 != 0.0f)
                {
                    scale = 9.0f / m.M11;
                }
            }
            else
            {
                float distance = Vector3.Distance(pos, CameraPosition);
                int height = m_manager.PresentParameters.BackBufferHeight;
                scale = distance * 7.0f / height;
                scale *= this.FOV / 45.0f;
            }
            return scale;
        }
    }
}
