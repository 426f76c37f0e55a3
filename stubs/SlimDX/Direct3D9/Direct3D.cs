// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
using System;

namespace SlimDX.Direct3D9
{
    // The entry object: one adapter (0), which describes the stand-in device.
    public class Direct3D : IDisposable
    {
        public Direct3D()
        {
            Adapters = new AdapterCollection();
        }

        public AdapterCollection Adapters { get; private set; }

        public Capabilities GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Capabilities();
        }

        // The stand-in device does no multisampling: only MultisampleType.None is available,
        // with one quality level.
        public bool CheckDeviceMultisampleType(int adapter, DeviceType deviceType, Format surfaceFormat, bool windowed, MultisampleType multisampleType, out int qualityLevels)
        {
            if (multisampleType == MultisampleType.None)
            {
                qualityLevels = 1;
                return true;
            }
            qualityLevels = 0;
            return false;
        }

        public void Dispose() { }
    }

    public class AdapterCollection
    {
        internal AdapterCollection()
        {
            DefaultAdapter = new AdapterInformation(0);
        }

        public AdapterInformation DefaultAdapter { get; private set; }
    }

    public class AdapterInformation
    {
        internal AdapterInformation(int adapter)
        {
            Adapter = adapter;
        }

        public int Adapter { get; private set; }
    }

    // What the stand-in device offers: shader model 3.0 and four render target slots
    // (Device.SetRenderTarget holds that many).
    public class Capabilities
    {
        internal Capabilities()
        {
            VertexShaderVersion = new Version(3, 0);
            PixelShaderVersion = new Version(3, 0);
            SimultaneousRTCount = Device.RenderTargetCount;
        }

        public Version VertexShaderVersion { get; private set; }
        public Version PixelShaderVersion { get; private set; }
        public int SimultaneousRTCount { get; private set; }
    }
}
