/*
 * Base class for game images: it holds a database id, the texture currently shown and an optional
 * folder that replaces the application path. The row constructor reads only the "id" column and
 * logs a failed read instead of throwing. The virtual members return an empty texture, do nothing
 * or return an empty path, and the subclasses here override them to load, build or save real
 * images.
 */
namespace LibMETIER.Images
{
    using System;
    using System.Data.SQLite;
    using LibTRANSVERSE.Classes;
    using LibTRANSVERSE.Helper;
    using UnityEngine;

    public class ImageJeu
    {
        protected int _id;

        protected Texture2D _imageAffichee;

        /// <summary>
        /// An empty string means "use the application path"; the subclasses test Length == 0 to
        /// choose between this folder and that path.
        /// </summary>
        protected string path_folder = "";

        public ImageJeu()
        {
            _id = 0;
        }

        public ImageJeu(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public virtual Texture2D GetImage()
        {
            return new Texture2D(0, 0);
        }

        public virtual void SaveImage(string name) {
        }

        /// <summary>
        /// Returns the stored texture as it is, with no conversion; it stays null until a
        /// constructor or subclass assigns it.
        /// </summary>
        public Texture2D TransformerImageEnBitmapImage()
        {
            return _imageAffichee;
        }

        public virtual string RechercherLeCheminDeLImage()
        {
            return "";
        }

        public int Id { get => _id; set => _id = value; }
        public Texture2D ImageAffichee { get => _imageAffichee; set => _imageAffichee = value; }
        public string PathFolder { get => path_folder; set => path_folder = value; }
    }
}
