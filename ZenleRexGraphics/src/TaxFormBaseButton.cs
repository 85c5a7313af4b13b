using System;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
	/// <summary>
	///  Although this should be stream-lined to get the label from 
	///  a resource file based on the current culture, the existing form programs just store one version with a lable in both 
	///  english and french.
	/// </summary>
	public abstract class TaxFormBaseButton : TaxFormWinFormComponent
	{

		protected int height, width;
		protected STPoint origin;
		protected string englishText;
		protected string francaisText;
		
		/// <summary>
		/// Called at the end of Read, after every field, including the base ones, is set.
		/// </summary>
		protected abstract void InitComp();
	
		protected TaxFormBaseButton() : base()
		{
		}
		/// <summary>Human readable toString.</summary>
		public override String ToString()
		{
			return "TaxFormButton";
		}
		/// <summary>Serializes variables.</summary>
		/// <param name="outFile">Context given by whatever using code to store serialized data.</param>
		public override void Write( TaxFormWriterReader outFile)
		{
			// Keys and their order must match Read exactly.
			outFile.Write("Location", origin);
			outFile.Write("Name", componentName);
			outFile.Write("TextEn", englishText);
			outFile.Write("TextFr", francaisText);
			outFile.Write("Width", width );
			outFile.Write("Height", height );
			base.Write(outFile);
		}
		/// <summary>Deserializes variables.</summary>
		/// <remarks>Pairs with Write so that variable values saved there can be restored here.</remarks>
		/// <param name="inFile">Context given by whatever using code to read serialized data.</param>
		public override void Read( TaxFormWriterReader inFile)
		{
			origin = inFile.ReadPoint("Location");
			componentName = inFile.ReadString("Name");
			englishText = inFile.ReadString("TextEn");
			francaisText = inFile.ReadString("TextFr");
			width = inFile.ReadInt("Width");
			height = inFile.ReadInt("Height");
			base.Read(inFile);
			InitComp();
		}

		/// <summary>Boundry box.</summary>
		/// <remarks>Calculates variables used for layout of this TaxForm component.</remarks>
		public override void Bbox( ref STPoint pt1, ref STPoint pt2)
		{
			pt1 = origin;
			// Origin (100,200) with width 80 and height 20 gives (180,220).
			pt2 = new STPoint(pt1.X+width,pt1.Y+height);
		}
		/// <summary>Characterizes region.</summary>
		/// <param name="pt1">Upper left corner of rectangle.</param>
		/// <param name="pt2">Lower right corner of rectangle.</param>
		public override bool Within(STPoint pt1, STPoint pt2)
		{
			// Only the origin is tested, so a button that starts inside the region counts even if
			// it extends past pt2.
			return origin.X >= pt1.X && origin.X <= pt2.X &&
			origin.Y >= pt1.Y && origin.Y <= pt2.Y;
		}
		/// <summary>Change width.</summary>
		public override void PlusWidth()
		{
			width++;
		}
		/// <summary>Change width.</summary>
		public override void MinusWidth()
		{
			// There is no lower bound, so width and height can reach zero or go negative.
			width--;
		}
	
		/// <summary>Change height.</summary>
		public override void PlusHeight()
		{
			height++;
		}
		/// <summary>Change height.</summary>
		public override void MinusHeight()
		{
			height--;
		}
	
		/// <summary>Change origin.</summary>
		public override void PlusX(float dlt)
		{
			// dlt is truncated toward zero. A delta of 2.9 moves 2 points, and any delta under 1
			// moves nothing.
			origin = new STPoint(origin.X + (int) dlt,origin.Y);
		}
		/// <summary>Change origin.</summary>
		public override void MinusX(float dlt)
		{
			origin = new STPoint(origin.X - (int) dlt, origin.Y);
		}
	
		/// <summary>Change origin.</summary>
		public override void PlusY(float dlt)
		{
			origin = new STPoint(origin.X, origin.Y + (int) dlt);
		}
		/// <summary>Change origin.</summary>
		public override void MinusY(float dlt)
		{
			origin = new STPoint(origin.X, origin.Y - (int) dlt);
		}

		/// <summary>Get distance of point from this object implementation.</summary>
		/// <param name="pt">Point to calculate distance from.</param>
		/// <returns>The calculated distance.</returns>
		public override int DistanceTo(STPoint pt)
		{
			// Measures to the origin only and truncates the result. A point 3 right and 4 below
			// gives 5.
			int ox = origin.X, oy = origin.Y;
			return ((int) Math.Sqrt((pt.X - ox) * (pt.X - ox) + (pt.Y - oy) * (pt.Y - oy)));
		}
		
		/// <summary>Does nothing; the button is shown by its own view.</summary>
		/// <param name="ctx">Drawing context.</param>
		public  override void Draw(TaxFormDrawContext ctx)
		{
		}
		
		/// <summary>Does nothing; the button is not printed.</summary>
		/// <param name="ctx">Drawing context.</param>
		public  override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
		{
		}
		
	}
}
