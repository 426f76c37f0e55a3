/*
 * Opens a color dialog when one of the four material color swatches is clicked, and writes the
 * chosen color into the selected materials. SetEvent_Color creates the shared dialog and attaches
 * a handler built by PictClicked to each swatch. The handler reads the current color of the first
 * selected material, passes it to ShowColorDialog, and, on OK, writes the result. With one
 * material selected it records undo, edits that material in place and refreshes its controls. With
 * several selected it fills a blank template material and hands it to MultiUpdate_Common.
 */
using System;
using System.Windows.Forms;
using PmxLib;
using SlimDX;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;

namespace PmxEditor
{
    partial class PmxForm : IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        /// <summary>
        /// The one dialog instance used by every swatch. It is created in SetEvent_Color and only
        /// read in ShowColorDialog, so SetEvent_Color has to run before any swatch can be clicked.
        /// </summary>
        public ColorDialog ColorDlg
        {
            get;
            private set;
        }

        void SetEvent_Color()
        {
            ColorDlg = new ColorDialog(); 

            // After a single-material edit, every swatch shares this refresh. Multi-selection
            // edits use the viewUpdate callback below instead.
            Action update = () => UpdateView(false);

            pictMaterial_Dif.Click += PictClicked(pictMaterial_Dif, () => update());
            pictMaterial_Spe.Click += PictClicked(pictMaterial_Spe, () => update());
            pictMaterial_Amb.Click += PictClicked(pictMaterial_Amb, () => update());
            pictMaterial_EdgeCol.Click += PictClicked(pictMaterial_EdgeCol, () => update());

        }

        /// <summary>
        /// The handler uses pict to pick the color slot twice: once to read the starting color and
        /// once to write the result. A picture box that is not one of the four swatches returns
        /// before the dialog is shown.
        /// </summary>
        EventHandler PictClicked(PictureBox pict, Action update)
        {
            return (sender, e) =>
            {
                try
                {
                    // Only ix[0] seeds the dialog. With a single selection it is also the material
                    // that gets edited.
                    var ix = GetSelectedIndices(lstMaterial, true);
                    if (ix.Length == 0) return;

                    int mIx = ix[0];
                    if (!CP.InRange(((Pmx)m_pmx).MaterialList, mIx)) return;
                    var mat = ((Pmx)m_pmx).MaterialList[mIx];
                    Color4 col;

                    if (pict == pictMaterial_Dif)
                        col = mat.Diffuse;
                    else if (pict == pictMaterial_Spe)
                        col = new Color4(mat.Specular);
                    else if (pict == pictMaterial_Amb)
                        col = new Color4(mat.Ambient);
                    else if (pict == pictMaterial_EdgeCol)
                        col = mat.EdgeColor;
                    else
                        return;

                    // Set only when the diffuse swatch also copies its color to ambient. It
                    // decides which control is passed to MultiUpdate_Common.
                    bool isSetAmbient = false;
                    var newColor = Color.White;
                    if (ShowColorDialog(ExColor4.ToColorSafe(col), ref newColor))
                    {
                        // One selection records undo before the in-place edit. For several
                        // selections, mat is swapped for a fresh PmxMaterial, so only the chosen
                        // slot on that template is set here.
                        if (ix.Length == 1)
                            UndoManager.SetUndo(LegacyUndoType.Material, mIx);
                        else
                            mat = new PmxMaterial();

                        if (pict == pictMaterial_Dif)
                        {
                            // Only the RGB from the dialog is taken. The previous alpha is saved
                            // and restored, so transparency survives a color change.
                            var al = mat.Diffuse.Alpha;
                            mat.Diffuse = new Color4(newColor);
                            mat.Diffuse.Alpha = al;
                            if (chkMaterial_SyncDiffAmb.Checked)
                            {
                                mat.Ambient = new Color4(newColor).ToColor3();
                                isSetAmbient = true;
                            }
                        }
                        else if (pict == pictMaterial_Spe)
                        {
                            mat.Specular = new Color4(newColor).ToColor3();
                        }
                        else if (pict == pictMaterial_Amb)
                        {
                            mat.Ambient = new Color4(newColor).ToColor3();
                        }
                        else if (pict == pictMaterial_EdgeCol)
                        {
                            var al = mat.EdgeColor.Alpha;
                            mat.EdgeColor = new Color4(newColor);
                            mat.EdgeColor.Alpha = al;
                        }

                        if (ix.Length == 1)
                        {
                            SetCtrl_Material(mat, mIx);
                            update();
                        }
                        else
                        {
                            // This is the synced-ambient checkbox when the diffuse edit also set
                            // ambient, and the clicked swatch otherwise.
                            Control suffrage = null;
                            if (isSetAmbient) suffrage = chkMaterial_SyncDiffAmb;
                            else suffrage = pict;

                            this.MultiUpdate_Common<PmxMaterial>(suffrage, ix,
                                LegacyUndoType.Material,
                                getProc: (val) =>
                                {
                                    // Each selected material is filled from the template through
                                    // FromPmxMaterial with false, and the lambda returns true for
                                    // each one.
                                    val.FromPmxMaterial(mat, false);
                                    return true;
                                },
                                update: PmxEdit.UpdateItem_Material,
                                list: ((Pmx)m_pmx).MaterialList,
                                listText: ixc0 => lstMaterial.Items[ixc0] = PmxListFormat.NXName(((Pmx)m_pmx).MaterialList[ixc0], ixc0),
                                viewUpdate: () => { UpdateView(false); SetSelectedIndices(lstMaterial, ix); }
                                );
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            };
        }

        /// <summary>
        /// Returns true only when the user presses OK. On cancel, newColor keeps the caller's value
        /// and false is returned. FullOpen shows the custom-color part of the dialog straight away.
        /// </summary>
        bool ShowColorDialog(Color col, ref Color newColor)
        {
            ColorDlg.Color = col;
            ColorDlg.FullOpen = true;
            if (ColorDlg.ShowDialog(this) == DialogResult.OK)
            {
                newColor = ColorDlg.Color;
                return true;
            }

            return false;
        }
    }
}
