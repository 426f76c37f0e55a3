/*
 * Holds a Direct3D9 effect compiled from source text plus a default technique name, which Active
 * selects unless given another name; Dispose releases the effect.
 */
using System;
using SlimDX.Direct3D9;


namespace SDXLib
{
#pragma warning disable 1591

	class DataTextureBasicEffect : IDisposable
	{
		public Effect Effect { get; private set; }
		
		public string TecName { get; private set; }

		public DataTextureBasicEffect() { }

		public DataTextureBasicEffect(Device d, string tecName, string code)
		{
			InitializeEffect(d, tecName, code);
		}

		public void InitializeEffect(Device d, string tecName, string code)
		{
			// The previous effect is disposed before compiling, so recompiling never leaves it
			// alive.
			ReleaseEffect();
			// Null or empty code leaves Effect null and TecName unchanged.
			if (string.IsNullOrEmpty(code)) return;

			Effect = Effect.FromString(d, code, ShaderFlags.None);
			TecName = tecName;
		}

		public void ReleaseEffect()
		{
			if (Effect != null) {
				Effect.Dispose();
				Effect = null;
			}
		}

		public void Active(string tecName = null)
		{
			if (string.IsNullOrEmpty(tecName)) Effect.Technique = TecName;
			else Effect.Technique = tecName;
		}

		public virtual void Dispose()
		{
			ReleaseEffect();
		}
	}

#pragma warning restore 1591
}
