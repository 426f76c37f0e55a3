/*
 * Drives the 3D view: refresh, client size and screen position, view and projection matrices,
 * camera parameters, a 3D cursor with its axes and origin, and visibility arrays for bodies and
 * joints.
 */
using System.Windows.Forms;
using System.Drawing;
using PEPlugin.SDX;
using PXCPlugin.Event;

namespace PXCPlugin
{
    public interface IPXViewControl
    {
        #region Generic methods
        void UpdateView();

        Size ClientSize { get; }
        Point ScreenPosition { get; }
        #endregion

        #region MMM Camera methods
        M ViewMatrix { get; }
        M ProjectionMatrix { get; }

        Size Viewport { get; }

        V3 CameraRotateCenter { get; set; }

        V3 CameraTarget { get; }


        V3 CameraPosition { get; }

        V3 CameraUpVector { get; }

        /// <summary>
        /// CameraTarget, CameraPosition and CameraUpVector have no setters, so this method is how
        /// this interface changes them, all three at once.
        /// </summary>
        void SetCameraParameter(V3 target, V3 pos, V3 up);
        #endregion


        #region MMM 3D cursor methods
        V3 VCursorPosition { get; set; }
        
        
        V3[] ViewAxis { get; }

        bool EnableVAxis { get; set; }
        /// <summary>
        /// Returns the three axes through out parameters; SetVAxis takes them back in the same x,
        /// y, z order.
        /// </summary>
        void GetVAxis(out V3 x, out V3 y, out V3 z);
        void SetVAxis(V3 x, V3 y, V3 z);
        V3 VAxisOrigin { get; set; }
        #endregion

        bool[] GetBodyVisibles();
        void SetBodyVisibles(bool[] v);

        bool[] GetJointVisibles();
        void SetJointVisibles(bool[] v);
    }
}
