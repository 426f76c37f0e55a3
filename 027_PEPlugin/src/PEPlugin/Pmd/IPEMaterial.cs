using System;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PMD material. FaceVertexCount is the number of face vertex indices (three per face) it
    /// takes, in order, from the model's face list.
    /// </summary>
    public interface IPEMaterial : ICloneable
    {
        string Name { get; set; }
        IPEVector4 Diffuse { get; set; }
        IPEVector3 Specular { get; set; }
        IPEVector3 Ambient { get; set; }
        float Shininess { get; set; }
        int Toon { get; set; }
        bool Edge { get; set; }
        int FaceVertexCount { get; set; }
        string TextureFileName { get; set; }
        string SphereFileName { get; set; }
    }
}
