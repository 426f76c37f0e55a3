/*
 * Names the coordinate plane that an orthographic camera looks at.
 */
namespace PmxViewForm
{
    /// <summary>
    /// 直交カメラの平面
    /// </summary>
    public enum PmxDrawOrthoCameraPlaneType
    {
        XY,
        YZ,
        XZ,
    }
}
