/*
 * Builds the morale penalty a player gets when his role is lowered. The size comes from how many
 * steps the status dropped, scaled by the player's Comprehension. The length comes from how long
 * ago the given contract started: the newer the contract, the longer the penalty lasts.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Competitions;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    public class FacteurMoralDiminutionRole : FacteurMoralNegatif
    {
        #region Constructeurs

        /// <summary>
        /// Type 5 starts with a value of 0 and a 21-day end, and both are reassigned by
        /// RechercherValeurEtDateDeFin. The contract and the player must therefore be non-null.
        /// </summary>
        public FacteurMoralDiminutionRole(int id_joueur, DateTime date_debut, byte iteration, int ecart_nouveau_statut, LibMETIER.Contrats.ContratJoueur contrat_joueur, Joueur joueur)
            : base(id_joueur, 5, 0, date_debut, date_debut.AddDays(21), iteration, 0, 0, 0, 0, 255, "")
        {
            // Calcul valeur et date de fin en fonction de l'écart de statut et de la date du dernier contrat
            RechercherValeurEtDateDeFin(ecart_nouveau_statut, contrat_joueur, joueur);
        }
        public FacteurMoralDiminutionRole(SQLiteDataReader r)
            : base(r)
        { }
        #endregion
        #region Méthodes
        private void RechercherValeurEtDateDeFin(int ecart_nouveau_statut, LibMETIER.Contrats.ContratJoueur contrat_joueur, Joueur joueur)
        {
            // A drop gives a negative gap: -9 or lower gives 15, -6 to -8 gives 11, -4 and -5 give
            // 9, -3 gives 7, -2 gives 5, and -1, 0 or any positive gap gives 3. The base is then
            // multiplied by Comprehension × 0.0199 + 0.8073 and floored, e.g. -4 with
            // Comprehension 20 gives 9 × 1.2053 = 10.85, so 10.
            if (ecart_nouveau_statut < -8)
                _valeur = 15;
            else if (ecart_nouveau_statut < -5)
                _valeur = 11;
            else if (ecart_nouveau_statut < -3)
                _valeur = 9;
            else if (ecart_nouveau_statut < -2)
                _valeur = 7;
            else if (ecart_nouveau_statut < -1)
                _valeur = 5;
            else
                _valeur = 3;

            // Ajustement de la valeur en fonction de la compréhension
            _valeur = Convert.ToByte(Math.Floor(_valeur * ((joueur.Mental.Comprehension * 0.0199) + 0.8073)));

            // Calcul de la date de fin en fonction de la date de début du contrat
            DateTime date_debut_contrat = contrat_joueur.DateDebutContrat;
            // Days from the contract start to this factor's start, rounded to a whole day by
            // Convert.ToInt32. A contract starting after the factor gives a negative count, which
            // falls into the first branch.
            Int32 nombre_de_jours = Convert.ToInt32((_dateDebut - date_debut_contrat).TotalDays);

            // Under 60 days the penalty lasts 60 days, under 120 it lasts 45, under 160 it lasts
            // 30, otherwise 21. For example, 100 days into the contract gives an end 45 days after
            // the start.
            if (nombre_de_jours < 60)
                _dateFin = _dateDebut.AddDays(60);
            else if (nombre_de_jours < 120)
                _dateFin = _dateDebut.AddDays(45);
            else if (nombre_de_jours < 160)
                _dateFin = _dateDebut.AddDays(30);
            else
                _dateFin = _dateDebut.AddDays(21);
        }
        #endregion
        #region Propriétés non modifiables
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_DIMINUTION_ROLE";
            }
        }
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_DIMINUTION_ROLE_TITRE";
            }
        }
        #endregion
    }
}
