using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Pdf;
using System;
using System.IO;
using System.Windows;

namespace Area_Manager
{
    /// <summary>
    /// Builds a two-page A5 PDF for one area and saves it as Export/Area+Nummber.pdf under path.
    /// All of the work runs in the constructor.
    /// </summary>
    class PDF_Creater
    {
        public PDF_Creater(string Area, string Nummber, string path)
        {
            // The Export folder has to exist before document.Save at the end, or Save cannot write
            // the file.
            if (!Directory.Exists(path + "/Export"))
            {
                Directory.CreateDirectory(path + "/Export");
            }
            PdfDocument document = new PdfDocument();


            document.Info.Title = Area + Nummber;

            PdfPage page = document.AddPage();
            page.Size = PdfSharp.PageSize.A5;
            XGraphics gfx = XGraphics.FromPdfPage(page);
            XImage image = null;
            // Three spellings of the detail map are tried in turn: Area and Nummber joined
            // directly, then joined with a space, then Area, a space and the first two
            // space-separated parts of Nummber ("1 2" becomes "12"). If all three fail, a warning
            // is shown and page one stays blank.
            try
            {
                image = XImage.FromFile(path + "/" + Area + "/2-JPEG/" + Area + Nummber + "-Detail-1.jpg");
                // After rotating 90 degrees the y axis runs the other way, so the negative y
                // offset puts the landscape map back onto the portrait A5 page.
                gfx.RotateTransform(90);
                gfx.DrawImage(image, 0, -407, 587, 399);
            }
            catch
            {
                try
                {
                    image = XImage.FromFile(path + "/" + Area + "/2-JPEG/" + Area + " " + Nummber + "-Detail-1.jpg");
                    gfx.RotateTransform(90);
                    gfx.DrawImage(image, 0, -407, 587, 399);
                }
                catch
                {
                    try
                    {
                        // Any third or later part of Nummber is dropped. With no space in Nummber,
                        // index 1 throws and the outer catch shows the warning.
                        string[] temp_Nummer = Nummber.Split(' ');
                        image = XImage.FromFile(path + "/" + Area + "/2-JPEG/" + Area + " " + temp_Nummer[0] + temp_Nummer[1] + "-Detail-1.jpg");
                        gfx.RotateTransform(90);
                        gfx.DrawImage(image, 0, -407, 587, 399);
                    }
                    catch
                    {
                        MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                }
            }
            // The graphics is disposed before another one is opened for page two.
            gfx.Dispose();


            PdfPage page2 = document.AddPage();
            page2.Size = PdfSharp.PageSize.A5;
            XGraphics gfx_note = XGraphics.FromPdfPage(page2);
            XFont font = new XFont("Verdana", 10, XFontStyleEx.Regular);

            XTextFormatter tf = new XTextFormatter(gfx_note);
            tf.Alignment = PdfSharp.Drawing.Layout.XParagraphAlignment.Justify;
            // The box starts at three quarters of the page height, about 446 of 595 points on A5,
            // so the notes sit below the overview image.
            tf.DrawString("Bitte folgende Punkte beachten:\n\n• Unser Ziel: ein Gebiet in 4 Monaten durcharbeiten, dann die Karte zurückgeben\n• Bitte keine Karten aus der Hülle nehmen\n• Beschädigte oder verlorene Karten dem Gebietsdiener melden\n• Falls ein Wohnungsinhaber nicht mehr besucht werden möchte, bitte genaue Adressdaten dem Gebietsdiener melden\n• Adressen von Asylantenheimen, Altersheimen oder türkischen Personen notieren und dem Dienstaufseher melden\n• Grössere Überbauungen im Gebiet dem Dienstaufseher melden\n", font, XBrushes.Black, new XRect(0, page2.Height.Point / 4 * 3, page2.Width.Point, page2.Height.Point), XStringFormats.TopLeft);

            // Only one XGraphics may be open on a page at a time, so gfx_note is closed before
            // gfx2 is created for the same page.
            gfx_note.Dispose();

            XGraphics gfx2 = XGraphics.FromPdfPage(page2);
            XImage image2 = null;
            try
            {
                image2 = XImage.FromFile(path + "/" + Area + "/2-JPEG/" + Area + Nummber + "-Übersicht-1.jpg");
                // The overview is drawn unrotated at the top left, 416 by 283 points.
                gfx2.DrawImage(image2, 0, 0, 416, 283);
            }
            catch
            {
                try
                {
                    image2 = XImage.FromFile(path + "/" + Area + "/2-JPEG/" + Area + " " + Nummber + "-Übersicht-1.jpg");
                    gfx2.DrawImage(image2, 0, 0, 416, 283);
                }
                catch
                {
                    try
                    {
                        string[] temp_Nummer = Nummber.Split(' ');
                        image2 = XImage.FromFile(path + "/" + Area + "/2-JPEG/" + Area + " " + temp_Nummer[0] + temp_Nummer[1] + "-Übersicht-1.jpg");
                        gfx2.DrawImage(image2, 0, 0, 416, 283);
                    }
                    catch
                    {
                        MessageBox.Show("Die angegeben Gebietskarte konnte nicht gefunden werden" + Area + " " + Nummber + "     "+ path + "/" + Area + "/2-JPEG/" + Area + " " + Nummber + "-Übersicht-1.jpg", "falscher Pfad", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            gfx2.Dispose();


            // Save the document...
            string filename = path + "/Export/" + Area + Nummber + ".pdf";
            document.Save(filename);
            // The images are released only after Save. Either one stays null if its file never
            // loaded, hence the ?. operator.
            image?.Dispose();
            image2?.Dispose();
        }
    }
}
