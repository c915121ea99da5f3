using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using AutoLoL.Entities;

namespace AutoLoL.Logic.Parsers
{
    /// <summary>
    /// Builds a textured 3D model from a skin's SKN mesh and DDS texture. Both RafFiles must
    /// already hold their Data.
    /// </summary>
    public static class ModelConverter
    {
        private const int SKN_MAGIC = 0x00112233;

        /// <summary>
        /// Reads the SKN mesh (little-endian) into a MeshGeometry3D. Throws InvalidDataException
        /// when the data does not start with the SKN magic number.
        /// </summary>
        public static Model3D GetFromSkin(Skin skin)
        {
            var mesh = new MeshGeometry3D();

            using (var reader = new BinaryReader(new MemoryStream(skin.SknRafFile.Data)))
            {
                if (reader.ReadInt32() != SKN_MAGIC)
                    throw new InvalidDataException(string.Format("{0} is not a SKN mesh.", skin.SknRafFile.Path));

                var version = reader.ReadInt16();
                reader.ReadInt16(); // object count

                // Version 1 and later list the materials: a 64-byte name and four ints each.
                if (version >= 1)
                {
                    var materialCount = reader.ReadInt32();
                    reader.BaseStream.Seek(materialCount * (64 + 4 * 4), SeekOrigin.Current);
                }

                var indexCount = reader.ReadInt32();
                var vertexCount = reader.ReadInt32();

                var indices = new Int32Collection(indexCount);
                for (var i = 0; i < indexCount; i++)
                    indices.Add(reader.ReadUInt16());

                var positions = new Point3DCollection(vertexCount);
                var normals = new Vector3DCollection(vertexCount);
                var textureCoordinates = new PointCollection(vertexCount);

                // 52 bytes a vertex: position, 4 bone bytes and 4 weights (skipped), normal, uv.
                for (var i = 0; i < vertexCount; i++)
                {
                    positions.Add(new Point3D(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
                    reader.ReadBytes(4 + 4 * 4);
                    normals.Add(new Vector3D(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));

                    // The DDS texture is stored top-down, so v is used as it is.
                    textureCoordinates.Add(new Point(reader.ReadSingle(), reader.ReadSingle()));
                }

                mesh.Positions = positions;
                mesh.Normals = normals;
                mesh.TextureCoordinates = textureCoordinates;
                mesh.TriangleIndices = indices;
            }

            // Absolute viewport units make the texture coordinates span the whole image, not
            // just the bounding box of the coordinates used.
            var brush = new ImageBrush(ImageParser.DdsToBitmapSource(skin.DdsRafFile.Data));
            brush.ViewportUnits = BrushMappingMode.Absolute;

            return new GeometryModel3D(mesh, new DiffuseMaterial(brush));
        }
    }
}
