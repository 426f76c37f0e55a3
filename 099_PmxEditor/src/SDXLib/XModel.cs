/*
 * Holds a Direct3D 9 mesh with its materials and per-subset textures, loaded from an X file or
 * supplied directly. It draws the mesh subset by subset using a world matrix built from Scale,
 * Rotate, RotateOrg and Position. LoadXFile and Create first call Dispose to release the previous
 * textures and mesh, then fill m_materials and m_texturesFileName. LoadTextures then turns those
 * file names into Texture objects, resolving relative names against the X file's directory. Draw
 * indexes m_materials and m_textures with the same subset number, so both arrays need an entry for
 * every subset.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
	class XModel : IDisposable
	{
		/// <summary>
		/// Index is the subset about to be drawn.
		/// </summary>
		internal class XModelDrawEventArgs : EventArgs
		{
			public int Index;

			public XModelDrawEventArgs(int index)
			{ Index = index; }
		};

		protected Device m_d3d;
		protected Mesh m_mesh;
		/// <summary>
		/// Remembered so that Reconstruct reloads with the same flags.
		/// </summary>
		private MeshFlags m_meshFlag;
		protected Material[] m_materials;
		protected Texture[] m_textures;
		protected string[] m_texturesFileName;
		protected string m_filePath = "";
		/// <summary>
		/// Draw returns immediately while this is false. Successful loads set it, and an exception
		/// in LoadXFile clears it.
		/// </summary>
		public bool Enable;

		public Vector3 Position = new Vector3(0.0f, 0.0f, 0.0f);
		/// <summary>
		/// RotateOrg is the pivot point for Rotate, whose components are in degrees.
		/// </summary>
		public Vector3 RotateOrg = new Vector3(0.0f, 0.0f, 0.0f);
		public Vector3 Rotate = new Vector3(0.0f, 0.0f, 0.0f);
		public Vector3 Scale = new Vector3(1.0f, 1.0f, 1.0f);

		/// <summary>
		/// Raised before each subset's texture and material are set.
		/// </summary>
		public event EventHandler<XModelDrawEventArgs> DrawSubset;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="d3dDevice">Direct3D9のデバイス</param>
		public XModel(Device d3dDevice)
		{
			if (d3dDevice != null)
			{
				this.m_d3d = d3dDevice;
			}
			else
			{ throw new Exception("初期化失敗(XModel)"); }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="d3dDevice">Direct3Dのデバイス</param>
		/// <param name="filePath">Xファイルのパス</param>
		public XModel(Device d3dDevice, string filePath)
			: this(d3dDevice)
		{
			// The load result is discarded, so a failure shows up only as Enable being false.
			this.LoadXFile(filePath);
		}

		/// <summary>
		/// Xファイルを読み込む
		/// </summary>
		/// <param name="filePath">ファイルパス(絶対パス)</param>
		/// <returns>失敗したとき、false</returns>
		public bool LoadXFile(string filePath)
		{
			return this.LoadXFile(filePath, MeshFlags.Managed);
		}
		public bool LoadXFile(string filePath, MeshFlags flag)
		{
			bool r = false;
			// Path and flags are stored before the try block, so Reconstruct retries the same file
			// even after a failed load.
			m_filePath = filePath;
			m_meshFlag = flag;
			try
			{
				// 現在オブジェクトを開放
				this.Dispose();

				// Dispose above has already freed the old textures and mesh, so a failed load
				// leaves the object empty and disabled.
				this.m_mesh = Mesh.FromFile(m_d3d, m_filePath, flag);

                ExtendedMaterial[] matList =this.m_mesh.GetMaterials();

				// A mesh without normals is cloned with a normal component added, and normals are
				// computed so lighting has data to work with.
				if ((this.m_mesh.VertexFormat & VertexFormat.Normal) == 0)
				{
					// オブジェクトにNormalを設定させる
					Mesh mesh = this.m_mesh.Clone(this.m_d3d, m_mesh.CreationOptions, m_mesh.VertexFormat | VertexFormat.Normal);
					mesh.ComputeNormals();
					this.m_mesh.Dispose();
					this.m_mesh = null;
					this.m_mesh = mesh;
				}

				int len = matList.Length;
                if (len > 0)
                {
                    m_materials = new Material[len];
                    m_texturesFileName = new string[len];
                }

				// テクスチャ情報を取得
				for (int i = 0; i < len; ++i)
				{
					// マテリアル
					this.m_materials[i] = matList[i].MaterialD3D;
					// Diffuse is copied into Ambient so that ambient lighting tints the model with
					// the same color.
					this.m_materials[i].Ambient = this.m_materials[i].Diffuse;

					// テクスチャ
					string texFile = matList[i].TextureFileName;
					// Empty names are stored as null, which LoadTextures skips.
					if (texFile == null || texFile == "")
					{
						this.m_texturesFileName[i] = null;
					}
					else
					{
						this.m_texturesFileName[i] = texFile;
					}
				}

				LoadTextures();

				Enable = true;
				r = true;
			}
			catch
			{
				Enable = false;
			}
			return r;
		}

		/// <summary>
		/// テクスチャの読み込み
		/// </summary>
		public void LoadTextures()
		{
			int texLen = this.m_texturesFileName.Length;
			Dictionary<string, int> loadedTex = new Dictionary<string, int>();
			this.m_textures = new Texture[texLen];

			for (int i = 0; i < texLen; ++i)
			{
				if (this.m_texturesFileName[i] != null)
				{
					string texFilePath = this.m_texturesFileName[i];

					// フルパスが指定されていないとき、Xファイルのディレクトリを補完する
					if (!Path.IsPathRooted(texFilePath))
					{
						// A relative name is joined to the X file's folder. For example, skin.png
						// next to model\body.x becomes model\skin.png.
						texFilePath = Path.GetDirectoryName(XFile) + "\\" + texFilePath;
					}

					// ファイルがあった
					if (File.Exists(texFilePath))
					{
						try
						{
							// 同じテクスチャをメモリに乗っけないようにハッシュで確認する
							if (!loadedTex.ContainsKey(texFilePath))
							{
								m_textures[i] = Texture.FromFile(m_d3d, texFilePath, Usage.None, Pool.Managed);
								loadedTex.Add(texFilePath, i);
							}
							else
							{
								m_textures[i] = m_textures[loadedTex[texFilePath]];
							}
						}
						catch
						{
							// ファイルが壊れてる
							m_textures[i] = null;
						}
					}
					else
					{
						// ファイルが見つからない
						m_textures[i] = null;
					}
				}
			}
		}

		/// <summary>
		/// モデル情報を再構築する(XFileを開く→Meshの作成)
		/// </summary>
		public void Reconstruct()
		{
			// Calls the base two-argument loader with the stored path and flags.
			this.LoadXFile(this.m_filePath, m_meshFlag);
		}

		private void ReleaseMesh()
		{
			if (this.m_mesh != null)
			{
				// The vertex and index buffers are disposed before the mesh that owns them.
				if (this.m_mesh.VertexBuffer != null)
				{ this.m_mesh.VertexBuffer.Dispose(); }
				if (this.m_mesh.IndexBuffer != null)
				{ this.m_mesh.IndexBuffer.Dispose(); }
				this.m_mesh.Dispose();
				this.m_mesh = null;
			}
		}

		/// <summary>
		/// 現在のMeshを別のMeshに差し替える。現在のMeshは破棄される
		/// </summary>
		/// <param name="mesh"></param>
		public void ChangeMesh(Mesh mesh)
		{
			// Materials and textures are kept, so the new mesh's subsets must match them.
			ReleaseMesh();
			m_mesh = mesh;
		}

		/// <summary>
		/// Meshを直接挿入して作る
		/// </summary>
		/// <param name="mesh"></param>
		public void Create(Mesh mesh)
		{
			this.Dispose();
			this.m_mesh = mesh;

			ExtendedMaterial[] exMatList = mesh.GetMaterials();
			// A mesh without materials gets one default material, so Draw still has a subset to
			// draw.
			if (exMatList == null)
			{
				exMatList = new ExtendedMaterial[1];
				exMatList[0] = new ExtendedMaterial();
			}
			int n = exMatList.Length;
			this.m_materials = new Material[n];
			this.m_texturesFileName = new string[n];

			for(int i=0;i<n;++i)
			{
				this.m_materials[i] = exMatList[i].MaterialD3D;
				this.m_texturesFileName[i] = exMatList[i].TextureFileName;
			}

			this.m_textures = new Texture[this.m_texturesFileName.Length];
			LoadTextures();

			Enable = true;
		}

		/// <summary>
		/// モデルのDraw関数
		/// </summary>
		public void Draw()
		{
			if (!Enable)
			{ return; }

			Matrix w = WorldTransformMatrix();
			Draw(w);
		}

		/// <summary>
		/// Draw関数++
		/// </summary>
		/// <param name="worldTransform">ワールド変換行列</param>
		public void Draw(Matrix worldTransform)
		{
			if (!Enable)
			{ return; }

			if (m_mesh == null)
			{
				return;
			}

			int matLen = m_materials.Length;


            // NormalizeNormals keeps lighting correct when Scale stretches the normals.
            m_d3d.SetRenderState(RenderState.NormalizeNormals, true);
			// Worldトランスフォームを行う
			m_d3d.SetTransform(TransformState.World, worldTransform);

			// 表示
			for (int i = 0; i < matLen; ++i)
			{
				// The handler runs before the texture and material are set, so it cannot change
				// those two, but other device state it sets stays in effect.
				if (DrawSubset != null)
				{
					DrawSubset(this, new XModelDrawEventArgs(i));
				}
				if (this.m_textures[i] != null)
				{
					m_d3d.SetTexture(0, this.m_textures[i]);
				}
				else
				{
					m_d3d.SetTexture(0, null);
				}

				m_d3d.Material = this.m_materials[i];
				m_mesh.DrawSubset(i);
			}
		}

		/// <summary>
		/// ワールド変換行列を作る
		/// </summary>
		/// <returns></returns>
		public Matrix WorldTransformMatrix()
		{
			// Converts degrees to radians.
			float D2R = (float)Math.PI / 180.0f;

			// Matrices apply left to right: scale, move the pivot to the origin, rotate with yaw
			// from Y, pitch from X and roll from Z, move back, then translate. For example,
			// Rotate.Y = 90 turns the model a quarter turn about RotateOrg.
			return
				Matrix.Scaling(Scale) *
				Matrix.Translation(-RotateOrg) *
				Matrix.RotationYawPitchRoll(
					Rotate.Y * D2R,
					Rotate.X * D2R,
					Rotate.Z * D2R) *
				Matrix.Translation(RotateOrg) *
				Matrix.Translation(Position);
		}

		public void Dispose()
		{
			if (m_textures != null)
			{
				int k = m_textures.Length;
				for (int i = 0; i < k; ++i)
				{
					// The Disposed check stops a texture shared between slots from being disposed
					// twice.
					if (m_textures[i] != null && !m_textures[i].Disposed)
					{
						m_textures[i].Dispose();
						m_textures[i] = null;
					}
				}
			}

			ReleaseMesh();
		}

		public Device Direct3DDevice
		{
			get { return m_d3d; }
		}
		public Mesh Mesh
		{
			get { return m_mesh; }
		}
		public Material[] Materials
		{
			get { return m_materials; }
		}
		public Texture[] Textures
		{
			get { return m_textures; }
		}
		public string[] TextureNames
		{
			get { return m_texturesFileName; }
		}
		public string XFile
		{
			get { return m_filePath; }
		}
	};
}
