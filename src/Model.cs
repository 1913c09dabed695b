/*
 * Defines a scene graph that is stored as XML: a Cena holds models, helpers and cameras, and each
 * Modelo carries a transformation, vertex and index arrays, texture maps and skinning data made of
 * bones and keyed animation clips. The types are plain holders with public fields and
 * parameterless constructors, because XmlSerializer creates each object through that constructor
 * and then fills its public fields. Cena's static methods are the entry and exit points,
 * serializing or deserializing the whole graph from its root in one call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;


namespace ModelXML
{
    [Serializable]
    public class Modelo
    {
        public Transformation Transformation;
        public string Name;
        public Vertice[] Vertices;
        public int[] Indices;
        public SkinInfo SkinInfo;
        /// <summary>
        /// Starts as an empty list, so a model built in code has no null Maps.
        /// </summary>
        public List<Map> Maps = new List<Map>();

        public Modelo()
        {
        }

    }

    [Serializable]
    public class SkinInfo
    {
        public List<Bone> Bones = new List<Bone>();
        public List<AnimationInfo> AnimationInfos = new List<AnimationInfo>();
        
        public SkinInfo()
        { 
        }
    }
    
    [Serializable]
    public class Bone
    {
        public string BoneName;
        public Transformation BoneMatrix;
        public string BoneParent;
        /// <summary>
        /// Unlike SkinIndices and SkinWeights, this list has no initializer and stays null until
        /// something assigns it.
        /// </summary>
        public List<string> BoneChilds;
        public List<int> SkinIndices = new List<int>();
        public List<float> SkinWeights = new List<float>();

        public Bone()
        {
        }
    }

    [Serializable]
    public class Ponto2D
    {
        public float x;
        public float y;

        /// <summary>
        /// XmlSerializer calls this empty constructor to create the point, then sets x and y from
        /// the XML.
        /// </summary>
        public Ponto2D()
        {
            
        }
        public Ponto2D(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

    }
    [Serializable]
    public class Ponto3D
    {
        public float x;
        public float y;
        public float z;

        public Ponto3D()
        {

        }
        public Ponto3D(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

    }

    [Serializable]
    public class Ponto4D
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Ponto4D()
        {

        }
        public Ponto4D(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

    }
    [Serializable]
    public class AnimationInfo
    {
        public string AnimationName;
        public List<AnimationClip> AnimationClips = new List<AnimationClip>();

        public AnimationInfo()
        { }
    }

    [Serializable]
    public class AnimationClip : IComparable
    {
        public int time;
        public Transformation Transformation;
        public string BoneName;

        public AnimationClip()
        { }

        /// <summary>
        /// Orders clips by time, ascending, so sorting a clip list yields them in time order; for
        /// example, a clip at time 5 compared with one at 10 returns -1, and equal times return 0.
        /// A null or non-clip argument returns 1, which places this clip after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            AnimationClip otherClip = obj as AnimationClip;
            if (otherClip != null)
            {
                if (this.time > otherClip.time)
                    return 1;
                else
                    if (this.time == otherClip.time)
                        return 0;
                    else
                        return -1;
            }
            else
                return 1;
        }
    }

    [Serializable]
    public class Transformation
    {
        public Ponto3D translation;
        /// <summary>
        /// Holds the rotation as quaternion components x, y, z and w in a Ponto4D.
        /// </summary>
        public Ponto4D rotationQuaternion;
        public Ponto3D Scale;
        
        public Transformation()
        {

        }
        
        public Transformation(Ponto3D translation, Ponto4D rotationQuaternion, Ponto3D Scale)
        {
            this.translation = translation;
            this.rotationQuaternion = rotationQuaternion;
            this.Scale = Scale;
        }
    }

    [Serializable]
    public class Helper
    {
        public string Name;
        public Transformation Transformation;
        public Helper()
        { }

        public Helper(string name, Transformation trans)
        {
            this.Name = name;
            this.Transformation = trans;
        }
    }

    [Serializable]
    public class Vertice
    {
        public Ponto3D Position;
        public Ponto3D Normal;
        public Ponto2D TextureCoord;
        public Ponto3D Tangent;
        public Ponto3D BiNormal;

        public Vertice()
        { }

    }

    [Serializable]
    public class Cena
    {
        public string Nome;
        public List<Modelo> Modelos = new List<Modelo>();
        public List<Helper> Helpers = new List<Helper>();
        public List<Camera> Cameras = new List<Camera>();

        public Cena() { }

        /// <summary>
        /// FileMode.Create replaces any existing file at Path. The serializer is built for Cena and
        /// reaches the nested types through its public fields. The stream is flushed and closed
        /// once the whole graph has been written.
        /// </summary>
        public static void SaveXmlContent(Cena obj, string Path)
        {
            FileStream fs = File.Open(Path, FileMode.Create);
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(Cena));
            xs.Serialize(fs, obj);
            fs.Flush();
            fs.Close();
        }
        /// <summary>
        /// Checks that the file exists and throws a plain Exception with a fixed message if it does
        /// not, before any stream is opened.
        /// </summary>
        public static Cena LoadXmlContent(string name)
        {
            if(File.Exists(name))
            {
                using FileStream fs = File.Open(name, FileMode.Open);
                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(Cena));
                object obj = xs.Deserialize(fs);
                fs.Close();
                // The as cast yields null instead of throwing if the deserialized object is not a
                // Cena.
                return obj as Cena;
            }
            else
            {
                throw new Exception("Arquivo nao encontrado");
            }
            
        }

    }

    /// <summary>
    /// Has no [Serializable] attribute, but XmlSerializer does not need it, so cameras in
    /// Cena.Cameras are still written and read.
    /// </summary>
    public class Camera
    {
        public float NearPlane;
        public float FarPlane;
        public float Fov;
        public Ponto3D Position;
        public Ponto3D Target;
        public string Name;

        public Camera() { }
    }

    /// <summary>
    /// A value type, so each Map placed in Modelo.Maps is stored as a copy.
    /// </summary>
    [Serializable]
    public struct Map
    {
        public MapTypes MapType;
        public string Path;
    }

    /// <summary>
    /// XmlSerializer writes these members by name rather than by number, so renaming a member
    /// changes the XML it produces and accepts.
    /// </summary>
    [Serializable]
    public enum MapTypes
    {
        Ambient   =  0,
        Diffuse   =  1,
        Specular  =  2,
        Glossiness   =  3,
        SpecularLevel   =  4,
        SelfIllumination   =  5,
        Opacity   =  6,
        Filter   =  7,
        Bump   =  8,
        Reflection   =  9,
        Refraction   =  10,
        Displacement   =  11,
        Unknown               =  12
    }
}
