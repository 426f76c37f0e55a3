using System;
using PEPlugin.Pmd;
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// ボーン
	/// </summary>
	public interface IPXBone : ICloneable {
		string Name { get; set; }
		string NameE { get; set; }
		V3 Position { get; set; }
		IPXBone Parent { get; set; }
		/// <summary>
		/// Tail given as a bone; when null, ToOffset gives the tail relative to Position.
		/// </summary>
		IPXBone ToBone { get; set; }
		V3 ToOffset { get; set; }

		bool IsRotation { get; set; }
		bool IsTranslation { get; set; }
		bool Visible { get; set; }
		bool Controllable { get; set; }

		bool IsAppendLocal { get; set; }
		bool IsAppendRotation { get; set; }
		bool IsAppendTranslation { get; set; }
		IPXBone AppendParent { get; set; }
		float AppendRatio { get; set; }

		bool IsFixAxis { get; set; }
		V3 FixAxis { get; set; }

		bool IsLocalFrame { get; set; }
		/// <summary>
		/// Sets the local X and Z axes.
		/// </summary>
		void SetLocalAxis(V3 x, V3 z);
		void GetLocalAxis(out V3 x, out V3 y, out V3 z);

		bool IsAfterPhysics { get; set; }
		/// <summary>
		/// Transform level (deform order).
		/// </summary>
		int Level { get; set; }

		bool IsExternal { get; set; }
		int ExternalKey { get; set; }

		bool IsIK { get; set; }
		IPXIK IK { get; }

		/// <summary>
		/// Sets the flags that match a PMD bone kind.
		/// </summary>
		void SetPMDBoneKind(BoneKind kind);
	}
}
