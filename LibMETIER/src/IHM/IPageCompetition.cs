using System;

namespace LibMETIER.IHM
{
    /// <summary>
    /// Page showing one competition, identified by its id.
    /// </summary>
    public interface IPageCompetition
    {
        /// <summary>
        /// Switches the page to another competition; refresh defaults to true.
        /// </summary>
        void Update(int id_competition, Boolean refresh = true);

        /// <summary>
        /// Retourne l'id de la compétition (ou 0 si c'est la compétition de l'année en cours)
        /// </summary>
        /// <returns></returns>
        int GetIdCompetition();
    }
}
