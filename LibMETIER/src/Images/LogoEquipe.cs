/*
 * Builds a team logo by layering up to four resources (shape, pattern, outline, symbol) read from
 * STA_images_ressources and tinting them with two stored ARGB colours. The row constructor reads
 * the team id, the two colours and the resource ids, then runs one query per layer on the given
 * connection; the outline is found through the shape's id rather than an id of its own. GetImage
 * composes the layers onto a transparent canvas sized by the shape, while LoadImage and SaveImage
 * read or write a finished PNG under images/logos/Clubs.
 */
namespace LibMETIER.Images
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
    using LibTRANSVERSE.Classes;
    using LibTRANSVERSE.Helper;
    using UnityEngine;
    using UnityEngine.Events;

    public class LogoEquipe : ImageJeu
    {
        private int _idEquipe;

        private string _abreviationLogo;

        private RessourceGenerationImage _motif;

        private RessourceGenerationImage _forme;

        private RessourceGenerationImage _outline;

        private RessourceGenerationImage _symbole;

        /// <summary>
        /// Packed ARGB32 colours; GetImage reads indexes 0 and 1, so at least two entries must be
        /// present before it runs.
        /// </summary>
        private List<int> _couleurs;

        /// <summary>
        /// Leaves every layer null and the colour list empty; layers, colours and AbreviationLogo
        /// must be set through the properties before GetImage or LoadImage is used.
        /// </summary>
        public LogoEquipe(int idEquipe)
        {
            _idEquipe = idEquipe;
            _couleurs = new List<int>();
        }

        /// <summary>
        /// The base constructor has already read "id". Any failure in a column read, conversion or
        /// query is logged and skips every later step, so the layers after the failing one stay
        /// null.
        /// </summary>
        public LogoEquipe(SQLiteDataReader r, SQLiteConnection connev) : base(r)
        {
            _couleurs = new List<int>();
            try
            {
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _couleurs.Add(Convert.ToInt32(r["couleur_1"]));
                _couleurs.Add(Convert.ToInt32(r["couleur_2"]));
                int id = Convert.ToInt32(r["id_motif"]);
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * from STA_images_ressources where id = @id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", id);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // When no row matches, the layer stays null and GetImage leaves it out of
                        // the composition.
                        if (reader.Read())
                            _motif = new RessourceGenerationImage(reader);
                        reader.Close();
                    }
                }
                int idForme = Convert.ToInt32(r["id_forme"]);
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * from STA_images_ressources where id = @id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", idForme);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            _forme = new RessourceGenerationImage(reader);
                        reader.Close();
                    }
                }
                // The outline is the type-3 resource whose id_forme_associee is the shape id; only
                // the first matching row is used.
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * from STA_images_ressources where type_ressource = 3 AND id_forme_associee = @idForme", connev))
                {
                    cmd.Parameters.AddWithValue("@idForme", idForme);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            _outline = new RessourceGenerationImage(reader);
                        reader.Close();
                    }
                }
                int idSymbole = Convert.ToInt32(r["id_symbole"]);
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT * from STA_images_ressources where id = @id", connev))
                {
                    cmd.Parameters.AddWithValue("@id", idSymbole);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            _symbole = new RessourceGenerationImage(reader);
                        reader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Converts the two colours, sizes a transparent canvas from the rendered shape, collects
        /// the available layers in the order shape, pattern, outline, symbol, and merges that list
        /// onto the canvas at offset 0,0. Each layer is rendered with its own GetImage, so
        /// multi-part layers receive the two team colours for their parts.
        /// </summary>
        public override Texture2D GetImage()
        {
            List<ImageToMerge> imagesAFusionner = new List<ImageToMerge>();
            List<Color> couleurs = new List<Color>();
            couleurs.Add(ColorExtensions.GetColorFromARGB32(_couleurs[0]));
            couleurs.Add(ColorExtensions.GetColorFromARGB32(_couleurs[1]));

            // The shape must be present here: its rendered width and height set the canvas size.
            _forme.GetImage(couleurs, "images/decor/logos");
            _imageAffichee = new Texture2D(_forme.ImageAffichee.width, _forme.ImageAffichee.height);
            // Fully transparent white; every pixel of the new canvas is overwritten with it before
            // merging.
            Color32 resetColor = new Color32(255, 255, 255, 0);
            Color32[] resetColorArray = _imageAffichee.GetPixels32();

            for (int i = 0; i < resetColorArray.Length; i++)
                resetColorArray[i] = resetColor;
            _imageAffichee.SetPixels32(resetColorArray);

            if (_forme != null)
            {
                // The shape is rendered again and added as the first layer, all layers using white
                // with an alpha merge.
                _forme.GetImage(couleurs, "images/decor/logos");
                imagesAFusionner.Add(new ImageToMerge(_forme.ImageAffichee, Color.white, ColorMergeType.Alpha));
            }
            if (_motif != null)
            {
                _motif.GetImage(couleurs, "images/decor/logos");
                imagesAFusionner.Add(new ImageToMerge(_motif.ImageAffichee, Color.white, ColorMergeType.Alpha));
            }

            if (_outline != null)
            {
                _outline.GetImage(couleurs, "images/decor/logos");
                imagesAFusionner.Add(new ImageToMerge(_outline.ImageAffichee, Color.white, ColorMergeType.Alpha));
            }

            if (_symbole != null)
            {
                _symbole.GetImage(couleurs, "images/decor/logos");
                imagesAFusionner.Add(new ImageToMerge(_symbole.ImageAffichee, Color.white, ColorMergeType.Alpha));
            }
            // The merged result replaces the canvas in _imageAffichee and is returned.
            _imageAffichee = _imageAffichee.ConstruireImageAPartirDuneColorMatrix(imagesAFusionner, 0, 0);
            return _imageAffichee;
        }

        /// <summary>
        /// Looks for AbreviationLogo + ".png" under the application's images/logos/Clubs, without
        /// consulting PathFolder. Returns false and leaves the current texture untouched when the
        /// file does not exist.
        /// </summary>
        public bool LoadImage()
        {
            bool retour = false;
            string pathFile = Path.Combine(Utils.RechercherLePathDeLApplication(), "images/logos/Clubs", _abreviationLogo + ".png");
            if (File.Exists(pathFile))
            {
                _imageAffichee = ImageExtensions.LoadImage(pathFile);
                retour = true;
            }
            return retour;
        }

        public override void SaveImage(string name)
        {
            try
            {
                // With PathFolder empty the file goes to the application's images/logos/Clubs;
                // otherwise to PathFolder itself, with no subfolder added.
                string pathFolder = PathFolder.Length == 0 ? Path.Combine(Utils.RechercherLePathDeLApplication(), "images/logos/Clubs") : PathFolder;

                string strFilePath = Path.Combine(pathFolder, name + ".png");
                // An existing file of that name is deleted first, then fully rewritten from the
                // current texture.
                if (File.Exists(strFilePath))
                    File.Delete(strFilePath);
                byte[] bytes = _imageAffichee.EncodeToPNG();
                File.WriteAllBytes(strFilePath, bytes);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SaveImage"));
            }
        }

        /// <summary>
        /// Delegates the comparison to the IsEqual extension on the current texture, so an image
        /// must already be built or loaded.
        /// </summary>
        public bool isEqual(Texture2D image)
        {
            return _imageAffichee.IsEqual(image);
        }

        public int IdEquipe { get => _idEquipe; set => _idEquipe = value; }
        public RessourceGenerationImage Motif { get => _motif; set => _motif = value; }
        public RessourceGenerationImage Forme { get => _forme; set => _forme = value; }
        public RessourceGenerationImage Outline { get => _outline; set => _outline = value; }
        public RessourceGenerationImage Symbole { get => _symbole; set => _symbole = value; }
        public List<int> Couleurs { get => _couleurs; set => _couleurs = value; }
        public string AbreviationLogo { get => _abreviationLogo; set => _abreviationLogo = value; }
    }
}
