/* Stand-in for Cocoa's CoreGraphics library: CGDisplayScreenSize answers the stand-in screen's size
   in millimetres (1440 x 900 points at about 110 dpi), as the program's [DllImport] expects. */
typedef struct { float width, height; } CGSizeF;

CGSizeF CGDisplayScreenSize(unsigned int display)
{
	CGSizeF s = { 331.0f, 207.0f };
	return s;
}
