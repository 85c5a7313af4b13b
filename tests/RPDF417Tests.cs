/*
 * Checks that RPDF417 paints PDF417 symbols that ZXing's PDF417Reader decodes back to the encoded
 * text. The nested Page implements GraphicsWrapper by blackening pixel columns in a grey-scale
 * buffer for each drawn line, and Decode hands that buffer to the reader. The test paints a single
 * symbol, then two Macro PDF-417 segments side by side on one page, and checks the decoded text
 * and the macro metadata.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using BarCode;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.PDF417;

namespace Tests {
    public class RPDF417Tests {
        // A white page that records the lines drawn on it as black pixels.
        class Page : GraphicsWrapper {
            public const int W = 620, H = 800;
            /// <summary>
            /// Row-major grey buffer, one byte per pixel at index y * W + x, starting all white
            /// (255).
            /// </summary>
            public byte[] Pixels = Enumerable.Repeat((byte)255, W * H).ToArray();
            public int Lines;
            public void Clear() { Pixels = Enumerable.Repeat((byte)255, W * H).ToArray(); Lines = 0; }
            /// <summary>
            /// Handles vertical strokes only: x comes from p1, and rows run from p1.Y up to but not
            /// including p2.Y. The stroke covers pen.Width columns from the rounded left edge; with
            /// X = 10 and width 2, x0 = Round(9) = 9, so columns 9 and 10 turn black.
            /// </summary>
            public void DrawLine(Pen pen, PointF p1, PointF p2) {
                Lines++;
                int x0 = (int)Math.Round(p1.X - pen.Width / 2);
                for (int x = x0; x < x0 + pen.Width; x++)
                    for (int y = (int)p1.Y; y < (int)p2.Y; y++) Pixels[y * W + x] = 0;
            }
            public Result[] Decode() {
                var src = new RGBLuminanceSource(Pixels, W, H, RGBLuminanceSource.BitmapFormat.Gray8);
                // A null result from decodeMultiple becomes an empty array, so the callers' count
                // asserts report a count instead of failing on null.
                return new PDF417Reader().decodeMultiple(new BinaryBitmap(new HybridBinarizer(src))) ?? new Result[0];
            }
        }

        /// <summary>
        /// The fixed seed 7 gives the same text for the same length on every run. Numbers from 100
        /// to 99998 are joined by a comma or, one time in three, by " ABC ", and the result is cut
        /// to exactly length characters.
        /// </summary>
        static string ReturnData(int length) {
            var r = new Random(7);
            var sb = new StringBuilder();
            while (sb.Length < length) sb.Append(r.Next(100, 99999)).Append(r.Next(3) == 0 ? " ABC " : ",");
            return sb.ToString(0, length);
        }

        static RPDF417 Configured(string data, int rows, int maxRows) {
            return new RPDF417 { PDFCode = data, PDFECLevel = 4, PDFRows = rows, PDFMaxRows = maxRows,
                PDFMode = RPDF417.tCompaction.Auto, PDFColumns = 10, PDFBarHeight = 2, PDFBarWidth = 1, PDFTopMargin = 566 };
        }

        [Fact]
        public void EncodesOneSymbolOrTwoMacroSegmentsThatDecodeToTheData() {
            // Under 668 characters: one plain symbol at left margin 334.
            string data = ReturnData(600);
            var page = new Page();
            RPDF417 one = Configured(data, 50, 90);
            one.PDFLeftMargin = 334;
            one.paintBarCode(page, true);
            Result[] res = page.Decode();
            Assert.Single(res);
            Assert.Equal(data, res[0].Text);
            // A plain symbol carries no macro file ID.
            Assert.Null(((PDF417ResultMetadata)res[0].ResultMetadata[ResultMetadataType.PDF417_EXTRA_METADATA])?.FileId);

            // 668 to 1335 characters: a two-segment Macro PDF-417, segment 0 at 334, segment 1 at 54.
            data = ReturnData(1200);
            page = new Page();
            RPDF417 macro = Configured(data, 40, 60);
            macro.PDFMacroFileId = new int[] { 1, 2, 3 };
            macro.PDFMacroSegmentCount = 2;
            macro.resetMacroPDF();
            macro.prepareMacroPDF();
            Assert.Equal(2, macro.PDFMacroSegmentCount);
            macro.PDFMacroSegment = 0;
            macro.PDFLeftMargin = 334;
            macro.paintBarCode(page, true);
            int firstLines = page.Lines;
            macro.PDFMacroSegment = 1;
            macro.PDFLeftMargin = 54;
            macro.paintBarCode(page, false);
            Assert.True(page.Lines > firstLines);   // first = false keeps segment 0 on the page
            var segs = page.Decode().Select(r => (r.Text, Meta: (PDF417ResultMetadata)r.ResultMetadata[ResultMetadataType.PDF417_EXTRA_METADATA]))
                .OrderBy(s => s.Meta.SegmentIndex).ToArray();
            Assert.Equal(new[] { 0, 1 }, segs.Select(s => s.Meta.SegmentIndex));
            // The file ID {1, 2, 3} decodes as each number in three digits: "001" + "002" + "003".
            Assert.All(segs, s => Assert.Equal("001002003", s.Meta.FileId));
            Assert.True(segs[1].Meta.IsLastSegment);
            // The segments, sorted by index, join back into the full data.
            Assert.Equal(data, segs[0].Text + segs[1].Text);
        }
    }
}
