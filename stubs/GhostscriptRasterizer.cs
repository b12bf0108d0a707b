// Stand-in for Ghostscript.NET, which no package registry here serves.
// Holds only what settings_page and settings call; the page is rendered by Docnet.Core (PDFium).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;

namespace Ghostscript.NET.Rasterizer
{
    public class GhostscriptRasterizer : IDisposable
    {
        private string file;

        public void Open(string file)
        {
            this.file = file;
        }

        // pageNumber 0 is the first page
        public Image GetPage(int xDpi, int yDpi, int pageNumber)
        {
            // Only xDpi sets the scale. yDpi is ignored, unlike Ghostscript.NET, which uses both.
            using (var doc_reader = DocLib.Instance.GetDocReader(file, new PageDimensions(xDpi / 72.0)))
            using (var page_reader = doc_reader.GetPageReader(pageNumber))
            {
                int width = page_reader.GetPageWidth();
                int height = page_reader.GetPageHeight();
                byte[] bgra = page_reader.GetImage();
                Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(bgra, 0, data.Scan0, bgra.Length);
                bitmap.UnlockBits(data);
                return bitmap;
            }
        }

        // each GetPage opens and closes the document itself, so only the file name is let go
        public void Dispose()
        {
            file = null;
        }
    }
}
