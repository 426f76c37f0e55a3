/*
 * Pairs an input control with a CameraControler: the constructor stores the control and enables
 * the parameter, and SetCamera then builds a new controller for the given camera and registers its
 * base event handlers on that control.
 */
using PmxEditor;
using SDXLib;
using System.Windows.Forms;

namespace PmxViewForm
{
	class PmxDrawCameraParameter
	{
		public bool Enable { get; set; }

		/// <summary>
		/// カメラ動作パラメータ
		/// </summary>
		public CameraControler CC { get; private set; }

		/// <summary>
		/// イベント受け取り用コントロール
		/// </summary>
		public Control TargetControl { get; private set; }

		public bool Reverse { get; set; }

		public PmxDrawCameraParameter( Control target )
		{
			this.TargetControl = target;
			this.Enable = true;
		}

		public void SetCamera( D3DManager manager, Camera camera, bool reg )
		{
			this.CC = new CameraControler( camera );
			this.CC.RegisterBaseControlEvent( manager, this.TargetControl );
			this.CC.CancelWheelAsAlt = true;
		}
	}
}
