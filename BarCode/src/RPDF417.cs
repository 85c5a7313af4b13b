using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZXing;
using ZXing.Common;
using ZXing.PDF417;
using ZXing.PDF417.Internal;

namespace BarCode {
    /// <summary>
    /// PDF-417 and Macro PDF-417 renderer. ZXing.Net builds the module matrix (and the macro
    /// control block); this class draws its dark modules as lines on a GraphicsWrapper.
    /// </summary>
    public class RPDF417 {
        public enum tCompaction { Auto }

        /// <summary>Error correction level, 0 to 8.</summary>
        public int PDFECLevel { get; set; } = 2;
        /// <summary>Fewest rows; a short message is padded up to it.</summary>
        public int PDFRows { get; set; } = 3;
        /// <summary>Most rows; a message that needs more cannot be encoded.</summary>
        public int PDFMaxRows { get; set; } = 90;
        /// <summary>Data columns (codewords per row, without the row indicators).</summary>
        public int PDFColumns { get; set; } = 10;
        /// <summary>Height of one row, in drawing units.</summary>
        public int PDFBarHeight { get; set; } = 2;
        /// <summary>Width of one module, in drawing units; also the pen width.</summary>
        public int PDFBarWidth { get; set; } = 1;
        public int PDFTopMargin { get; set; }
        public int PDFLeftMargin { get; set; }
        public tCompaction PDFMode { get; set; } = tCompaction.Auto;
        public string PDFCode { get; set; } = "";

        /// <summary>Macro file id; each value (0-899) becomes one codeword.</summary>
        public int[] PDFMacroFileId { get; set; } = new int[] { 0 };
        /// <summary>Segments wanted; after prepareMacroPDF, the segments made.</summary>
        public int PDFMacroSegmentCount { get; set; } = 1;
        /// <summary>The segment the next paintBarCode draws, from 0.</summary>
        public int PDFMacroSegment { get; set; }

        // Segment texts made by prepareMacroPDF; null while not in macro mode.
        private string[] _segments;

        /// <summary>Leaves macro mode: paintBarCode draws PDFCode as one plain symbol.</summary>
        public void resetMacroPDF() {
            _segments = null;
            PDFMacroSegment = 0;
        }

        /// <summary>
        /// Splits PDFCode into at most PDFMacroSegmentCount segments of equal length and enters
        /// macro mode. PDFMacroSegmentCount becomes the number of segments made.
        /// </summary>
        public void prepareMacroPDF() {
            string code = PDFCode ?? "";
            int count = Math.Max(1, Math.Min(PDFMacroSegmentCount, code.Length));
            int len = (code.Length + count - 1) / count;
            List<string> segs = new List<string>();
            for (int i = 0; i < code.Length || segs.Count == 0; i += Math.Max(len, 1))
                segs.Add(code.Substring(i, Math.Min(len, code.Length - i)));
            _segments = segs.ToArray();
            PDFMacroSegmentCount = _segments.Length;
        }

        /// <summary>
        /// Returns the module matrix of the symbol to draw: one matrix row per symbol row, one
        /// column per module. In macro mode it is segment PDFMacroSegment with its control block.
        /// </summary>
        private BitMatrix encode() {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.ERROR_CORRECTION] = (PDF417ErrorCorrectionLevel)PDFECLevel;
            hints[EncodeHintType.PDF417_COMPACTION] = Compaction.AUTO;
            hints[EncodeHintType.PDF417_DIMENSIONS] = new Dimensions(PDFColumns, PDFColumns, PDFRows, PDFMaxRows);
            hints[EncodeHintType.PDF417_ASPECT_RATIO] = PDF417AspectRatio.A1;
            hints[EncodeHintType.MARGIN] = 0;
            string text = PDFCode ?? "";
            if (_segments != null) {
                text = _segments[PDFMacroSegment];
                hints[EncodeHintType.PDF417_MACRO_META_DATA] = new PDF417MacroMetadata {
                    SegmentIndex = PDFMacroSegment,
                    SegmentCount = _segments.Length,
                    IsLastSegment = PDFMacroSegment == _segments.Length - 1,
                    FileId = string.Concat(PDFMacroFileId.Select(id => id.ToString("000")))
                };
            }
            return new PDF417Writer().encode(text, BarcodeFormat.PDF_417, 0, 0, hints);
        }

        /// <summary>
        /// Draws the symbol with its top left corner at (PDFLeftMargin, PDFTopMargin), each dark
        /// module as a vertical line PDFBarWidth wide and PDFBarHeight long. first: this is the
        /// first symbol drawn on g, which is cleared before.
        /// </summary>
        public void paintBarCode(GraphicsWrapper g, bool first) {
            BitMatrix m = encode();
            if (first) g.Clear();
            using (Pen pen = new Pen(Color.Black, PDFBarWidth)) {
                for (int row = 0; row < m.Height; row++) {
                    float y = PDFTopMargin + row * PDFBarHeight;
                    for (int col = 0; col < m.Width; col++) {
                        if (!m[col, row]) continue;
                        float x = PDFLeftMargin + col * PDFBarWidth + PDFBarWidth / 2f;
                        g.DrawLine(pen, new PointF(x, y), new PointF(x, y + PDFBarHeight));
                    }
                }
            }
        }
    }
}
