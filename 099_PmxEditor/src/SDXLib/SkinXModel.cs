/*
 * Loads an X file's frame hierarchy and, when any mesh container carries skin data, merges every
 * skinned mesh into one mesh held in the base class. Along the way it collects per-bone vertex
 * weights and a parent-linked list of bone frames; a file with no skinned containers falls back to
 * the base loader as a plain mesh. LoadXFile drives the sequence: it enumerates frames, picks the
 * skinned containers, and calls CreateFromMeshContainers, which calls GetBoneWeightData once per
 * mesh. It then calls CreateBoneFrameList, which mirrors the frames into a TreeNode tree to find
 * the bone root. Weight vertex indices are offsets into the merged vertex buffer, so they depend
 * on the order of ExtMeshList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
	/// <summary>
	/// ボーンごとに分かれているSkinXファイル(ボーンつきXファイル)の読み込みと表示用の拡張クラス
	/// </summary>
	class SkinXModel : XModel
	{
		/// <summary>
		/// ModelMode stays None when either loading path fails.
		/// </summary>
		public enum ModelModeType
		{
			None = 0,
			SkinX = 1,
			NormalX = 2
		}

		/// <summary>
		/// Influence of one bone: the frame whose name matched, and the merged-mesh vertex indices
		/// it affects with their weights.
		/// </summary>
		internal class BoneWeight
		{
			internal struct WeightData
			{
				public int VertexIndex;
				public float Value;
			};

			public Frame Bone;
			public List<WeightData> WeightList = new List<WeightData>();
		};

		/// <summary>
		/// One edge of the bone hierarchy; Parent is null for the root entries that
		/// CreateBoneFrameList emits.
		/// </summary>
		internal class BoneFrame
		{
			public Frame Bone;
			public Frame Parent;
		};

		/// <summary>
		/// 拡張メッシュコンテナのリスト
		/// </summary>
		public List<ExtMeshContainer> ExtMeshList;

		/// <summary>
		/// 読み込んだモデルの形態
		/// </summary>
		public ModelModeType ModelMode;

		/// <summary>
		/// すべてのボーンの重み情報
		/// </summary>
		public List<BoneWeight> BoneWeightList;

		/// <summary>
		/// X内に記述されているフレームをすべて網羅し、親フレームを加えたリスト
		/// </summary>
		public List<BoneFrame> BoneFrameList;

		public SkinXModel(Device d3dDevice)
			: base(d3dDevice)
		{

		}

		/// <summary>
		/// SkinXファイルを読み込む
		/// </summary>
		/// <param name="path">ファイルのパス</param>
		/// <returns>成功した場合はTrue</returns>
		public new bool LoadXFile(string path)
		{
			// This method hides the base LoadXFile with new rather than overriding it, so calls
			// made through an XModel reference, including Reconstruct, run the plain-mesh loader.
			bool b_return = false;
			AnimationController animController = null;

			/*
			 * Xファイルのフレーム情報が含まれているよ
			 */
			ExtAllocateHierarchy extHierarchy = new ExtAllocateHierarchy();
			// GetMeshContainers casts each skinned container to ExtMeshContainer, so the allocator
			// passed here must create containers of that type.
			Frame f = Frame.LoadHierarchyFromX(m_d3d, path, MeshFlags.Managed,
				extHierarchy, null, out animController);

			List<Frame> frameList = new List<Frame>();
			EnumFrame(f, frameList);
			ExtMeshList = GetMeshContainers(frameList);

			// スキン付きモデルならそれ用の読み込み処理へ
			ModelMode = ModelModeType.None;
			// Any container with SkinInfo selects the skinned path; otherwise the base loader
			// reads the file again from disk as a single mesh.
			if (ExtMeshList.Count > 0)
			{
				if (CreateFromMeshContainers(path, frameList))
				{
					// BoneWeightList is filled inside CreateFromMeshContainers, so the bone frame
					// list can only be built after that call succeeds.
					BoneFrameList = CreateBoneFrameList(BoneWeightList, f);
					Enable = true;
					ModelMode = ModelModeType.SkinX;
					b_return = true;
				}
			}
			else
			{
				if (base.LoadXFile(path))
				{
					ModelMode = ModelModeType.NormalX;
					b_return = true;
				}
			}

			// 後始末
			for (int i = 0; i < frameList.Count; ++i)
			{
				// The merged mesh built in CreateFromMeshContainers is a new object separate from
				// the frames' meshes, so the frames are released once loading finishes.
				if (frameList[i] != null)
				{
					frameList[i].Dispose();
					frameList[i] = null;
				}
			}

			if (f != null)
			{
				// The root frame's mesh is disposed explicitly before the frame itself.
				if (f?.MeshContainer?.MeshData?.Mesh != null)
				{
					f.MeshContainer.MeshData.Mesh.Dispose();
				}
				f.Dispose();
				f = null;
			}

			return b_return;
		}

		/// <summary>
		/// フレー対象以下の全フレームをリストアップする
		/// </summary>
		/// <param name="f">対象フレーム</param>
		/// <param name="frameList">フレームリスト(再帰用)</param>
		void EnumFrame(Frame f, List<Frame> frameList)
		{
			// The Contains check stops a frame from being added twice. The traversal is preorder:
			// a frame, then its children, then its later siblings. Recursion depth grows with
			// sibling chains as well as with nesting.
			if (!frameList.Contains(f))
			{
				frameList.Add(f);
			}

			if (f.FirstChild != null)
			{
				EnumFrame(f.FirstChild, frameList);
			}
			if (f.Sibling != null)
			{
				EnumFrame(f.Sibling, frameList);
			}
		}

		/// <summary>
		/// リストからメッシュコンテナをリストアップする
		/// </summary>
		/// <param name="frameList">検索対象のフレームリスト</param>
		/// <returns>メッシュコンテナリスト</returns>
		List<ExtMeshContainer> GetMeshContainers(List<Frame> frameList)
		{
			List<ExtMeshContainer> l = new List<ExtMeshContainer>();

			for (int i = 0; i < frameList.Count; ++i)
			{
				// Only containers with SkinInfo are collected, so plain mesh containers in a
				// skinned file are left out of the merge.
				if (frameList[i].MeshContainer != null && frameList[i].MeshContainer.SkinInfo != null)
				{
					l.Add((ExtMeshContainer)frameList[i].MeshContainer);
				}
			}

			return l;
		}

		/// <summary>
		/// 拡張メッシュコンテナから各パーツのXモデルをマージ
		/// </summary>
		/// <param name="xfilePath">Xファイルのパス</param>
		/// <param name="frameList">Xファイル内のフレームリスト</param>
		/// <returns></returns>
		bool CreateFromMeshContainers(string xfilePath, List<Frame> frameList)
		{
			int meshCount = this.ExtMeshList.Count;
			if (meshCount <= 0)
			{
				//Create Mesh Failed
				return false;
			}

			List<CustomVertex.PositionNormalTextured> vertexList = new List<CustomVertex.PositionNormalTextured>();
			List<int> faceList = new List<int>();
			List<int> attList = new List<int>();
			List<Material> matt = new List<Material>();
			List<string> tex = new List<string>();
			int vertexCount = 0;
			int materialCount = 0;
			DataStream ds = null;
			this.BoneWeightList = new List<BoneWeight>();

			// Xファイルに記されているそれぞれのメッシュを読み込んでいく

			for (int i = 0; i < meshCount; ++i)
			{
				Mesh mesh = ExtMeshList[i].MeshData.Mesh;

				// Converting to PositionNormalTextured makes the vertex stride match the struct,
				// so ReadRange below reads whole vertices.
				if (mesh.VertexBuffer.Description.FVF != CustomVertex.PositionNormalTextured.Format)
				{
					// メッシュのフォーマットを変更する場合
					mesh = mesh.Clone(m_d3d, mesh.CreationOptions, CustomVertex.PositionNormalTextured.Format);
				}

				// Vertexリスト
				int vertexCnt = mesh.VertexCount;
				// For example, 100 vertices at a 32-byte stride lock 3200 bytes.
				int vertexSize = vertexCnt * CustomVertex.PositionNormalTextured.StrideSize;
				ds = mesh.VertexBuffer.Lock(0, vertexSize, LockFlags.ReadOnly);
				CustomVertex.PositionNormalTextured[] vertices = ds.ReadRange<CustomVertex.PositionNormalTextured>(vertexCnt);
				for (int j = 0; j < vertices.Length; ++j)
				{
					vertexList.Add(vertices[j]);
				}
				mesh.VertexBuffer.Unlock();

				// Faceリスト
				int fz = 2;
				bool isIndex16 = true;
				// The index width follows the source mesh: 2 bytes by default, 4 bytes when it was
				// created with Use32Bit.
				if ((mesh.CreationOptions & MeshFlags.Use32Bit) > 0)
				{
					fz = 4;
					isIndex16 = false;
				}

				int faceCnt = mesh.FaceCount * 3;
				int faceSize = faceCnt * fz;
				ds = mesh.IndexBuffer.Lock(0, faceSize, LockFlags.ReadOnly);
				if (isIndex16)
				{
					UInt16[] faces = ds.ReadRange<UInt16>(faceCnt);
					for (int j = 0; j < faces.Length; ++j)
					{
						// Indices are shifted by the number of vertices already merged. If the
						// first mesh had 100 vertices, index 5 of the second mesh is stored as
						// 105.
						faceList.Add(faces[j] + vertexCount);
					}
				}
				else
				{
					int[] faces = ds.ReadRange<int>(faceCnt);
					for (int j = 0; j < faces.Length; ++j)
					{
						faceList.Add(faces[j] + vertexCount);
					}
				}
				mesh.IndexBuffer.Unlock();

				// 属性リストの抽出
				int attLength = this.ExtMeshList[i].BoneCombinations.Length;
				for (int j = 0; j < attLength; ++j)
				{
					BoneCombination bc = ExtMeshList[i].BoneCombinations[j];
					int attribute = materialCount + bc.AttributeId;
					for (int k = 0, end = bc.FaceCount; k < end; ++k)
					{
						attList.Add(attribute);
					}
				}

				// マテリアル情報
				int mattLength = this.ExtMeshList[i].Materials.Length;
				for (int j = 0; j < mattLength; ++j)
				{
					matt.Add(this.ExtMeshList[i].Materials[j]);
				}
				materialCount += mattLength;

				// テクスチャパス
				int texLength = this.ExtMeshList[i].TexturePath.Length;
				for (int j = 0; j < texLength; ++j)
				{
					string tpath = this.ExtMeshList[i].TexturePath[j];
					if (tpath != null || tpath != "")
					{
						tex.Add(tpath);
					}
					else
					{
						tex.Add(null);
					}
				}

				// ボーンウエイト
				this.GetBoneWeightData(
					this.ExtMeshList[i].SkinInfo,
					vertexCount,
					this.BoneWeightList,
					frameList);

				// vertexCount advances only after GetBoneWeightData has used it, so each mesh's
				// weights receive that mesh's start offset.
				vertexCount += vertices.Length;
			}

			// Any mesh already held by the base class is replaced by the merged one.
			if (m_mesh != null)
			{
				m_mesh.Dispose();
			}

			MeshFlags mf = MeshFlags.Managed;
			// 16-bit indices cannot address more than 65535 vertices. With 70000 vertices, for
			// example, Use32Bit is set here, and the matching test below writes int indices
			// instead of UInt16.
			if (vertexList.Count > 65535)
			{
				mf |= MeshFlags.Use32Bit;
			}
			m_mesh = new Mesh(m_d3d, faceList.Count / 3, vertexList.Count, mf, CustomVertex.PositionNormalTextured.Format);

			// Vertexリストをロール
			ds = m_mesh.VertexBuffer.Lock(0, 0, LockFlags.None);
			ds.WriteRange<CustomVertex.PositionNormalTextured>(vertexList.ToArray());
			m_mesh.VertexBuffer.Unlock();

			// Faceリストをロール
			ds = m_mesh.IndexBuffer.Lock(0, 0, LockFlags.None);
			if (vertexList.Count > 65535)
			{
				ds.WriteRange(faceList.ToArray());
			}
			else
			{
				UInt16[] faces = new UInt16[faceList.Count];
				for (int i = 0; i < faceList.Count; ++i)
				{
					faces[i] = (UInt16)faceList[i];
				}
				ds.WriteRange<UInt16>(faces);
			}
			m_mesh.IndexBuffer.Unlock();

			// 属性リストをロード
			ds = m_mesh.LockAttributeBuffer(LockFlags.None);
			// attList holds exactly one entry per face, matching the face count the mesh was
			// created with.
			ds.WriteRange<int>(attList.ToArray());
			m_mesh.UnlockAttributeBuffer();

			// 属性リストの最適化
			m_mesh.OptimizeInPlace(MeshOptimizeFlags.AttributeSort
				| MeshOptimizeFlags.IgnoreVertices
				);

			// AttributeSort above groups faces by attribute, so DrawSubset(i) in the base draws
			// the faces of material i. IgnoreVertices leaves the vertex order untouched, which
			// keeps the vertex indices stored in BoneWeightList valid.
			m_materials = matt.ToArray();
			m_texturesFileName = tex.ToArray();
			// m_filePath must be set before LoadTextures, because relative texture names are
			// resolved against the directory of XFile.
			m_filePath = xfilePath;
			LoadTextures();

			return true;
		}

		/// <summary>
		/// TreeNode内のフレームをすべて列挙する
		/// </summary>
		/// <param name="f">検索対象フレーム</param>
		/// <param name="node">検索対象ノード</param>
		/// <param name="rdFrame">ノードでフレームが引けるハッシュ</param>
		/// <param name="rdNode">フレームでノードが引けるハッシュ</param>
		public void TreeEnum_Frame(Frame f, TreeNode node, Dictionary<TreeNode, Frame> rdFrame, Dictionary<Frame, TreeNode> rdNode)
		{
			TreeNode n = null;
			// Each node's key is the frame object's hash code as a string, and its text is the
			// frame name, or empty for unnamed frames. A frame whose key already exists reuses the
			// existing node instead of adding a new one.
			string i = ((object)f).GetHashCode().ToString();

			if (!node.Nodes.ContainsKey(i))
			{
				string hashKey;
				hashKey = (f.Name != null) ? f.Name : "";
				n = node.Nodes.Add(i, hashKey);

				if (rdFrame != null)
				{
					// Both lookup tables gain entries only when a node is newly created.
					rdFrame.Add(n, f);
				}
				if (rdNode != null)
				{
					rdNode.Add(f, n);
				}
			}
			else
			{
				n = node.Nodes[((object)f).GetHashCode().ToString()];
			}

			// 検索
			if (f.FirstChild != null)
			{
				// Children recurse under the frame's own node and siblings under the same parent
				// node, so the TreeNode tree mirrors the frame hierarchy.
				TreeEnum_Frame(f.FirstChild, n, rdFrame, rdNode);
			}
			if (f.Sibling != null)
			{
				TreeEnum_Frame(f.Sibling, node, rdFrame, rdNode);
			}
		}

		/// <summary>
		/// TreeNode内のフレーム名から、指定したフレームを検索する
		/// </summary>
		/// <param name="node">対象ノード</param>
		/// <param name="rdFrame">ノードでフレームが引けるハッシュ</param>
		/// <param name="frameName">フレーム名</param>
		/// <returns>見つかったフレーム</returns>
		public Frame FindFrameFromTree(TreeNode node, Dictionary<TreeNode, Frame> rdFrame, string frameName)
		{
			Frame f = null;
			// Searches depth-first by node text and returns the first preorder match, or null when
			// nothing matches. A matched node must be present in rdFrame.
			if (node.Text == frameName)
			{
				f = rdFrame[node];
				return f;
			}

			int k = node.Nodes.Count;
			for (int i = 0; i < k; ++i)
			{
				if (node.Nodes[i].Text == frameName)
				{
					f = rdFrame[node.Nodes[i]];
					break;
				}
				else
				{
					f = FindFrameFromTree(node.Nodes[i], rdFrame, frameName);
					if (f != null)
					{
						break;
					}
				}
			}
			return f;
		}

		/// <summary>
		/// スキン情報から、ボーンの重み情報を取得
		/// </summary>
		/// <param name="si">ボーン情報</param>
		/// <param name="vertexStart">対象スキンのボーンインデックスの先頭</param>
		/// <param name="weightList">ボーンウェイトリスト</param>
		/// <param name="frameList">ボーンフレームリスト</param>
		void GetBoneWeightData(SkinInfo si, int vertexStart, List<BoneWeight> weightList, List<Frame> frameList)
		{
			int n = si.BoneCount;
			for (int i = 0; i < n; ++i)
			{
				try
				{
					int[] vertexIndex;
					float[] weights;

					// The returned vertex indices are local to this mesh's vertex buffer.
					si.GetBoneInfluence(i, out vertexIndex, out weights);
					BoneWeight bw = new BoneWeight();
					{
						string name = si.GetBoneName(i);
						// Find returns null when no frame carries the bone's name.
						bw.Bone = frameList.Find(f => f.Name == name);
					}
					{
						// Taking the shorter length keeps j in range if the two arrays differ in
						// size.
						int k = Math.Min(vertexIndex.Length, weights.Length);
						for (int j = 0; j < k; ++j)
						{
							BoneWeight.WeightData data;
							// The local index plus vertexStart points into the merged vertex list.
							data.VertexIndex = vertexStart + vertexIndex[j];
							data.Value = weights[j];
							bw.WeightList.Add(data);
						}
					}
					// If anything in the try block throws, that bone is skipped entirely, so
					// weightList can end up shorter than BoneCount.
					weightList.Add(bw);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// ボーンのフレームリストの作成
		/// </summary>
		/// <param name="weightList">ボーンウエイトリスト</param>
		/// <param name="topFrame">モデルの最上位のフレーム</param>
		/// <returns>ボーンフレームリスト</returns>
		List<BoneFrame> CreateBoneFrameList(List<BoneWeight> weightList, Frame topFrame)
		{
			/*
			 * 現在重みが取得できているフレームのリストを作る
			 */
			TreeNode topNode = new TreeNode();
			Dictionary<TreeNode, Frame> rdFrame = new Dictionary<TreeNode, Frame>();
			Dictionary<Frame, TreeNode> rdNode = new Dictionary<Frame, TreeNode>();
			// Mirrors the whole frame hierarchy under a synthetic topNode that has no frame of its
			// own.
			TreeEnum_Frame(topFrame, topNode, rdFrame, rdNode);
			List<Frame> boneList = new List<Frame>();
			{
				// フレームの取得
				int boneCount = weightList.Count;
				for (int i = 0; i < boneCount; ++i)
				{
					// Several weight entries can name the same frame, so the list of bone frames
					// is deduplicated.
					if (!boneList.Contains(weightList[i].Bone))
					{
						boneList.Add(weightList[i].Bone);
					}
				}

				boneCount = boneList.Count;
				TreeNode[] boneNode = new TreeNode[boneCount];
				for (int i = 0; i < boneCount; ++i)
				{
					boneNode[i] = rdNode[boneList[i]];
				}

				// 最上位のボーンを見つける
				int minLevel = int.MaxValue;
				TreeNode minNode = null;
				boneCount = boneNode.Length;
				for (int i = 0; i < boneCount; ++i)
				{
					// The smallest Level is the bone nearest the root; on a tie, the first bone
					// found wins.
					if (boneNode[i].Level < minLevel)
					{
						minLevel = boneNode[i].Level;
						minNode = boneNode[i];
					}
				}

				// すべてのボーンが含まれているノードを探す
				List<TreeNode> allBoneList = new List<TreeNode>();
				TreeNode node = minNode;
				// Walks up from that shallowest bone to the first ancestor whose subtree holds
				// every weighted bone. For example, with bone A under P and bone B under P's other
				// child C, A's own subtree lacks B, so P becomes the single root. topNode is
				// excluded because it maps to no frame.
				for (; node != null; node = node.Parent)
				{
					List<TreeNode> subnode = new List<TreeNode>();
					EnumSubNodes(node, subnode);

					bool isfound = true;
					for (int j = 0; j < boneNode.Length; ++j)
					{
						if (!subnode.Contains(boneNode[j]))
						{
							isfound = false;
							break;
						}
					}

					if (isfound)
					{
						if (node != topNode)
						{
							allBoneList.Add(node);
						}
						break;
					}
				}

				// すべてのボーンを含んだノードが見つからなかったとき
				if (node == null || node == topNode)
				{
					boneCount = boneNode.Length;
					for (int i = 0; i < boneCount; ++i)
					{
						if (boneNode[i].Level == minLevel)
						{
							allBoneList.Add(boneNode[i]);
						}
					}
				}

				// 最終的なBoneFrameListの作成
				List<BoneFrame> retList = new List<BoneFrame>();

				boneCount = allBoneList.Count;
				for (int i = 0; i < boneCount; ++i)
				{
					BoneFrame bf = new BoneFrame();
					bf.Parent = null;
					// Each root gets a null Parent, and SetBoneFrameList then adds every frame
					// below it, including frames that carry no weights.
					bf.Bone = rdFrame[allBoneList[i]];
					retList.Add(bf);
					this.SetBoneFrameList(allBoneList[i], rdFrame, retList);
				}
				return retList;
			}
		}

		/// <summary>
		/// ボーンフレームリストの作成(再帰用)
		/// </summary>
		/// <param name="node"></param>
		/// <param name="rdFrame"></param>
		/// <param name="boneList"></param>
		void SetBoneFrameList(TreeNode node, Dictionary<TreeNode, Frame> rdFrame, List<BoneFrame> boneList)
		{
			int childCount = node.Nodes.Count;
			for (int i = 0; i < childCount; ++i)
			{
				BoneFrame bf = new BoneFrame();
				// Entries are added in depth-first preorder, so a parent's entry always precedes
				// its children's.
				bf.Parent = rdFrame[node];
				bf.Bone = rdFrame[node.Nodes[i]];
				boneList.Add(bf);
				SetBoneFrameList(node.Nodes[i], rdFrame, boneList);
			}
		}

		/// <summary>
		/// 指定したノードをルートとするサブノードを再帰的にリストアップする
		/// </summary>
		/// <param name="node"></param>
		/// <param name="nodeList"></param>
		private void EnumSubNodes(TreeNode node, List<TreeNode> nodeList)
		{
			// Collects the node and all its descendants in preorder; ancestor checks above test
			// membership against this list.
			if (!nodeList.Contains(node))
			{
				nodeList.Add(node);
			}

			int childCount = node.Nodes.Count;
			for (int i = 0; i < childCount; ++i)
			{
				EnumSubNodes(node.Nodes[i], nodeList);
			}
		}
	};
}
