/*
 * Lazily filters the bone, morph and node lists of a Pmx model and builds lookup tables from node
 * elements. Every method with a yield body runs nothing until it is enumerated, so each one reads
 * its list at enumeration time. The Pmx overloads that only delegate are not iterators, so they
 * read pmx.MorphList or pmx.NodeList at call time, and a null pmx fails there rather than on the
 * first MoveNext. The table methods at the end consume the node-element iterators and reduce them
 * to sets of distinct element indices.
 */
using System;
using System.Collections.Generic;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// yield return を用いた数え上げが定義されたクラスです
    /// </summary>
    static class CEnum
    {
        #region Bone

        /// <summary>
        /// IKボーンの列挙メソッド
        /// </summary>
        public static IEnumerable<PmxBone> EnumIKBone( Pmx pmx )
        {
            // Because this is an iterator, pmx.BoneList is only touched on the first MoveNext.
            // Changing the list while the sequence is being consumed makes the List enumerator
            // throw.
            foreach( PmxBone b in pmx.BoneList )
            {
                // Only bones whose IK flag is set are passed through, and they keep their order in
                // BoneList.
                if( !b.GetFlag( PmxBone.BoneFlags.IK ) )
                    continue;
                yield return b;
            }
            yield break;
        }

        #endregion

        #region Morph

        /// <summary>
        /// モーフの数え上げメソッド
        /// </summary>
        public static IEnumerable<PmxMorph> EnumMorph( Pmx pmx, Func<PmxMorph, bool> select = null )
        {
            // The list reference is taken now and handed to the iterator overload below. That
            // overload then walks it lazily.
            return EnumMorph( pmx.MorphList, select );
        }

        public static IEnumerable<PmxMorph> EnumMorph( List<PmxMorph> morphList, Func<PmxMorph, bool> select = null )
        {
            foreach( PmxMorph m in morphList )
            {
                // A null selector turns the filter off, so every morph is yielded in list order.
                // Otherwise only morphs for which the selector returns true are yielded.
                if( select == null )
                    yield return m;
                else if( select( m ) )
                    yield return m;
            }
            yield break;
        }


        /// <summary>
        /// Each typed enumerator below is the general EnumMorph with a predicate on one of the
        /// morph's kind properties. A morph is yielded by a given method only when that method's
        /// property is true.
        /// </summary>
        public static IEnumerable<PmxMorph> EnumVertexMorph( Pmx pmx )
        {
            return EnumMorph( pmx.MorphList, m => m.IsVertex );
        }

        public static IEnumerable<PmxMorph> EnumBoneMorph( Pmx pmx )
        {
            return EnumMorph( pmx.MorphList, m => m.IsBone );
        }

        public static IEnumerable<PmxMorph> EnumMaterialMorph( Pmx pmx )
        {
            return EnumMorph( pmx.MorphList, m => m.IsMaterial );
        }

        public static IEnumerable<PmxMorph> EnumUVMorph( Pmx pmx )
        {
            return EnumMorph( pmx.MorphList, m => m.IsUV );
        }

        public static IEnumerable<PmxMorph> EnumFlipMorph( Pmx pmx )
        {
            return EnumMorph( pmx.MorphList, m => m.IsFlip );
        }

        public static IEnumerable<PmxMorph> EnumImpulseMorph( Pmx pmx )
        {
            return EnumMorph( pmx.MorphList, m => m.IsImpulse );
        }

        public static IEnumerable<PmxMorph> EnumGroupMorph( Pmx pmx )
        {
            return EnumMorph( pmx.MorphList, m => m.IsGroup );
        }

        #endregion

        #region NodeElement
        /// <summary>
        /// ノードの数え上げメソッド　特殊ノードは除きます
        /// </summary>
        public static IEnumerable<PmxNode> EnumNormalNode( Pmx pmx )
        {
            foreach( PmxNode node in pmx.NodeList )
            {
                // Nodes marked SystemNode are skipped, while their ElementList is left unread.
                if( node.SystemNode )
                    continue;

                yield return node;
            }
            yield break;
        }

        /// <summary>
        /// ノード要素列挙メソッド
        /// </summary>
        public static IEnumerable<PmxNode.NodeElement> EnumBoneElement( PmxNode node )
        {
            // Keeps only bone elements of the one node, preserving their order in ElementList.
            foreach( var e in node.ElementList )
            {
                if( e.ElementType != PmxNode.ElementType.Bone )
                    continue;

                yield return e;
            }
            yield break;
        }

        /// <summary>
        /// ノード要素列挙メソッド
        /// </summary>
        public static IEnumerable<PmxNode.NodeElement> EnumMorphElement( PmxNode node )
        {
            foreach( var e in node.ElementList )
            {
                if( e.ElementType != PmxNode.ElementType.Morph )
                    continue;

                yield return e;
            }
            yield break;
        }

        /// <summary>
        /// ノードの各要素を列挙します
        /// </summary>
        public static IEnumerable<NodeItem> EnumNodeElement( Pmx pmx )
        {
            return EnumNodeElement( pmx.NodeList );
        }
        /// <summary>
        /// Flattens node elements into pairs, ordered by node and then by element within the node.
        /// A fresh NodeItem is created for each yield, so pairs are not shared between
        /// enumerations. Nodes with no elements contribute nothing.
        /// </summary>
        public static IEnumerable<NodeItem> EnumNodeElement( List<PmxNode> nodeList )
        {
            foreach( PmxNode node in nodeList )
            {
                foreach( var elem in node.ElementList )
                {
                    yield return new NodeItem()
                    {
                        Node = node,
                        Element = elem,
                    };
                }
            }
            yield break;
        }

        /// <summary>
        /// ノードの各要素を列挙します。ボーンノードのみです。
        /// </summary>
        public static IEnumerable<NodeItem> EnumBoneNodeElement( Pmx pmx )
        {
            return EnumBoneNodeElement( pmx.NodeList );
        }

        /// <summary>
        /// Works like EnumNodeElement but drops every element whose type is not Bone.
        /// </summary>
        public static IEnumerable<NodeItem> EnumBoneNodeElement( List<PmxNode> nodeList )
        {
            foreach( PmxNode node in nodeList )
            {
                foreach( var elem in node.ElementList )
                {
                    if( elem.ElementType != PmxNode.ElementType.Bone )
                        continue;

                    yield return new NodeItem()
                    {
                        Node = node,
                        Element = elem,
                    };
                }
            }
            yield break;
        }

        /// <summary>
        /// ノードの各要素を列挙します。モーフノードのみです。
        /// </summary>
        public static IEnumerable<NodeItem> EnumMorphNodeElement( Pmx pmx )
        {
            return EnumMorphNodeElement( pmx.NodeList );
        }

        /// <summary>
        /// Works like EnumNodeElement but drops every element whose type is not Morph.
        /// </summary>
        public static IEnumerable<NodeItem> EnumMorphNodeElement( List<PmxNode> nodeList )
        {
            foreach( PmxNode node in nodeList )
            {
                foreach( var elem in node.ElementList )
                {
                    if( elem.ElementType != PmxNode.ElementType.Morph )
                        continue;

                    yield return new NodeItem()
                    {
                        Node = node,
                        Element = elem,
                    };
                }
            }
            yield break;
        }

        /// <summary>
        /// Pairs an element with the node that holds it, so a caller can tell which node a yielded
        /// element came from.
        /// </summary>
        public class NodeItem
        {
            public PmxNode Node
            {
                get;
                set;
            }

            public PmxNode.NodeElement Element
            {
                get;
                set;
            }
        }
        #endregion

        #region SingleTable

        public static Dictionary<int, int> EnumTable_MorphIndices( Pmx pmx )
        {
            return EnumTable_MorphIndices( pmx.NodeList );
        }

        /// <summary>
        /// Collects the distinct morph indices referenced by morph elements in any node, and each
        /// stored value is 0. For example, elements with indices 3, 5 and 3 spread over two nodes
        /// give {3:0, 5:0}. An empty node list gives an empty dictionary.
        /// </summary>
        public static Dictionary<int, int> EnumTable_MorphIndices( List<PmxNode> nodeList )
        {
            Dictionary<int, int> result = new Dictionary<int, int>();

            foreach( var item in CEnum.EnumMorphNodeElement( nodeList ) )
            {
                int index = item.Element.Index;
                // Dictionary.Add throws on a duplicate key, and the same index can appear in
                // several nodes. This check keeps only the first occurrence.
                if( !result.ContainsKey( index ) )
                {
                    result.Add( index, 0 );
                }
            }

            return result;
        }

        public static Dictionary<int, int> EnumTable_BoneIndices( Pmx pmx )
        {
            return EnumTable_BoneIndices( pmx.NodeList );
        }

        /// <summary>
        /// Does the same as the morph table, but for bone elements: it returns each referenced bone
        /// index once, with value 0.
        /// </summary>
        public static Dictionary<int, int> EnumTable_BoneIndices( List<PmxNode> nodeList )
        {
            Dictionary<int, int> result = new Dictionary<int, int>();

            foreach( var item in CEnum.EnumBoneNodeElement( nodeList ) )
            {
                int index = item.Element.Index;
                if( !result.ContainsKey( index ) )
                {
                    result.Add( index, 0 );
                }
            }
            return result;
        }

        #endregion

    }
}
