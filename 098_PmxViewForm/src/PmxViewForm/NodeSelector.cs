/*
 * Builds the WinForms tree views and their shared icon list for a PMX model. CreatePmxNode lays
 * out the display nodes and their bone and morph entries. CreateTransBoneTreeNode and
 * CreateBoneTreeNode lay out the bones. Each builder fills caller-owned dictionaries that map
 * every created TreeNode back to model indices, so selection handlers can find the matching bone
 * or morph. Icon indices come from NodeImagIndex, and CreateNodeImag must add its bitmaps in that
 * same order: eight fixed icons first, then one per bone kind from BoneTreeImageStartIndex onward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TreeNode = System.Windows.Forms.TreeNode;
using PmxEditor;
using PmxLib;
using SlimDX;

namespace PmxViewForm
{
    class NodeSelector
    {
        /// <summary>
        /// Payload attached to each node-tree entry. Node and Element index into NodeList and the
        /// node's ElementList, and Item is the bone or morph index. Group entries store Item = -1,
        /// and unregistered entries store Node = Element = -1.
        /// </summary>
        public struct NodeItem
        {
            public int Node;
            public int Element;
            public int Item;
            public bool IsBone;
        }

        /// <summary>
        /// Image indices into the list built by CreateNodeImag. The enum order must match the order
        /// in which that method adds bitmaps.
        /// </summary>
        public enum NodeImagIndex
        {
            None,
            Node,
            NodeM,
            NodeInv,
            Node_Bone,
            Node_Morph,
            Bone_Bad1,
            Bone_Bad2,
        }

        /// <summary>
        /// First image slot for bone kinds: Bone_Bad2 is 7, so bone kind k uses image 8 + k.
        /// </summary>
        public const int BoneTreeImageStartIndex = (int)NodeImagIndex.Bone_Bad2 + 1;

        #region [CreatePmxNode]

        /// <summary>
        /// PMXのノードツリーを作成
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="nodeTable"></param>
        /// <returns></returns>
        public static TreeNode CreatePmxNode(PmxEditor.PmxS pmx, Dictionary<TreeNode, NodeItem> nodeTable, bool unreg)
        {
            // The returned root's children are the root display node's elements, then the
            // expression group, then every non-system node, then optionally the unregistered
            // group.
            TreeNode rootNode = new TreeNode("Root");
            rootNode.ImageIndex = rootNode.SelectedImageIndex = (int)NodeImagIndex.None;

            // Used as sets of bone and morph indices that appear in any display node; the values
            // are always 0. The unregistered pass lists indices missing from these sets.
            var exBoneTable = new Dictionary<int, int>(pmx.BoneList.Count);
            var exMorphTable = new Dictionary<int, int>(pmx.MorphList.Count);

            // Adds one leaf. Because item is a struct copy, IsBone is set only here and stays
            // false unless a bone index is in range. An out-of-range bone therefore gets the "-"
            // label, the morph icon and a non-bone entry.
            Action<TreeNode, PmxNode.NodeElement, NodeItem> addSingleElement = (tn, el, item) =>
            {
                string txt = "-";
                if (el.ElementType == PmxNode.ElementType.Bone)
                {
                    if (CP.InRange(pmx.BoneList, el.Index))
                    {
                        txt = pmx.BoneList[el.Index].Name;
                        item.IsBone = true;
                        if (!exBoneTable.ContainsKey(el.Index))
                        {
                            exBoneTable.Add(el.Index, 0);
                        }
                    }
                }
                else if (el.ElementType == PmxNode.ElementType.Morph)
                {
                    if (CP.InRange(pmx.MorphList, el.Index))
                    {
                        txt = pmx.MorphList[el.Index].Name;
                        item.IsBone = false;
                        if (!exMorphTable.ContainsKey(el.Index))
                        {
                            exMorphTable.Add(el.Index, 0);
                        }
                    }
                }
                TreeNode n = new TreeNode(txt);
                n.SelectedImageIndex = n.ImageIndex = item.IsBone ? (int)NodeImagIndex.Node_Bone : (int)NodeImagIndex.Node_Morph;
                tn.Nodes.Add(n);
                nodeTable.Add(n, item);
            };
            // Adds a leaf for every element of node nx under tn, recording the node index, the
            // element position and the referenced index.
            Action<TreeNode, int> proc = (tn, nx) =>
            {
                PmxNode node = pmx.NodeList[nx];
                for (int i = 0; i < node.ElementList.Count; i++)
                {
                    var el = node.ElementList[i];
                    NodeItem item = new NodeItem { Node = nx, Element = i, Item = el.Index };
                    addSingleElement(tn, el, item);
                }
            };
            
            // Root display node elements go directly under the tree root with no group node of
            // their own.
            if (pmx.RootNode != null)
            {
                int n = pmx.NodeList.IndexOf(pmx.RootNode);
                proc(rootNode, n);
            }
            if (pmx.ExpNode != null)
            {
                int n = pmx.NodeList.IndexOf(pmx.ExpNode);
                TreeNode exn = new TreeNode(pmx.ExpNode.Name);
                exn.SelectedImageIndex = exn.ImageIndex = (int)NodeImagIndex.NodeM;
                rootNode.Nodes.Add(exn);
                nodeTable.Add(exn, new NodeItem{ Node=n, Item=-1});
                proc(exn, n);
            }
            // System nodes are skipped here, so only the RootNode and ExpNode handling above
            // places their contents.
            for (int nx = 0; nx < pmx.NodeList.Count; nx++)
            {
                if (pmx.NodeList[nx].SystemNode)
                    continue;
                TreeNode tn = new TreeNode(pmx.NodeList[nx].Name);
                tn.SelectedImageIndex = tn.ImageIndex = (int)NodeImagIndex.Node;
                rootNode.Nodes.Add(tn);
                nodeTable.Add(tn, new NodeItem { Node = nx, Item = -1 });
                proc(tn, nx);
            }

            // Morphs are listed before bones. For example, with 5 bones where only 0 and 2 are in
            // nodes, bones 1, 3 and 4 land under the group. The group is attached only when at
            // least one entry was added, and its children enter nodeTable even when the group is
            // not shown.
            if (unreg)
            {
                TreeNode invnode = new TreeNode("[未登録]");
                invnode.SelectedImageIndex = invnode.ImageIndex = (int)NodeImagIndex.NodeInv;
                int c = 0;
                for (int i = 0; i < pmx.MorphList.Count; i++)
                {
                    if (!exMorphTable.ContainsKey(i))
                    {
                        PmxNode.NodeElement el = new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Morph, Index = i };
                        NodeItem item = new NodeItem { Node = -1, Element= -1, Item = i };
                        addSingleElement(invnode, el, item);
                        c++;
                    }
                }
                for (int i = 0; i < pmx.BoneList.Count; i++)
                {
                    if (!exBoneTable.ContainsKey(i))
                    {
                        PmxNode.NodeElement el = new PmxNode.NodeElement { ElementType = PmxNode.ElementType.Bone, Index = i };
                        NodeItem item = new NodeItem { Node = -1, Element = -1, Item = i };
                        addSingleElement(invnode, el, item);
                        c++;
                    }
                }
                if (c > 0)
                {
                    rootNode.Nodes.Add(invnode);
                    nodeTable.Add(invnode, new NodeItem { Node = -1, Item = -1 });
                }
            }
            return rootNode;
        }

        #endregion [CreatePmxNode]

        #region [CreateBoneTreeNode]

        /// <summary>
        /// Transフォームのツリーを作成
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="nodeToBoneTable"></param>
        /// <returns></returns>
        public static TreeNode CreateTransBoneTreeNode(PmxEditor.PmxS pmx, PmxEditor.TransformModel trans, Dictionary<TreeNode, int> nodeToBoneTable)
        {
            TreeNode rootNode = new TreeNode("Root");
            rootNode.SelectedImageIndex = rootNode.ImageIndex = (int)NodeImagIndex.None;

            // bxTable gives each bone's list index, which is used for labels, order checks and the
            // returned table.
            var bxTable = CP.ListToTable(pmx.BoneList);
            // Bone to the TreeNode already made for it. It is shared across both order passes, so
            // a bone is added once, in the first group that lists it.
            var boneTreeNodeTable =new Dictionary<PmxBone, TreeNode>();
            pmx.UpdateBoneIKKind();

            Action<TransformBoneData[], TreeNode> addBoneNode = (data, node) =>
            {
                for(int i=0;i<data.Length;i++)
                {
                    var bn = data[i].Bone;
                    if (bn == null)
                        continue;

                    if (!bxTable.ContainsKey(bn))
                        continue;
                    if (boneTreeNodeTable.ContainsKey(bn))
                        continue;
                    
                    int index = bxTable[bn];
                    string txt = index.ToString() + " : " + (string.IsNullOrEmpty(bn.Name) ? "-" : bn.Name);

                    // A bone's node nests under its parent's node if the parent was already
                    // placed, even when the parent sits in the other group. Otherwise it goes at
                    // group level.
                    PmxBone parbone = CP.SafeGet(pmx.BoneList, bn.Parent);
                    int imgIndex = NodeSelector.GetBoneTreeImagIndex((int)PmxConvert.GetNearPmdBoneKind(bn));
                    if (parbone != null)
                    {
                        if (bxTable.ContainsKey(parbone))
                        {
                            // Example: bone 3 whose parent is bone 7 gets the red-cross Bone_Bad1
                            // icon instead of its kind icon.
                            if (index < bxTable[parbone])
                            {
                                // Current index is smaller than parent bone.
                                // DONOT transform.
                                imgIndex = (int)NodeImagIndex.Bone_Bad1;
                            }
                        }
                    }


                    var tn = new TreeNode(txt);
                    tn.SelectedImageIndex = tn.ImageIndex = imgIndex;
                    if (parbone == null || !boneTreeNodeTable.ContainsKey(parbone))
                    {
                        node.Nodes.Add(tn);
                    }
                    else
                    {
                        boneTreeNodeTable[parbone].Nodes.Add(tn);
                    }
                    nodeToBoneTable.Add(tn, index);
                    boneTreeNodeTable.Add(bn, tn);
                }
            };

            if (trans.OrderA.Length != 0)
            {
                TreeNode group = new TreeNode("物理変形前");
                // Image 1 is NodeImagIndex.Node, the yellow group icon.
                group.SelectedImageIndex = group.ImageIndex = 1;
                addBoneNode(trans.OrderA, group);
                rootNode.Nodes.Add(group);
            }
            if (trans.OrderB.Length != 0)
            {
                TreeNode group = new TreeNode("物理変形後");
                group.SelectedImageIndex = group.ImageIndex = 1;
                addBoneNode(trans.OrderB, group);
                rootNode.Nodes.Add(group);
            }
            return rootNode;
        }
        
        /// <summary>
        /// Boneフォームのツリーを作成 
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="nodeToBoneTable"></param>
        /// <param name="boneToNodeTable"></param>
        /// <returns></returns>
        public static TreeNode CreateBoneTreeNode(PmxEditor.PmxS pmx, Dictionary<TreeNode, int> nodeToBoneTable, Dictionary<int, TreeNode> boneToNodeTable)
        {
            TreeNode rootNode = new TreeNode("Root");
            rootNode.SelectedImageIndex = rootNode.ImageIndex = (int)NodeImagIndex.None;

            pmx.UpdateBoneIKKind();
            
            // Produces a flat list under the root; null bones are skipped, but later bones keep
            // their list index in the label and tables.
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                PmxBone bn = pmx.BoneList[i];
                if (bn == null)
                    continue;

                string txt = i.ToString() + " : " + (string.IsNullOrEmpty(bn.Name) ? "-" : bn.Name);

                int imgindex = NodeSelector.GetBoneTreeImagIndex((int)PmxConvert.GetNearPmdBoneKind(bn));
                TreeNode tn = new TreeNode(txt);
                tn.SelectedImageIndex = tn.ImageIndex = imgindex;
                // Either table may be null when the caller does not need that direction of lookup.
                if (nodeToBoneTable != null)
                {
                    nodeToBoneTable.Add(tn, i);
                }
                if (boneToNodeTable != null)
                {
                    boneToNodeTable.Add(i, tn);
                }
                rootNode.Nodes.Add(tn);
            }
            return rootNode;
        }

        /// <summary>
        /// Example: boneKind 2 gives 8 + 2 = 10, the third bone-kind colour added by
        /// CreateNodeImag.
        /// </summary>
        public static int GetBoneTreeImagIndex(int boneKind)
        {
            return NodeSelector.BoneTreeImageStartIndex + boneKind;
        }
        /// <summary>
        /// Draws a square icon. The light-gray rectangle is offset 2px right and down and drawn
        /// first, so the coloured rectangle painted over it leaves a shadow. On a 16x16 bitmap the
        /// coloured area is (2,2) sized 12x12.
        /// </summary>
        public static void FillNodeImag(Bitmap bmp, Color col)
        {
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Rectangle rcBase = new Rectangle(2, 2, bmp.Width - 4, bmp.Height - 4);
                Rectangle rcLight = rcBase;
                rcLight.X += 2; rcLight.Y += 2;
                using (SolidBrush bsl = new SolidBrush(Color.LightGray))
                {
                    g.FillRectangle(bsl, rcLight);
                }
                using (SolidBrush bs = new SolidBrush(col))
                {
                    g.FillRectangle(bs, rcBase);
                }
            }
        }

        /// <summary>
        /// ノードツリーに設定するアイコン群をロード
        /// </summary>
        /// <returns></returns>
        public static ImageList CreateNodeImag()
        {
            ImageList result = new ImageList();

            Action<Color> addImageCol = col =>
            {
                Bitmap bmp = new Bitmap(16, 16);
                FillNodeImag(bmp, col);
                result.Images.Add(bmp);
            };
            Action<Bitmap, Color> drawBadImag = (bmp, col) =>
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    Rectangle rcBase = new Rectangle(2, 2, bmp.Width - 4, bmp.Height - 4);

                    using (Pen pen = new Pen(col, 2f))
                    {
                        g.DrawLine(pen, new Point(rcBase.Left, rcBase.Top), new Point(rcBase.Right, rcBase.Bottom));
                        g.DrawLine(pen, new Point(rcBase.Right, rcBase.Top), new Point(rcBase.Left, rcBase.Bottom));
                    }
                }
            };
            Action<Color> addBadImag = col =>
            {
                Bitmap bmp = new Bitmap(16, 16);
                drawBadImag(bmp, col);
                result.Images.Add(bmp);
            };

            /* Index is...
             *   0  : None : White
             *   1  : Node : Yellow
             *   2  : NodeM : Sandy brown
             *   3  : NodeInv : Lavender
             *   4  : Node_Bone : SkyBlue
             *   5  : Node_Morph : Pink
             *   6  : Bone_Bad1 : Red(Cross)
             *   7  : Bone_Bad2 : Blue(Cross)
             */

            addImageCol(Color.White);
            addImageCol(Color.FromArgb(255, 255, 64));
            addImageCol(Color.SandyBrown);
            addImageCol(Color.Lavender);
            addImageCol(Color.SkyBlue);
            addImageCol(Color.Pink);

            addBadImag(Color.Red);
            addBadImag(Color.Blue);

            // Bone-kind colours start at image 8 in array order. Every kind value passed to
            // GetBoneTreeImagIndex must be below Col.Length to have an icon.
            for (int i = 0; i < ListItemColor_Bone.Col.Length; i++)
            {
                addImageCol(ListItemColor_Bone.Col[i]);
            }
            return result;
        }

        /// <summary>
        /// Disposes every image and then the list itself; the list must not be used afterwards.
        /// </summary>
        public static void ReleaseImageList(ImageList list)
        {
            for (int i = 0; i < list.Images.Count; i++)
            {
                list.Images[i].Dispose();
            }
            list.Dispose();
        }

        #endregion [CreateBoneTreeNode]
    }
}
