using System;
using ModelXML;

// Loads the scene in args[0], sorts each animation's clips by time, prints a summary and saves it to args[1].
Cena cena;
try
{
    cena = Cena.LoadXmlContent(args[0]);
}
catch (Exception e)
{
    Console.Error.WriteLine(e.Message);
    return 1;
}
Console.WriteLine("Scene " + cena.Nome);
foreach (Modelo modelo in cena.Modelos)
{
    Console.WriteLine($"Model {modelo.Name}: {modelo.Vertices.Length} vertices, {modelo.Indices.Length} indices");
    foreach (AnimationInfo animation in modelo.SkinInfo.AnimationInfos)
    {
        animation.AnimationClips.Sort();
        Console.WriteLine($"Animation {animation.AnimationName}: " + string.Join(", ", animation.AnimationClips.ConvertAll(c => c.time)));
    }
}
foreach (Camera camera in cena.Cameras)
    Console.WriteLine("Camera " + camera.Name);
Cena.SaveXmlContent(cena, args[1]);
return 0;
