using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace DataEditor
{
    public static class BitmapExtensions
    {
        //image chargée en mémoire : le fichier reste libre
        public static BitmapImage GetBitmapImageFromPath(this string chemin)
        {
            // Loads from a file path or URI string. A malformed string makes the Uri constructor
            // throw.
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the whole image during EndInit rather than on first use.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new System.Uri(chemin, System.UriKind.RelativeOrAbsolute);
            image.EndInit();
            return image;
        }

        public static System.Drawing.Color ConvertMediaToDrawingColor(this System.Windows.Media.Color couleur)
        {
            // Straight per-channel copy: alpha, red, green, blue keep their 0..255 values.
            return System.Drawing.Color.FromArgb(couleur.A, couleur.R, couleur.G, couleur.B);
        }

        //pose les calques dans l'ordre sur l'image, décalés de (x, y), chaque calque teinté par sa couleur
        public static Bitmap ConstruireImageAPartirDuneColorMatrix(Bitmap image, List<Bitmap> calques, List<System.Drawing.Color> couleurs, int x, int y)
        {
            // Draws onto the given image itself, so the returned bitmap is the same instance,
            // modified in place.
            using (Graphics g = Graphics.FromImage(image))
            {
                // couleurs needs at least as many entries as calques, otherwise couleurs[i]
                // throws.
                for (int i = 0; i < calques.Count; i++)
                {
                    System.Drawing.Color c = couleurs[i];
                    // ColorMatrix starts as identity, so only the diagonal changes. Each channel
                    // is scaled by the colour: for example, (A255, R255, G128, B0) keeps red,
                    // roughly halves green and removes blue.
                    ColorMatrix matrice = new ColorMatrix { Matrix00 = c.R / 255f, Matrix11 = c.G / 255f, Matrix22 = c.B / 255f, Matrix33 = c.A / 255f };
                    using (ImageAttributes attributs = new ImageAttributes())
                    {
                        attributs.SetColorMatrix(matrice);
                        g.DrawImage(calques[i], new Rectangle(x, y, calques[i].Width, calques[i].Height), 0, 0, calques[i].Width, calques[i].Height, GraphicsUnit.Pixel, attributs);
                    }
                }
            }
            return image;
        }

        public static BitmapImage TransformerImageEnBitmapImage(this Bitmap bitmap)
        {
            using (MemoryStream flux = new MemoryStream())
            {
                bitmap.Save(flux, ImageFormat.Png);
                // Rewind after Save, otherwise the decoder would start reading at the end of the
                // stream.
                flux.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad is required here because the stream is disposed when the using block
                // ends. The pixels must be read during EndInit.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = flux;
                image.EndInit();
                return image;
            }
        }
    }
}
