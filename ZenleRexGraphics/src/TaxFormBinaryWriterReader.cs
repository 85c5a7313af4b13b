/*
 * Serializes form components as raw binary through a BinaryWriter, or reads them back through a
 * BinaryReader, with one direction per instance. Every name argument is ignored, so the stream
 * holds only values in call order. A reader must therefore request the same types in the same
 * sequence the writer used. Apart from the form id byte, the form and header markers write
 * nothing.
 */
using System.IO;
using System.Drawing;

namespace ZenleRex.Graphics
{
    public class TaxFormBinaryWriterReader : TaxFormWriterReader
    {
        private BinaryWriter outFile;
        private BinaryReader inFile;

        /// <summary>
        /// An instance built from a writer has no reader, so only the Write methods, Flush and
        /// Close apply to it.
        /// </summary>
        public TaxFormBinaryWriterReader(BinaryWriter outFile)
        {
            this.outFile = outFile;
            this.inFile = null;
        }

        /// <summary>
        /// An instance built from a reader has no writer, so only the read methods and Close apply
        /// to it.
        /// </summary>
        public TaxFormBinaryWriterReader(BinaryReader inFile)
        {
            this.outFile = null;
            this.inFile = inFile;
        }

        public override void Flush()
        {
            if (outFile != null)
            {
                outFile.Flush();
            }
        }

        /// <summary>
        /// Closes whichever side was supplied; closing a BinaryWriter or BinaryReader also closes
        /// its underlying stream.
        /// </summary>
        public override void Close()
        {
            if (outFile != null)
            {
                outFile.Close();
            }

            if (inFile != null)
            {
                inFile.Close();
            }
        }

        /// <summary>
        /// The form id is written as a single byte, and GetNewFormId reads it back as that byte
        /// widened to int.
        /// </summary>
        public override void NewForm(byte id)
        {
            Write("NewPrimitive", id);
        }

        /// <summary>
        /// The binary layout has no form or header delimiters, so this method and the two header
        /// methods below are empty.
        /// </summary>
        public override void EndForm()
        {
        }

        public override void StartHeader()
        {
        }

        public override void EndHeader()
        {
        }


        /// <summary>
        /// BinaryWriter stores a string with a length prefix, and ReadString uses that prefix to
        /// find where the string ends.
        /// </summary>
        public override void Write(string name, string val)
        {
            outFile.Write(val);
        }
        public override void Write(string name, float val)
        {
            outFile.Write(val);
        }
        public override void Write(string name, int val)
        {
            outFile.Write(val);
        }
        public override void Write(string name, byte val)
        {
            outFile.Write(val);
        }
        public override void Write(string name, STPoint val)
        {
            outFile.Write(val.X);
            outFile.Write(val.Y);
        }
        public override void Write(string name, STPointF val)
        {
            outFile.Write(val.X);
            outFile.Write(val.Y);
        }
        public override int GetNewFormId(string name)
        {
            return (int)ReadByte(name);
        }
        public override string ReadString(string name)
        {
            return inFile.ReadString();
        }
        public override float ReadFloat(string name)
        {
            return inFile.ReadSingle();
        }
        public override byte ReadByte(string name)
        {
            return inFile.ReadByte();
        }
        public override int ReadInt(string name)
        {
            return inFile.ReadInt32();
        }
        public override STPoint ReadPoint(string name)
        {
            // C# evaluates arguments left to right, so X is read before Y, matching the order in
            // Write(string, STPoint).
            return new STPoint(ReadInt("X"), ReadInt("Y"));
        }
        public override STPointF ReadPointF(string name)
        {
            return new STPointF(ReadFloat("X"), ReadFloat("Y"));
        }
    }
}
