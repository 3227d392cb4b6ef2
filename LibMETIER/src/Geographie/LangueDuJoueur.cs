using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using LibLOCA;
using System;
using System.Data.SQLite;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// Classe permettant la représentation des langues parlées par un joueur.
    /// Elle possède 3 attributs : 
    ///     la langue parlée
    ///     le niveau de la langue
    ///     l'id du joueur
    /// </summary>
    public class LangueDuJoueur : LangueDeLHumain
    {

        /// <summary>
        /// Par connexion sur la co_ext
        /// </summary>
        /// <param name="r"></param>
        public LangueDuJoueur(System.Data.SQLite.SQLiteDataReader r) : base(r, (byte)LibMETIER.Geographie.LangueDeLHumain.Type.Joueur)
        {
        }

        /// <summary>
        /// Constructeur d'un objet, avec les paramêtres en entrée
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="id_langue"></param>
        /// <param name="apprentissage"></param>
        public LangueDuJoueur(int id_joueur, int id_langue, float apprentissage) : base(id_joueur, id_langue, apprentissage, (byte)LibMETIER.Geographie.LangueDeLHumain.Type.Joueur)
        {

        }
    }
}
