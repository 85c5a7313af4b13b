/*
 * Defines small integer and float point and size values, and the abstract writer/reader through
 * which form components save themselves as named simple values. A component writes each field
 * under a name with a Write overload and gets it back under the same name with the matching typed
 * Read method, as the Write and Read overrides in TaxFormTPFText and TaxFormWinFormComponent do.
 */
using System;
using ZenleRex.TaxEngine;

using MonoMac.AppKit;
using MonoMac.CoreGraphics;

namespace ZenleRex.Graphics
{
	public struct STPointF
	{
		public float X;
		public float Y;

		public STPointF (float x, float y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// The int casts truncate toward zero, so (3.7, -2.9) becomes (3, -2).
		/// </summary>
		public STPoint PT {
			get { return new STPoint ((int)X, (int)Y); }
		}
	}


	public struct STPoint
	{
		public Int32 X;
		public Int32 Y;

		public STPoint (int x, int y)
		{
			X = x;
			Y = y;
		}
	}


	public struct STSize
	{
		public Int32 Width;
		public Int32 Height;

		public STSize (int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public abstract class TaxFormWriterReader
	{
		public abstract void NewForm (byte id);
		public abstract void EndForm ();
		public abstract void StartHeader ();
		public abstract void EndHeader ();

		//only simple types at this point
		public abstract void Write (string name, string val);
		public abstract void Write (string name, float val);
		public abstract void Write (string name, int val);
		public abstract void Write (string name, STPoint val);
		public abstract void Write (string name, STPointF val);
		public abstract void Write (string name, byte val);

		public abstract int GetNewFormId (string name);

		public abstract string ReadString (string name);
		public abstract float ReadFloat (string name);
		public abstract int ReadInt (string name);
		public abstract STPoint ReadPoint (string name);
		public abstract STPointF ReadPointF (string name);
		public abstract byte ReadByte (string name);
		public abstract void Flush ();
		public abstract void Close ();
	}
}
