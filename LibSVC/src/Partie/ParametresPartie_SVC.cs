/*
 * Writes the in-memory game settings back to storage in one DAO call: message display, autosave
 * frequency, both offer flags, and the mod path and id. These are the same fields that
 * ChargerParametresPartie reads from DYN_param_partie.
 */
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibDAO.Parties;

namespace LibSVC.Partie
{
    public class ParametresPartie_SVC
    {
        #region Requetes de mise à jour
        public static void MettreAJourTousLesParametres()
        {
            ParametresPartie_DAO.MettreAJourTousLesParametres(Partie_Memoire.DisplayImportantMessages, Partie_Memoire.FrequenceAutoSave, Partie_Memoire.IgnorerOffresClubs, Partie_Memoire.IgnorerOffresInternationales, Partie_Memoire.PATH_FOLDER_MODDING, Partie_Memoire.ID_MOD);
        }
        #endregion
    }
}
