namespace CreateBoneAttr
{
	using PEPlugin;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;
	using PEPlugin.Form; //フォーム表示に必要
	using PEPlugin.Pmd; //Pmdデータ取得に必要
	using PEPlugin.Pmx; //Pmxデータ取得に必要
	using PEPlugin.SDX; // SlimDXを利用する場合に必要
	using SDX = PEPlugin.SDX;
	using PEPlugin.Vme;
	using PEPlugin.View;
	using PEPlugin.Vmd;
	
	public class CSScriptClass : PEPluginClass {
		// 変数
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

		// 追加：モデル情報
		public class Global {
			/// <summary>
			/// Filled only by CreateHeader, which runs inside Import. If Import is never called,
			/// CreateChunk starts its block with an empty string and no '#' header.
			/// </summary>
			string header = "";
			
			string _name = "";
			string _name_en = "";
			string _comment = "";
			string _comment_en = "";
			float _mul = 0.1F;
			int _addbone = 0;
			int _lr = 1;
			int _dictionary = 0;
			int _vcolor = 0;
			int _shell = 0;
			string _app = "";
			int _objmerge = 1;
			
			public string name
			{
				get{ return _name; }
				set{
					// A value that fails CheckString(64) is dropped without error and the previous
					// value, initially empty, stays. Every checked setter in this file follows the
					// same keep-old rule except MaterialChunk.toonidx, which falls back to -1.
					if(value.CheckString(64))
					{
						_name = value;
					}
				}
			}
			public string name_en
			{
				get{ return _name_en; }
				set{
					if(value.CheckString(64))
					{
						_name_en = value;
					}
				}
			}
			public string comment
			{
				get{ return _comment; }
				set{
					if(value.CheckString(128))
					{
						// The length check runs on the raw text first, then each
						// Environment.NewLine is replaced by "|" so the comment fits on one output
						// line. With NewLine as \r\n, "a\r\nb" is stored as "a|b", while a bare \n
						// is left as it is.
						_comment = value.Replace(Environment.NewLine, "|");
					}
				}
			}
			public string comment_en
			{
				get{ return _comment_en; }
				set{ if(value.CheckString(128))
					{
						_comment_en = value.Replace(Environment.NewLine, "|");
					}
				}
			}
			/// <summary>
			/// Unchecked, default 0.1. It is written with the current culture's float formatting
			/// when CreateChunk concatenates it.
			/// </summary>
			public float mul
			{
				get{ return _mul; }
				set{ _mul = value; }
			}
			public int addbone
			{
				get{ return _addbone; }
				set{ 
					// Like the other int flags here, a value is accepted only if CheckBool passes.
					// Otherwise the default (0 here) remains.
					if(value.CheckBool())
					{
						_addbone = value;
					}
				}
			}
			public int lr
			{
				get{ return _lr; }
				set{ 
					if(value.CheckBool())
                    {
                        _lr = value;
                    }
				}
			}
			public int dictionary
			{
				get{ return _dictionary; }
				set{
					if(value.CheckBool()) 
                    {
                        _dictionary = value;
                    }
				}
			}
			public int shell
			{
				get{ return _shell; }
				set{
					if(value.CheckBool())
					{
						_shell = value;
					} 
				}
			}
			public string app
			{
				get{ return _app; }
				set{
					if(value.CheckString(255))
					{
						_app = value;
					}
				}
			}
			public int vcolor
			{
				get{ return  _vcolor; }
				set{
					if(value.CheckBool())
					{
						_vcolor = value;
					}
				}
			}
			public int objmerge
			{
				get{ return _objmerge; }
				set{ 
					if(value.CheckBool())
					{
						_objmerge = value;
					}
				}
			}

			/// <summary>
			/// Builds the '#'-prefixed comment block that CreateChunk puts before "Global {". It is
			/// rebuilt from scratch on each call, so repeated imports do not stack headers.
			/// </summary>
			private void CreateHeader(IPXPmx PMX){
				header = Environment.NewLine;
                header += "#-----------------------------------------------------------------------------------" + Environment.NewLine;
				header += "# MODEL NAME : " +  PMX.ModelInfo.ModelName + Environment.NewLine;
				
				// StringReader.ReadLine splits on \r, \n and \r\n. Each comment line gets its own
				// leading '#', so a three-line model comment becomes three comment lines.
				System.IO.StringReader data = new System.IO.StringReader(PMX.ModelInfo.Comment);
				header += "#-----------------------------------------------------------------------------------" + Environment.NewLine;
                header += "# COMMENT : " + Environment.NewLine;
				string line;
             	while((line = data.ReadLine()) != null){
                   header += "#" + line + Environment.NewLine;
             	}

                header += "#-----------------------------------------------------------------------------------" + Environment.NewLine;
                // The counts are read live from the model at import time. They do not change if
                // the model is edited later unless Import runs again.
                header += "# Vertex Count   \t: " + PMX.Vertex.Count.ToString() + Environment.NewLine;
                header += "# Material Count \t: " + PMX.Material.Count.ToString() + Environment.NewLine;
                header += "# Bone Count     \t: " + PMX.Bone.Count.ToString() + Environment.NewLine;
                header += "# Morph Count    \t: " + PMX.Morph.Count.ToString() + Environment.NewLine;
				header += "# Body Count     \t: " + PMX.Body.Count.ToString() + Environment.NewLine;
				header += "# Joint Count    \t: " + PMX.Joint.Count.ToString() + Environment.NewLine;
				header += "#-----------------------------------------------------------------------------------" + Environment.NewLine;
				header += Environment.NewLine;
            }

			/// <summary>
			/// Each value goes through the checked setters, so an over-long name is not stored and
			/// the field keeps its old value. Any exception is rethrown as FormatException carrying
			/// the original message plus a note, and the original exception object is not attached.
			/// </summary>
			public void Import(IPXPmx PMX)
            {
                try
                {
                    name = PMX.ModelInfo.ModelName;
					name_en = PMX.ModelInfo.ModelNameE;
					// The comment is cut with Left(127) before the setter's CheckString(128). The
					// newline-to-"|" replacement then happens inside the setter.
					comment = PMX.ModelInfo.Comment.Left(127);
					comment_en = PMX.ModelInfo.CommentE.Left(127);
					CreateHeader(PMX);
                }
                catch (Exception ex)
                {
                    throw new System.FormatException(ex.Message + " モデル情報をインポートできません。");
                }
            }
			/// <summary>
			/// Returns the header followed by a "Global { ... }" block, one tab-indented key per
			/// line. Strings go through EscapeString; numbers use default ToString.
			/// </summary>
			public string CreateChunk() {
				string Chunk = header;
				Chunk += "Global {" + Environment.NewLine;
				Chunk += "\tname " + name.EscapeString() + Environment.NewLine;
				Chunk += "\tname_en " + name_en.EscapeString() + Environment.NewLine;
				Chunk += "\tcomment " + comment.EscapeString() + Environment.NewLine;
				Chunk += "\tcomment_en " + comment_en.EscapeString() + Environment.NewLine;
				Chunk += "\tmul " + mul + Environment.NewLine;
				Chunk += "\taddbone " + addbone + Environment.NewLine;
				Chunk += "\tlr " + lr + Environment.NewLine;
				Chunk += "\tdictionary " + dictionary + Environment.NewLine;
				Chunk += "\tvcolor " + vcolor + Environment.NewLine;
				Chunk += "\tshell " + shell + Environment.NewLine;
				Chunk += "\tapp " + app.EscapeString() + Environment.NewLine;
				Chunk += "\tobjmerge " + objmerge + Environment.NewLine;
				Chunk += "}" + Environment.NewLine;
				return Chunk;
			}
		}

		/// <summary>
		/// Created empty by Initialize and filled by its own Import.
		/// </summary>
		public Global GlobalInfo;
		
		// 追加：材質パネル
		public class MaterialChunk {
			/// <summary>
			/// Holds one material's settings in the shape CreateChunk writes. enable and shadowmap
			/// are not touched by Import, so they keep their defaults (1 and 0) unless a caller
			/// sets them.
			/// </summary>
			string _name = "";
			int _enable = 1;
			int _toonidx = -1;
			int _edge = 0;
			string _tex = "";
			SDX.V3 _col = new SDX.V3(0, 0, 0);
			float _alpha = 0;
			float _shin = 0;
			SDX.V3 _spc = new SDX.V3(0, 0, 0);
			SDX.V3 _amb = new SDX.V3(0, 0, 0);
			SDX.V3 _thickness = new SDX.V3(0, 0, 0);
			int _normalize = 0;
			string _spheretex = "";
			string _toontex = "";
			int _spheretype = 0;
			int _rev = 0;
			int _shadow = 0;
			int _shadowmap = 0;
			int _selfshadow = 0;
			SDX.V4 _edgecol = new SDX.V4(0.0F,0.0F,0.0F,0.0F);
			float _edgesize = 0.0F;
			string _memo = "";
			
			public string name
			{
				get{ return _name; }
				set{ 
					if(value.CheckString(64))
					{
					    _name = value;
					}
				}
			}
			public int enable
			{
				get{ return _enable; }
				set{ 
					if(value.CheckBool())
					{
						_enable = value; 
					}
				}
			}
			public int toonidx
			{
				get{ return _toonidx; }
				set{ 
					// Unlike the other checked setters, a rejected index resets to -1 instead of
					// keeping the old value. CreateChunk treats -1 as "no toonidx line".
					if(value.CheckToonIndex())
                    {
						_toonidx = value;
					}else
					{
						_toonidx = -1;
					}
				}
			}
			public int edge
			{
				get{ return _edge; }
				set{ 
					if(value.CheckBool())
					{
						_edge = value;
					}
				}
			}
			public string tex
			{
				get{ return _tex; }
				set{
					if(value.CheckString(128))
					{
						_tex = value;
					}
				}
			}
			public SDX.V3 col
			{
				get{ return _col; }
				set{ _col = value; }
			}
			public float alpha
			{
				get{ return _alpha; }
				set{ _alpha = value; }
			}
			public float shin
			{
				get{ return _shin; }
				set{ _shin = value; }
			}
			public SDX.V3 spc
			{
				get{ return _spc; }
				set{ _spc = value; }
			}
			public SDX.V3 amb
			{
				get{ return _amb; }
				set{ _amb = value; }
			}
			public SDX.V3 thickness
			{
				get{ return _thickness; }
				set{ _thickness = value; }
			}
			public int normalize
			{
				get{ return _normalize; }
				set{ 
					if(value.CheckBool())
					{
						_normalize = value; 
					}
				}
			}
			public string spheretex
			{
				get{ return _spheretex; }
				set{ 
					if(value.CheckString(128))
					{
							_spheretex = value;
					}
				}
			}
			public string toontex
			{
				get{ return _toontex; }
				set{
					if(value.CheckString(128))
					{
						_toontex = value;
					}
				}
			}
			public int spheretype
			{
				get{ return _spheretype; }
				set{ _spheretype = value; }
			}
			public int rev
			{
				get{ return _rev; }
				set{
					if(value.CheckBool())
					{
						_rev = value;
					}
				}
			}
			public int shadow
			{
				get{ return _shadow; }
				set{
					if(value.CheckBool())
					{
						_shadow = value;
					}
				}
			}
			public int shadowmap
			{
				get{ return _shadowmap; }
				set{
					if(value.CheckBool())
                    {
						_shadowmap = value;
					}
				}
			}
			public int selfshadow
			{
				get{ return _selfshadow; }
				set{ 
					if(value.CheckBool()){
						_selfshadow = value;
					}
				}
			}
			public SDX.V4 edgecol
			{
				get{ return _edgecol; }
				set{ _edgecol = value; }
			}
			public float edgesize
			{
				get{ return _edgesize; }
				set{ _edgesize = value; }
			}
			public string memo
			{
				get{ return _memo; }
				set{
					if(value.CheckString(255))
					{
						_memo = value;
					}
				}
			}
			
			/// <summary>
			/// Copies one PMX material through the setters; over-long strings are silently kept at
			/// their previous values. thickness is reset to zero each time. Failures become
			/// FormatException with a note appended.
			/// </summary>
			public void Import(IPXMaterial Material)
            {
                try
                {
                    name = Material.Name;
					// The index comes from the ToonIndex extension on the material. If
					// CheckToonIndex rejects it, the setter stores -1.
					toonidx = Material.ToonIndex();
					edge = Material.Edge.Bool2Int();
					tex = Material.Tex;
					// The PMX diffuse colour is split: RGB goes to col and the alpha channel to
					// alpha.
					col = new SDX.V3((float)Material.Diffuse.R, (float)Material.Diffuse.G, (float)Material.Diffuse.B);
					alpha = (float)Material.Diffuse.A;
					shin = (float)Material.Power;
					spc = Material.Specular;
					amb = Material.Ambient;
					thickness = new SDX.V3(0, 0, 0);
					edgesize = (float)Material.EdgeSize;
					spheretex = Material.Sphere;
					toontex = Material.Toon;
					// The sphere mode enum is stored as its underlying integer.
					spheretype = Convert.ToInt32(Material.SphereMode);
					rev = Material.BothDraw.Bool2Int();
					shadow = Material.Shadow.Bool2Int();
					selfshadow = Material.SelfShadow.Bool2Int();
					edgecol = Material.EdgeColor;
					memo = Material.Memo;
                }
                catch (Exception ex)
                {
                    throw new System.FormatException(ex.Message + " 材質情報をインポートできません。");
                }
            }
			/// <summary>
			/// The block opens with the escaped material name, e.g. Material "skin" {. Colours are
			/// written as space-separated triples through V3toString(" ").
			/// </summary>
			public string CreateChunk() {
				string Chunk = "Material " + name.EscapeString() + " {" + Environment.NewLine;
				Chunk += "\tenable " + enable + Environment.NewLine;
				// Reads the backing field directly: toonidx -1, the default, omits the line, and 0
				// or more writes it.
				if(_toonidx >= 0)
                {
					Chunk += "\ttoonidx " + toonidx + Environment.NewLine;
				}
				Chunk += "\tedge " + edge + Environment.NewLine;
				Chunk += "\ttex " + tex.EscapeString() + Environment.NewLine;
				Chunk += "\tcol " + col.V3toString(" ") + Environment.NewLine;
				Chunk += "\talpha " + alpha + Environment.NewLine;
				Chunk += "\tshin " + shin + Environment.NewLine;
				Chunk += "\tspc " + spc.V3toString(" ") + Environment.NewLine;
				Chunk += "\tamb " + amb.V3toString(" ") + Environment.NewLine;
				Chunk += "\tspheretex " + spheretex.EscapeString() + Environment.NewLine;
				Chunk += "\ttoontex " + toontex.EscapeString() + Environment.NewLine;
				Chunk += "\tspheretype " + spheretype + Environment.NewLine;
				Chunk += "\trev " + rev + Environment.NewLine;
				Chunk += "\tshadow " + shadow + Environment.NewLine;
				Chunk += "\tshadowmap " + shadowmap + Environment.NewLine;
				Chunk += "\tselfshadow " + selfshadow + Environment.NewLine;
				// edgecol is a four-component vector written through V4toString.
				Chunk += "\tedgecol " + edgecol.V4toString() + Environment.NewLine;
				Chunk += "\tedgesize " + edgesize + Environment.NewLine;
				Chunk += "\tmemo " + memo.EscapeString() + Environment.NewLine;
				Chunk += "}" + Environment.NewLine;
				return Chunk;
			}
		}

		/// <summary>
		/// Filled by callers. CreateMaterialChunk writes the entries in list order.
		/// </summary>
		public List<MaterialChunk> MaterialInfoList;

		// 追加：辞書欄
		public class Dictionary {
				/// <summary>
				/// Has no Import, so dic is filled from outside. CreateCunk writes one line per
				/// entry.
				/// </summary>
				private List<Attr> _dic = new List<Attr>();
				public List<Attr> dic	{
					get{return _dic; }
					set{_dic = value; }
				}

				public string CreateCunk() {
					string Chunk = "Dictionary {" + Environment.NewLine;

					for(int i = 0; i < dic.Count; i++) {
						// Both name and value are escaped here, whereas SkinType and SkinDisp
						// write their values raw.
						Chunk += "\t" + dic[i].Name.EscapeString() + " "+ dic[i].Value.EscapeString() + Environment.NewLine;
					}
					Chunk += "}" + Environment.NewLine;
					return Chunk;
				}
		}

		// 追加：表情肌欄
		public class SkinType {
			/// <summary>
			/// One Attr per morph, with the name and the morph's panel number as text.
			/// </summary>
			List<Attr> _skintype = new List<Attr>();
			public List<Attr> skintype{
				get{return _skintype;}
				set{_skintype = value;}
			}

			/// <summary>
			/// The new list is built locally and assigned only at the end. If any morph throws,
			/// skintype keeps its previous contents and the error surfaces as FormatException.
			/// </summary>
			public void Import (IPXPmx PMX) {
			try
            {
                List<Attr> SkinList = new List<Attr>();
				
				for (int i = 0; i < PMX.Morph.Count(); i++ ) {
					Attr NameValue = new Attr();
					NameValue.Name = PMX.Morph[i].Name;
					// The panel is stored as its ToString() text and later written unescaped.
					NameValue.Value = PMX.Morph[i].Panel.ToString();
					SkinList.Add(NameValue);
				}
				 skintype = SkinList;
            }
            catch (Exception ex)
            {
                throw new System.FormatException(ex.Message + "表情情報をインポートできません。");
            }
			}

			public string CreateChunk() {
				string Chunk = "SkinType {" + Environment.NewLine;
				for(int i = 0; i< skintype.Count; i++){
					// Only the name is escaped; the panel value is written bare, e.g. "smile" 3.
					Chunk += "\t" + skintype[i].Name.EscapeString() + " "+ skintype[i].Value + Environment.NewLine;
	
				}
				Chunk += "}" + Environment.NewLine;
				return Chunk;
			}
		}

		public SkinType SkinTypeInfo;

		// 追加：表情枠欄

		public class SkinDisp {
				private int _enable = 1;
				public int enable	{
					get{return _enable; }
					set{ 
						if(value.CheckBool())
						{
							_enable = value;
						}
					}
				}
				private List<Attr> _skindisp = new List<Attr>();
				public List<Attr> skindisp	{
					get{return _skindisp; }
					set{_skindisp = value; }
				}
				

			/// <summary>
			/// Walks the expression display node and keeps only morph items, each with value "1".
			/// Non-morph items are skipped, so the list can be shorter than the node.
			/// </summary>
			public void Import(IPXPmx PMX) {
			try
            {
                List<Attr> SkinList = new List<Attr>();
				
				for (int i = 0; i < PMX.ExpressionNode.Items.Count(); i++ ) {
					Attr NameValue = new Attr();

					if(PMX.ExpressionNode.Items[i].IsMorph)
					{
						NameValue.Name = PMX.ExpressionNode.Items[i].MorphItem.Morph.Name;
						NameValue.Value = "1";
						SkinList.Add(NameValue);
					}
				}
				 // The list is assigned after the loop, so a failure part-way leaves the previous
				 // skindisp untouched.
				 skindisp = SkinList;
            }
            catch (Exception ex)
            {
                throw new System.FormatException(ex.Message + " 表情枠情報をインポートできません。");
            }

			}
			
			public string CreateChunk()
			{
				string Chunk = "SkinDisp {" + Environment.NewLine;
				// The enable line comes first, then one escaped morph name per line.
				Chunk += "\tenable " + _enable + Environment.NewLine;
				for (int i = 0 ; i < _skindisp.Count ; i++) {
					Chunk += "\t" + skindisp[i].Name.EscapeString() + " "+ skindisp[i].Value + Environment.NewLine;
				}
				Chunk += "}" + Environment.NewLine;
				return Chunk;
			}
		}

		public SkinDisp SkinDispInfo;
		
		// 追加：ボーン表示枠欄
		public class BoneDisp {
			/// <summary>
			/// One instance stands for one display frame. boneframe is its name and bonedisp holds
			/// the frame's bones.
			/// </summary>
			private string _boneframe = "";
			public string boneframe {
				get{return _boneframe; }
				set
				{ 
					if(value.CheckString(64)){
						_boneframe = value;
					}
				}
			}
				private int _enable = 1;
				public int enable	{
					get{return _enable; }
					set{
						if(value.CheckBool())
						{
							_enable = value;
						}
					}
				}
				private List<Attr> _bonedisp = new List<Attr>();
				public List<Attr> bonedisp	{
					get{return _bonedisp; }
					set{_bonedisp = value; }
				}

			/// <summary>
			/// Keeps only bone items of the given node, each with value "1", and takes the frame
			/// name from the node.
			/// </summary>
			public void Import(IPXNode Node) {
			try
            {
                List<Attr> SkinList = new List<Attr>();
				
				for (int i = 0; i < Node.Items.Count(); i++ ) {
					Attr NameValue = new Attr();

					if(Node.Items[i].IsBone)
					{
						NameValue.Name = Node.Items[i].BoneItem.Bone.Name;
						NameValue.Value = "1";
						SkinList.Add(NameValue);
					}
				}
				// Set after the loop through CheckString(64). An over-long frame name leaves
				// boneframe at its previous value, initially empty.
				boneframe = Node.Name;
				bonedisp = SkinList;
            }
            catch (Exception ex)
            {
                throw new System.FormatException(ex.Message + "ボーン表示枠枠情報をインポートできません。");
            }

			}
			
			public string CreateChunk()
			{
				// The block header carries the escaped frame name, e.g. BoneDisp "arms" {.
				string Chunk = "BoneDisp " + boneframe.EscapeString() + " {" + Environment.NewLine;
				Chunk += "\tenable " + _enable + Environment.NewLine;
				for (int i = 0 ; i < _bonedisp.Count ; i++) {
					Chunk += "\t" + bonedisp[i].Name.EscapeString() + " "+ bonedisp[i].Value + Environment.NewLine;
				}
				Chunk += "}" + Environment.NewLine;
				return Chunk;
			}
		}

		/// <summary>
		/// Filled by callers, one entry per display frame. CreateBoneDispChunk writes them from
		/// index 1 onward.
		/// </summary>
		public List<BoneDisp> BoneDispInfoList;

		// 追加　トゥーンに使用されているテクスチャのリスト
				public class ToonTexList {
				/// <summary>
				/// Collects the toon texture names the materials reference, plus a fixed set
				/// written by PMDChunk.
				/// </summary>
				private int _enable = 1;
				public int enable	{
					get{return _enable; }
					set{
						if(value.CheckBool())
						{		
							_enable = value;
						}
					}
				}
				private List<Attr> _toontexure = new List<Attr>();
				public List<Attr> toontexure	{
					get{return _toontexure; }
					set{_toontexure = value; }
				}

			/// <summary>
			/// Gathers each material's Toon name, skips empty strings, and removes duplicates.
			/// Errors become FormatException.
			/// </summary>
			public void Import(IPXPmx PMX) {
			try
            {
                List<Attr> SkinList = new List<Attr>();
				List<string> Name = new List<string>();

				for(int i = 0; i < PMX.Material.Count ;i++)
				{
					if(PMX.Material[i].Toon.Length > 0){
						Name.Add(PMX.Material[i].Toon);
					}
				}
				
				// Distinct keeps the first occurrence in material order. Toon names "a.bmp",
				// "b.bmp", "a.bmp" give "a.bmp", "b.bmp".
				List<string> names = Name.Distinct().ToList();
				
				for (int i = 0; i < names.Count; i++ ) {
					Attr NameValue = new Attr();
					NameValue.Name = names[i];
					NameValue.Value = "1";
					SkinList.Add(NameValue);
				}

				toontexure = SkinList.Distinct().ToList();

            }
            catch (Exception ex)
            {
                throw new System.FormatException(ex.Message + " ToonTexture情報をインポートできません。");
            }
			}

			/// <summary>
			/// With type 0, the default, the collected names are written as '#' comment lines; any
			/// other type leaves them out. PMDChunk's fixed entries are written in both cases.
			/// </summary>
			public string CreateChunk(int type = 0) {
				string Chunk = "ToonTexList {" + Environment.NewLine;
				Chunk += "\tenable " + enable + Environment.NewLine;
				if(type == 0)
				{
					for(int i = 0; i< toontexure.Count; i++){
						// The leading '#' makes each collected name a comment line inside the
						// block rather than an entry.
						Chunk += "#\t" + toontexure[i].Name.EscapeString() + " " + toontexure[i].Value + Environment.NewLine;
					}
				}

				Chunk += PMDChunk();

				Chunk += "}" + Environment.NewLine;
				return Chunk;
			}

			/// <summary>
			/// Returns ten fixed entries, "toon01.bmp" through "toon10.bmp", each with value 1. The
			/// quotes are literal, not produced by EscapeString.
			/// </summary>
			public string PMDChunk()
			{
					string Chunk = "\t" +  "\"toon01.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon02.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon03.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon04.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon05.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon06.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon07.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon08.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon09.bmp\"" + " 1" + Environment.NewLine;
					Chunk += "\t" +  "\"toon10.bmp\"" + " 1" + Environment.NewLine;
		
				
				return Chunk;
			}
		}

		public ToonTexList ToonTexInfoList;

			public List<IPXBone> BoneList; 
			public List<IPXJoint> JointList ; 
			public List<IPXBody> BodyList; 

			// 追加　アトリビュート
			public class Attr {
				/// <summary>
				/// Name is limited by CheckString(64); Value is stored without any check. Both
				/// start as null until set.
				/// </summary>
				private string _Name; 
				public string Name
				{
					get{
						return _Name;
					}

					set {
						if(value.CheckString( 64))
						{
							_Name = value;
						}
					}

				}
				private string _Value;
				public string Value
				{
					get{
						return _Value;
					}
					set {
							_Value = value;
					}
				}
			}

		// 追加　IKLink
			public class IKLink {
				/// <summary>
				/// Names one link bone of an IK chain, limited by CheckString(128).
				/// </summary>
				private string _bonename;
				public string bonename
				{
					get{
						return _bonename;
					}
					set {
						if(value.CheckString( 128))
						{
							_bonename = value;
						}
					}
				}
			}

			/// <summary>
			/// Holds one IK setting: the IK bone, its target, the chain of link bones, the loop
			/// count and the per-step angle limit.
			/// </summary>
			public class IKAttr {
				private string _bonename;
				public string bonename
				{
					get{
						return _bonename;
					}
					set {
						if(value.CheckString(128))
						{
							_bonename = value;
						}
					}
				}
				
				private string _tobonename;
				public string tobonename
				{
					get{
						return _tobonename;
					}
					set {
						if(value.CheckString(128))
						{
							_tobonename = value;
						}
					}
				}

				private List<IKLink> _IKLinkList ;
				public List<IKLink> IKLinkList
				{
					get {
						return _IKLinkList;
					}
					set {
						_IKLinkList = value;
					}
				}
				
				private int _loopcount;
				public int loopcount
				{
					get {
						return _loopcount;
					}
					set {
						_loopcount = value;
					}
				}

				private float _angle;
				public float angle
				{
					get {
						return _angle;
					}
					set {
						_angle = value;
					}
				}

				/// <summary>
				/// The link list is created here so Import can append to it without a null check.
				/// </summary>
				public IKAttr(){
					_IKLinkList = new List<IKLink>();
				}

				/// <summary>
				/// There is no try here, so a failure propagates to the caller. Links are appended
				/// in the source order, and calling Import twice on one object appends the links a
				/// second time.
				/// </summary>
				public void Import(IPEXIK IKBone)
				{
					bonename = IKBone.IK.Name;
					tobonename = IKBone.Target.Name;
					loopcount = IKBone.LoopCount;
					// The per-iteration limit (LimitOnce) is stored as angle and written as its
					// float text.
					angle = IKBone.LimitOnce;
					for(int i = 0; i < IKBone.Links.Count; i++) {
						IKLink temp = new IKLink();
						temp.bonename = IKBone.Links[i].Name;
						IKLinkList.Add(temp);
					}
					
				}
			}

			public class IKList {
				List<IKAttr> _IKAttrList;
				public IKList(){
					_IKAttrList = new List<IKAttr>();
				}
				public List<IKAttr> IKAttrList
				{
					get 
					{
						return _IKAttrList;
					}
					set {
						_IKAttrList = value;
					}
				}
	
				/// <summary>
				/// Appends one IKAttr per IK entry of the extended PMD state. The list is not
				/// cleared first, so repeated calls accumulate entries.
				/// </summary>
				public void Import(IPEXPmd PMD){
					for(int i = 0; i < PMD.IK.Count; i++){
						IKAttr IKTemp = new IKAttr();
						IKTemp.Import(PMD.IK[i]);
						IKAttrList.Add(IKTemp);
					}
				}

				/// <summary>
				/// Each IK becomes one line: tab, space, "ik" "target" list("link1" "link2")
				/// loopcount angle.
				/// </summary>
				public string CreateChunk() {
					string Chunk = "IKList {" + Environment.NewLine;

					for(int i = 0; i < IKAttrList.Count; i++)
					{
						Chunk += "\t " + IKAttrList[i].bonename.EscapeString();
						Chunk += " " + IKAttrList[i].tobonename.EscapeString();
						Chunk += " list(";
						for(int j = 0; j < IKAttrList[i].IKLinkList.Count; j++)
						{
							// A space goes before every link except the first; concatenating null
							// adds nothing. Two links give list("a" "b").
							Chunk +=  (j==0?null:" ");
							Chunk +=  IKAttrList[i].IKLinkList[j].bonename.EscapeString();
						}
						Chunk +=  ")";
						Chunk +=  " " + IKAttrList[i].loopcount.ToString();
						Chunk +=  " " + IKAttrList[i].angle.ToString();
						Chunk +=  Environment.NewLine;
					}
					Chunk += "}" + Environment.NewLine;
					return Chunk;
				}
			}

			public IKList IKListInfo;

			// BoneType{}
			
			public class BoneTypeAttr {
				/// <summary>
				/// Holds one bone row for the BoneType block: its name, parent, tail target, IK
				/// bone, rotation ratio and kind as an int.
				/// </summary>
				private string _bonename;
				public string bonename	{
					get{return _bonename; }
					set{
						if(value.CheckString(128))
						{
							_bonename = value;
						}
					}
				}
				private string _parentbonename;
				public string parentbonename	{
					get{return _parentbonename; }
					set{
						if(value.CheckString(128))
						{
							_parentbonename = value;
						}
					}
				}
				private string _tobonename;
				public string tobonename	{
					get{return _tobonename; }
					set{
						if(value.CheckString(128))
						{
							_tobonename = value;
						}
					}
				}
				private string _ikbonename;
				public string ikbonename	{
					get{return _ikbonename; }
					set{
						if(value.CheckString(128))
						{
							_ikbonename = value;
						}
					}
				}
				private int _rotationratio;
				public int rotationratio	{
					get{return _rotationratio; }
					set{
						_rotationratio = value;
					}
				}
				private int _bonekind;
				public int bonekind	{
					get{return _bonekind; }
					set{
						_bonekind = value;
					}
				}
				/// <summary>
				/// Missing parent, tail or IK parent references become empty strings, so every
				/// column has a value.
				/// </summary>
				public void Import(IPEXBone Bone) {
					// Any failure shows a message box and returns normally. Fields set before the
					// failure are kept, and BoneType.Import still adds the object.
					try{
					bonename = Bone.Name;
					if(Bone.Parent!=null){
						parentbonename = Bone.Parent.Name; 
					}else{
						parentbonename = "";
					}
					
					if(Bone.To!=null){
						tobonename = Bone.To.Name; 
					}else{
						tobonename = "";
					}
					
					if(Bone.IKParent!=null){
						ikbonename = Bone.IKParent.Name; 
					}else{
						ikbonename = "";
					}

					rotationratio = Bone.RotationRatio;
					// The bone kind enum is turned into an int; CreateChunk tests it against 5 and
					// 9.
					bonekind = Bone.Kind.ToInt();
					}catch{MessageBox.Show("BoneTypeのImportに失敗しました。");}
				}

			}

			public class BoneType {
				List<BoneTypeAttr> _BoneList = new List<BoneTypeAttr>();
				public List<BoneTypeAttr> BoneList {
					get
					{
						return _BoneList;
					}
					set
					{
						_BoneList = value;
					}
				}

				/// <summary>
				/// Appends one row per bone of the extended PMD state in bone order, without
				/// clearing earlier rows.
				/// </summary>
				public void Import(IPEXPmd PMD){
					for(int i = 0; i < PMD.Bone.Count; i++)
					{
						BoneTypeAttr  BoneTemp = new BoneTypeAttr();
						BoneTemp.Import(PMD.Bone[i]);
						BoneList.Add(BoneTemp);
					}

				}

				/// <summary>
				/// Writes one line per bone: name, parent, tail, a kind-dependent fourth column,
				/// then the kind number.
				/// </summary>
				public string CreateChunk() {
				string Chunk = "BoneType {" + Environment.NewLine;

				for(int i = 0; i < BoneList.Count; i++){

					Chunk += "\t";
					Chunk += BoneList[i].bonename.EscapeString();
					Chunk += " " + BoneList[i].parentbonename.EscapeString() ;
					Chunk += " " + BoneList[i].tobonename.EscapeString() ;
						// For kinds 5 and 9 the fourth column is "%" plus the rotation ratio, so
						// ratio 50 becomes the escaped "%50". All other kinds write the IK bone
						// name there.
						if(BoneList[i].bonekind == 5 || BoneList[i].bonekind == 9  ){
							Chunk += " " + ("%" + BoneList[i].rotationratio).EscapeString() ;
						}else{
							Chunk += " " + BoneList[i].ikbonename.EscapeString() ;
						}
					Chunk += " " + BoneList[i].bonekind;
					Chunk +=  Environment.NewLine;
				}
				Chunk += "}" + Environment.NewLine;
				return Chunk;
			}

			
			}

			public BoneType BoneTypeInfo;

			// BoneAttr{}
			public class BoneAttr {
				/// <summary>
				/// enable is kept and checked but is not written by CreateCunk.
				/// </summary>
				private int _enable = 1;
				public int enable	{
					get{return _enable; }
					set{
						if(value.CheckBool())
						{
							_enable = value;
						}
					}
				}
				private List<Attr> _boneattrlist = new List<Attr>();
				public List<Attr> boneattrlist	{
					get{return _boneattrlist; }
					set{_boneattrlist = value; }
				}
					
				/// <summary>
				/// One line per attribute with both name and value escaped. CreateBoneAttrChunk
				/// fills the list with joint entries before body entries.
				/// </summary>
				public string CreateCunk() {
					string Chunk = "BoneAttr {" + Environment.NewLine;

					for(int i = 0; i < boneattrlist.Count; i++) {
						Chunk += "\t" + boneattrlist[i].Name.EscapeString() + " "+ boneattrlist[i].Value.EscapeString() + Environment.NewLine;
					}
					Chunk += "}" + Environment.NewLine;
					return Chunk;
				}
			}

			public BoneAttr BoneAttrInfo;

			/// <summary>
			/// Holds one rigid body in the form ToAttr writes. Defaults are mass 1, both dampings
			/// 0.5, friction 0.5 and group 1; the initial group bypasses the setter's conversion.
			/// </summary>
			public class BodyAttr {
			private string _name = "";
			private int _mode;
			private int _boxkind;
			private float _wide;
			private float _height;
			private float _depth;
			private float _mass = 1.0F;
			private float _positiondamping = 0.5F;
			private float _rotationdamping = 0.5F;
			private float _restitution;
			private float _friction = 0.5F;
			private int _group=1;
			private string _passgroup="";
			private SDX.V3 _position = new SDX.V3(0F,0F,0F);
			private SDX.V3 _rotation = new SDX.V3(0F,0F,0F);
			private JointAttr _joint = new JointAttr();
			
			public string name
			{
				get{ return _name; }
				set{
					if(value.CheckString(64)){

						_name = value; 
					}
				}
			}
			public int mode
			{
				get{ return _mode; }
				set{ _mode = value; }
			}
			public int boxkind
			{
				get{ return _boxkind; }
				set{ _boxkind = value; }
			}
			public float wide
			{
				get{ return _wide; }
				set{ _wide = value; }
			}
			public float height
			{
				get{ return _height; }
				set{ _height = value; }
			}
			public float depth
			{
				get{ return _depth; }
				set{ _depth = value; }
			}
			public float mass
			{
				get{ return _mass; }
				set{ _mass = value; }
			}
			public float positiondamping
			{
				get{ return _positiondamping; }
				set{ _positiondamping = value; }
			}
			public float rotationdamping
			{
				get{ return _rotationdamping; }
				set{ _rotationdamping = value; }
			}
			public float restitution
			{
				get{ return _restitution; }
				set{ _restitution = value; }
			}
			public float friction
			{
				get{ return _friction; }
				set{ _friction = value; }
			}
			public int group
			{
				get{ return _group; }
				// The setter applies Group4ExportPMD, and Import passes in the raw group value.
				set{ _group = value.Group4ExportPMD();; }
			}
			public string passgroup
			{
				get{ return _passgroup; }
				set{ _passgroup = value; }
			}
			public SDX.V3 position
			{
				get{ return _position; }
				set{ _position = value; }
			}
			public SDX.V3 rotation
			{
				get{ return _rotation; }
				set{ _rotation = value; }
			}

			/// <summary>
			/// Copies one PMX body through the setters. On any failure it throws a plain Exception
			/// made of the body name plus a note, and the inner message is dropped.
			/// </summary>
			public void Import(IPXBody Body)
            {
                try
                {
                    name = Body.Name;
					// Mode and box kind enums are stored as ints.
					mode = Body.Mode.ToInt();
					boxkind = Body.BoxKind.ToInt();
					// The box size vector maps X to wide, Y to height and Z to depth.
					wide = Body.BoxSize.X;
					height = Body.BoxSize.Y;
					depth = Body.BoxSize.Z;
					mass = Body.Mass;
					positiondamping = Body.PositionDamping;
					rotationdamping = Body.RotationDamping;
					restitution = Body.Restitution;
					friction = Body.Friction;
					// The group setter converts the raw group value.
					group = Body.Group;
					// The pass-group mask is turned into text by Mask4ExportPMD and later written
					// into the R(...) value as it is.
					passgroup = Body.PassGroup.Mask4ExportPMD();
					position = Body.Position.Position4ExportPMD();
					// Radians become degrees first, so Rotation4ExportPMD receives degrees.
					// Position gets its own conversion through Position4ExportPMD.
					rotation = Body.Rotation.Rad2Deg().Rotation4ExportPMD();
                }
                catch
                {
                    throw new System.Exception(Body.Name + "剛体情報のインポートに失敗しました。");
                }

			}
			/// <summary>
			/// Flattens the body into an Attr keyed by its name. Numbers are joined with commas
			/// using the current culture's default formatting.
			/// </summary>
			public Attr ToAttr(int type = 0) {
				try{
					// Type 0, the default, gives
					// R(mode,boxkind,wide,height,depth,mass,positiondamping,rotationdamping,restitution,friction,group,passgroup,px,py,pz,rx,ry,rz);
					// which is eighteen fields.
					if(type == 0){
						 string Name = name;
						 string Value = "R(";
						 Value += mode;
						 Value += ",";
						 Value += boxkind;
						 Value += ",";
						 Value += wide;
						 Value += ",";
						 Value += height;
						 Value += ",";
						 Value += depth;
						 Value += ",";
						 Value += mass;
						 Value += ",";
						 Value += positiondamping;
						 Value += ",";
						 Value += rotationdamping;
						 Value += ",";
						 Value += restitution;
						 Value += ",";
						 Value += friction;
						 Value += ",";
						 Value += group;
						 Value += ",";
						 Value += passgroup;
						 Value += ",";
						 Value += position.X;
						 Value += ",";
						 Value += position.Y;
						 Value += ",";
						 Value += position.Z;
						 Value += ",";
						 Value += rotation.X;
						 Value += ",";
						 Value += rotation.Y;
						 Value += ",";
						 Value += rotation.Z;
						 Value += ");";
						Attr Temp = new Attr();
						Temp.Name = Name;
						Temp.Value = Value;
						return Temp;
					}else{
						 // Any other type gives the shorter
						 // G(boxkind,wide,height,depth,px,py,pz,rx,ry,rz,group,); form. Here group
						 // follows the rotation and a comma comes before ");".
						 string Name = name;
						 string Value = "G(";
						 Value += boxkind;
						 Value += ",";
						 Value += wide;
						 Value += ",";
						 Value += height;
						 Value += ",";
						 Value += depth;
						 Value += ",";
						 Value += position.X;
						 Value += ",";
						 Value += position.Y;
						 Value += ",";
						 Value += position.Z;
						 Value += ",";
						 Value += rotation.X;
						 Value += ",";
						 Value += rotation.Y;
						 Value += ",";
						 Value += rotation.Z;
						 Value += ",";
						 Value += group;
						 Value += ",";
						 Value += ");";
						Attr Temp = new Attr();
						Temp.Name = Name;
						Temp.Value = Value;
						return Temp;
					}
				}catch{
					// Any failure while building either form surfaces as this generic message.
					throw new System.Exception("剛体情報の変換に失敗しました。");
				}
			}
      		}
      		/// <summary>
      		/// Filled by Import in PMX body order. CreateBoneAttrChunk writes these after all
      		/// joints.
      		/// </summary>
      		public List<BodyAttr> BodyAttrInfoList;


			/// <summary>
			/// Holds one joint's kind, its rotation and move limits, its spring constants, and its
			/// converted position and rotation.
			/// </summary>
			public class JointAttr {
			private string _name = "";
			private int _kind;

			private SDX.V3 _limit_anglelow = new SDX.V3(0.0F,0.0F,0.0F);
			private SDX.V3 _limit_anglehigh = new SDX.V3(0.0F,0.0F,0.0F);
			private SDX.V3 _springconst_rotate  = new SDX.V3(0.0F,0.0F,0.0F);

			private SDX.V3 _limit_movelow = new SDX.V3(0.0F,0.0F,0.0F);
			private SDX.V3 _limit_movehigh = new SDX.V3(0.0F,0.0F,0.0F);
			private SDX.V3 _springconst_move  = new SDX.V3(0.0F,0.0F,0.0F);

			private SDX.V3 _position  = new SDX.V3(0.0F,0.0F,0.0F);
			private SDX.V3 _rotation = new SDX.V3(0.0F,0.0F,0.0F);

			public string name
			{
				get{ return _name; }
				set{ 
					if(value.CheckString(64)){
						_name = value; 
					}
				}
			}
			public int kind
			{
				get{ return _kind; }
				set{ _kind = value; }
			}

			public SDX.V3 limit_anglelow
			{
				get{ return _limit_anglelow; }
				set{ _limit_anglelow = value; }
			}
			public SDX.V3 limit_anglehigh
			{
				get{ return _limit_anglehigh; }
				set{ _limit_anglehigh = value; }
			}
			public SDX.V3 springconst_rotate
			{
				get{ return _springconst_rotate; }
				set{ _springconst_rotate = value; }
			}
			public SDX.V3 limit_movelow
			{
				get{ return _limit_movelow; }
				set{ _limit_movelow = value; }
			}
			public SDX.V3 limit_movehigh
			{
				get{ return _limit_movehigh; }
				set{ _limit_movehigh = value; }
			}
			public SDX.V3 springconst_move
			{
				get{ return _springconst_move; }
				set{ _springconst_move = value; }
			}
			public SDX.V3 position
			{
				get{ return _position; }
				set{ _position = value; }
			}
			public SDX.V3 rotation
			{
				get{ return _rotation; }
				set{ _rotation = value; }
			}
			
			/// <summary>
			/// Copies one PMX joint. On failure it throws a plain Exception made of the joint name
			/// plus a note.
			/// </summary>
			public void Import(IPXJoint Joint)
            {
                try
                {
                    name = Joint.Name;
					kind = Joint.Kind.ToInt();
					// Only the angle limits are converted from radians to degrees. Move limits and
					// both spring constants are copied unchanged.
					limit_anglelow =  Joint.Limit_AngleLow.Rad2Deg();
					limit_anglehigh = Joint.Limit_AngleHigh.Rad2Deg();
					springconst_rotate = Joint.SpringConst_Rotate;

					limit_movelow = Joint.Limit_MoveLow;
					limit_movehigh = Joint.Limit_MoveHigh;
					springconst_move = Joint.SpringConst_Move;
					position = Joint.Position.Position4ExportPMD();
					rotation = Joint.Rotation.Rad2Deg().Rotation4ExportPMD();
                }
                catch
                {
                    throw new System.Exception(Joint.Name + "Jointの情報取得に失敗しました。");
                }

			}

			/// <summary>
			/// Builds J(kind, then eight comma-separated triples: angle low, angle high, rotation
			/// spring, move low, move high, move spring, position, rotation). That is 1 + 8×3 = 25
			/// numbers before ");".
			/// </summary>
			public Attr ToAttr() {
				try{
						 string Name = name;
						 string Value = "J(";
						 Value += kind + ",";
						 Value += limit_anglelow.V3toString(",") + ",";
						 Value += limit_anglehigh.V3toString(",") + ",";
						 Value += springconst_rotate.V3toString(",") + ",";
						 Value += limit_movelow.V3toString(",") + ",";
						 Value += limit_movehigh.V3toString(",") + ",";
						 Value += springconst_move.V3toString(",") + ",";
						 Value += position.V3toString(",") + ",";
						 Value += rotation.V3toString(",");
						 Value += ");";
					Attr Temp = new Attr();
					Temp.Name = Name;
					Temp.Value = Value;
					return Temp; 
				}catch{
					throw new System.Exception(name + "Joint情報の変換に失敗しました。");
				}
			}
      		}
      		/// <summary>
      		/// Filled by Import in PMX joint order; these entries come first in the BoneAttr block.
      		/// </summary>
      		public List<JointAttr> JointAttrInfoList;

		// 初期化
		public void Initialize(){
			// Replaces every holder with a new empty instance, dropping data from earlier runs. It
			// must run before Import or the CreateXxx methods, since the lists start out null and
			// Add on them would throw.
			GlobalInfo = new Global();
			SkinTypeInfo = new SkinType();
			SkinDispInfo = new SkinDisp();
			MaterialInfoList = new List<MaterialChunk>();
			IKListInfo = new IKList();
			BoneTypeInfo = new BoneType();
			BoneDispInfoList = new List<BoneDisp>();
			ToonTexInfoList = new ToonTexList();
			BoneAttrInfo = new BoneAttr();
			BodyAttrInfoList = new List<BodyAttr>();
			JointAttrInfoList = new List<JointAttr>();
		}
		
		// Dictionary 欄を取得する（辞書のインポート）
		public string ImportDictionaryFile()
		{
			// Looks for dictionary.txt in the PMX file's folder and returns its whole text decoded
			// as Shift_JIS.
			string PMXPath = PMX.FilePath;
			string DirPath = Path.GetDirectoryName(PMXPath);
			string TextPath = DirPath + @"\dictionary.txt";
			if(File.Exists(TextPath)){
				Encoding ef = Encoding.GetEncoding("Shift_JIS");
				StreamReader file = new StreamReader(TextPath ,ef);
				string Chunk = file.ReadToEnd();
				file.Close();
				return Chunk; 
			}else{
				// A missing file yields an empty string, so CreateChunk simply adds nothing for
				// the dictionary.
				return "";
			}
		}
		

		public string ImportBoneAttrFile()
		{
			// Same lookup as the dictionary import, but for boneattr.txt. The text is spliced
			// verbatim at the end of CreateChunk.
			string PMXPath = PMX.FilePath ;
			string DirPath = Path.GetDirectoryName(PMXPath);
			string TextPath = DirPath + @"\boneattr.txt";
			if(File.Exists(TextPath)){
				Encoding ef = Encoding.GetEncoding("Shift_JIS");
				StreamReader file = new StreamReader(TextPath ,ef);
				string Chunk = file.ReadToEnd();
				file.Close();
				return Chunk; 
			}else{
				return "";
			}
		}

		// Boneattr 欄を出力する（ボーンアトリビュートのエクスポート）
		public string ExportBoneAttrFile(string Chunk)
		{
			// Writes the text beside the PMX file and returns the full path written, which Run
			// shows to the user.
			string PMXPath = PMX.FilePath ;
			// The whole PMX file name is kept, so "model.pmx" gives "model.pmx.boneattr.txt".
			string FileName = Path.GetFileName(PMXPath) + ".boneattr.txt";
			string DirPath = Path.GetDirectoryName(PMXPath);
			string TextPath = DirPath +@"\"+ FileName;
			// An existing file is never overwritten. The exception names the path, and Run's catch
			// shows it as a warning.
			if(!File.Exists(TextPath))
			{
				Encoding ef = Encoding.GetEncoding("Shift_JIS");
				// Append mode, but since the file was just checked not to exist, this creates it
				// fresh.
				StreamWriter file = new StreamWriter(TextPath ,true ,ef);
				file.Write(Chunk);
				file.Close();
				return TextPath;
			}else
			{
				throw new Exception("既に出力用ファイル（" +  TextPath + "）が存在しています。");
			}
		}

		// ExportPMD形式のファイルを出力する
		public string ExportFile(string Chunk)
		{
			string PMXPath = PMX.FilePath;
			string FileName = Path.GetFileName(PMXPath) + ".default.txt";
			string DirPath = Path.GetDirectoryName(PMXPath);
			string TextPath = DirPath +@"\"+ FileName;

			string Head = "ExportPMD format 1.0" + Environment.NewLine;
			if(!File.Exists(TextPath))
			{
				Encoding ef = Encoding.GetEncoding("Shift_JIS");
				StreamWriter file = new StreamWriter(TextPath ,true ,ef);
				// Head already ends with a newline and WriteLine adds another, so the file starts
				// with the format line followed by a blank line.
				file.WriteLine(Head);
				file.Write(Chunk);
				file.Close();
				return TextPath;
			}else
			{
				throw new Exception("既に出力用ファイル（" +  TextPath + "）が存在しています。");
			}

		}

		/// PMXのJoint欄・剛体欄からデータを取得しクラス(JointAttr/BodyAttr)に格納する
		public void Import()
		{
			// Joints are read before bodies. Neither list is cleared, so calling this twice
			// without Initialize duplicates every entry. A failing item stops the loop with the
			// lists partly filled.
			for(int i = 0; i < PMX.Joint.Count ; i++)
			{
				JointAttr Temp = new JointAttr();
				Temp.Import(PMX.Joint[i]);
				JointAttrInfoList.Add(Temp);
				
			}
			for(int i = 0; i < PMX.Body.Count ; i++)
			{
				BodyAttr Temp = new BodyAttr();
				Temp.Import(PMX.Body[i]);
				BodyAttrInfoList.Add(Temp);
				
			}
		}


		public string Header()
		{
				// A fixed '#' comment block with the model name, placed before the BoneAttr block
				// by Run.
				string Temp = "";
				Temp +="#-----------------------------------------------------------------------------------" + Environment.NewLine;
				Temp +="# MODEL NAME : " + PMX.ModelInfo.ModelName + Environment.NewLine;
				Temp +="#-----------------------------------------------------------------------------------" + Environment.NewLine;
				Temp +="# 剛体/Joint情報出力テスト版" + Environment.NewLine;
				Temp +="#-----------------------------------------------------------------------------------" + Environment.NewLine;
				return Temp;
		}

		/// チャンクを作成する（剛体とジョイントからボーンアトリビュートへのアトリビュート変換）
		public string CreateBoneAttrChunk()
		{
			// Flattens all joints, then all bodies, into one attribute list. The resulting
			// BoneAttr block lists J(...) entries before R(...) entries.
			List<Attr> AttrList = new List<Attr>();

			for(int i = 0 ; i < JointAttrInfoList.Count; i++)
			{
				AttrList.Add(JointAttrInfoList[i].ToAttr());
			}
			for(int i = 0 ; i < BodyAttrInfoList.Count; i++)
			{
				// The default type 0 is used, so bodies are always written in the R(...) form
				// here.
				AttrList.Add(BodyAttrInfoList[i].ToAttr());
			}
			
			// Replaces any earlier attribute list rather than adding to it.
			BoneAttrInfo.boneattrlist = AttrList;
			string Chunk = "";
			Chunk += BoneAttrInfo.CreateCunk();
			return Chunk;
		}

		public string CreateChunk() {
			// Joins the sections in a fixed order with blank lines between them: Global,
			// dictionary file, materials, SkinType, BoneType, IKList, SkinDisp, BoneDisp,
			// ToonTexList, boneattr file.
			string Chunk = "";  
			Chunk += CreateGlobalChunk();
			Chunk += Environment.NewLine;
			Chunk += ImportDictionaryFile();
			Chunk += Environment.NewLine;
			// No extra newline follows the material section, because CreateMaterialChunk already
			// ends each material with one.
			Chunk += CreateMaterialChunk();
			Chunk += CreateSkinTypeChunk() ;
			Chunk += Environment.NewLine;
			Chunk += CreateBoneTypeChunk();
			Chunk += Environment.NewLine;
			Chunk += CreateIKLinkChunk();
			Chunk += Environment.NewLine;
			Chunk += CreateSkinDispChunk();
			Chunk += Environment.NewLine;
			Chunk += CreateBoneDispChunk();
			Chunk += Environment.NewLine;
			Chunk += CreateToonTexChunk();
			Chunk += Environment.NewLine;
			Chunk += ImportBoneAttrFile();

			return Chunk;
		}

		// Global{}
		public string CreateGlobalChunk() {
			return GlobalInfo.CreateChunk();
		}

		// Material{}
		public string CreateMaterialChunk() {
			// Each material block is followed by an empty line. An empty list returns an empty
			// string.
			string Chunk = "";
			for(int i = 0; i < MaterialInfoList.Count; i++) {
				Chunk += MaterialInfoList[i].CreateChunk();
				Chunk += Environment.NewLine;
			}
			return Chunk;
		}

		// SkinType{}
		public string CreateSkinTypeChunk() {
			return SkinTypeInfo.CreateChunk();
		}

		// SkinDisp{}
		public string CreateSkinDispChunk() {
			return SkinDispInfo.CreateChunk();
		}

		// ToonTexList{}
		public string CreateToonTexChunk() {
			// Called with the default type 0, so the collected toon names appear as '#' comment
			// lines.
			return ToonTexInfoList.CreateChunk();
		}

		// IKList{}
		public string CreateIKLinkChunk() {
			return IKListInfo.CreateChunk();
		}
		
		// BoneType{}
		public string CreateBoneTypeChunk() {
			return BoneTypeInfo.CreateChunk();
		}
		public string CreateBoneDispChunk() {
			string Chunk = "";
			// The loop starts at index 1, so the first entry in BoneDispInfoList is not written.
			for(int i = 1; i < BoneDispInfoList.Count; i++) {
				Chunk += BoneDispInfoList[i].CreateChunk();
				Chunk += Environment.NewLine;
			}
			return Chunk;
		}
		
		// コンストラクタ(プラグインオプション設定)
		public CSScriptClass()
		{
			m_option = new PEPluginOption(
				false,			// カメラ・照明モードで使うか
				true,			// PMDエディタモードで使うか
				"[PMX] ExportPMX用BoneAttrChunk文字列ファイルの出力"	// プラグインオプションで表示される説明文
			);
		}
		
		// 実行処理
		public override void Run(IPERunArgs args)
		{
			try{
				// Captures the host objects for the other methods. The PMD states are stored, but
				// this run only uses PMX.
				host = args.Host;
				builder = host.Builder;
				bd = host.Builder.SC;
				connect = args.Host.Connector;
				pex = connect.Pmd.GetCurrentStateEx();
				PMD = connect.Pmd.GetCurrentState();
				PMX = connect.Pmx.GetCurrentState();
				Form = connect.Form;
				PMDView = connect.View.PMDView;
				// Fresh holders each run, so nothing carries over from a previous invocation in
				// the same session.
				Initialize();

				Import();
				string _text = Header() + CreateBoneAttrChunk();
				string FilePath = ExportBoneAttrFile(_text);
				// help() currently returns an empty string, so the message ends after the
				// confirmation line.
				MessageBox.Show(FilePath + Environment.NewLine + @"としてExportPMX用設定ファイルを出力しました。" + Environment.NewLine + help());
			}catch(Exception e) {
				// Any exception from the steps above, including the refusal to overwrite, is shown
				// as a warning and not rethrown.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public List<IPXBone> GetBoeList()
		{
			// Returns the bone of every body that has one, in body order. A bone attached to
			// several bodies appears once per body.
			List<IPXBone> ListBone = new List<IPXBone>();
			for (int i = 0; i < PMX.Body.Count(); i++) {
				if(PMX.Body[i].Bone != null)
				{
					ListBone.Add(PMX.Body[i].Bone);
				}
			}
			return ListBone;
		}

		public List<IPXBody> GetBodyList(IPXBone Bone) {
			// Matches bodies by reference equality with the given bone object. A null argument
			// returns the bodies that have no bone.
			List<IPXBody> ListBody = new List<IPXBody>();
			for (int i = 0; i < PMX.Body.Count(); i++) {
				if(PMX.Body[i].Bone == Bone)
				{
					ListBody.Add(PMX.Body[i]);
				}
			}
			return ListBody;
		}
			
		public List<IPXJoint> GetJointList(IPXBody Body) {
			// Returns the joints whose BodyB is the given body, compared by reference, in PMX
			// joint order.
			List<IPXJoint> ListJoint = new List<IPXJoint>();
			for (int i = 0; i < PMX.Joint.Count(); i++) {
				if(PMX.Joint[i].BodyB == Body)
				{
					ListJoint.Add(PMX.Joint[i]);
				}
			}
			return ListJoint;
		}

		public string help()
		{
			// Returns an empty string; Run appends it to the completion message.
			string Temp ="";
			return Temp;
		}
	}
}
