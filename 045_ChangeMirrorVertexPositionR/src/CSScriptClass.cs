/*
 * Makes two selected vertices mirror images across the X = 0 plane, taking the vertex with
 * non-negative X as the reference. Run fills the fields from the host, reads the selection,
 * rewrites the other vertex's position, then Update sends the edited PMX back and refreshes both
 * views. The two lookup helpers read the PMX field, so they depend on Run having filled it first.
 */
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ChangeMirrorVertexPositionR
{
    public class CSScriptClass : PEPluginClass
    {
	#region PEグローバル変数領域
		/// <summary>
		/// These fields are set at the start of every Run call and stay null until the first run.
		/// </summary>
		public IPEPluginHost host;
		public IPEBuilder builder;
		public IPEShortBuilder bd;
		public IPEConnector connect;
		public IPEXPmd pex;
		public IPXPmx PMX;
		public IPEPmd PMD;
		public IPEFormConnector Form;
		public IPXPmxViewConnector PMXView;
		public IPEPMDViewConnector PMDView;
	#endregion

		public CSScriptClass()
		{
			//プラグインオプションです。詳しくはPEPluginClassをご覧ください。
			m_option = new PEPluginOption(
			false,//PMEditorのバージョンチェックを厳しくする場合はtrue。詳しくはPEPluginClass参照。
			true,//ウィンドウを開いた状態で起動できるプラグインの場合はtrue。
			"[VERTEX] 選択した２頂点の位置を対称にする（右側基準）" //プラグインの説明文
			);
		}

		/***************************************************************************
		 * プラグイン名の表示
		 ***************************************************************************/
		public override string Name
		{
			get
			{
			  return "[VERTEX] 選択した２頂点の位置を対称にする（右側基準）"; // プラグイン名
			}
		}

		/***************************************************************************
		 * プラグインバージョンの表示
		 ***************************************************************************/
		public override string Version
		{
			get
			{
			  return "1.0.0"; // プラグインバージョン.
			}
		}
		/***************************************************************************
		 * プラグイン説明の表示
		 ***************************************************************************/
		public override string Description
		{
			get
			{
			  return "選択した２頂点の位置を対称にする（右側基準）"; // プラグインの説明
			}
		}
		/***************************************************************************
		 * プラグインのメイン処理
		 ***************************************************************************/
		public override void Run(IPERunArgs args)
		{
		#region PEプラグイン領域
			try
			{
				host = args.Host;
				builder=host.Builder;
				bd = host.Builder.SC;
				connect=host.Connector;
				pex = connect.Pmd.GetCurrentStateEx();
				PMD = connect.Pmd.GetCurrentState();
				PMX = connect.Pmx.GetCurrentState();
				Form = connect.Form;
				PMDView = connect.View.PMDView;
				PMXView = connect.View.PmxView;

		#endregion
				var tar = PMDView.GetSelectedVertexIndices();
				// Any selection other than exactly two vertices only shows a message, and nothing
				// is edited.
				if (tar.Length == 2)
				{
					var v1 = PMX.Vertex[tar[0]];
					var v2 = PMX.Vertex[tar[1]];
					// An X of zero counts as the reference side. For example, with v1 at (1.5, 2,
					// 3) and v2 at (-1.4, 2.1, 3), v2 becomes (-1.5, 2, 3), taking Y and Z from v1
					// as well.
					if (v1.Position.X >= 0 && v2.Position.X < 0)
					{
						// Because IPXVertex is an interface, v3 is another reference to the same
						// vertex object, so setting its Position changes v2 itself.
						var v3 = v2;
						v3.Position = new V3(-v1.Position.X, v1.Position.Y, v1.Position.Z);
						v2 = v3;
					}
					else if (v2.Position.X >= 0 && v1.Position.X < 0)
					{
						var v3 = v1;
						v3.Position = new V3(-v2.Position.X, v2.Position.Y, v2.Position.Z);
						v1 = v3;
					}
					else
					{
						// When both vertices are on the same side there is no reference, and the
						// catch below shows this message.
						throw new SystemException("鏡像判定できません。");
					}
					Update();
				}
				else
				{
					MessageBox.Show("選択できる頂点は二つです。");
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// The model must be pushed first so that the view refreshes show the edited positions.
		/// </summary>
		public void Update()
		{
			connect.Pmx.Update(PMX);
			connect.View.PMDView.UpdateModel();
			connect.View.PmxView.UpdateModel();
		}

		/// <summary>
		/// Returns the index of every vertex whose distance from the given one is at most noise,
		/// including the vertex itself if it is in the list.
		/// </summary>
		public List<int> GetSameVertexList(IPXVertex Vertex, float noise = 0.0001f)
		{
			List<int> r = new List<int>();
			for (var i = 0; i < PMX.Vertex.Count(); i++)
			{
				var list = PMX.Vertex[i].Position;
				if ((list - Vertex.Position).Length() > noise)
					continue;
				r.Add(i);
			}
			return r;
		}

		public List<int> GetMirrorVertexList(IPXVertex Vertex, float noise = 0.0001f)
		{
			List<int> r = new List<int>();
			for (var i = 0; i < PMX.Vertex.Count(); i++)
			{
				var list = PMX.Vertex[i].Position;
				// Each candidate is flipped across X before the comparison, so (-1, 0, 0) becomes
				// (1, 0, 0) and matches a target at (1, 0.00005, 0).
				list = new V3(list.X * -1, list.Y, list.Z);
				if ((list - Vertex.Position).Length() > noise)
				{
					continue;
				}
				r.Add(i);
			}
			return r;
		}
    }
}
