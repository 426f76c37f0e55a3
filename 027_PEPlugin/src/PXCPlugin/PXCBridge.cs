/*
 * Exposes static entry points that let plugin code talk to the host through an
 * IPXCPluginConnector. Each call sends a numeric command code through Connect or ConnectArr and
 * converts the reply. Models travel as serialized PMX bytes: GetCurrentPmx reads them into a new
 * PXCPmx, and UpdatePmx writes a model back the same way. The builder, primitive builder, view
 * control and system control live in static fields shared by every caller, so the first successful
 * initialization is kept and later connectors are ignored. BuilderInitialize must succeed before
 * Builder's factory methods return anything but null.
 */
using System.IO;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PmxLib;
using PXCPlugin.Pmx;
using V3 = PEPlugin.SDX.V3;

namespace PXCPlugin
{
    //==============================================================
    /// <summary>
    /// PXCBridgeの静的クラスです。
    /// </summary>
    //==============================================================
    public static class PXCBridge
    {
        //==============================================================
        #region メンバ
        //==============================================================

        static PXCBuilder m_builder;
        public static IPXPmxBuilder Builder
        {
            get
            {
                // The builder is created lazily in a disabled state, so a builder obtained before
                // BuilderInitialize succeeds returns null from every factory method.
                if (m_builder == null)
                {
                    m_builder = new PXCBuilder();
                }
                return m_builder;
            }
        }


        public static void BuilderInitialize(IPXCPluginConnector c)
        {
            // If the builder is already enabled, the host handshake is not repeated.
            if ((Builder as PXCBuilder).Enable)
            {
                return;
            }
            else
            {
                // The host's reply is cast to bool, so it must be a boolean; true enables the
                // shared builder.
                if ((bool)c.Connect(963, "PXCBridge_BuilderInitialize_"))
                {
                    (Builder as PXCBuilder).Enable = true;
                }
                else
                {
                    // Dropping the instance makes the next Builder access create a fresh disabled
                    // builder, so a later BuilderInitialize call can try the handshake again.
                    m_builder = null;
                }
            }
        }


        public static IPXCPrimitiveBuilder PrimitiveBuilder
        {
            get;
            private set;
        }


        public static void PrimitiveBuilderInitialize(IPXCPluginConnector c)
        {
            // Only the first connector passed in is used; later calls keep the existing builder.
            if (PrimitiveBuilder == null)
            {
                PrimitiveBuilder = new PXCPrimitiveBuilder(c);
            }
        }


        public static IPXPmx GetCurrentPmx(IPXCPluginConnector c)
        {
            // The reply is an object array: element 0 holds the serialized model bytes and element
            // 1 the file path.
            object[] bytes = ((object[])c.Connect(1024, null));
            IPXPmx ret = new PXCPmx();
            using (MemoryStream ms = new MemoryStream((byte[])bytes[0]))
            {
                ret.FromStream(ms);
            }
            ret.FilePath = (string)bytes[1];
            return ret;
        }

        
        public static void UpdatePmx(IPXCPluginConnector c, IPXPmx pmx, bool lockUndo = false)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                pmx.ToStream(ms);
                ms.Flush();
                // Sends the model bytes, the file path and the lockUndo flag as one array, in that
                // order.
                c.ConnectArr(1025, new object[] { ms.ToArray(), pmx.FilePath, lockUndo });
            }
        }


        public static V3[] GetViewAxis(IPXCPluginConnector c)
        {
            // The reply holds three consecutive vectors, which are read in order into v[0], v[1]
            // and v[2].
            byte[] b = (byte[])c.Connect(1026, null);
            V3[] v = new V3[3];
            using (MemoryStream ms = new MemoryStream(b))
            {
                v[0] = (V3)ms.ReadElement_Vector3();
                v[1] = (V3)ms.ReadElement_Vector3();
                v[2] = (V3)ms.ReadElement_Vector3();
            }
            return v;
        }


        static IPXViewControl g_viewCtrl = null;
        public static IPXViewControl ViewCtrl(IPXCPluginConnector c = null)
        {
            // Returns null until some call supplies a non-null connector. After that, the control
            // built from the first connector is reused and c is ignored.
            if (g_viewCtrl != null)
            {
                return g_viewCtrl;
            }
            if (c != null)
            {
                g_viewCtrl = new PXViewControl(c);
            }
            return g_viewCtrl;
        }


        static IPXSystemControl g_systemCtrl = null;
        public static IPXSystemControl SystemCtrl(IPXCPluginConnector c = null)
        {
            // Uses the same caching rule as ViewCtrl.
            if (g_systemCtrl != null)
            {
                return g_systemCtrl;
            }
            if (c != null)
            {
                g_systemCtrl = new PXSystemControl(c);
            }
            return g_systemCtrl;
        }


        public static PXCPlugin.UIModel.IPXUIModel RegisterUIModel(IPXCPluginConnector c, IPXPmx pmx, string name, M m = null, bool visible = false, bool transform = false)
        {
            return PXCPlugin.UIModel.PXUIModel.Generate(c, pmx, name, m, visible, transform);
        }


        public static PXCPlugin.Event.IPXEventConnector CreateEventConnector(IPXCPluginConnector c)
        {
            Event.PXEventConnector ret = new Event.PXEventConnector(c);
            // The new connector is handed to the host before it is returned to the caller.
            c.Connect(1301, ret);
            return ret;
        }


        public static void ReleaseEventConnector(PXCPlugin.Event.IPXEventConnector ev)
        {
            // ev must be an object returned by CreateEventConnector, because the cast to
            // PXEventConnector yields null for any other implementation.
            if (ev == null) return;
            (ev as Event.PXEventConnector).Release();
        }


        //==============================================================
        #endregion
        //==============================================================
    }
}
