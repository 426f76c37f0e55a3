using System;
using System.Collections.Generic;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD material that holds its own faces instead of a count into the face list.
    /// </summary>
    public interface IPEXMaterial : ICloneable
    {
        string Name { get; set; }
        IPEVector4 Diffuse { get; set; }
        IPEVector3 Specular { get; set; }
        IPEVector3 Ambient { get; set; }
        float Shininess { get; set; }
        int Toon { get; set; }
        bool Edge { get; set; }
        string TextureFileName { get; set; }
        string SphereFileName { get; set; }
        IList<IPEXFace> Faces { get; }
    }
}
