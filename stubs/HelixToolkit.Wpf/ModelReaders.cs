// Stand-in for HelixToolkit.Wpf's model readers. Reading a file is not rendering, so these do the
// real work, small: the vertices and faces of an OBJ or 3DS file become meshes with a plain
// material; textures, normals and materials in the files are left out.
using System;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class ObjReader
    {
        /// <summary>
        /// Reads the "v" and "f" lines. A face of n corners becomes a fan of n - 2 triangles; its
        /// indices are 1-based, and of a corner such as "3/1/2" only the first number counts.
        /// </summary>
        public Model3DGroup Read(string path)
        {
            var mesh = new MeshGeometry3D();
            foreach (string line in File.ReadLines(path))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                if (parts[0] == "v")
                {
                    mesh.Positions.Add(new Point3D(Number(parts[1]), Number(parts[2]), Number(parts[3])));
                }
                else if (parts[0] == "f")
                {
                    for (int i = 3; i < parts.Length; i++)
                    {
                        mesh.TriangleIndices.Add(Corner(parts[1]));
                        mesh.TriangleIndices.Add(Corner(parts[i - 1]));
                        mesh.TriangleIndices.Add(Corner(parts[i]));
                    }
                }
            }
            var group = new Model3DGroup();
            group.Children.Add(new GeometryModel3D(mesh, new DiffuseMaterial(Brushes.Gray)));
            return group;
        }

        private static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static int Corner(string text)
        {
            return int.Parse(text.Split('/')[0], CultureInfo.InvariantCulture) - 1;
        }
    }

    public class StudioReader
    {
        /// <summary>
        /// Walks the 3DS chunks (a little-endian id and a length that counts the 6-byte header):
        /// main 0x4D4D, editor 0x3D3D and object 0x4000 (after its zero-ended name) hold other
        /// chunks; each mesh 0x4100 gives one model, filled by its vertices 0x4110 and faces
        /// 0x4120. Every other chunk is skipped, so a file with no mesh gives an empty group.
        /// </summary>
        public Model3DGroup Read(Stream stream)
        {
            var group = new Model3DGroup();
            var data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;
            var reader = new BinaryReader(data);
            MeshGeometry3D mesh = null;
            while (data.Length - data.Position >= 6)
            {
                long start = data.Position;
                ushort id = reader.ReadUInt16();
                long end = start + reader.ReadUInt32();
                switch (id)
                {
                    case 0x4D4D:
                    case 0x3D3D:
                        continue;
                    case 0x4000:
                        while (reader.ReadByte() != 0) { }
                        continue;
                    case 0x4100:
                        mesh = new MeshGeometry3D();
                        group.Children.Add(new GeometryModel3D(mesh, new DiffuseMaterial(Brushes.Gray)));
                        continue;
                    case 0x4110:
                        for (int n = reader.ReadUInt16(); n > 0; n--)
                            mesh.Positions.Add(new Point3D(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
                        break;
                    case 0x4120:
                        for (int n = reader.ReadUInt16(); n > 0; n--)
                        {
                            mesh.TriangleIndices.Add(reader.ReadUInt16());
                            mesh.TriangleIndices.Add(reader.ReadUInt16());
                            mesh.TriangleIndices.Add(reader.ReadUInt16());
                            reader.ReadUInt16(); // the face's flags
                        }
                        break;
                }
                data.Position = end;
            }
            return group;
        }
    }
}
