// Stand-in for the outside library SlimDX (Direct3D: plain stand-in, nothing is rendered).
// An effect holds its source and the values set on its parameters; the source is not
// compiled, so the effect knows no techniques or passes of its own and draws nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace SlimDX.Direct3D9
{
    public class Effect : IDisposable
    {
        /// <summary>
        /// Values are kept per effect, so effects made with the same pool share nothing here; on
        /// Direct3D, parameters marked shared are common to all effects in the pool.
        /// </summary>
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        private Effect(Device device, byte[] source, EffectPool pool)
        {
            Device = device;
            Source = source;
            Pool = pool;
            Description = new EffectDescription(0);
        }

        internal byte[] Source { get; private set; }
        internal EffectPool Pool { get; private set; }

        public Device Device { get; private set; }
        public EffectDescription Description { get; private set; }
        public EffectHandle Technique { get; set; }

        /// <summary>
        /// No source is compiled by any of these factories, so none of them throws
        /// CompilationException on bad source, unlike the real ones. FromFile still fails as
        /// File.ReadAllBytes does.
        /// </summary>
        public static Effect FromMemory(Device device, byte[] memory, ShaderFlags flags)
        {
            return new Effect(device, memory, null);
        }

        public static Effect FromMemory(Device device, byte[] memory, Macro[] preprocessorDefines, Include includeFile, string skipConstants, ShaderFlags flags, EffectPool pool)
        {
            return new Effect(device, memory, pool);
        }

        public static Effect FromString(Device device, string sourceData, ShaderFlags flags)
        {
            return new Effect(device, System.Text.Encoding.UTF8.GetBytes(sourceData), null);
        }

        public static Effect FromFile(Device device, string fileName, ShaderFlags flags)
        {
            return new Effect(device, File.ReadAllBytes(fileName), null);
        }

        public static Effect FromFile(Device device, string fileName, Macro[] preprocessorDefines, Include includeFile, string skipConstants, ShaderFlags flags, EffectPool pool)
        {
            return new Effect(device, File.ReadAllBytes(fileName), pool);
        }

        // A handle naming the parameter; values set through it are held by the effect.
        public EffectHandle GetParameter(EffectHandle parameter, string name)
        {
            // Any name gives a handle in this stub, whereas the real effect gives null for a
            // parameter its compiled source does not declare.
            return new EffectHandle(parameter == null ? name : parameter.Name + "." + name);
        }

        public EffectHandle GetParameter(EffectHandle parameter, int index)
        {
            return new EffectHandle(parameter == null ? index.ToString() : parameter.Name + "." + index);
        }

        public EffectHandle GetAnnotation(EffectHandle handle, int index)
        {
            return new EffectHandle(handle.Name + "@" + index);
        }

        public EffectHandle GetTechnique(string name) { return new EffectHandle(name); }
        public EffectHandle GetTechnique(int index) { return new EffectHandle(index.ToString()); }

        public void SetValue<T>(EffectHandle parameter, T value) where T : struct { m_values[parameter.Name] = value; }
        public void SetValue<T>(EffectHandle parameter, T[] values) where T : struct { m_values[parameter.Name] = values.Clone(); }
        public void SetTexture(EffectHandle parameter, BaseTexture texture) { m_values[parameter.Name] = texture; }

        public T GetValue<T>(EffectHandle parameter) where T : struct
        {
            object value;
            // A parameter never set here reads as default(T), while on Direct3D it reads as the
            // value the compiled source gives it.
            return m_values.TryGetValue(parameter.Name, out value) && value is T ? (T)value : default(T);
        }

        public T[] GetValue<T>(EffectHandle parameter, int count) where T : struct
        {
            object value;
            return m_values.TryGetValue(parameter.Name, out value) ? value as T[] : null;
        }

        public string GetString(EffectHandle parameter)
        {
            object value;
            return m_values.TryGetValue(parameter.Name, out value) ? value as string : null;
        }

        // What the effect knows of a parameter, technique or pass: its name (nothing else, as the
        // source is not compiled).
        public ParameterDescription GetParameterDescription(EffectHandle parameter)
        {
            return new ParameterDescription { Name = parameter.Name };
        }

        public TechniqueDescription GetTechniqueDescription(EffectHandle technique)
        {
            return new TechniqueDescription { Name = technique.Name };
        }

        public EffectHandle GetPass(EffectHandle technique, int index)
        {
            return new EffectHandle(technique.Name + "." + index);
        }

        public PassDescription GetPassDescription(EffectHandle pass)
        {
            return new PassDescription { Name = pass.Name };
        }

        // Begin returns the number of passes of the current technique: none, as the source is
        // not compiled.
        public int Begin() { return Begin(FX.None); }
        public int Begin(FX flags) { return 0; }
        public void BeginPass(int pass) { }
        public void EndPass() { }
        public void End() { }

        public void OnLostDevice() { }
        public void OnResetDevice() { }

        public void Dispose() { }
    }

    public class EffectHandle : IDisposable
    {
        internal EffectHandle(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }

        public static implicit operator EffectHandle(string name)
        {
            return new EffectHandle(name);
        }

        public void Dispose() { }
    }

    public class EffectPool : IDisposable
    {
        public EffectPool() { }

        public void Dispose() { }
    }

    public struct EffectDescription
    {
        internal EffectDescription(int techniques) : this()
        {
            Techniques = techniques;
        }

        public int Techniques { get; private set; }
        public int Parameters { get; private set; }
    }

    public struct TechniqueDescription
    {
        public string Name { get; set; }
        public int Passes { get; set; }
        public int Annotations { get; set; }
    }

    public struct PassDescription
    {
        public string Name { get; set; }
        public int Annotations { get; set; }
    }

    public struct ParameterDescription
    {
        public string Name { get; set; }
        public string Semantic { get; set; }
        public ParameterClass Class { get; set; }
        public ParameterType Type { get; set; }
        public int Columns { get; set; }
        public int Annotations { get; set; }
    }

    public enum ParameterClass
    {
        Scalar = 0,
        Vector = 1,
        MatrixRows = 2,
        MatrixColumns = 3,
    }

    public enum ParameterType
    {
        Bool = 1,
        Int = 2,
        Float = 3,
        Texture = 5,
        Texture1D = 6,
        Texture2D = 7,
        Texture3D = 8,
        TextureCube = 9,
    }

    public struct Macro
    {
    }

    public interface Include
    {
    }
}
