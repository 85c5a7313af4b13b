using System.Drawing;

using ZenleRex.Graphics;

namespace ElbeNor
{
	/// <summary>
	/// Lets RPDF417 draw its bars on a form's print context: StartPath opens a path, each DrawLine
	/// adds one bar stroke, EndPath strokes them all in black.
	/// </summary>
	public class BarCodeGraphicWrapper : BarCode.GraphicsWrapper
	{
		TaxFormMacDrawContext _ctx;
		float _width = 1f;

		public BarCodeGraphicWrapper(TaxFormMacDrawContext ctx)
		{
			_ctx = ctx;
		}

		public void StartPath()
		{
			_ctx.context.BeginPath();
		}

		public void EndPath()
		{
			_ctx.context.SetStrokeColor(_ctx.GetGCColor("Black"));
			_ctx.context.SetLineWidth(_width);
			_ctx.context.StrokePath();
		}

		public void Clear()
		{
		}

		public void DrawLine(Pen pen, PointF point1, PointF point2)
		{
			_width = pen.Width;
			_ctx.context.AddLines(new PointF[] { point1, point2 });
		}
	}
}
