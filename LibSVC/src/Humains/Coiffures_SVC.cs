/*
 * Supplies the choices for hair styles, beards and hair colours. Hair styles come from the data
 * layer filtered on sex, while beard and hair colour codes are fixed byte lists built anew on each
 * call.
 */
using LibMETIER.Humains;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Humains
{
    public class Coiffures_SVC
    {
        #region Variables

        private const string nomClasse = "Coiffures_SVC";

        #endregion

        #region Getters

        public static List<Coiffure> RechercherToutesLesCoiffures(byte sexe)
        {
            // Loads every hair style and keeps those whose Sexe equals the given byte, so a sex
            // value no style carries gives an empty list.
            return LibDAO.Humains.Coiffures_DAO.RechercherToutesLesCoiffures().Where(u => u.Sexe == sexe).ToList();
        }

        public static List<byte> RechercherToutesLesBarbes()
        {
            return new List<byte>
            {
                0,
                1,
                2,
                4,
                5,
                3,
                6
            };
        }

        public static List<byte> RechercherToutesLesCouleursDeCheveux()
        {
            return new List<byte>
            {
                0,
                1,
                2,
                3,
                4,
                5,
                6
            };
        }

        #endregion
    }
}
