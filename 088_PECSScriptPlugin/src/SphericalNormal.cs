/*
 * Opens a small dialog that points the normals of the selected vertices straight away from a
 * chosen center point. The center is typed into three numeric fields, or filled in by buttons that
 * reset it to zero, take the mean of the selected vertex, bone, body and joint positions, or take
 * the midpoint of their bounding box. Each handler first calls getcurrent to reload the model into
 * the form's fields, and only then reads the selection indices against those lists. Applying edits
 * that loaded model and hands it back through update.
 */
using System; 
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX; 
using PEPlugin.View; 
using PEPlugin.Vmd; 
using PEPlugin.Form; 


namespace PECSScriptPlugin {
    public class CSScriptClass : PEPluginClass {

        public CSScriptClass()
          : base()
        {
            // m_option:ポストプラグインシステムに渡す為の特殊な変数。
            // プラグインの動作を指定したり、自身の情報を書いたりする。
            m_option = new PEPluginOption(false, true, "法線球面化");
        }

        public override void Run(IPERunArgs args) {

            base.Run(args);

            try { 
                // Show returns at once, so this try only covers building the form; exceptions
                // thrown later inside the click handlers are not caught here.
                myForm f = new myForm(args);
                f.Show(); 
            } 
            catch (Exception ex) { 
                MessageBox.Show(ex.Message, "エラー", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning); 
            }

        }

    }


    /// <summary>
    /// Modeless dialog holding the host connections and, after getcurrent, the loaded model and its
    /// lists.
    /// </summary>
    class myForm : Form
    {
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPXPmxBuilder bdx;
        public IPEConnector connect;
        public IPEPMDViewConnector view;
        
        /// <summary>
        /// Set by getcurrent; update sends pmx back, so edits made to these lists without a later
        /// update are not applied.
        /// </summary>
        public IPXPmx pmx;
        public IPXHeader header;
        public IPXModelInfo info;
        public IList<IPXVertex> vertex;
        public IList<IPXMaterial> material;
        public IList<IPXBone> bone;
        public IList<IPXMorph> morph;
        public IList<IPXNode> node;
        public IList<IPXBody> body;
        public IList<IPXJoint> joint;

        private NumericUpDown[] NUD;

            
        public myForm(IPERunArgs args)
        {
            
            host = args.Host;
            builder = host.Builder;
            bd = host.Builder.SC;
            bdx = host.Builder.Pmx;
            connect = host.Connector;
            view = host.Connector.View.PMDView;
            
            this.Size = new Size(190, 100);
            Text = "法線球面化";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            // X, Y and Z of the center. Each field allows -99.99 to 99.99 with two decimals;
            // assigning a computed center outside that range throws ArgumentOutOfRangeException.
            NUD = new NumericUpDown[3];
            for(int i=0; i<3; i++) {
                NUD[i] = new NumericUpDown();
                NUD[i].DecimalPlaces = 2;
                NUD[i].Value = 0;
                NUD[i].Maximum = new decimal(9999, 0, 0, false, 2);
                NUD[i].Minimum = new decimal(9999, 0, 0, true, 2);
                NUD[i].Size = new Size(57, 000);
                NUD[i].Location = new Point(5 + i*57, 30);
                this.Controls.Add((Control)NUD[i]);
            }

            // The three caption strings are bound by index: the first resets, the second takes the
            // mean, the third takes the bounding-box midpoint.
            string[] sBtn = {"原", "重1", "重2"};
            Button[] PBt = new Button[3];
            for(int i=0; i<3; i++) {
                probt(out PBt[i], sBtn[i], 65 + 35*i, 0);
                int t = i;
                switch(t) {
                    case 0: PBt[i].Click += new EventHandler(PBt_0_Click); break;
                    case 1: PBt[i].Click += new EventHandler(PBt_1_Click); break;
                    default: PBt[i].Click += new EventHandler(PBt_2_Click); break;
                }
                this.Controls.Add((Control)PBt[i]);
            }

            Label lb;
            problb(out lb, "中心座標", 0, 5);
            this.Controls.Add((Control)lb);
            
            Button btn;
            probtn(out btn, "選択頂点に適用", 5, 50);
            btn.Click += new EventHandler(Btn_Click);
            this.Controls.Add((Control)btn);

        }

        private void PBt_0_Click(object sender, EventArgs e) {
            for (int i = 0; i < 3; i++) {
                NUD[i].Value = 0;
            }
        }
        
        private void PBt_1_Click(object sender, EventArgs e) {
            getcurrent();
            // Indices from all four selection kinds point into the lists just loaded by
            // getcurrent, so this order of calls matters.
            int[] svIdx = view.GetSelectedVertexIndices();
            int[] sbIdx = view.GetSelectedBoneIndices();
            int[] sxIdx = view.GetSelectedBodyIndices();
            int[] sjIdx = view.GetSelectedJointIndices();

            // Sum of every selected position. Example: vertices at (0,0,0) and (2,4,0) give
            // (2,4,0), divided by 2 to (1,2,0).
            V3 cv = new V3(0, 0, 0);
            if(svIdx.Length > 0) {
                for(int i=0; i<svIdx.Length; i++) {
                    cv += vertex[svIdx[i]].Position;
                }
            }
            if(sbIdx.Length > 0) {
                for(int i=0; i<sbIdx.Length; i++) {
                    cv += bone[sbIdx[i]].Position;
                }
            }
            if(sxIdx.Length > 0) {
                for(int i=0; i<sxIdx.Length; i++) {
                    cv += body[sxIdx[i]].Position;
                }
            }
            if(sjIdx.Length > 0) {
                for(int i=0; i<sjIdx.Length; i++) {
                    cv += joint[sjIdx[i]].Position;
                }
            }
            // With an empty selection the division is skipped and the center stays at the origin.
            if(svIdx.Length + sbIdx.Length + sxIdx.Length + sjIdx.Length > 0) {
                cv /= (svIdx.Length + sbIdx.Length + sxIdx.Length + sjIdx.Length);
            }
            for(int i=0; i<3; i++) {
                NUD[i].Value = (decimal)(cv.ToVector3()[i]);
            }

        }

        private void PBt_2_Click(object sender, EventArgs e) {
            
            getcurrent();
            int[] svIdx = view.GetSelectedVertexIndices();
            int[] sbIdx = view.GetSelectedBoneIndices();
            int[] sxIdx = view.GetSelectedBodyIndices();
            int[] sjIdx = view.GetSelectedJointIndices();

            // cs starts at the smallest value and only grows through Max, so it ends as the
            // largest corner; cl ends as the smallest.
            V3 cs = V3.MinValue;
            V3 cl = V3.MaxValue;
            for(int i=0; i<svIdx.Length; i++) {
                cs = V3.Max(cs, vertex[svIdx[i]].Position);
                cl = V3.Min(cl, vertex[svIdx[i]].Position);
            }
            for(int i=0; i<sbIdx.Length; i++) {
                cs = V3.Max(cs, bone[sbIdx[i]].Position);
                cl = V3.Min(cl, bone[sbIdx[i]].Position);
            }
            for(int i=0; i<sxIdx.Length; i++) {
                cs = V3.Max(cs, body[sxIdx[i]].Position);
                cl = V3.Min(cl, body[sxIdx[i]].Position);
            }
            for(int i=0; i<sjIdx.Length; i++) {
                cs = V3.Max(cs, joint[sjIdx[i]].Position);
                cl = V3.Min(cl, joint[sjIdx[i]].Position);
            }
            V3 cv;
            // Without this check an empty selection would average the two starting extremes.
            // Example: x spanning -1 to 3 gives 1.
            if(svIdx.Length + sbIdx.Length + sxIdx.Length + sjIdx.Length > 0) {
                cv = (cs + cl)/2;
            } else {
                cv = new V3(0, 0, 0);
            }
            for(int i=0; i<3; i++) {
                NUD[i].Value = (decimal)(cv.ToVector3()[i]);
            }

        }

        
        private void Btn_Click(object sender, EventArgs e) {

            getcurrent();
            int[] svIdx = view.GetSelectedVertexIndices();
            
            V3 cv = new V3((float)NUD[0].Value, 
                            (float)NUD[1].Value,
                            (float)NUD[2].Value);
            V3 dv;

            for(int i=0; i<svIdx.Length; i++) {
                // dv serves only as a test; when a vertex lies on the center, the difference is
                // zero and the length check below fails, so that normal is left as it was.
                dv = vertex[svIdx[i]].Position - cv; dv.Normalize();
                if (dv.Length() >= 0.01f) {
                    // The new normal is the unit direction from the center to the vertex. Example:
                    // center (0,0,0), vertex (0,3,4) gives (0,0.6,0.8).
                    vertex[svIdx[i]].Normal = vertex[svIdx[i]].Position - cv;
                    vertex[svIdx[i]].Normal.Normalize();
                }
            }
            
            // Without this call the changed normals stay in the loaded copy and never reach the
            // model.
            update();
            
        }


        /// <summary>
        /// Fixed 35×25 size for the small center buttons; the result is returned through btn.
        /// </summary>
        private void probt(out Button btn, string t, int x, int y) {
            Button Btn = new Button();
            Btn.Text = t;
            Btn.Size = new Size(35, 25);
            Btn.Location = new Point(x, y);
            btn = Btn;
        }

        private void problb(out Label lb, string s, int x, int y) {
            Label Lb = new Label();
            Lb.Text = s;
            Lb.Location = new Point(x, y);
            Lb.AutoSize = true;
            lb = Lb;
        }
        
        /// <summary>
        /// Unlike probt, the button grows to fit its caption.
        /// </summary>
        private void probtn(out Button btn, string s, int x, int y) {
            Button Btn = new Button();
            Btn.Text = s;
            Btn.AutoSize = true;
            Btn.Location = new Point(x, y);
            btn = Btn;
        }


        /// <summary>
        /// Fetches the current model state and binds each list field to its collections; every
        /// handler calls this before using selection indices.
        /// </summary>
        public void getcurrent() {
            pmx = connect.Pmx.GetCurrentState();
            header = pmx.Header;
            info = pmx.ModelInfo;
            vertex = pmx.Vertex;
            material = pmx.Material;
            bone = pmx.Bone;
            morph = pmx.Morph;
            node = pmx.Node;
            body = pmx.Body;
            joint = pmx.Joint;

        }
        
        /// <summary>
        /// Sends the edited model back, then refreshes the list display and the model view.
        /// </summary>
        public void update() {
            connect.Pmx.Update(pmx);
            connect.Form.UpdateList((PEPlugin.Pmd.UpdateObject)1);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }
        

    }


}
