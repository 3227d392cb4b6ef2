/*
 * Gives skin colour data: the per-country distribution of skin colours comes from the data layer
 * by country id, and the full set of skin colour codes is a fixed list built anew on each call.
 */
using LibMETIER.Humains;
using System.Collections.Generic;

namespace LibSVC.Humains
{
    public class Couleurs_Peau_SVC
    {
        #region Variables

        private const string nomClasse = "Couleurs_Peau_SVC";

        #endregion

        #region Getters

        public static RepartitionCouleurPeau RechercherLaRepartitionDesCouleursDePeauDuPays(int id_pays)
        {
            return LibDAO.Humains.Couleurs_Peau_DAO.RechercherToutesLesCouleursDePeauPossiblesPourLaNationalite(id_pays);
        }

        public static List<byte> RecherchertToutesLesCouleursDePeau()
        {
            return new List<byte>
            {
                0,
                10,
                60,
                20,
                30,
                40,
                50
            };
        }

        #endregion
    }
}
