using System;
using System.IO;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMD material: diffuse colour and alpha, shininess, specular and ambient colours, toon
    /// number (1 byte, 255 = none), edge flag, the number of face vertices it covers and a 20-byte
    /// texture field holding "texture*sphere". The sphere map blends by multiplying (.sph) or
    /// adding (.spa), chosen by its file extension.
    /// </summary>
    internal class PMD_Material : IBytesConvert, IPmxStreamIO
    {
        public enum SphereModeType
        {
            None = 0,
            Mul = 1,
            Add = 2,

            Multi = Mul,
            Additive = Add,
        }

        const int TextureBytes = 20;

        /// <summary>
        /// diffuse(16) + shininess(4) + specular(12) + ambient(12) + toon(1) + edge(1)
        /// + face vertex count(4) + texture(20)
        /// </summary>
        public static readonly int UnitBytes = 70;

        /// <summary>
        /// Not stored in the file; kept for the editor.
        /// </summary>
        public string Name;
        public Color4 Diffuse;
        public float Shininess;
        public Color3 Specular;
        public Color3 Ambient;
        public int ToonNo;
        public bool Edge;
        public uint FaceVertexCount;
        public string TextureFileName;
        public string SphereFileName;
        public SphereModeType SphereMode;

        public PMD_Material()
        {
            Name = "";
            Diffuse = new Color4(1f, 1f, 1f, 1f);
            Specular = new Color3();
            Ambient = new Color3();
            ToonNo = SystemToon.NoToon;
            TextureFileName = "";
            SphereFileName = "";
            SphereMode = SphereModeType.None;
        }

        public PMD_Material(PMD_Material m)
        {
            Name = m.Name;
            Diffuse = m.Diffuse;
            Shininess = m.Shininess;
            Specular = m.Specular;
            Ambient = m.Ambient;
            ToonNo = m.ToonNo;
            Edge = m.Edge;
            FaceVertexCount = m.FaceVertexCount;
            TextureFileName = m.TextureFileName;
            SphereFileName = m.SphereFileName;
            SphereMode = m.SphereMode;
        }

        /// <summary>
        /// The blend mode a sphere map file name asks for: ".sph" multiplies, ".spa" adds, any
        /// other name gives None.
        /// </summary>
        public static SphereModeType GetSphereMode(string name)
        {
            if (string.IsNullOrEmpty(name)) return SphereModeType.None;
            string ext = Path.GetExtension(name.Trim()).ToLowerInvariant();
            if (ext == ".sph") return SphereModeType.Mul;
            if (ext == ".spa") return SphereModeType.Add;
            return SphereModeType.None;
        }

        /// <summary>
        /// Splits the texture field "texture*sphere" into its texture and sphere map names. A
        /// single name goes to sph when it is a sphere map and to tex otherwise. Returns the
        /// sphere map's blend mode (None without a sphere map).
        /// </summary>
        public static SphereModeType GetMultiTexture(string text, ref string tex, ref string sph)
        {
            tex = "";
            sph = "";
            if (string.IsNullOrEmpty(text)) return SphereModeType.None;
            int ix = text.IndexOf('*');
            if (ix >= 0)
            {
                tex = text.Substring(0, ix);
                sph = text.Substring(ix + 1);
            }
            else if (GetSphereMode(text) != SphereModeType.None)
            {
                sph = text;
            }
            else
            {
                tex = text;
            }
            return GetSphereMode(sph);
        }

        /// <summary>
        /// Joins a texture and a sphere map name into the texture field: "tex*sph", or whichever
        /// of the two is not empty.
        /// </summary>
        public static string GetTextureText(string tex, string sph)
        {
            bool t = !string.IsNullOrEmpty(tex);
            bool s = !string.IsNullOrEmpty(sph);
            if (t && s) return tex + "*" + sph;
            if (t) return tex;
            if (s) return sph;
            return "";
        }

        public int ByteCount
        {
            get { return UnitBytes; }
        }

        public byte[] ToBytes()
        {
            using (MemoryStream ms = new MemoryStream(UnitBytes))
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write(Diffuse.Red); w.Write(Diffuse.Green); w.Write(Diffuse.Blue); w.Write(Diffuse.Alpha);
                w.Write(Shininess);
                w.Write(Specular.Red); w.Write(Specular.Green); w.Write(Specular.Blue);
                w.Write(Ambient.Red); w.Write(Ambient.Green); w.Write(Ambient.Blue);
                w.Write((byte)ToonNo);
                w.Write((byte)(Edge ? 1 : 0));
                w.Write(FaceVertexCount);
                byte[] tex = new byte[TextureBytes];
                BytesStringProc.SetString(tex, GetTextureText(TextureFileName, SphereFileName), 0, 253);
                w.Write(tex);
                w.Flush();
                return ms.ToArray();
            }
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            using (BinaryReader r = new BinaryReader(new MemoryStream(bytes, startIndex, UnitBytes)))
            {
                float red = r.ReadSingle(), green = r.ReadSingle(), blue = r.ReadSingle(), alpha = r.ReadSingle();
                Diffuse = new Color4(alpha, red, green, blue);
                Shininess = r.ReadSingle();
                Specular = new Color3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                Ambient = new Color3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                ToonNo = r.ReadByte();
                Edge = r.ReadByte() != 0;
                FaceVertexCount = r.ReadUInt32();
                string text = BytesStringProc.GetString(r.ReadBytes(TextureBytes), 0);
                SphereMode = GetMultiTexture(text, ref TextureFileName, ref SphereFileName);
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            Name = s.ReadString((int)f.StringEnc);
            Vector4 d = s.ReadElement_Vector4();
            Diffuse = new Color4(d.W, d.X, d.Y, d.Z);
            Shininess = s.ReadElement_Float();
            Vector3 sp = s.ReadElement_Vector3();
            Specular = new Color3(sp.X, sp.Y, sp.Z);
            Vector3 am = s.ReadElement_Vector3();
            Ambient = new Color3(am.X, am.Y, am.Z);
            ToonNo = s.ReadElement_Int32(1, false);
            Edge = s.ReadElement_Int32(1, false) != 0;
            FaceVertexCount = (uint)s.ReadElement_Int32(4, true);
            TextureFileName = s.ReadString((int)f.StringEnc);
            SphereFileName = s.ReadString((int)f.StringEnc);
            SphereMode = (SphereModeType)s.ReadElement_Int32(1, false);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            f = f ?? new PmxElementFormat(1);
            s.WriteString(Name, (int)f.StringEnc);
            s.WriteElement_Vector4(new Vector4(Diffuse.Red, Diffuse.Green, Diffuse.Blue, Diffuse.Alpha));
            s.WriteElement_Float(Shininess);
            s.WriteElement_Vector3(new Vector3(Specular.Red, Specular.Green, Specular.Blue));
            s.WriteElement_Vector3(new Vector3(Ambient.Red, Ambient.Green, Ambient.Blue));
            s.WriteElement_Int32(ToonNo, 1, false);
            s.WriteElement_Int32(Edge ? 1 : 0, 1, false);
            s.WriteElement_Int32((int)FaceVertexCount, 4, true);
            s.WriteString(TextureFileName, (int)f.StringEnc);
            s.WriteString(SphereFileName, (int)f.StringEnc);
            s.WriteElement_Int32((int)SphereMode, 1, false);
        }
    }
}
