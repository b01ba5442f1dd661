// Stand-in for XNA 4.0 networking packets (PacketReader, PacketWriter): as in XNA, a BinaryReader and a
// BinaryWriter over a growable in-memory stream.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketReader : BinaryReader
    {
        public PacketReader() : this(0)
        {
        }

        public PacketReader(int capacity) : base(new MemoryStream(capacity))
        {
        }

        public int Length { get { return (int)BaseStream.Length; } }

        public int Position
        {
            get { return (int)BaseStream.Position; }
            set { BaseStream.Position = value; }
        }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : this(0)
        {
        }

        public PacketWriter(int capacity) : base(new MemoryStream(capacity))
        {
        }

        public int Length { get { return (int)BaseStream.Length; } }

        public int Position
        {
            get { return (int)BaseStream.Position; }
            set { BaseStream.Position = value; }
        }
    }
}
