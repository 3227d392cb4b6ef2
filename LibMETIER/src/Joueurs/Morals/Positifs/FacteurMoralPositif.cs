/*
 * Base class for positive morale factors: it passes 0 as the sign to FacteurMoral and forwards
 * every other argument unchanged. Its parameter list puts the team id before the associated player
 * id, and the base call swaps them into the base's player-then-team order, so subclasses must
 * follow this class's order.
 */
using LibMETIER.Contrats;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibMETIER.Competitions;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE;
using System;
using System.Data.SQLite;


namespace LibMETIER.Joueurs.Morals.Positifs
{
    public class FacteurMoralPositif : FacteurMoral
    {

        #region constructor
        public FacteurMoralPositif(int id_joueur, byte type_facteur, byte valeur, DateTime date_debut, DateTime date_fin, byte iteration, int id_competition_associee, int id_equipe_associee, int id_joueur_associe, int id_coach_associe, byte index_phase_associee, string complement_associe)
            : base(id_joueur, 0, type_facteur, valeur, date_debut, date_fin, iteration, id_competition_associee, id_joueur_associe, id_equipe_associee,id_coach_associe ,index_phase_associee, complement_associe)
        {
        }

        public FacteurMoralPositif(SQLiteDataReader r)
            : base(r)
        {
        }
        #endregion


    }
}
