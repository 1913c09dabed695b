/*
 * Checks that a scene saved with Cena.SaveXmlContent loads back through Cena.LoadXmlContent with
 * its values intact, down to nested skin, animation, map, helper and camera data. It also checks
 * that a save replaces a longer existing file, that loading a missing path throws, and that
 * animation clips order by time. The file tests each write to a temporary path and delete it at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ModelXML;
using Xunit;

public class CenaTests
{
    /// <summary>
    /// Only the translation x varies, so passing a different value per object (4, 5, 6, 7) lets
    /// each assert tell which transformation was read back. The quaternion w of 1 and the unit
    /// scale stay fixed.
    /// </summary>
    static Transformation Trans(float v) =>
        new Transformation(new Ponto3D(v, 2, 3), new Ponto4D(0, 0, 0, 1), new Ponto3D(1, 1, 1));

    [Fact]
    public void SavedSceneLoadsWithTheSameValues()
    {
        // Each nested collection gets one element, so the round trip goes through every level of
        // the scene graph.
        var bone = new Bone { BoneName = "root", BoneMatrix = Trans(5), BoneChilds = new List<string> { "arm" } };
        bone.SkinIndices.Add(1);
        bone.SkinWeights.Add(0.5f);
        var anim = new AnimationInfo { AnimationName = "walk" };
        anim.AnimationClips.Add(new AnimationClip { time = 10, BoneName = "root", Transformation = Trans(6) });
        var skin = new SkinInfo();
        skin.Bones.Add(bone);
        skin.AnimationInfos.Add(anim);
        var modelo = new Modelo
        {
            Name = "box", Transformation = Trans(4), Indices = new[] { 0, 1, 2 }, SkinInfo = skin,
            Vertices = new[] { new Vertice { Position = new Ponto3D(1, 2, 3), Normal = new Ponto3D(0, 1, 0),
                TextureCoord = new Ponto2D(0.25f, 0.75f), Tangent = new Ponto3D(1, 0, 0), BiNormal = new Ponto3D(0, 0, 1) } }
        };
        modelo.Maps.Add(new Map { MapType = MapTypes.Bump, Path = "bump.png" });
        var cena = new Cena { Nome = "scene" };
        cena.Modelos.Add(modelo);
        cena.Helpers.Add(new Helper("h", Trans(7)));
        cena.Cameras.Add(new Camera { Name = "cam", Fov = 0.8f, Position = new Ponto3D(0, 0, -5), Target = new Ponto3D(0, 0, 0) });
        string path = Path.GetTempFileName();

        Cena.SaveXmlContent(cena, path);
        Cena loaded = Cena.LoadXmlContent(path);

        Assert.Equal("scene", loaded.Nome);
        Modelo m = loaded.Modelos[0];
        // The tuple compares several fields in one assert. Here 4 comes from Trans(4), and the w
        // of 1 and scale z of 1 come from the fixed parts of Trans.
        Assert.Equal(("box", 4f, 1f, 1f), (m.Name, m.Transformation.translation.x, m.Transformation.rotationQuaternion.w, m.Transformation.Scale.z));
        Assert.Equal(new[] { 0, 1, 2 }, m.Indices);
        Vertice v = m.Vertices[0];
        Assert.Equal((3f, 1f, 0.75f, 1f, 1f), (v.Position.z, v.Normal.y, v.TextureCoord.y, v.Tangent.x, v.BiNormal.z));
        Bone b = m.SkinInfo.Bones[0];
        Assert.Equal(("root", 5f, "arm", 1, 0.5f), (b.BoneName, b.BoneMatrix.translation.x, b.BoneChilds[0], b.SkinIndices[0], b.SkinWeights[0]));
        AnimationClip c = m.SkinInfo.AnimationInfos[0].AnimationClips[0];
        Assert.Equal(("walk", 10, "root", 6f), (m.SkinInfo.AnimationInfos[0].AnimationName, c.time, c.BoneName, c.Transformation.translation.x));
        Assert.Equal(MapTypes.Bump, m.Maps[0].MapType);
        Assert.Equal("bump.png", m.Maps[0].Path);
        Assert.Equal(("h", 7f), (loaded.Helpers[0].Name, loaded.Helpers[0].Transformation.translation.x));
        Camera cam = loaded.Cameras[0];
        Assert.Equal(("cam", 0.8f, -5f, 0f), (cam.Name, cam.Fov, cam.Position.z, cam.Target.x));
        File.Delete(path);
    }

    [Fact]
    public void SaveOverwritesALongerFile()
    {
        string path = Path.GetTempFileName();
        // This content is longer than the new scene's XML. Any of it left behind after the save
        // would follow the new document, and the load would not yield "new".
        File.WriteAllText(path, new string(' ', 10000) + "<trailing/>");

        Cena.SaveXmlContent(new Cena { Nome = "new" }, path);

        Assert.Equal("new", Cena.LoadXmlContent(path).Nome);
        File.Delete(path);
    }

    [Fact]
    public void LoadOfAMissingFileThrows()
    {
        // The random GUID name gives a path that does not exist. Assert.Throws matches the exact
        // type, so a subclass of Exception would fail the test.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

        var e = Assert.Throws<Exception>(() => Cena.LoadXmlContent(path));
        Assert.Equal("Arquivo nao encontrado", e.Message);
    }

    [Fact]
    public void ClipsSortByAscendingTime()
    {
        var clips = new List<AnimationClip> { new AnimationClip { time = 30 }, new AnimationClip { time = 10 }, new AnimationClip { time = 20 } };

        // Sort with no comparer uses AnimationClip's CompareTo, so 30, 10, 20 becomes 10, 20, 30.
        clips.Sort();

        Assert.Equal(new[] { 10, 20, 30 }, clips.ConvertAll(c => c.time));
        // A positive result against null places any clip after null.
        Assert.True(clips[0].CompareTo(null) > 0);
    }
}
