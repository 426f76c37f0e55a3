/*
 * Presents a PmxMaterial through the IPEMaterial interface. Diffuse, specular and ambient colours
 * are taken into vector fields by ReadBase and returned to the PmxMaterial members by WriteBase.
 * Shininess, edge, face count and file names act on the PmxMaterial directly. The toon slot lives
 * only in m_toon and is neither read from nor written to the PmxMaterial here.
 */
using System;
using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// A PMX material seen as a PMD material. Colours are held as vector objects until WriteBase
    /// puts them back. Toon is a slot of the model's toon name table (0..9, 255 for none); the
    /// model sets it from the material's toon file and turns it back into a file name.
    /// </summary>
    internal class PEMaterial : PmxMaterial, IPEMaterial, ICloneable
    {
        protected V4 m_diffuse;
        protected V3 m_specular;
        protected V3 m_ambient;
        private int m_toon;

        public PEMaterial()
            : base()
        {
            ReadBase();
            // The slot starts as NoToon even when the PmxMaterial names a toon file; the model
            // then overwrites it from its toon table.
            m_toon = SystemToon.NoToon;
        }

        public PEMaterial(PmxMaterial m)
            : base(m)
        {
            ReadBase();
            m_toon = SystemToon.NoToon;
        }

        public PEMaterial(PEMaterial m)
            : base(m)
        {
            m_diffuse = new V4(m.m_diffuse);
            m_specular = m.m_specular.Clone();
            m_ambient = m.m_ambient.Clone();
            m_toon = m.m_toon;
        }

        protected virtual void ReadBase()
        {
            m_diffuse = Diffuse;
            m_specular = Specular;
            m_ambient = Ambient;
        }

        internal virtual void WriteBase()
        {
            Diffuse = m_diffuse;
            Specular = m_specular;
            Ambient = m_ambient;
        }

        string IPEMaterial.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        IPEVector4 IPEMaterial.Diffuse
        {
            get { return m_diffuse; }
            // Builds the V4 from the four components of the given vector rather than keeping the
            // passed object.
            set { m_diffuse = new V4(value.X, value.Y, value.Z, value.W); }
        }

        IPEVector3 IPEMaterial.Specular
        {
            get { return m_specular; }
            set { m_specular = new V3(value); }
        }

        IPEVector3 IPEMaterial.Ambient
        {
            get { return m_ambient; }
            set { m_ambient = new V3(value); }
        }

        float IPEMaterial.Shininess
        {
            get { return Power; }
            set { Power = value; }
        }

        int IPEMaterial.Toon
        {
            get { return m_toon; }
            // Any int is accepted. When the model builds PMX, a slot outside 0 to ToonName length
            // minus one gives an empty toon file name: for example 255 with ten names.
            set { m_toon = value; }
        }

        bool IPEMaterial.Edge
        {
            get { return GetFlag(MaterialFlags.Edge); }
            set { SetFlag(MaterialFlags.Edge, value); }
        }

        int IPEMaterial.FaceVertexCount
        {
            get { return FaceCount; }
            set { FaceCount = value; }
        }

        string IPEMaterial.TextureFileName
        {
            get { return Tex; }
            set { Tex = value; }
        }

        string IPEMaterial.SphereFileName
        {
            get { return Sphere; }
            set { Sphere = value; }
        }

        object ICloneable.Clone()
        {
            return new PEMaterial(this);
        }
    }
}
