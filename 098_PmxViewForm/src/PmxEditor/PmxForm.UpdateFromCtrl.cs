using PmxLib;
using System.Windows.Forms;


namespace PmxEditor
{
	partial class PmxForm
	{
		/// <summary>
		/// Copies the shared offset boxes into one morph offset, using the owning morph's kind. It
		/// returns false only when the offset object is not the class that kind uses. The caller
		/// then records no undo and does not redraw the list item.
		/// </summary>
		private bool UpdateFromCtrl_MorphOffset( PmxBaseMorph m, PmxMorph.OffsetKind kind )
		{
			//INDEX
			int itemp;
			// Unparseable index text leaves the stored base index unchanged.
			if( int.TryParse( txtMorph_Index.Text, out itemp ) )
				m.BaseIndex = itemp;

			//値
			float temp;
			switch( kind )
			{
				// Group and flip offsets both use PmxGroupMorph and read only the ratio box.
				case PmxMorph.OffsetKind.Group:
				case PmxMorph.OffsetKind.Flip:
					//Cast
					PmxGroupMorph GM = m as PmxGroupMorph;
					if( GM == null ) return false;
					if( float.TryParse( txtMorph_Ratio.Text, out temp ) ) GM.Ratio = temp;
					break;

				// Vertex offsets read the three T boxes. A box that does not parse keeps its old
				// component.
				case PmxMorph.OffsetKind.Vertex:
					//Cast
					PmxVertexMorph VM = m as PmxVertexMorph;
					if( VM == null ) return false;
					if( float.TryParse( txtMorph_TX.Text, out temp ) ) VM.Offset.X = temp;
					if( float.TryParse( txtMorph_TY.Text, out temp ) ) VM.Offset.Y = temp;
					if( float.TryParse( txtMorph_TZ.Text, out temp ) ) VM.Offset.Z = temp;
					break;

				// Bone offsets use the T boxes for translation and the R boxes for rotation.
				case PmxMorph.OffsetKind.Bone:
					//Cast
					PmxBoneMorph BM = m as PmxBoneMorph;
					if( BM == null ) return false;
					if( float.TryParse( txtMorph_TX.Text, out temp ) ) BM.Translation.X = temp;
					if( float.TryParse( txtMorph_TY.Text, out temp ) ) BM.Translation.Y = temp;
					if( float.TryParse( txtMorph_TZ.Text, out temp ) ) BM.Translation.Z = temp;
					// The stored rotation goes through ToDeg so that each R box can replace one
					// component. A component whose box does not parse comes from the current
					// rotation.
					var rot = new PEPlugin.SDX.Q( BM.Rotaion ).ToDeg();
					// The rotation is rebuilt only when at least one R box parsed. If all three
					// are unparseable, the stored value is left untouched instead of being
					// converted out and back.
					bool rotchg = false;
					if( float.TryParse( txtMorph_RX.Text, out temp ) ) { rot.X = temp; rotchg = true; }
					if( float.TryParse( txtMorph_RY.Text, out temp ) ) { rot.Y = temp; rotchg = true; }
					if( float.TryParse( txtMorph_RZ.Text, out temp ) ) { rot.Z = temp; rotchg = true; }
					if( rotchg ) BM.Rotaion = new PEPlugin.SDX.Q( rot );
					break;

				// Impulse offsets read velocity from the T boxes and torque from the R boxes. The
				// Local checkbox is copied on every update, whatever the boxes hold.
				case PmxMorph.OffsetKind.Impulse:
					//Cast
					PmxImpulseMorph IM = m as PmxImpulseMorph;
					if( IM == null ) return false;
					if( float.TryParse( txtMorph_TX.Text, out temp ) ) IM.Velocity.X = temp;
					if( float.TryParse( txtMorph_TY.Text, out temp ) ) IM.Velocity.Y = temp;
					if( float.TryParse( txtMorph_TZ.Text, out temp ) ) IM.Velocity.Z = temp;
					if( float.TryParse( txtMorph_RX.Text, out temp ) ) IM.Torque.X = temp;
					if( float.TryParse( txtMorph_RY.Text, out temp ) ) IM.Torque.Y = temp;
					if( float.TryParse( txtMorph_RZ.Text, out temp ) ) IM.Torque.Z = temp;
					IM.Local = chkMorph_Local.Checked;
					break;

				// All five UV kinds use PmxUVMorph and read four components. That includes TW,
				// which the other kinds ignore.
				case PmxMorph.OffsetKind.UV:
				case PmxMorph.OffsetKind.UV1:
				case PmxMorph.OffsetKind.UV2:
				case PmxMorph.OffsetKind.UV3:
				case PmxMorph.OffsetKind.UV4:
					//Cast
					PmxUVMorph UM = m as PmxUVMorph;
					if( UM == null ) return false;
					if( float.TryParse( txtMorph_TX.Text, out temp ) ) UM.Offset.X = temp;
					if( float.TryParse( txtMorph_TY.Text, out temp ) ) UM.Offset.Y = temp;
					if( float.TryParse( txtMorph_TZ.Text, out temp ) ) UM.Offset.Z = temp;
					if( float.TryParse( txtMorph_TW.Text, out temp ) ) UM.Offset.W = temp;
					break;

				// Material offsets have no value fields here. Only the index above applies, and
				// true is returned.
				case PmxMorph.OffsetKind.Material:
					break;
			}
			return true;
		}

		/// <summary>
		/// One name box serves both languages, and the toggle picks which name receives the text.
		/// This always returns true.
		/// </summary>
		private bool UpdateFromCtrl_Node( PmxNode n )
		{
			if( jeNodeName.IsJP )
			{
				n.Name = txtNode_Name.Text;
			}
			else
			{
				n.NameE = txtNode_Name.Text;
			}

			return true;
		}
		private bool UpdateFromCtrl_Body( PmxBody b )
		{
			if( jeBodyName.IsJP )
			{
				b.Name = txtBody_Name.Text;
			}
			else
			{
				b.NameE = txtBody_Name.Text;
			}

			// The combo's first entry sits before the bone list, so entry 0 stores -1 and entry k
			// stores bone k-1. For example, entry 3 stores bone 2.
			b.Bone = cmbBody_Bone.SelectedIndex - 1;

			// When no radio button is checked, the mode keeps its previous value. The shape below
			// works the same way.
			if( rdBody1_Bone.Checked ) b.Mode = PmxBody.ModeType.BoneRot;
			else if( rdBody1_Calc.Checked ) b.Mode = PmxBody.ModeType.PhysicsCalc;
			else if( rdBody1_CalcWithBone.Checked ) b.Mode = PmxBody.ModeType.PhysicsCalc_WithBone;

			if( rdBody2_Sphere.Checked ) b.BoxType = PmxBody.BoxKind.Sphere;
			else if( rdBody2_Box.Checked ) b.BoxType = PmxBody.BoxKind.Box;
			else if( rdBody2_Capsule.Checked ) b.BoxType = PmxBody.BoxKind.Capsule;

			// Unlike the bone combo, the group index is stored without an offset.
			if( cmbBody_Group.SelectedIndex >= 0 )
				b.Group = cmbBody_Group.SelectedIndex;

			// Checkbox n maps to flag n-1, so all sixteen flags are overwritten on every update.
			b.PassGroup.Flags[0] = chkBody_PassGroup1.Checked;
			b.PassGroup.Flags[1] = chkBody_PassGroup2.Checked;
			b.PassGroup.Flags[2] = chkBody_PassGroup3.Checked;
			b.PassGroup.Flags[3] = chkBody_PassGroup4.Checked;
			b.PassGroup.Flags[4] = chkBody_PassGroup5.Checked;
			b.PassGroup.Flags[5] = chkBody_PassGroup6.Checked;
			b.PassGroup.Flags[6] = chkBody_PassGroup7.Checked;
			b.PassGroup.Flags[7] = chkBody_PassGroup8.Checked;
			b.PassGroup.Flags[8] = chkBody_PassGroup9.Checked;
			b.PassGroup.Flags[9] = chkBody_PassGroup10.Checked;
			b.PassGroup.Flags[10] = chkBody_PassGroup11.Checked;
			b.PassGroup.Flags[11] = chkBody_PassGroup12.Checked;
			b.PassGroup.Flags[12] = chkBody_PassGroup13.Checked;
			b.PassGroup.Flags[13] = chkBody_PassGroup14.Checked;
			b.PassGroup.Flags[14] = chkBody_PassGroup15.Checked;
			b.PassGroup.Flags[15] = chkBody_PassGroup16.Checked;

			float temp;

			if( float.TryParse( txtBody_PosX.Text, out temp ) ) b.Position.X = temp;
			if( float.TryParse( txtBody_PosY.Text, out temp ) ) b.Position.Y = temp;
			if( float.TryParse( txtBody_PosZ.Text, out temp ) ) b.Position.Z = temp;
			// Rotation boxes pass through D2R before they are stored. Position, size and the
			// physical parameters are stored as typed.
			if( float.TryParse( txtBody_RotX.Text, out temp ) ) b.Rotation.X = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtBody_RotY.Text, out temp ) ) b.Rotation.Y = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtBody_RotZ.Text, out temp ) ) b.Rotation.Z = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtBody_Size1.Text, out temp ) ) b.BoxSize.X = temp;
			if( float.TryParse( txtBody_Size2.Text, out temp ) ) b.BoxSize.Y = temp;
			if( float.TryParse( txtBody_Size3.Text, out temp ) ) b.BoxSize.Z = temp;
			if( float.TryParse( txtBody_Mass.Text, out temp ) ) b.Mass = temp;
			if( float.TryParse( txtBody_PositionDamping.Text, out temp ) ) b.PositionDamping = temp;
			if( float.TryParse( txtBody_RotationDamping.Text, out temp ) ) b.RotationDamping = temp;
			if( float.TryParse( txtBody_Restitution.Text, out temp ) ) b.Restitution = temp;
			if( float.TryParse( txtBody_Friction.Text, out temp ) ) b.Friction = temp;

			return true;
		}
		private bool UpdateFromCtrl_Joint( PmxJoint j )
		{
			if( jeJointName.IsJP )
			{
				j.Name = txtJoint_Name.Text;
			}
			else
			{
				j.NameE = txtJoint_Name.Text;
			}

			// The body combos use the same one-entry offset as the body's bone combo. With no
			// selection the stored body is kept.
			if( cmbJoint_BodyA.SelectedIndex >= 0 )
				j.BodyA = cmbJoint_BodyA.SelectedIndex - 1;
			if( cmbJoint_BodyB.SelectedIndex >= 0 )
				j.BodyB = cmbJoint_BodyB.SelectedIndex - 1;

			// The kind is cast straight from the combo index, so the combo entries must stay in
			// enum order.
			if( cmbJoint_Mode.SelectedIndex >= 0 )
				j.Kind = (PmxJoint.JointKind)cmbJoint_Mode.SelectedIndex;


			float temp;

			if( float.TryParse( txtJoint_PosX.Text, out temp ) ) j.Position.X = temp;
			if( float.TryParse( txtJoint_PosY.Text, out temp ) ) j.Position.Y = temp;
			if( float.TryParse( txtJoint_PosZ.Text, out temp ) ) j.Position.Z = temp;
			if( float.TryParse( txtJoint_RotX.Text, out temp ) ) j.Rotation.X = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_RotY.Text, out temp ) ) j.Rotation.Y = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_RotZ.Text, out temp ) ) j.Rotation.Z = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_Limit_MovX_L.Text, out temp ) ) j.Limit_MoveLow.X = temp;
			if( float.TryParse( txtJoint_Limit_MovY_L.Text, out temp ) ) j.Limit_MoveLow.Y = temp;
			if( float.TryParse( txtJoint_Limit_MovZ_L.Text, out temp ) ) j.Limit_MoveLow.Z = temp;
			if( float.TryParse( txtJoint_Limit_MovX_H.Text, out temp ) ) j.Limit_MoveHigh.X = temp;
			if( float.TryParse( txtJoint_Limit_MovY_H.Text, out temp ) ) j.Limit_MoveHigh.Y = temp;
			if( float.TryParse( txtJoint_Limit_MovZ_H.Text, out temp ) ) j.Limit_MoveHigh.Z = temp;
			if( float.TryParse( txtJoint_Limit_RotX_L.Text, out temp ) ) j.Limit_AngleLow.X = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_Limit_RotY_L.Text, out temp ) ) j.Limit_AngleLow.Y = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_Limit_RotZ_L.Text, out temp ) ) j.Limit_AngleLow.Z = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_Limit_RotX_H.Text, out temp ) ) j.Limit_AngleHigh.X = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_Limit_RotY_H.Text, out temp ) ) j.Limit_AngleHigh.Y = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_Limit_RotZ_H.Text, out temp ) ) j.Limit_AngleHigh.Z = PEPlugin.SDX.Q.D2R( temp );
			if( float.TryParse( txtJoint_Cf_MovX.Text, out temp ) ) j.SpConst_Move.X = temp;
			if( float.TryParse( txtJoint_Cf_MovY.Text, out temp ) ) j.SpConst_Move.Y = temp;
			if( float.TryParse( txtJoint_Cf_MovZ.Text, out temp ) ) j.SpConst_Move.Z = temp;
			// sp6 reads Kind after the combo has set it above, so the conversion follows the newly
			// chosen kind. Only SixDofSpring joints pass the rotation spring values through D2R.
			// Other kinds store them as typed.
			bool sp6 = ( j.Kind == PmxJoint.JointKind.SixDofSpring );
			if( float.TryParse( txtJoint_Cf_RotX.Text, out temp ) ) j.SpConst_Rotate.X = ( sp6 ? PEPlugin.SDX.Q.D2R( temp ) : temp );
			if( float.TryParse( txtJoint_Cf_RotY.Text, out temp ) ) j.SpConst_Rotate.Y = ( sp6 ? PEPlugin.SDX.Q.D2R( temp ) : temp );
			if( float.TryParse( txtJoint_Cf_RotZ.Text, out temp ) ) j.SpConst_Rotate.Z = ( sp6 ? PEPlugin.SDX.Q.D2R( temp ) : temp );

			return true;
		}
		private bool UpdateFromCtrl_SoftBody( PmxSoftBody sb )
		{
			if( jeSoftBodyName.IsJP )
			{
				sb.Name = txtSoftBody_Name.Text;
			}
			else
			{
				sb.NameE = txtSoftBody_Name.Text;
			}

			// The shape is cast from the combo index, so the entries must match the enum order.
			if( cmbSoftBody_Shape.SelectedIndex >= 0 )
				sb.Shape = (PmxSoftBody.ShapeKind)cmbSoftBody_Shape.SelectedIndex;

			if( cmbSoftBody_Material.SelectedIndex >= 0 )
			{
				// This uses the same one-entry offset as the other reference combos, so entry 0
				// stores -1.
				sb.Material = cmbSoftBody_Material.SelectedIndex - 1;
				if( chkSoftBody_MaterialSelector.Checked )
					SetSoftBody_SelectMaterial();
			}

			if( cmbSoftBody_Group.SelectedIndex >= 0 )
				sb.Group = cmbSoftBody_Group.SelectedIndex;

			sb.PassGroup.Flags[0] = chkSoftBody_PassGroup1.Checked;
			sb.PassGroup.Flags[1] = chkSoftBody_PassGroup2.Checked;
			sb.PassGroup.Flags[2] = chkSoftBody_PassGroup3.Checked;
			sb.PassGroup.Flags[3] = chkSoftBody_PassGroup4.Checked;
			sb.PassGroup.Flags[4] = chkSoftBody_PassGroup5.Checked;
			sb.PassGroup.Flags[5] = chkSoftBody_PassGroup6.Checked;
			sb.PassGroup.Flags[6] = chkSoftBody_PassGroup7.Checked;
			sb.PassGroup.Flags[7] = chkSoftBody_PassGroup8.Checked;
			sb.PassGroup.Flags[8] = chkSoftBody_PassGroup9.Checked;
			sb.PassGroup.Flags[9] = chkSoftBody_PassGroup10.Checked;
			sb.PassGroup.Flags[10] = chkSoftBody_PassGroup11.Checked;
			sb.PassGroup.Flags[11] = chkSoftBody_PassGroup12.Checked;
			sb.PassGroup.Flags[12] = chkSoftBody_PassGroup13.Checked;
			sb.PassGroup.Flags[13] = chkSoftBody_PassGroup14.Checked;
			sb.PassGroup.Flags[14] = chkSoftBody_PassGroup15.Checked;
			sb.PassGroup.Flags[15] = chkSoftBody_PassGroup16.Checked;

			float temp;
			if( float.TryParse( txtSoftBody_Mass.Text, out temp ) ) sb.TotalMass = temp;
			if( float.TryParse( txtSoftBody_Margin.Text, out temp ) ) sb.Margin = temp;
			// These three checkboxes on the config panel are copied on every update.
			sb.IsGenerateBendingLinks = sbConfig.chkSoftBody_GenerateBendingLinks.Checked;
			sb.IsGenerateClusters = sbConfig.chkSoftBody_GenerateClusters.Checked;
			sb.IsRandomizeConstraints = sbConfig.chkSoftBody_RandomizeConstraints.Checked;
			int ii;
			if( int.TryParse( sbConfig.txtSoftBody_BendingLinkDistance.Text, out ii ) ) sb.BendingLinkDistance = ii;
			if( int.TryParse( sbConfig.txtSoftBody_ClusterCount.Text, out ii ) ) sb.ClusterCount = ii;
			if( sbConfig.cmbAeroModel.SelectedIndex >= 0 )
				sb.Config.AeroModel = sbConfig.cmbAeroModel.SelectedIndex;

			// Each psCtrl value is cast to float, and the iteration counts come from
			// GetValue_Integer. None of these writes is guarded, so all of them are overwritten on
			// every update.
			sb.Config.MT = (float)sbConfig.psCtrl_MT.GetValue();
			sb.Config.DF = (float)sbConfig.psCtrl_DF.GetValue();
			sb.Config.VC = (float)sbConfig.psCtrl_VC.GetValue();
			sb.Config.PR = (float)sbConfig.psCtrl_PR.GetValue();
			sb.Config.LF = (float)sbConfig.psCtrl_LF.GetValue();
			sb.Config.DG = (float)sbConfig.psCtrl_DG.GetValue();
			sb.Config.DP = (float)sbConfig.psCtrl_DP.GetValue();
			sb.Config.VCF = (float)sbConfig.psCtrl_VCF.GetValue();
			sb.Config.AHR = (float)sbConfig.psCtrl_AHR.GetValue();
			sb.Config.SHR = (float)sbConfig.psCtrl_SHR.GetValue();
			sb.Config.KHR = (float)sbConfig.psCtrl_KHR.GetValue();
			sb.Config.CHR = (float)sbConfig.psCtrl_CHR.GetValue();
			sb.Config.C_IT = sbConfig.psCtrl_C_IT.GetValue_Integer();
			sb.Config.D_IT = sbConfig.psCtrl_D_IT.GetValue_Integer();
			sb.Config.P_IT = sbConfig.psCtrl_P_IT.GetValue_Integer();
			sb.Config.V_IT = sbConfig.psCtrl_V_IT.GetValue_Integer();
			sb.Config.SS_SPLT_CL = (float)sbConfig.psCtrl_SS_SPLT_CL.GetValue();
			sb.Config.SK_SPLT_CL = (float)sbConfig.psCtrl_SK_SPLT_CL.GetValue();
			sb.Config.SR_SPLT_CL = (float)sbConfig.psCtrl_SR_SPLT_CL.GetValue();
			sb.Config.SSHR_CL = (float)sbConfig.psCtrl_SSHR_CL.GetValue();
			sb.Config.SKHR_CL = (float)sbConfig.psCtrl_SKHR_CL.GetValue();
			sb.Config.SRHR_CL = (float)sbConfig.psCtrl_SRHR_CL.GetValue();
			sb.MaterialConfig.LST = (float)sbConfig.psCtrl_LST.GetValue();
			sb.MaterialConfig.VST = (float)sbConfig.psCtrl_VST.GetValue();
			sb.MaterialConfig.AST = (float)sbConfig.psCtrl_AST.GetValue();

			return true;
		}

		/// <summary>
		/// Each call pairs a header control with the text boxes of one vector, listed in component
		/// order. These are the same boxes that the UpdateFromCtrl methods parse.
		/// </summary>
		public void InitializeVectorCopy()
		{
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblVertex_Position, new TextBox[] {
				this.txtVertex_PosX,
				this.txtVertex_PosY,
				this.txtVertex_PosZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblVertex_Normal, new TextBox[] {
				this.txtVertex_NormalX,
				this.txtVertex_NormalY,
				this.txtVertex_NormalZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblVertex_UV, new TextBox[] {
				this.txtVertex_UV_X,
				this.txtVertex_UV_Y}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.cmbVertex_UVA, new TextBox[] {
				this.txtVertex_UVA_X,
				this.txtVertex_UVA_Y,
				this.txtVertex_UVA_Z,
				this.txtVertex_UVA_W}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblVertex_SDEF_C0, new TextBox[] {
				this.txtVertex_SDEF_C_X,
				this.txtVertex_SDEF_C_Y,
				this.txtVertex_SDEF_C_Z}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblVertex_SDEF_R0, new TextBox[] {
				this.txtVertex_SDEF_R0_X,
				this.txtVertex_SDEF_R0_Y,
				this.txtVertex_SDEF_R0_Z}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblVertex_SDEF_R1, new TextBox[] {
				this.txtVertex_SDEF_R1_X,
				this.txtVertex_SDEF_R1_Y,
				this.txtVertex_SDEF_R1_Z}, null, null, true);

			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblFace_Vertex, new TextBox[] {
				this.txtFace_V0,
				this.txtFace_V1,
				this.txtFace_V2}, null, null, true);

			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblMaterial_DifLabel, new TextBox[] {
				this.txtMaterial_Dif_R,
				this.txtMaterial_Dif_G,
				this.txtMaterial_Dif_B,
				this.txtMaterial_Dif_A}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblMaterial_SpeLabel, new TextBox[] {
				this.txtMaterial_Spe_R,
				this.txtMaterial_Spe_G,
				this.txtMaterial_Spe_B}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblMaterial_AmbLabel, new TextBox[] {
				this.txtMaterial_Amb_R,
				this.txtMaterial_Amb_G,
				this.txtMaterial_Amb_B}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.chkMaterial_Edge, new TextBox[] {
				this.txtMaterial_EdgeCol_R,
				this.txtMaterial_EdgeCol_G,
				this.txtMaterial_EdgeCol_B,
				this.txtMaterial_EdgeCol_A}, null, null, true);

			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblBone_Position, new TextBox[] {
				this.txtBone_PosX,
				this.txtBone_PosY,
				this.txtBone_PosZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.rdBone_ToOffset, new TextBox[] {
				this.txtBone_ToOffsetX,
				this.txtBone_ToOffsetY,
				this.txtBone_ToOffsetZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.chkBone_Axis, new TextBox[] {
				this.txtBone_AxisX,
				this.txtBone_AxisY,
				this.txtBone_AxisZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblBone_LocalX, new TextBox[] {
				this.txtBone_LocalX_X,
				this.txtBone_LocalX_Y,
				this.txtBone_LocalX_Z}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblBone_LocalZ, new TextBox[] {
				this.txtBone_LocalZ_X,
				this.txtBone_LocalZ_Y,
				this.txtBone_LocalZ_Z}, null, null, true);

			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblIK_LimitX, new TextBox[] {
				this.txtIK_Limit_XL,
				this.txtIK_Limit_XH}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblIK_LimitY, new TextBox[] {
				this.txtIK_Limit_YL,
				this.txtIK_Limit_YH}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblIK_LimitZ, new TextBox[] {
				this.txtIK_Limit_ZL,
				this.txtIK_Limit_ZH}, null, null, true);


			// The morph T table includes TW because UV offsets use four components. The R table
			// has three.
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblMorph_T, new TextBox[] {
				this.txtMorph_TX,
				this.txtMorph_TY,
				this.txtMorph_TZ,
				this.txtMorph_TW}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblMorph_R, new TextBox[] {
				this.txtMorph_RX,
				this.txtMorph_RY,
				this.txtMorph_RZ}, null, null, true);

			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblBody_SizeName1, new TextBox[] {
				this.txtBody_Size1,
				this.txtBody_Size2,
				this.txtBody_Size3}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblBody_Position, new TextBox[] {
				this.txtBody_PosX,
				this.txtBody_PosY,
				this.txtBody_PosZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblBody_Rotation, new TextBox[] {
				this.txtBody_RotX,
				this.txtBody_RotY,
				this.txtBody_RotZ}, null, null, true);

			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Position, new TextBox[] {
				this.txtJoint_PosX,
				this.txtJoint_PosY,
				this.txtJoint_PosZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Rotation, new TextBox[] {
				this.txtJoint_RotX,
				this.txtJoint_RotY,
				this.txtJoint_RotZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Limit_MovX, new TextBox[] {
				this.txtJoint_Limit_MovX_L,
				this.txtJoint_Limit_MovX_H}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Limit_MovY, new TextBox[] {
				this.txtJoint_Limit_MovY_L,
				this.txtJoint_Limit_MovY_H}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Limit_MovZ, new TextBox[] {
				this.txtJoint_Limit_MovZ_L,
				this.txtJoint_Limit_MovZ_H}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Limit_RotX, new TextBox[] {
				this.txtJoint_Limit_RotX_L,
				this.txtJoint_Limit_RotX_H}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Limit_RotY, new TextBox[] {
				this.txtJoint_Limit_RotY_L,
				this.txtJoint_Limit_RotY_H}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_Limit_RotZ, new TextBox[] {
				this.txtJoint_Limit_RotZ_L,
				this.txtJoint_Limit_RotZ_H}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_SpCf_Mov, new TextBox[] {
				this.txtJoint_Cf_MovX,
				this.txtJoint_Cf_MovY,
				this.txtJoint_Cf_MovZ}, null, null, true);
			VectorCopyContextMenuS.AddCtrlTable((Control)this.lblJoint_SpCf_Rot, new TextBox[] {
				this.txtJoint_Cf_RotX,
				this.txtJoint_Cf_RotY,
				this.txtJoint_Cf_RotZ}, null, null, true);
		}



		/// <summary>
		/// UpdateFromPage reads this view's Visible flag. A hidden view gets only a queued refresh.
		/// </summary>
		public PmxViewForm.PMXView PmxView { get; private set; }
		public PmxViewForm.TexView TexView { get; private set; }
		public PmxViewForm.TexView TexSphView { get; private set; }
		public PmxViewForm.TexView TexToonView { get; private set; }
		public ViewMultiSelectFlags MultiSelectFlags { get; private set; }

		/// <summary>
		/// Keeps the menu check mark equal to the control's visibility. Any exception raised while
		/// setting the check mark is discarded inside the handler.
		/// </summary>
		public static void SetEvent_SyncVisibleMenu( Control ctrl, ToolStripMenuItem menu )
		{
			ctrl.VisibleChanged += (lsender, le) => {
				try
				{
					menu.Checked = ctrl.Visible;
				}
				catch( System.Exception ) { }
			};
		}
		/// <summary>
		/// Each click flips the control's visibility. Paired with SetEvent_SyncVisibleMenu, the
		/// check mark then follows through VisibleChanged.
		/// </summary>
		public static void SetEvent_ClickOnVisible( Control ctrl, ToolStripMenuItem menu )
		{
			menu.Click += (lsender, le) => {
				try
				{
					ctrl.Visible = !ctrl.Visible;
				}
				catch( System.Exception ) { }
			};
		}
	}
}
