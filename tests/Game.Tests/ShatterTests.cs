using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CShatterSpace;
using UnityEngine;
using Xunit;

public class ShatterTests : World
{
    [Fact]
    public void AShotBreakableBoxFliesApartIntoThePiecesOfItsPolygonsAndABreakingWallKeepsItsFrameAndBreaksByGroups()
    {
        ItemTests.LoadActivity();
        int cash = Profile.Cash;
        CShatterTool box = ItemTests.Item<CShatterTool>("BreakBox");
        Assert.Equal(8, box.polyData.Count);
        ItemTests.Run(1f);
        ItemTests.ShootAt(new Vector3(0f, 0.5f, 8f));
        Assert.True(box.isAllRemoved);
        Assert.False(box.GetComponent<Collider>().enabled);
        Assert.Equal(cash + 50, Profile.Cash);
        WallBreak[] pieces = Object.FindObjectsOfType<WallBreak>();
        Assert.Equal(8, pieces.Length);
        Assert.All(pieces, p => Assert.True(p.transform.position.z > 8.5f && p.GetComponent<Collider>().enabled && p.GetComponent<Rigidbody>() != null));
        Assert.Equal(1f, pieces.Sum(p => p.mass) / 2f, 3);
        Assert.Equal(new[] { 18, 24 }, pieces.Select(p => p.GetComponent<MeshFilter>().sharedMesh.vertices.Length).Distinct().OrderBy(n => n));
        RunUntil(() => box == null, 2f);
        Assert.All(pieces, p => Assert.True(p == null));

        CShatterTool wall = ItemTests.Item<CShatterTool>("BreakWall");
        RunUntil(() => wall.isAllRemoved, 2f);
        Assert.Equal(wall.precalculateBorderMesh.vertex, wall.GetComponent<MeshFilter>().sharedMesh.vertices);
        WallBreaks[] groups = Object.FindObjectsOfType<WallBreaks>();
        Assert.Equal(2, groups.Length);
        Assert.All(groups, g => Assert.Equal(2, g.items.Count));
        ItemTests.Run(0.6f);
        Assert.Equal(4, Object.FindObjectsOfType<WallBreak>().Count(p => !(p is WallBreaks)));
    }

    // A square 2 m wide cut by an inner ring and its centre: 4 frame pieces and 4 inner triangles.
    private static CShatterTool Square()
    {
        GameObject go = new GameObject("Square");
        go.SetActive(false);
        CShatterTool tool = go.AddComponent<CShatterTool>();
        Vector2[] points = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2),
            new Vector2(0.5f, 0.5f), new Vector2(1.5f, 0.5f), new Vector2(1.5f, 1.5f), new Vector2(0.5f, 1.5f), new Vector2(1, 1) };
        for (int i = 0; i < points.Length; i++)
        {
            (i < 4 ? tool.editorBorderPoint : tool.editorInnerPoint).Add(new CShatterPoint(new Vector3(points[i].x, 0, points[i].y)) { index = i });
        }
        int[] edges = { 0, 1, 1, 2, 2, 3, 3, 0, 0, 4, 1, 5, 2, 6, 3, 7, 4, 5, 5, 6, 6, 7, 7, 4, 8, 4, 8, 5, 8, 6, 8, 7 };
        for (int i = 0; i < edges.Length; i += 2)
        {
            tool.editorAllEdgesStruct.Add(new EdgeStruct { p0Index = edges[i], p1Index = edges[i + 1] });
        }
        tool.borderLink = new PolyStruct { edgeIndex = new List<int> { 4, 5, 6, 7 } };
        tool.EnsureEdgeObject();
        return tool;
    }

    [Fact]
    public void TheEdgesCutASquareIntoPolygonsWhoseAreasAddUpToTheSquaresAndBorderPolygonsStayWhenTheBorderCannotBreak()
    {
        CShatterTool tool = Square();
        List<PolyStruct> polys = new List<PolyStruct>();
        tool.arith.AdvanceFloodGood(tool.editorBorderPoint, tool.editorInnerPoint, tool.editorAllEdgesObject, ref polys, tool.borderLink);
        Assert.Equal(8, polys.Count);
        float area = 0f;
        foreach (PolyStruct poly in polys)
        {
            float twice = 0f;
            for (int i = 0; i < poly.edgeIndex.Count; i++)
            {
                Vector3 p = tool.FindEditorPoint(poly.edgeIndex[i]).position;
                Vector3 q = tool.FindEditorPoint(poly.edgeIndex[(i + 1) % poly.edgeIndex.Count]).position;
                twice += p.x * q.z - q.x * p.z;
            }
            area += Mathf.Abs(twice) / 2f;
        }
        Assert.Equal(4f, area, 3);
        Assert.Equal(4, polys.Count(poly => poly.edgeIndex.Any(i => i < 4)));

        tool.polyData = polys;
        tool.CheckUvDefault();
        tool.Init();
        tool.CaculatePresetMesh();
        Assert.Equal(4, tool.precalculateBreaksMesh.Count(m => m != null));
        Assert.Equal(1f, tool.precalculateBreaksMesh.Where(m => m != null).Sum(m => m.arry[0].weight) / 2f, 3);
        Assert.NotEmpty(tool.precalculateBorderMesh.vertex);
    }

    [Fact]
    public void AnEdgeThatCrossesLiesOnOrTouchesAnotherEdgeOrHasNoLengthIsRefused()
    {
        CShatterTool tool = Square();
        CShatterPoint a = new CShatterPoint(new Vector3(0.5f, 0, 0.2f));
        CShatterPoint b = new CShatterPoint(new Vector3(1.5f, 0, 0.2f));
        Assert.True(tool.EditorEdgeValide(new CShatterEdge(a, b)));
        Assert.False(tool.EditorEdgeValide(new CShatterEdge(a, new CShatterPoint(new Vector3(1f, 0, 0.8f)))));
        Assert.False(tool.EditorEdgeValide(new CShatterEdge(new CShatterPoint(new Vector3(0.5f, 0, 0)), new CShatterPoint(new Vector3(1.5f, 0, 0)))));
        Assert.False(tool.EditorEdgeValide(new CShatterEdge(a, new CShatterPoint(new Vector3(1, 0, 0)))));
        Assert.False(tool.EditorEdgeValide(new CShatterEdge(a, new CShatterPoint(new Vector3(0.5f, 0, 0.2f)))));
    }

    private static Mesh Quad()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { Vector3.zero, Vector3.right, new Vector3(1f, 1f, 0f), Vector3.up };
        mesh.uv = new Vector2[4];
        mesh.colors = Enumerable.Repeat(Color.black, 4).ToArray();
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        return mesh;
    }

    private static GameObject Plain(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshFilter>().sharedMesh = Quad();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    // An arm of a bone chain (each bone a metre above the one before, the second tagged as given): the quad's lower
    // vertices go with the first bone, its upper ones with the next bones, one a vertex.
    private static SkinnedMeshRenderer Arm(int boneCount, string tag)
    {
        SkinnedMeshRenderer arm = new GameObject("Arm").AddComponent<SkinnedMeshRenderer>();
        Transform[] bones = new Transform[boneCount];
        for (int i = 0; i < boneCount; i++)
        {
            bones[i] = new GameObject("Bone" + i).transform;
            bones[i].parent = i == 0 ? arm.transform : bones[i - 1];
            bones[i].localPosition = i == 0 ? Vector3.zero : Vector3.up;
        }
        bones[1].gameObject.tag = tag;
        Mesh mesh = Quad();
        int[] boneOf = { 0, 0, 1, boneCount - 1 };
        mesh.boneWeights = boneOf.Select(b => new BoneWeight { boneIndex0 = b, weight0 = 1f }).ToArray();
        mesh.bindposes = bones.Select(b => b.localToWorldMatrix.inverse).ToArray();
        arm.sharedMesh = mesh;
        arm.bones = bones;
        return arm;
    }

    // Taps the button its OnGUI drew last frame with that text.
    private static void Tap(string button)
    {
        string drawn = GUI.drawn.First(d => d.StartsWith("Button (") && d.EndsWith(") " + button));
        float[] r = drawn.Substring(8, drawn.IndexOf(')') - 8).Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        Program.Execute(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", r[0] + r[2] / 2f, Screen.height - r[1] - r[3] / 2f));
    }

    [Fact]
    public void TheBakerDrawsSkinnedAndPlainMeshesAsOneMeshPosedEachFrameAndItsTestButtonsTakeAPartOffAndOn()
    {
        GameObject scene = new GameObject("Baker");
        scene.SetActive(false);
        TestSkinAndMeshRender test = scene.AddComponent<TestSkinAndMeshRender>();
        test.baker = scene.AddComponent<LanrinixMeshBaker>();
        SkinnedMeshRenderer arm = Arm(2, "Untagged");
        test.part = Plain("Box");
        test.part.transform.position = new Vector3(5f, 0f, 0f);
        test.all = new[] { arm.gameObject, test.part };
        scene.SetActive(true);
        EngineLoop.Step();
        Mesh baked = test.baker.combinedFilter.sharedMesh;
        Assert.Equal(8, baked.vertices.Length);
        Assert.Equal(12, baked.triangles.Length);
        Assert.False(arm.enabled);
        Assert.Equal(new Vector3(6f, 1f, 0f), baked.vertices[6]);

        arm.bones[1].localPosition = new Vector3(1f, 1f, 0f);
        EngineLoop.Step();
        Assert.Equal(new[] { Vector3.zero, Vector3.right, new Vector3(2f, 1f, 0f), new Vector3(1f, 1f, 0f) }, baked.vertices.Take(4));

        Tap("delete part");
        Assert.Equal(4, baked.vertices.Length);
        Assert.True(test.part.GetComponent<MeshRenderer>().enabled);
        Tap("add part");
        Assert.Equal(8, baked.vertices.Length);
    }

    [Fact]
    public void TheCloneButtonCopiesASkinnedMeshFromItsBreakBoneDownAndTheColourButtonWhitensABakedPart()
    {
        SkinnedMeshRenderer arm = Arm(3, "breakPoint");
        SkinMeshClone clone = new GameObject("Clone").AddComponent<SkinMeshClone>();
        clone.render = arm;
        EngineLoop.Step();
        Tap("do");
        SkinnedMeshRenderer copy = Object.FindObjectsOfType<SkinnedMeshRenderer>().Single(r => r != arm);
        Assert.Equal(new[] { "Bone1", "Bone2" }, copy.bones.Select(b => b.name));
        Assert.NotSame(arm.bones[1], copy.bones[0]);
        Assert.Equal(copy.transform, copy.bones[0].parent);
        Assert.All(copy.sharedMesh.boneWeights, w => Assert.True(w.boneIndex0 == 0 && w.weight0 == 1f));
        Assert.Equal(arm.sharedMesh.vertices, copy.sharedMesh.vertices);

        GameObject scene = new GameObject("Baker");
        scene.SetActive(false);
        LanrinixMeshBaker baker = scene.AddComponent<LanrinixMeshBaker>();
        ChangeColor change = scene.AddComponent<ChangeColor>();
        change.TGameObject = Plain("Box");
        scene.SetActive(true);
        baker.Init();
        baker.AddDeleteObject(new[] { change.TGameObject, Plain("Other") }, null);
        EngineLoop.Step();
        Tap("ChangeColor");
        Assert.Equal(Enumerable.Repeat(Color.white, 4).Concat(Enumerable.Repeat(Color.black, 4)), baker.combinedFilter.sharedMesh.colors);
    }

    [Fact]
    public void MeshFogPiecesAreBornAtItsRateFlyOutGrowAndFadeOverTheirLifeInTheBakedMesh()
    {
        GameObject dust = Plain("Dust");
        dust.SetActive(false);
        GameObject go = new GameObject("Fog");
        go.SetActive(false);
        MeshFogControl fog = go.AddComponent<MeshFogControl>();
        fog.dustPrefab = dust;
        fog.maxNum = 10;
        fog.emitRate = 2f;
        fog.liftTime = 2f;
        fog.startSpeed = 1f;
        fog.constantSize = 1f;
        fog.sizeCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 3f));
        fog.emiterDirection = EmiterDirection.ContantDir;
        fog.emitDirConstantDir = Vector3.up;
        fog.colorOverLiftTime = true;
        fog.gradient.alphaKeys = new[] { new GradientAlphaKey { alpha = 1f, time = 0f }, new GradientAlphaKey { alpha = 0f, time = 1f } };
        go.SetActive(true);
        EngineLoop.Step();
        Assert.Equal(4, fog.fogs.Length);
        ItemTests.Run(0.5f);
        MeshFogItem first = fog.fogs.Single(f => f.isUsed);
        ItemTests.Run(1f);
        Assert.Equal(3, fog.fogs.Count(f => f.isUsed));
        // it flew up for its life so far (a metre a second), grew by its size curve and faded by the gradient, as far through its life
        Transform piece = first.obj.transform;
        float life = piece.position.y;
        Assert.InRange(life, 0.9f, 1.1f);
        Assert.Equal(fog.sizeCurve.Evaluate(life / 2f), piece.localScale.x, 2);
        Color[] colors = fog.baker.combinedFilter.sharedMesh.colors;
        Assert.Equal(1f - life / 2f, colors[System.Array.IndexOf(fog.fogs, first) * 4].a, 2);
        ItemTests.Run(1f);
        Assert.False(first.isUsed);
        Assert.Equal(10000f, piece.localPosition.y);
    }
}
