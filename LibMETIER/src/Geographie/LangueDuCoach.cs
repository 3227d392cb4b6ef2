using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using LibLOCA;
using System;
using System.Data.SQLite;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// Classe de représentation de la langue parlée par un coach.
    /// Elle a trois attributs :
    ///     la langue parlée
    ///     le  niveau de la langue
    ///     l'id du coach
    /// </summary>
    public class LangueDuCoach : LangueDeLHumain
    {

        /// <summary>
        /// Par connexion sur la co_ext
        /// </summary>
        /// <param name="r"></param>
        public LangueDuCoach(System.Data.SQLite.SQLiteDataReader r) : base(r, (byte)LibMETIER.Geographie.LangueDeLHumain.Type.Coach)
        {
        }

        /// <summary>
        /// Constructeur d'un Objet, avec les paramêtres en entrée
        /// </summary>
        /// <param name="id_coach"></param>
        /// <param name="id_langue"></param>
        /// <param name="apprentissage"></param>
        public LangueDuCoach(int id_coach, int id_langue, float apprentissage) : base(id_coach, id_langue, apprentissage, (byte)LibMETIER.Geographie.LangueDeLHumain.Type.Coach)
        {

        }
    }
}
