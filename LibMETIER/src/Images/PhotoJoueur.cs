/*
 * Player photo that reads only its id through the base row constructor and writes its current
 * texture as a PNG named after the given name under the application's images/photos, with no error
 * handling and without consulting PathFolder.
 */
namespace LibMETIER.Images
{
    using System.Data.SQLite;
    using System.IO;
    using LibTRANSVERSE.Classes;
    using LibTRANSVERSE.Helper;
    using UnityEngine;

    public class PhotoJoueur : ImageJeu
    {
        public PhotoJoueur(SQLiteDataReader r, SQLiteConnection connev) : base(r)
        {
        }

        public override void SaveImage(string name)
        {
            string strFilePath = Path.Combine(Utils.RechercherLePathDeLApplication(), "images/photos", name + ".png");
            byte[] bytes = _imageAffichee.EncodeToPNG();
            File.WriteAllBytes(strFilePath, bytes);
        }
    }
}
