/*
 * Finds the average level profile for a competition's reputation and sex in the pro or youth level
 * tables through the DAO, and caches it per competition id in a static dictionary.
 * RechercherCompetitionNiveauMoyen picks the table from the competition's age category. The
 * recruitment variant derives a reputation from the team's initial budget and raises it to the
 * league's reputation when that is higher. GenererLesSalairesAnnuels walks the reputation steps
 * for both sexes and writes four yearly salary tiers back to the pro table.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using System;
using System.Collections.Generic;
using Constantes = LibCONSTANTES.Contrats.Contrats_CONSTANTES;
using DAO= LibDAO.Competitions.Clubs.CompetitionNiveauMoyen_DAO;

namespace LibSVC.Competitions.Clubs
{
    public class CompetitionNiveauMoyen_SVC
    {
        /// <summary>
        /// Cache keyed by competition id; each entry holds the level found and the value of
        /// Partie_Memoire.DateActuelle when it was stored. It is static, so every caller shares it,
        /// and this class never removes entries from it.
        /// </summary>
        public static Dictionary<int, Tuple<CompetitionNiveauMoyen, DateTime>> NiveauxMoyenCompetition = new Dictionary<int, Tuple<CompetitionNiveauMoyen, DateTime>>();

        public static CompetitionNiveauMoyen RechercherCompetitionNiveauMoyen(LibMETIER.Competitions.Competition competition)
        {
            CompetitionNiveauMoyen niveau = null;
            // A cached null counts as a miss, so a competition whose level was not found is looked
            // up again on each call.
            if (NiveauxMoyenCompetition.ContainsKey(competition.Id))
            {
                niveau = NiveauxMoyenCompetition[competition.Id].Item1;
            }

            if (niveau == null)
            {
                // Age category 1 reads the youth table using the rules' minimum youth age, and 0
                // reads the pro table. Any other value leaves null, which is cached and retried on
                // the next call.
                switch (competition.CategorieAgeCalendrier)
                {
                    case 1:
                        niveau = RechercherCompetitionEspoirNiveauMoyen(competition.Reputation, competition.Sexe, competition.Regles.AgeMinEspoirs);
                        break;
                    case 0:
                        niveau = RechercherCompetitionProNiveauMoyen(competition.Reputation, competition.Sexe);
                        break;
                }
                // The indexer overwrites an existing null entry, where Add would throw on the
                // duplicate key.
                NiveauxMoyenCompetition[competition.Id] = new Tuple<CompetitionNiveauMoyen,DateTime>(niveau, Partie_Memoire.DateActuelle);
            }

            return niveau;
        }

        public static CompetitionNiveauMoyenPro RechercherCompetitionProNiveauMoyen(int reputation, byte sexe)
        {
            return DAO.RechercheCompetitionProNiveauMoyenByReputation(reputation, sexe);
        }

        public static CompetitionNiveauMoyenEspoir RechercherCompetitionEspoirNiveauMoyen(int reputation, byte sexe, byte age)
        {
            return DAO.RechercherCompetitionEspoirPrixMoyen(reputation, sexe, age);
        }

        public static CompetitionNiveauMoyenPro RechercherCompetitionProNiveauMoyenDeLEquipePourRecrutement(EquipeClub equipe, CompetitionClub champ, CompetitionNiveauMoyenPro niveauCompetition = null)
        {
            // The starting reputation comes from the team's initial budget, mapped through the
            // contract constants.
            int reputation = Constantes.RechercherReputationRecrutementFromBudget(Budgets_SVC.RechercherBudgetParEquipe(equipe.IdEquipe).Budget_init);
            if (champ != null)
            {
                // The league's reputation replaces the budget one only when it is higher, and then
                // a level passed in by the caller is returned unchanged without reading the table.
                // Example: a budget reputation of 40 in a league of 60 gives the level for 60, or
                // niveauCompetition if one was given; in a league of 30, the level for 40 is read.
                if (champ.Reputation > reputation)
                {
                    if (niveauCompetition != null) return niveauCompetition;
                    reputation = champ.Reputation;
                }
            }   
            // With no league the team's own sex picks the level table.
            return RechercherCompetitionProNiveauMoyen(reputation, champ != null ? champ.Sexe : equipe.Sexe);
        }

        public static void GenererLesSalairesAnnuels()
        {
            List<byte> listePostes_1 = new List<byte>() { 3, 2, 35, 36 };
            List<byte> listePostes_2 = new List<byte>() { 3, 2, 35, 36 };
            List<byte> listePostes_3 = new List<byte>() { 3, 2, 32, 33, 34, 36 };
            List<byte> listePostes_4 = new List<byte>() { 3, 2, 32, 33, 34, 36 };

            byte[] listeSexe = new byte[] { 0, 1 };

            foreach (byte sexe in listeSexe)
            {
                // Steps through 100, 90 and so on down to 0, which is eleven reputations per sex.
                // Each uses the band [reputation, reputation + 10], so 100 covers 100 to 110.
                for (int reputation = 100; reputation >= 0; reputation -= 10)
                {
                    int to = reputation + 10;
                    CompetitionNiveauMoyenPro n = RechercherCompetitionProNiveauMoyen(reputation, sexe);

                    // Each tier asks for the average monthly salary in the band, using that tier's
                    // level limits from the pro row and that tier's position list, then multiplies
                    // by 12 to get a yearly figure. The last tier uses lower bound 0 and upper
                    // bound Max_mauvais.
                    int salaire_1 = LibDAO.Contrats.Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(reputation, to, sexe, n.Min_star, n.Max_star, listePostes_1) * 12;
                    int salaire_2 = LibDAO.Contrats.Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(reputation, to, sexe, n.Min_bon, n.Max_bon, listePostes_2) * 12;
                    int salaire_3 = LibDAO.Contrats.Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(reputation, to, sexe, n.Min_remplacant, n.Max_remplacant, listePostes_3) * 12;
                    int salaire_4 = LibDAO.Contrats.Contrats_DAO.RechercherSalaireMensuelMoyenSelonReputation(reputation, to, sexe, 0d, n.Max_mauvais, listePostes_4) * 12;

                    // Writes the four yearly salaries back to the pro row for this reputation and
                    // sex.
                    DAO.UpdateSalaireAnnuelPro(reputation, sexe, salaire_1, salaire_2, salaire_3, salaire_4);
                }
            }
        }
    }
}
