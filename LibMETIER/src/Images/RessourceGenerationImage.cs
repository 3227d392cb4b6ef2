/*
 * One layer of a generated image, stored either as a single PNG or as N numbered part files. The
 * row constructor reads the resource type, storage name, part count and linked shape id. GetImage
 * loads the layer: a single-part image is loaded whole, while a multi-part one loads each numbered
 * file, tints part i with colour i and merges them on a transparent canvas. SaveImage renames the
 * resource and writes its loaded parts back under images/decor/logos.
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

    public class RessourceGenerationImage : ImageJeu
    {
        private byte _typeRessource;

        private byte _nombreParties;
        
        private string _nomImage;

        /// <summary>
        /// Filled only by the multi-part branch of GetImage or through the property; SaveImage
        /// writes from this list, not from the merged image.
        /// </summary>
        private List<Texture2D> _imagesIntermediaires;

        private int _idFormeAssociee;

        /// <summary>
        /// Leaves the type and linked shape id at 0 and PathFolder empty, so files resolve against
        /// the application path.
        /// </summary>
        public RessourceGenerationImage(string nomImage, byte nombreParties) 
        {
            _nomImage = nomImage;
            _nombreParties = nombreParties;
            _imagesIntermediaires = new List<Texture2D>();
        }

        public RessourceGenerationImage(SQLiteDataReader r) : base (r)
        {
            try
            {
                _imagesIntermediaires = new List<Texture2D>();
                _typeRessource = Convert.ToByte(r["type_ressource"]);
                _nomImage = Convert.ToString(r["url_stockage"]);
                _nombreParties = Convert.ToByte(r["nombre_parties"]);
                _idFormeAssociee = Convert.ToInt32(r["id_forme_associee"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// The path argument is used only for multi-part layers; a single-part layer always
        /// resolves through RechercherLeCheminDeLImage under images/decor/logos.
        /// </summary>
        public Texture2D GetImage(List<Color> couleurs, string path = "images/decor/logos")
        {
            if (_nombreParties == 1)
            {
                var image = RechercherLeCheminDeLImage();
                _imageAffichee = ImageExtensions.LoadImage(image);
                // The colours themselves are not applied here: when any colour is given, the image
                // is passed once through the merge with white and an alpha merge.
                if (couleurs.Count > 0)
                {
                    List<ImageToMerge> imagesAFusionner = new List<ImageToMerge>();
                    imagesAFusionner.Add(new ImageToMerge(_imageAffichee, Color.white, ColorMergeType.Alpha));
                    _imageAffichee = _imageAffichee.ConstruireImageAPartirDuneColorMatrix(imagesAFusionner, 0, 0);
                }
            }
            else
            {
                // The parts list is cleared first, so each call holds exactly N textures.
                _imagesIntermediaires.Clear();
                // Example: NomImage "shield" with 3 parts loads shield_1.png, shield_2.png and
                // shield_3.png from the chosen folder; part 1 sets the canvas size.
                for (int i = 1; i <= _nombreParties; i++)
                {
                    var fileLocation = Path.Combine(PathFolder.Length == 0 ? Utils.RechercherLePathDeLApplication() : PathFolder, path, NomImage + "_" + i + ".png");   
                    _imagesIntermediaires.Add(ImageExtensions.LoadImage(fileLocation));
                }

                _imageAffichee = new Texture2D(_imagesIntermediaires[0].width, _imagesIntermediaires[0].height);
                Color32 resetColor = new Color32(255, 255, 255, 0);
                Color32[] resetColorArray = _imageAffichee.GetPixels32();

                for (int i = 0; i < resetColorArray.Length; i++)
                    resetColorArray[i] = resetColor;
                _imageAffichee.SetPixels32(resetColorArray);

                List<ImageToMerge> imagesAFusionner = new List<ImageToMerge>();
                // Parts are queued from the last to the first, and couleurs[i] tints part i + 1,
                // so the colour list needs at least as many entries as there are parts; LogoEquipe
                // supplies two.
                for (int i = _nombreParties - 1; i >= 0; i--)
                {
                    imagesAFusionner.Add(new ImageToMerge(_imagesIntermediaires[i], couleurs[i], ColorMergeType.Alpha));
                }

                _imageAffichee = _imageAffichee.ConstruireImageAPartirDuneColorMatrix(imagesAFusionner, 0, 0);
            }
            return _imageAffichee;
        }

        /// <summary>
        /// Example: with PathFolder empty and NomImage "shield", this gives the application path +
        /// images/decor/logos/shield.png.
        /// </summary>
        public override string RechercherLeCheminDeLImage()
        {
            return Path.Combine(PathFolder.Length == 0 ? Utils.RechercherLePathDeLApplication() : PathFolder, "images/decor/logos", NomImage + ".png");
        }
        

        /// <summary>
        /// The name is replaced before writing. The branch depends on how many parts are loaded,
        /// not on NombreParties: one texture gives NomImage.png, several give NomImage_1.png,
        /// NomImage_2.png and so on, and an empty list writes no file at all.
        /// </summary>
        public override void SaveImage(string name)
        {
            _nomImage = name;
            if (_imagesIntermediaires.Count == 1)
            {
                string strFilePath = Path.Combine(PathFolder.Length == 0 ? Utils.RechercherLePathDeLApplication() : PathFolder, "images/decor/logos", NomImage + ".png");
                byte[] bytes = _imagesIntermediaires[0].EncodeToPNG();
                File.WriteAllBytes(strFilePath, bytes);
            }
            else
            {
                int i = 1;
                foreach (Texture2D text in _imagesIntermediaires)
                {
                    string strFilePath = Path.Combine(PathFolder.Length == 0 ? Utils.RechercherLePathDeLApplication() : PathFolder, "images/decor/logos", NomImage + "_" +  i + ".png");
                    byte[] bytes = text.EncodeToPNG();
                    File.WriteAllBytes(strFilePath, bytes);
                    i++;
                }
            }
        }

        public byte TypeRessource { get => _typeRessource; set => _typeRessource = value; }
        public List<Texture2D> ImagesIntermediaires { get => _imagesIntermediaires; set => _imagesIntermediaires = value; }
        public byte NombreParties { get => _nombreParties; set => _nombreParties = value; }
        public string NomImage { get => _nomImage; set => _nomImage = value; }
        public int IdFormeAssociee { get => _idFormeAssociee; set => _idFormeAssociee = value; }
    }
}
