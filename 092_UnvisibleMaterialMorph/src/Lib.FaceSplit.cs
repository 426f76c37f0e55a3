/*
 * Edits the loaded PMX model in place: subdivides triangles in several patterns, builds physics
 * joints and bodies, turns a material's vertices into one bone each, and offers a few
 * vertex-weight helpers. The subdividers share one pattern: they build new vertices, add each only
 * when CheckVertexList finds no match in PMX.Vertex, then re-read it through GetVertexIndex so the
 * new triangles point at stored vertices. MaterilaVertex2Mesh chains the rest in order: one bone
 * per vertex with English name "VERTEX_n", then CreateBody4Bone, then CreateJoint4FaceList (which
 * finds bodies by that name), then a 16-way split of every original face. All methods work on the
 * shared PMX model and PMDView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.View;
using PEPlugin.SDX;
using SD = System.Drawing;


namespace UnvisibleMaterialMorph
{
    public partial class Lib
    {
        /// <summary>
        /// Splits one triangle into 16 by cutting each edge into four equal segments. Twelve new
        /// vertices are placed: three edge midpoints (MV1, MV2, MV3), six quarter points on the
        /// edges, and three inner points. The result is sixteen triangles in the face's material.
        /// </summary>
        public void CreateFace4PPluginType2(IPXFace Face)
        {
            // Every new triangle gets the material that currently owns the source face.
            IPXMaterial Material = PMX.Material[GetMaterialIndex4Face(Face, 1)];

            IPXVertex V1 = Face.Vertex1;
            IPXVertex V2 = Face.Vertex2;
            IPXVertex V3 = Face.Vertex3;

            // Each new vertex is a clone of one corner, so anything not overwritten below
            // (weights, bones, edge scale) stays that corner's value unless the BDEF1 branch
            // replaces it.
            IPXVertex MV1 = (IPXVertex)V1.Clone();
            IPXVertex MV2 = (IPXVertex)V2.Clone();
            IPXVertex MV3 = (IPXVertex)V3.Clone();

            IPXVertex MV1_V1 = (IPXVertex)V1.Clone();
            IPXVertex MV2_V2 = (IPXVertex)V2.Clone();
            IPXVertex MV3_V3 = (IPXVertex)V3.Clone();

            IPXVertex MV3_V1 = (IPXVertex)V1.Clone();
            IPXVertex MV1_V2 = (IPXVertex)V2.Clone();
            IPXVertex MV2_V3 = (IPXVertex)V3.Clone();

            IPXVertex MV1_MV2 = (IPXVertex)V1.Clone();
            IPXVertex MV2_MV3 = (IPXVertex)V2.Clone();
            IPXVertex MV3_MV1 = (IPXVertex)V3.Clone();
            

            // Worked example, taking MiddlePoint as the average: with V1=(0,0), V2=(4,0),
            // V3=(0,4), this gives MV1=(2,0), MV2=(2,2) and MV3=(0,2).
            MV1.Position = Vector3.MiddlePoint(V1.Position,V2.Position);
            MV2.Position = Vector3.MiddlePoint(V2.Position, V3.Position);
            MV3.Position = Vector3.MiddlePoint(V3.Position, V1.Position);

            // These are the quarter points next to each corner on its outgoing edge. In the
            // example they are MV1_V1=(1,0), MV2_V2=(3,1) and MV3_V3=(0,3).
            MV1_V1.Position = Vector3.MiddlePoint(V1.Position, MV1.Position);
            MV2_V2.Position = Vector3.MiddlePoint(V2.Position, MV2.Position);
            MV3_V3.Position = Vector3.MiddlePoint(V3.Position, MV3.Position);

            // These are the three-quarter points, next to the far end of each edge. In the example
            // they are MV3_V1=(3,0), MV1_V2=(1,3) and MV2_V3=(0,1).
            MV3_V1.Position = Vector3.MiddlePoint(MV1.Position, V2.Position);
            MV1_V2.Position = Vector3.MiddlePoint(MV2.Position, V3.Position);
            MV2_V3.Position = Vector3.MiddlePoint(MV3.Position, V1.Position);


            // These are the inner points, each halfway between two edge midpoints. In the example
            // they are MV1_MV2=(1,1), MV2_MV3=(2,1) and MV3_MV1=(1,2).
            MV1_MV2.Position = Vector3.MiddlePoint(MV1.Position, MV3.Position);
            MV2_MV3.Position = Vector3.MiddlePoint(MV2.Position, MV1.Position);
            MV3_MV1.Position = Vector3.MiddlePoint(MV3.Position, MV2.Position);

            // Normals are blended with the same pairings as the positions, and Normalize is called
            // on each blend.
            MV1.Normal = Vector3.MiddlePoint(V1.Normal, V2.Normal);
            MV2.Normal = Vector3.MiddlePoint(V2.Normal, V3.Normal);
            MV3.Normal = Vector3.MiddlePoint(V3.Normal, V1.Normal);
            MV1.Normal.Normalize();
            MV2.Normal.Normalize();
            MV3.Normal.Normalize();

            MV1_V1.Normal = Vector3.MiddlePoint(V1.Normal, MV1.Normal);
            MV2_V2.Normal = Vector3.MiddlePoint(V2.Normal, MV2.Normal);
            MV3_V3.Normal = Vector3.MiddlePoint(V3.Normal, MV3.Normal);
            MV1_V1.Normal.Normalize();
            MV2_V2.Normal.Normalize();
            MV3_V3.Normal.Normalize();

            MV3_V1.Normal = Vector3.MiddlePoint(MV1.Normal, V2.Normal);
            MV1_V2.Normal = Vector3.MiddlePoint(MV2.Normal, V3.Normal);
            MV2_V3.Normal = Vector3.MiddlePoint(MV3.Normal, V1.Normal);
            MV3_V1.Normal.Normalize();
            MV1_V2.Normal.Normalize();
            MV2_V3.Normal.Normalize();

            MV1_MV2.Normal = Vector3.MiddlePoint(MV1.Normal, MV3.Normal);
            MV2_MV3.Normal = Vector3.MiddlePoint(MV2.Normal, MV1.Normal);
            MV3_MV1.Normal = Vector3.MiddlePoint(MV3.Normal, MV2.Normal);
            MV1_MV2.Normal.Normalize();
            MV2_MV3.Normal.Normalize();
            MV3_MV1.Normal.Normalize();
            

            // UVs follow the same pairings, so the texture is laid out as on the original
            // triangle.
            MV1.UV = Vector2.MiddlePoint(V1.UV, V2.UV);
            MV2.UV = Vector2.MiddlePoint(V2.UV, V3.UV);
            MV3.UV = Vector2.MiddlePoint(V3.UV, V1.UV);

            MV1_V1.UV = Vector2.MiddlePoint(V1.UV, MV1.UV);
            MV2_V2.UV = Vector2.MiddlePoint(V2.UV, MV2.UV);
            MV3_V3.UV = Vector2.MiddlePoint(V3.UV, MV3.UV);

            MV3_V1.UV = Vector2.MiddlePoint(MV1.UV, V2.UV);
            MV1_V2.UV = Vector2.MiddlePoint(MV2.UV, V3.UV);
            MV2_V3.UV = Vector2.MiddlePoint(MV3.UV, V1.UV);


            MV1_MV2.UV = Vector2.MiddlePoint(MV1.UV, MV3.UV);
            MV2_MV3.UV = Vector2.MiddlePoint(MV2.UV, MV1.UV);
            MV3_MV1.UV = Vector2.MiddlePoint(MV3.UV, MV2.UV);

            // This branch runs only when CheckBDEF1 holds for all three corners. Each edge point
            // is then weighted between the two corner bones by its distance along the edge. If it
            // does not hold, the cloned weights stay.
            if(CheckBDEF1(V1)&&CheckBDEF1(V2)&&CheckBDEF1(V3))
            {
                // With V1.Weight1 = 1, this gives MV1 a weight of 0.5 on V1's bone and 0.5 on V2's
                // bone.
                MV1.Weight1 = V1.Weight1/2;
                MV1.Weight2 = 1 - MV1.Weight1;
                MV1.Bone1 = V1.Bone1;
                MV1.Bone2 = V2.Bone1;

                MV2.Weight1 = V2.Weight1 / 2;
                MV2.Weight2 = 1 - MV2.Weight1;
                MV2.Bone1 = V2.Bone1;
                MV2.Bone2 = V3.Bone1;

                MV3.Weight1 = V3.Weight1 / 2;
                MV3.Weight2 = 1 - MV3.Weight1;
                MV3.Bone1 = V3.Bone1;
                MV3.Bone2 = V1.Bone1;



                // The quarter point next to the first corner leans toward it. With Weight1 = 1, it
                // gets 0.75 on that corner's bone and 0.25 on the next corner's bone.
                MV1_V1.Weight1 = V1.Weight1/4*3;
                MV1_V1.Weight2 = 1 - MV1_V1.Weight1;
                MV1_V1.Bone1 = V1.Bone1;
                MV1_V1.Bone2 = V2.Bone1;

                MV2_V2.Weight1 = V2.Weight1/4*3;
                MV2_V2.Weight2 = 1 - MV2_V2.Weight1;
                MV2_V2.Bone1 = V2.Bone1;
                MV2_V2.Bone2 = V3.Bone1;

                MV3_V3.Weight1 = V3.Weight1/4*3;
                MV3_V3.Weight2 = 1 - MV3_V3.Weight1;
                MV3_V3.Bone1 = V3.Bone1;
                MV3_V3.Bone2 = V1.Bone1;



                // MV3_V1 sits next to V2, so V1's bone gets only a quarter. With Weight1 = 1, the
                // split is 0.25 to V1 and 0.75 to V2. The other two lines follow the same rule
                // around the triangle.
                MV3_V1.Weight1 = V1.Weight1 / 4*1;
                MV3_V1.Weight2 = 1 - MV3_V1.Weight1;
                MV3_V1.Bone1 = V1.Bone1;
                MV3_V1.Bone2 = V2.Bone1;

                MV1_V2.Weight1 = V2.Weight1 / 4*1;
                MV1_V2.Weight2 = 1 - MV1_V2.Weight1;
                MV1_V2.Bone1 = V2.Bone1;
                MV1_V2.Bone2 = V3.Bone1;

                MV2_V3.Weight1 = V3.Weight1 / 4*1;
                MV2_V3.Weight2 = 1 - MV2_V3.Weight1;
                MV2_V3.Bone1 = V3.Bone1;
                MV2_V3.Bone2 = V1.Bone1;



                // All three inner points get the same three-way split whatever their position.
                // With each corner's Weight1 = 1, the split is 1/3, 1/3 and a remainder of 1/3.
                // Weight3 takes the remainder so the three weights sum to 1.
                MV1_MV2.Weight1 = V1.Weight1 / 3*1;
                MV1_MV2.Weight2 = V2.Weight1 / 3*1;
                MV1_MV2.Weight3 = 1 - MV1_MV2.Weight1 - MV1_MV2.Weight2;
                MV1_MV2.Bone1 = V1.Bone1;
                MV1_MV2.Bone2 = V2.Bone1;
                MV1_MV2.Bone3 = V3.Bone1;

                MV2_MV3.Weight1 = V1.Weight1 / 3*1;
                MV2_MV3.Weight2 = V2.Weight1 / 3*1;
                MV2_MV3.Weight3 = 1 - MV2_MV3.Weight1 - MV2_MV3.Weight2;
                MV2_MV3.Bone1 = V1.Bone1;
                MV2_MV3.Bone2 = V2.Bone1;
                MV2_MV3.Bone3 = V3.Bone1;

                MV3_MV1.Weight1 = V1.Weight1 / 3*1;
                MV3_MV1.Weight2 = V2.Weight1 / 3*1;
                MV3_MV1.Weight3 = 1 - MV3_MV1.Weight1 - MV3_MV1.Weight2;
                MV3_MV1.Bone1 = V1.Bone1;
                MV3_MV1.Bone2 = V2.Bone1;
                MV3_MV1.Bone3 = V3.Bone1;
            }


            // A fresh ToList is taken before each check, so a vertex added just above counts as a
            // match for the later ones.
            if(!CheckVertexList(PMX.Vertex.ToList(), MV1))PMX.Vertex.Add(MV1);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV2))PMX.Vertex.Add(MV2);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV3))PMX.Vertex.Add(MV3);

            if(!CheckVertexList(PMX.Vertex.ToList(), MV1_V1))PMX.Vertex.Add(MV1_V1);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV2_V2))PMX.Vertex.Add(MV2_V2);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV3_V3))PMX.Vertex.Add(MV3_V3);

            if(!CheckVertexList(PMX.Vertex.ToList(), MV3_V1))PMX.Vertex.Add(MV3_V1);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV1_V2))PMX.Vertex.Add(MV1_V2);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV2_V3))PMX.Vertex.Add(MV2_V3);

            if(!CheckVertexList(PMX.Vertex.ToList(), MV1_MV2))PMX.Vertex.Add(MV1_MV2);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV2_MV3))PMX.Vertex.Add(MV2_MV3);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV3_MV1))PMX.Vertex.Add(MV3_MV1);


            // Re-reading through GetVertexIndex makes each variable the instance held in
            // PMX.Vertex. When the clone was not added, this is the matching vertex already
            // stored.
            MV1 = PMX.Vertex[GetVertexIndex(MV1, 1)];
            MV2 = PMX.Vertex[GetVertexIndex(MV2, 1)];
            MV3 = PMX.Vertex[GetVertexIndex(MV3, 1)];

            MV1_V1 = PMX.Vertex[GetVertexIndex(MV1_V1, 1)];
            MV2_V2 = PMX.Vertex[GetVertexIndex(MV2_V2, 1)];
            MV3_V3 = PMX.Vertex[GetVertexIndex(MV3_V3, 1)];

            MV3_V1 = PMX.Vertex[GetVertexIndex(MV3_V1, 1)];
            MV1_V2 = PMX.Vertex[GetVertexIndex(MV1_V2, 1)];
            MV2_V3 = PMX.Vertex[GetVertexIndex(MV2_V3, 1)];

            MV1_MV2 = PMX.Vertex[GetVertexIndex(MV1_MV2, 1)];
            MV2_MV3 = PMX.Vertex[GetVertexIndex(MV2_MV3, 1)];
            MV3_MV1 = PMX.Vertex[GetVertexIndex(MV3_MV1, 1)];

            var FaceNormal = GetFaceNormal(Face);


            // Corner triangles come first. Every one of the 16 triangles lists its corners in the
            // opposite rotational order to Vertex1→Vertex2→Vertex3. In the example each has area
            // 0.5, and together they tile the original area of 8.
            CreateFace(Material, Face, V1, MV2_V3, MV1_V1);
            CreateFace(Material, Face, V2, MV3_V1, MV2_V2);
            CreateFace(Material, Face, V3, MV1_V2, MV3_V3);

            // The remaining 13 triangles fill the strip between the corners and the inner points,
            // ending with the centre triangle made of the three inner points.
            CreateFace(Material, Face, MV1_V1, MV2_V3, MV1_MV2);
            CreateFace(Material, Face, MV1_V1, MV1_MV2, MV1);
            CreateFace(Material, Face, MV1, MV1_MV2, MV2_MV3);
            CreateFace(Material, Face, MV1, MV2_MV3, MV3_V1);
            CreateFace(Material, Face, MV3_V1, MV2_MV3, MV2_V2);
            CreateFace(Material, Face, MV2_V2, MV2_MV3, MV2);
            CreateFace(Material, Face, MV2, MV2_MV3, MV3_MV1);
            CreateFace(Material, Face, MV2, MV3_MV1, MV1_V2);
            CreateFace(Material, Face, MV1_V2, MV3_MV1, MV3_V3);
            CreateFace(Material, Face, MV3_V3, MV3_MV1, MV3);
            CreateFace(Material, Face, MV3, MV3_MV1, MV1_MV2);
            CreateFace(Material, Face, MV3, MV1_MV2, MV2_V3);
            CreateFace(Material, Face, MV1_MV2, MV3_MV1, MV2_MV3);
            

        }

        /// <summary>
        /// Splits a triangle into two by adding one vertex at the middle of the edge opposite the
        /// chosen corner, _PointA.
        /// </summary>
        public void CreateFace4SelectedFaceType3(IPXFace Face,int type=1)
        {
            IPXMaterial Material = PMX.Material[GetMaterialIndex4Face(Face, 1)];

            IPXVertex _PointA = null;
            IPXVertex _PointB = null;
            IPXVertex _PointC = null;

            IPXVertex MV = null;

            // type selects which corner is _PointA while keeping the face's cyclic order. Any
            // value other than 1, 2 or 3 returns without changing the model.
            switch(type)
            {
                case 1:
                    _PointA = Face.Vertex1;
                    _PointB = Face.Vertex2;
                    _PointC = Face.Vertex3;

                    break;
                case 2:
                    _PointA = Face.Vertex2;
                    _PointB = Face.Vertex3;
                    _PointC = Face.Vertex1;
                    break;
                case 3:
                    _PointA = Face.Vertex3;
                    _PointB = Face.Vertex1;
                    _PointC = Face.Vertex2;
                    break;
                default:
                    return;
            }
            // The vertex is built new rather than cloned, so only the attributes set below carry
            // values from the triangle.
            MV = builder.Pmx.Vertex();
            MV.Position = Vector3.MiddlePoint(_PointB.Position,_PointC.Position);
            MV.Normal = Vector3.MiddlePoint(_PointB.Normal, _PointC.Normal);
            MV.Normal.Normalize();
            MV.UV = Vector2.MiddlePoint(_PointB.UV, _PointC.UV);
            // Edge scale and skinning are copied from _PointA, not from the two edge ends the
            // vertex lies between.
            MV.EdgeScale = _PointA.EdgeScale;
            // For an SDEF corner, the SDEF flag and the C, R0 and R1 parameters are copied along
            // with its two bones. Otherwise all four bone and weight slots are copied.
            if(CheckSDEF(_PointA))
            {
                MV.SDEF = true;
                MV.Bone1 = _PointA.Bone1;
                MV.Bone2 = _PointA.Bone2;
                MV.Weight1 = _PointA.Weight1;
                MV.Weight2 = _PointA.Weight2;
                MV.SDEF_C = _PointA.SDEF_C;
                MV.SDEF_R0 = _PointA.SDEF_R0;
                MV.SDEF_R1 = _PointA.SDEF_R1;
            }else
            {
                MV.Bone1 = _PointA.Bone1;
                MV.Bone2 = _PointA.Bone2;
                MV.Bone3 = _PointA.Bone3;
                MV.Bone4 = _PointA.Bone4;
                MV.Weight1 = _PointA.Weight1;
                MV.Weight2 = _PointA.Weight2;
                MV.Weight3 = _PointA.Weight3;
                MV.Weight4 = _PointA.Weight4;
            }
            if (!CheckVertexList(PMX.Vertex.ToList(), MV)) PMX.Vertex.Add(MV);


            MV = PMX.Vertex[GetVertexIndex(MV, 1)];

            // The two halves share _PointA and the new vertex, and their order is reversed from
            // A→B→C.
            CreateFace(Material, Face, _PointA, _PointC, MV);
            CreateFace(Material, Face, _PointA, MV, _PointB);
        }

        /// <summary>
        /// Splits a triangle into three by joining each edge to a new vertex at its centroid.
        /// </summary>
        public void CreateFace4SelectedFaceType2(IPXFace Face)
        {
            IPXMaterial Material = PMX.Material[GetMaterialIndex4Face(Face, 1)];

            IPXVertex V1 = Face.Vertex1;
            IPXVertex V2 = Face.Vertex2;
            IPXVertex V3 = Face.Vertex3;

            // Cloned from V1, so skinning and other attributes not set below are V1's.
            IPXVertex MV = (IPXVertex)V1.Clone();

            // Barycentric with both factors at 1/3 gives (V1+V2+V3)/3. For (0,0,0), (4,0,0) and
            // (0,4,0), the result is (4/3,4/3,0).
            MV.Position = (PEPlugin.SDX.V3)SlimDX.Vector3.Barycentric((SlimDX.Vector3)V1.Position, (SlimDX.Vector3)V2.Position, (SlimDX.Vector3)V3.Position, 1f / 3f, 1f / 3f);

            // The normal comes from V1 and V2 only, while position and UV use all three corners.
            MV.Normal = Vector3.MiddlePoint(V1.Normal, V2.Normal);
            MV.Normal.Normalize();

            MV.UV = (PEPlugin.SDX.V2)SlimDX.Vector2.Barycentric((SlimDX.Vector2)V1.UV, (SlimDX.Vector2)V2.UV, (SlimDX.Vector2)V3.UV, 1f / 3f, 1f / 3f);


            if (!CheckVertexList(PMX.Vertex.ToList(), MV)) PMX.Vertex.Add(MV);

            MV = PMX.Vertex[GetVertexIndex(MV, 1)];

            // Each triangle runs from one edge through the centroid, in reverse of the face's
            // order.
            CreateFace(Material, Face, V1, MV, V2);
            CreateFace(Material, Face, V2, MV, V3);
            CreateFace(Material, Face, V3, MV, V1);

        }

        


        /// <summary>
        /// Splits a triangle into four at its edge midpoints: three corner triangles plus the
        /// middle one.
        /// </summary>
        public void CreateFace4SelectedFaceType1(IPXFace Face, int type = 1)
        {
            IPXMaterial Material = PMX.Material[GetMaterialIndex4Face(Face, 1)];

            IPXVertex V1 = null;
            IPXVertex V2 = null;
            IPXVertex V3 = null;



            IPXVertex MV1 = null;
            IPXVertex MV2 = null;
            IPXVertex MV3 = null;

            // Rotating the corners with type changes which corner each midpoint is cloned from,
            // and so which weights it keeps. For example, type 2 clones the Vertex2–Vertex3
            // midpoint from Vertex2. Values outside 1 to 3 return without changing the model.
            switch(type)
            {
                case 1:
                    V1 = Face.Vertex1;
                    V2 = Face.Vertex2;
                    V3 = Face.Vertex3;
                    
                    break;
                case 2:
                    V1 = Face.Vertex2;
                    V2 = Face.Vertex3;
                    V3 = Face.Vertex1;
                    break;
                case 3:
                    V1 = Face.Vertex3;
                    V2 = Face.Vertex1;
                    V3 = Face.Vertex2;
                    break;
                default:
                    return;
            }

            MV1 = (IPXVertex)V1.Clone();
            MV2 = (IPXVertex)V2.Clone();
            MV3 = (IPXVertex)V3.Clone();

            MV1.Position = Vector3.MiddlePoint(V1.Position,V2.Position);
            MV2.Position = Vector3.MiddlePoint(V2.Position, V3.Position);
            MV3.Position = Vector3.MiddlePoint(V3.Position, V1.Position);

            MV1.Normal = Vector3.MiddlePoint(V1.Normal, V2.Normal);
            MV2.Normal = Vector3.MiddlePoint(V2.Normal, V3.Normal);
            MV3.Normal = Vector3.MiddlePoint(V3.Normal, V1.Normal);
            MV1.Normal.Normalize();
            MV2.Normal.Normalize();
            MV3.Normal.Normalize();

            MV1.UV = Vector2.MiddlePoint(V1.UV, V2.UV);
            MV2.UV = Vector2.MiddlePoint(V2.UV, V3.UV);
            MV3.UV = Vector2.MiddlePoint(V3.UV, V1.UV);


            if(!CheckVertexList(PMX.Vertex.ToList(), MV1))PMX.Vertex.Add(MV1);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV2))PMX.Vertex.Add(MV2);
            if(!CheckVertexList(PMX.Vertex.ToList(), MV3))PMX.Vertex.Add(MV3);


            MV1 = PMX.Vertex[GetVertexIndex(MV1, 1)];
            MV2 = PMX.Vertex[GetVertexIndex(MV2, 1)];
            MV3 = PMX.Vertex[GetVertexIndex(MV3, 1)];


            // The first three triangles keep one original corner each. The last one is the middle
            // triangle of the three midpoints.
            CreateFace(Material, Face, V1, MV3, MV1);
            CreateFace(Material, Face, V2, MV1, MV2);
            CreateFace(Material, Face, V3, MV2, MV3);
            CreateFace(Material, Face, MV1, MV3, MV2);
        }

        /// <summary>
        /// Builds a G6DOF joint halfway between two bodies, oriented by GetRotation from A's
        /// position toward B's. It is returned without being added to PMX.Joint.
        /// </summary>
        public IPXJoint CreateJoint(IPXBody BodyA, IPXBody BodyB)
        {
            IPXJoint Joint = PEStaticBuilder.Pmx.Joint();

            Joint.Name = "JOINT_" + BodyA.Name + "_" + BodyB.Name;
            Joint.Position = Vector3.MiddlePoint(BodyA.Position, BodyB.Position);

            Joint.Rotation = Vector3.GetRotation(BodyA.Position, BodyB.Position);
            Joint.BodyA = BodyA;
            Joint.BodyB = BodyB;
            Joint.Kind = JointKind.G6DOF;
            return Joint;
        }
        /// <summary>
        /// Places a G6DOF joint on BodyB and orients it along BodyB's bone toward the point from
        /// GetTargetBonePosition. It throws if BodyB has no bone, and the joint is not added to the
        /// model.
        /// </summary>
        public IPXJoint CreateJointType2(IPXBody BodyA, IPXBody BodyB)
        {
            if(BodyB.Bone == null)throw new Exception(BodyB.Name + "の関連ボーンが存在しません。");
            var TargetBone = BodyB.Bone;
            V3 TargetBonePosition = new V3();
            // The out parameter replaces the V3 created above.
            GetTargetBonePosition(TargetBone, out TargetBonePosition);


            IPXJoint Joint = PEStaticBuilder.Pmx.Joint();

            Joint.Name = "JOINT_" + BodyA.Name + "_" + BodyB.Name;
            Joint.Position = BodyB.Position;

            Joint.Rotation = Vector3.GetRotation(TargetBone.Position, TargetBonePosition);
            Joint.BodyA = BodyA;
            Joint.BodyB = BodyB;
            Joint.Kind = JointKind.G6DOF;
            return Joint;
        }


        /// <summary>
        /// Aims the body along its bone toward the GetTargetBonePosition point. It throws when the
        /// body has no bone.
        /// </summary>
        public void SetBodyRotation(IPXBody Body) 
        {
            if(Body.Bone == null)throw new Exception(Body.Name + "の関連ボーンが存在しません。");
            var TargetBone = Body.Bone;
            V3 TargetBonePosition = new V3();
            GetTargetBonePosition(TargetBone, out TargetBonePosition);
            Body.Rotation = Vector3.GetRotation(TargetBone.Position, TargetBonePosition);

        }
        /// <summary>
        /// Same orientation rule as SetBodyRotation, applied through the joint's BodyB and its
        /// bone. Each missing link throws its own message.
        /// </summary>
        public void SetJointRotation(IPXJoint Joint) 
        {
            if(Joint.BodyB == null)throw new Exception(Joint.Name + "の接続剛体Bが存在しません。");
            if(Joint.BodyB.Bone == null)throw new Exception(Joint.Name + "の接続剛体Bの関連ボーンが存在しません。");
            var TargetBone = Joint.BodyB.Bone;
            V3 TargetBonePosition = new V3();

            GetTargetBonePosition(TargetBone, out TargetBonePosition);

            Joint.Rotation = Vector3.GetRotation(TargetBone.Position, TargetBonePosition);
        }




        /// <summary>
        /// Adds one spring joint per triangle edge between the bodies named "VERTEX_" plus each
        /// vertex index.
        /// </summary>
        public void CreateJoint4FaceList(List<IPXFace> FaceList)
        {
            // This dialog is modal, so it blocks until the user closes it.
            MessageBox.Show("面数：" + FaceList.Count);
            for(int i = 0;i<FaceList.Count;i++)
            {
                List<int> VertexIndexList = new List<int>();

                VertexIndexList.Add(GetVertexIndex(FaceList[i].Vertex1));
                VertexIndexList.Add(GetVertexIndex(FaceList[i].Vertex2));
                VertexIndexList.Add(GetVertexIndex(FaceList[i].Vertex3));

                // Sorting makes names independent of vertex order. Faces 12,5,9 and 9,12,5 both
                // give JOINT_5_9, JOINT_5_12 and JOINT_9_12, so an edge shared by two faces yields
                // one joint.
                VertexIndexList.Sort();

                var Joint12 = PEStaticBuilder.Pmx.Joint();
                var Joint13 = PEStaticBuilder.Pmx.Joint();
                var Joint23 = PEStaticBuilder.Pmx.Joint();

                Joint12.BodyA = PMX.Body[GetBodyIndexE("VERTEX_" + VertexIndexList[0])];
                Joint12.BodyB = PMX.Body[GetBodyIndexE("VERTEX_" + VertexIndexList[1])];
                Joint13.BodyA = PMX.Body[GetBodyIndexE("VERTEX_" + VertexIndexList[0])];
                Joint13.BodyB = PMX.Body[GetBodyIndexE("VERTEX_" + VertexIndexList[2])];
                Joint23.BodyA = PMX.Body[GetBodyIndexE("VERTEX_" + VertexIndexList[1])];
                Joint23.BodyB = PMX.Body[GetBodyIndexE("VERTEX_" + VertexIndexList[2])];


                Joint12.Kind = JointKind.Sp6DOF;
                Joint13.Kind = JointKind.Sp6DOF;
                Joint23.Kind = JointKind.Sp6DOF;

                Joint12.Name = "JOINT_" + VertexIndexList[0] + "_" + VertexIndexList[1];
                Joint13.Name = "JOINT_" + VertexIndexList[0] + "_" + VertexIndexList[2];
                Joint23.Name = "JOINT_" + VertexIndexList[1] + "_" + VertexIndexList[2];

                // Each joint sits at the average of its two vertex positions, not of the body
                // positions.
                Joint12.Position = (PMX.Vertex[VertexIndexList[0]].Position + PMX.Vertex[VertexIndexList[1]].Position) / 2;
                Joint13.Position = (PMX.Vertex[VertexIndexList[0]].Position + PMX.Vertex[VertexIndexList[2]].Position) / 2;
                Joint23.Position = (PMX.Vertex[VertexIndexList[1]].Position + PMX.Vertex[VertexIndexList[2]].Position) / 2;


                // Only names not already in PMX.Joint are added, which drops the second copy of
                // any shared edge.
                if (GetJointIndex(Joint12.Name) == -1) PMX.Joint.Add(Joint12);
                if (GetJointIndex(Joint13.Name) == -1) PMX.Joint.Add(Joint13);
                if (GetJointIndex(Joint23.Name) == -1) PMX.Joint.Add(Joint23);
            }

        }
        /// <summary>
        /// Linear search on Name that returns the first match.
        /// </summary>
        public int GetJointIndex(string JointName, int e = 0)
        {
            for(int i =0;i<PMX.Joint.Count;i++)
            {
                if(PMX.Joint[i].Name == JointName)
                {
                    return i;
                }
            }
            // With e = 0, a missing joint gives -1. Any other e throws instead.
            if(e==0)
            {
                return -1;
            }
            else
            {
                throw new Exception(JointName + "Jointが存在しません。");
            }
        }
        /// <summary>
        /// Same lookup as GetJointIndex, matched on NameE.
        /// </summary>
        public int GetJointIndexE(string JointNameE, int e = 0)
        {
            for(int i =0;i<PMX.Joint.Count;i++)
            {
                if(PMX.Joint[i].NameE == JointNameE)
                {
                    return i;
                }
            }
            if(e==0)
            {
                return -1;
            }
            else
            {
                throw new Exception(JointNameE + "Jointが存在しません。");
            }
        }

        /// <summary>
        /// Gives each vertex of the material its own bone, weights the vertex fully to it, adds
        /// bodies and joints for the new bones, then splits every original face 16 ways.
        /// </summary>
        public void MaterilaVertex2Mesh(IPXMaterial Material , IPXBone ParentBone)
        {
            List<IPXBone> NewBoneList = new List<IPXBone>();
            var VertexList = GetMaterialVertexList(Material);
            // The face list is copied before any change, so joints and subdivision use only the
            // faces that existed on entry.
            var FaceList = Material.Faces.ToList();
            for(int i = 0;i<VertexList.Count;i++)
            {
                var MaterialName = Material.Name;
                var V = VertexList[i];

                var B = PEStaticBuilder.Pmx.Bone();
                var M = PEStaticBuilder.Pmx.BoneMorphOffset();
                var V_Index = GetVertexIndex(V);

                // A vertex with X exactly 0 gets the 右_ prefix.
                if(V.Position.X > 0)
                {
                    MaterialName = "左_" + MaterialName;
                }
                else
                {
                    MaterialName = "右_" + MaterialName;
                }
                var BoneName = MaterialName + "_" + i;
                var BoneNameE = "VERTEX_" + V_Index;

                // The bone name uses i, the position in the vertex list. An existing bone with
                // that name aborts the whole run, before the VERTEX_ lookup below is tried.
                if (GetBoneIndex(BoneName) >= 0) throw new Exception("既に[" + BoneName + "]ボーンが存在します。");

                // A bone whose English name already matches is reused as is. Only bones not found
                // here are created, and they are added after the loop.
                int PMX_BoneIndex = GetBoneIndexE(BoneNameE);

                if(PMX_BoneIndex == -1)
                {
                    B.NameE = BoneNameE;
                    B.Name = BoneName;
                    B.Parent = ParentBone;
                    B.Position = V.Position;
                    B.IsLocalFrame = true;
                    SetRT(B);
                    // Normal/20 is passed as the bone's offset from its vertex.
                    SetToOffset(B, V.Normal / 20);
                    SetLocalAxis(B);
                    SetLocalAxis4MMDEx(B);
                    NewBoneList.Add(B);
                }
                else
                {
                    B = PMX.Bone[PMX_BoneIndex];
                }


                // After this, the vertex follows only B with weight 1, and its other slots are
                // cleared.
                V.Bone1 = B;
                V.Bone2 = null;
                V.Bone3 = null;
                V.Bone4 = null;
                V.Weight1 = 1;
                V.Weight2 = 0;
                V.Weight3 = 0;
                V.Weight4 = 0;


            }
            for(int i = 0;i < NewBoneList.Count; i ++)
            {
                PMX.Bone.Add(NewBoneList[i]);
            }

            // Bodies are made only for bones created in this call, so a reused VERTEX_ bone needs
            // an existing body of that English name for the joint step.
            CreateBody4Bone(NewBoneList);
            // Joints must come before subdivision so the vertex indices still match the original
            // faces.
            CreateJoint4FaceList(FaceList);

            for(int i = 0; i < FaceList.Count; i ++)
            {
                CreateFace4PPluginType2(FaceList[i]);
            }
            
        }

        /// <summary>
        /// Creates a small static sphere body at each bone. Each body copies the bone's English
        /// name, which CreateJoint4FaceList searches for.
        /// </summary>
        public void CreateBody4Bone(List<IPXBone> BoneList)
        {
            List<IPXBody> BodyList = new List<IPXBody>();
            for(int i = 0; i < BoneList.Count; i ++)
            {
                IPXBody B = PEStaticBuilder.Pmx.Body();

                B.Bone = BoneList[i];
                B.Position = BoneList[i].Position;
                B.Name = BoneList[i].Name + "_BODY";
                B.NameE = BoneList[i].NameE;
                B.BoxKind = BodyBoxKind.Sphere;
                B.BoxSize = new V3(0.1f, 0.1f, 0.1f);
                B.Rotation = new V3(0, 0, 0);
                B.RotationDamping = 0.99999f;
                B.Restitution = 0f;
                B.PositionDamping = 0.99999f;
                B.Mode = BodyMode.Static;
                B.Mass = 0.01f;
                B.Friction = 1.0f;
                B.Group = 1;


                // Only names missing from PMX.Body are kept. Bodies are added after the loop, so
                // two bones giving the same name in one list are not caught against each other.
                if (GetBodyIndex(B.Name) == -1)
                {
                    BodyList.Add(B);
                }
            }
            for (int i = 0; i < BodyList.Count; i ++)
            {
                PMX.Body.Add(BodyList[i]);
            }
        }

        /// <summary>
        /// Calls SetAppend with 1f for every bone in the list, using the same append bone.
        /// </summary>
        public void SetAppend4BoneList(List<IPXBone> BoneList, IPXBone AppendBone)
        {
            for(int i=0;i<BoneList.Count;i++)
            {
                SetAppend(BoneList[i], AppendBone, 1f);
            }
        }

        /// <summary>
        /// 選択したJointの逆Jointを作成(ばね値初期化なし)
        /// </summary>
        public void AddReverseJoint3()
        {
            AddReverseJoint(false);
        }

        /// <summary>
        /// BDEF4でウェイト合計が1でない頂点を選択
        /// </summary>
        public void CheckBDEF4Vertex()
        {
            List<int> Ids = new List<int>();
            for (int i = 0; i < vertexs.Count; i++)
            {
                IPXVertex v = vertexs[i];
                // The 0.0001 tolerance means a sum of 0.9998 is selected, but 0.99995 is not.
                if (CheckBDEF4(v) && Math.Abs(v.Weight1 + v.Weight2 + v.Weight3 + v.Weight4 - 1f) > 0.0001f)
                {
                    Ids.Add(i);
                }
            }
            // The view selection is replaced by this list, which may be empty, then the view is
            // redrawn.
            PMDView.SetSelectedVertexIndices(Ids.ToArray());
            PMDView.UpdateView();
        }

        /// <summary>
        /// 選択した頂点のウェイトボーンを置き換える
        /// </summary>
        public void ChangeVertexWeight(IPXBone FromBone, IPXBone ToBone)
        {
            // Indices come from the current view selection.
            var Selected = PMDView.GetSelectedVertexIndices();
            for (int i = 0; i < Selected.Length; i++)
            {
                var vertex = PMX.Vertex[Selected[i]];
                // Slots are compared by reference and the weights are left unchanged. If ToBone
                // already fills another slot, both slots then name it.
                if (vertex.Bone1 == FromBone) vertex.Bone1 = ToBone;
                if (vertex.Bone2 == FromBone) vertex.Bone2 = ToBone;
                if (vertex.Bone3 == FromBone) vertex.Bone3 = ToBone;
                if (vertex.Bone4 == FromBone) vertex.Bone4 = ToBone;
            }
        }






    }
}
