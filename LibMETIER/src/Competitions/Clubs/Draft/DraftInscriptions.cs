/*
 * Holds one draft registration entry and its rules, loaded from a SQLite row plus a rules query on
 * the same connection. EstCeQueLeJoueurSePresente picks the single rule that matches a player and
 * turns its chance into a yes or no.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibCONSTANTES;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs.Draft
{
    public class DraftInscriptions
    {
        private int _id;
        private int _idCompetition;
        private int _idDraft;
        private byte _typeAssociation;
        private short _nombreDeJoueursQuiSePresentent;
        private byte _plusMinus;
        private List<DraftInscriptionsRegles> _regles;

        /// <summary>
        /// _id must be read before the rules query, which uses it as its parameter. On failure the
        /// error is logged and the rule list may be null or only partly filled.
        /// </summary>
        public DraftInscriptions(System.Data.SQLite.SQLiteDataReader r, System.Data.SQLite.SQLiteConnection connev)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _idDraft = Convert.ToInt32(r["id_draft"]);
                _typeAssociation = Convert.ToByte(r["type_association"]);
                _nombreDeJoueursQuiSePresentent = Convert.ToInt16(r["nb_joueurs_qui_se_presentent"]);
                _plusMinus = Convert.ToByte(r["plus_minus"]);

                _regles = new List<DraftInscriptionsRegles>();
                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("SELECT * FROM STA_draft_inscriptions_regles WHERE id_inscription=@id_inscription", connev))
                {
                    cmd.Parameters.AddWithValue("@id_inscription", _id);
                    using (System.Data.SQLite.SQLiteDataReader r2 = cmd.ExecuteReader())
                    {
                        while (r2.Read())
                        {
                            _regles.Add(new DraftInscriptionsRegles(r2));
                        }
                        r2.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// nb_chances always receives the chance of the selected rule, or 0 when no rule matches.
        /// With no rule the player does not enter; forcer only has an effect when the chance is at
        /// least 70.
        /// </summary>
        public bool EstCeQueLeJoueurSePresente(JoueurEtatCivilComplet joueur, int position_niveau, Random random, bool real_draft, int nb_joueurs_deja_inscrits, int annee_draft, DraftInformations draft_informations, ref float nb_chances, bool forcer = false)
        {
            int nb_annees_cursus = joueur.RechercherLeCursusDuJoueurDansLaCompetition(draft_informations.IdCompetition, true).AnneesEffectuees;
            // Because && binds tighter than ||, a rule matches either as type 0 with Age equal to
            // draft year minus birth year, or as type 1 with the player's years of cursus. Among
            // the matches with TypeChoix above the count already registered, the lowest TypeChoix
            // wins. For example, with thresholds 30 and 60, 25 registered picks the 30 rule, 45
            // picks the 60 rule, and 60 or more picks none.
            DraftInscriptionsRegles regle = ListeRegles.Where(u => u.TypeRegle == 0 && u.Age == (annee_draft - joueur.AnneeNaissance) || u.TypeRegle == 1 && u.NombreAnneesCursus == nb_annees_cursus).Where(u => u.TypeChoix > nb_joueurs_deja_inscrits).OrderBy(u => u.TypeChoix).FirstOrDefault();
            nb_chances = regle != null ? regle.ChancesDeSePresenter : 0;
            if (regle == null)
                return false;
            // The checks run in this order: a simulated draft or a 100 chance always enters, then
            // a forced draw at 70 or more, then a draw. Random.Next(0, 101) gives 0 to 100, so a
            // chance of 40 passes on 41 of the 101 values, and a chance of 0 still passes on a
            // draw of 0.
            if (!real_draft || regle.ChancesDeSePresenter == 100)
                return true;
            else if (regle.ChancesDeSePresenter >= 70 && forcer)
                return true;
            else
                return random.Next(0, 101) <= regle.ChancesDeSePresenter;
        }

        public List<DraftInscriptionsRegles> ListeRegles
        {
            get { return _regles; }
        }
        public short NombreDeJoueursQuiSePresentent
        {
            get { return _nombreDeJoueursQuiSePresentent; }
        }

        public byte PlusMinus
        {
            get { return _plusMinus; }
        }

        public int Id
        {
            get { return _id; }
        }

        public byte TypeAssociation
        {
            get { return _typeAssociation; }
        }

        public int IdCompetitionAssociee
        {
            get { return _idCompetition; }
        }
    }
}
