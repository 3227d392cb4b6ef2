/*
 * Simulates the crowd at each home match, turns it into ticket, shop and bar revenue and running
 * costs, and drives stand works through a cycle of request, answer and start. Most members forward
 * straight to Salle_DAO. The rest change a SalleXML in memory and then persist its serialized
 * properties or attendance strings. For works, a request raises the pending flag and schedules one
 * of three answer events a week later. The three answer methods here each lower that flag, and
 * acceptance also charges the club and schedules the end-of-works event. Exceptions in the longer
 * methods are logged through Monitoring and not rethrown.
 */
using System;
using System.Linq;
using LibCONSTANTES.Equipes;
using LibCONSTANTES.Messageries;
using LibDAO.Equipes.Clubs;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibMETIER.Evenements;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Clubs.Salle;
using LibMETIER.Equipes.Salle;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;

namespace LibSVC.Equipes.Clubs
{
    // Salles : affluence des matchs, recettes et travaux des tribunes
    public static class Salle_SVC
    {
        /// <summary>
        /// Prefix of the context string passed to Monitoring.Exception in every catch block.
        /// </summary>
        private const string nomClasse = "Salle_SVC";
        /// <summary>
        /// The eight sides of each stand ring, visited in this order; each string must match the
        /// middle part of a Place property named Affluence_&lt;direction&gt;_&lt;ring&gt;.
        /// </summary>
        private static readonly string[] DIRECTIONS = { "nord", "sud", "est", "ouest", "sudEst", "sudOuest", "nordEst", "nordOuest" };


        /// <summary>
        /// Thin pass-throughs to Salle_DAO; changes made to a SalleXML in memory reach storage only
        /// through calls such as UpdateProprietes.
        /// </summary>
        public static SalleXML RechercherSalleParId(int id_salle) { return Salle_DAO.RechercherSalleParId(id_salle); }
        public static Salle_Affluence getDetailsAffluence(int id_match) { return Salle_DAO.getAffluenceDetailleeMatch(id_match); }
        public static bool getEnTravaux(int id_equipe, int id_salle) { return Salle_DAO.getEnTravaux(id_equipe, id_salle); }
        public static bool getEnDemandeTravaux(int id_equipe, int id_salle) { return Salle_DAO.getEnDemandeTravaux(id_equipe, id_salle); }
        public static void setEnTravaux(int id_equipe, int id_salle, bool en_travaux) { Salle_DAO.setEnTravaux(id_equipe, id_salle, en_travaux); }
        public static void UpdateProprietes(SalleXML salle) { Salle_DAO.UpdateProprietes(salle.IdEquipe, salle.IdSalle, salle.ProprietesStr); }
        public static void UpdateProprietes(int id_equipe, int id_salle, string proprietes) { Salle_DAO.UpdateProprietes(id_equipe, id_salle, proprietes); }
        public static void initSallesNouvelleSaison() { Salle_DAO.initSallesNouvelleSaison(); }
        public static void SupprimerTableAffluence() { Salle_DAO.SupprimerTableAffluence(); }

        /// <summary>
        /// Renames the object in memory first, then persists it, so the caller's instance and
        /// storage agree.
        /// </summary>
        public static void UpdateNomSalle(SalleXML salle, string nom)
        {
            salle.setStadiumName(nom);
            Salle_DAO.UpdateNomSalle(salle);
        }

        #region Affluence

        // Remplit chaque tribune construite selon la renommée des deux équipes, l'enjeu, le prix et le confort, puis enregistre l'affluence, les recettes et les dépenses du match
        public static SalleXML simuAffluence(int id_salle, int id_equipe_home, int id_equipe_away, byte type_competition, int id_competition, int id_match, DateTime date, CalendrierMatch cm)
        {
            // Declared outside the try so that whatever was found, even half-updated or null, is
            // returned after a logged exception.
            SalleXML salle = null;
            try
            {
                Equipe home = Equipes_SVC.RechercherEquipeParId(id_equipe_home);
                Equipe away = Equipes_SVC.RechercherEquipeParId(id_equipe_away);
                // La salle de l'équipe en mémoire, que la page de la salle affiche ; sinon celle de la base
                salle = home is EquipeClub && ((EquipeClub)home).Salle?.IdSalle == id_salle ? ((EquipeClub)home).Salle : Salle_DAO.RechercherSalleParId(id_salle);
                // With an unknown hall or team nothing is simulated and no money moves; the caller
                // gets the hall found, possibly null.
                if (salle == null || home == null || away == null) return salle;

                // Base demand shared by every stand: 0.3, plus 0.004 per home fame point and 0.002
                // per visitor fame point, 0.15 more for an elimination tie, and a random term in
                // [-0.05, 0.05). For example, fames 80 and 50 give 0.3 + 0.32 + 0.10 = 0.72 before
                // the random term.
                double attrait = 0.3 + 0.004 * home.Renomee + 0.002 * away.Renomee + (cm != null && Matchs.Matchs_SVC.EstCeUnMatchDElimination(id_competition, cm.IdPhase) ? 0.15 : 0) + (Partie_Memoire.random.NextDouble() - 0.5) / 10;
                Salle_Affluence detail = new Salle_Affluence(id_match, id_equipe_home, id_salle);
                int total = 0;

                // At most five rings are simulated even if the hall reports more, so up to 40
                // stands in all.
                for (int couronne = 1; couronne <= Math.Min(5, salle.getTribuneNbCouronne()); couronne++)
                {
                    foreach (string direction in DIRECTIONS)
                    {
                        // Stands not built, or under works, get 0, which still overwrites the
                        // previous match's figure below.
                        int affluence = 0;
                        if (salle.getEtatConstructionTribune(couronne, direction) && !salle.getEtatTravauxTribune(couronne, direction))
                        {
                            double prix = salle.getTribunePrix(couronne, direction);
                            // Each comfort point adds 0.02 and the price removes price/200, capped
                            // at 0.4 from a price of 80 upward. Continuing the example, comfort 3
                            // and price 40 give 0.72 + 0.06 - 0.20 = 0.58.
                            double taux = attrait + 0.02 * salle.getTribuneConfort(couronne, direction) - Math.Min(0.4, prix / 200);
                            // The rate is clamped to [0.05, 1], so a built stand never exceeds its
                            // capacity and never falls below 5%. At 0.58, 1000 seats give 580
                            // spectators (truncated) and 580 × 40 = 23200 in ticket revenue.
                            affluence = (int)(salle.getTribuneCapacite(couronne, direction) * Math.Max(0.05, Math.Min(1, taux)));
                            detail.Affluence.Recettes += affluence * prix;
                        }
                        salle.setAffluenceTribune(couronne, direction, affluence);
                        // Fills the matching Place property by reflection; if no property has that
                        // name, GetProperty returns null, the call throws, and the catch is
                        // reached with the rest of the match unrecorded.
                        typeof(Place).GetProperty("Affluence_" + direction + "_" + couronne).SetValue(detail.Affluence, affluence, null);
                        total += affluence;
                    }
                }
                detail.Affluence.TotalPlacesSalle = salle.getTribuneCapaciteTotale();

                if (salle.getNbBoutiques() > 0)
                {
                    // Units sold are truncated before being multiplied by the price: 5000
                    // spectators sell 50 shirts and 100 scarves.
                    detail.Boutique.Maillots = (int)(total * 0.01) * salle.getBoutiquesPrixMaillot();
                    detail.Boutique.Echarpes = (int)(total * 0.02) * salle.getBoutiquesPrixEcharpe();
                    detail.Boutique.Casquettes = (int)(total * 0.02) * salle.getBoutiquesPrixCasquette();
                    detail.Boutique.Ballons = (int)(total * 0.01) * salle.getBoutiquesPrixBallon();
                    // Costs are stored as negative amounts, here 500 per shop, and reach the bank
                    // with that sign.
                    detail.Entretien.Boutiques = -500 * salle.getNbBoutiques();
                }
                if (salle.getNbBuvettes() > 0)
                {
                    detail.Boutique.Sodas = (int)(total * 0.3) * salle.getBuvettePrixSoda();
                    detail.Boutique.Bieres = (int)(total * 0.25) * salle.getBuvettePrixBiere();
                    detail.Boutique.Sandwichs = (int)(total * 0.15) * salle.getBuvettePrixSandwich();
                    detail.Boutique.Frites = (int)(total * 0.15) * salle.getBuvettePrixFrites();
                    detail.Entretien.Buvettes = -500 * salle.getNbBuvettes();
                }
                // Hall upkeep is half a unit per seat of total capacity, whatever the crowd; 10000
                // seats cost 5000.
                detail.Entretien.Salle = -0.5 * detail.Affluence.TotalPlacesSalle;
                // Each animation costs its unit price times its range level, and only when it is
                // enabled.
                detail.Animation.Cheerleaders = salle.getAnimationCheerleaders() ? -1000 * salle.getAnimationGammeCheerleaders() : 0;
                detail.Animation.Mascotte = salle.getAnimationMascotte() ? -500 * salle.getAnimationGammeMascotte() : 0;
                detail.Animation.Speaker = salle.getAnimationSpeaker() ? -300 * salle.getAnimationGammeSpeaker() : 0;

                salle.setAffluenceNomAdversaire(away.NomCourtEquipe);
                // The opponent and the match count are set before the average is recomputed and
                // AffluenceStr is persisted, so the stored string includes this match.
                salle.incrementAffluenceNbMatch();
                salle.updateMoyenne();
                Salle_DAO.UpdateAffluence(id_equipe_home, id_salle, salle.AffluenceStr);
                Salle_DAO.InsererObjectSalleAffluence(detail);

                // Only club hosts have their bank and budget touched; other hosts still get their
                // attendance stored.
                if (home is EquipeClub)
                {
                    // Seven transactions per match, each tagged with the match id; the int casts
                    // drop fractions, such as half a unit of upkeep on an odd capacity.
                    Banque_SVC.addTransaction(id_equipe_home, Banque_CONSTANTES.TYPE_TRANSAC_AFFLUENCE_SALLE, date, (int)detail.Affluence.Recettes, true, id_match);
                    Banque_SVC.addTransaction(id_equipe_home, Banque_CONSTANTES.TYPE_TRANSAC_VENTES_BOUTIQUES, date, (int)detail.Boutique.BoutiquesRecettes, true, id_match);
                    Banque_SVC.addTransaction(id_equipe_home, Banque_CONSTANTES.TYPE_TRANSAC_VENTES_BUVETTES, date, (int)detail.Boutique.BuvettesRecettes, true, id_match);
                    Banque_SVC.addTransaction(id_equipe_home, Banque_CONSTANTES.TYPE_TRANSAC_COUT_ANIMATION, date, (int)detail.Animation.Depenses, true, id_match);
                    Banque_SVC.addTransaction(id_equipe_home, Banque_CONSTANTES.TYPE_TRANSAC_ENTRETIEN_SALLE, date, (int)detail.Entretien.Salle, true, id_match);
                    Banque_SVC.addTransaction(id_equipe_home, Banque_CONSTANTES.TYPE_TRANSAC_COUT_BOUTIQUES, date, (int)detail.Entretien.Boutiques, true, id_match);
                    Banque_SVC.addTransaction(id_equipe_home, Banque_CONSTANTES.TYPE_TRANSAC_COUT_BUVETTES, date, (int)detail.Entretien.Buvettes, true, id_match);
                    // The budget moves once by the match total, separately from the individual
                    // bank lines above.
                    Budgets_SVC.MiseAJourBudgetActuelEquipe(id_equipe_home, (int)detail.total_recettes);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("simuAffluence"));
            }
            return salle;
        }

        #endregion

        #region Travaux

        // Coût par place et durée en jours : la construction coûte plus que l'agrandissement, le confort renchérit
        public static int RechercherCoutAmeliorationSalle(SalleXML salle, int couronne, string direction, int densite, int nb_places, int confort)
        {
            // Added seats cost 400 plus 200 per target comfort point each, and every seat costs 50
            // per comfort point gained. For example, densite 1000, nb_places 1500, comfort 2 over
            // a current 1: 500 × 800 + 1500 × 50 = 475000.
            return Math.Max(0, nb_places - densite) * (400 + 200 * confort) + nb_places * 50 * Math.Max(0, confort - salle.getTribuneConfort(couronne, direction));
        }

        public static int RechercherTempsAmeliorationSalle(SalleXML salle, int couronne, string direction, int densite, int nb_places, int confort)
        {
            // Takes a week plus one day per full 100 seats changed, either way because of Abs,
            // plus three days per comfort point gained; the example above takes 7 + 5 + 3 = 15
            // days.
            return 7 + Math.Abs(nb_places - densite) / 100 + 3 * Math.Max(0, confort - salle.getTribuneConfort(couronne, direction));
        }

        public static int RechercherCoutConstructionSalle(SalleXML salle, int couronne, string direction, int nb_places, int max_places)
        {
            // Price per seat scales with the ring: 2000 seats in ring 3 cost 2000 × 600 × 3 =
            // 3600000, with seats capped at max_places.
            return Math.Min(nb_places, max_places) * 600 * couronne;
        }

        public static int RechercherTempsConstructionSalle(SalleXML salle, int couronne, string direction, int nb_places, int max_places)
        {
            // Integer division: 2000 seats take 30 + 40 = 70 days, and 49 seats add nothing.
            return 30 + Math.Min(nb_places, max_places) / 50;
        }

        // Demande d'agrandissement : les dirigeants répondent une semaine plus tard (acceptée, refusée ou budget insuffisant)
        public static void simuAgrandissementSalleDemande(int id_equipe, int id_salle, int nouveau_nb_places, int nb_places, int confort, int cout, bool demande_aide, int couronne, string direction, int temps)
        {
            // Enlargement passes nb_places as the capacity; construction below passes its own
            // capacite.
            DemanderDesTravaux(id_equipe, id_salle, cout, demande_aide, couronne, direction, temps, nb_places, confort);
        }

        public static void simuConstructionTribuneDemande(int id_equipe, int id_salle, int cout, bool demande_aide, int couronne, string direction, int temps, int capacite, int confort)
        {
            DemanderDesTravaux(id_equipe, id_salle, cout, demande_aide, couronne, direction, temps, capacite, confort);
        }

        // Arguments de l'évènement : équipe, couronne, coût, capacité, confort, durée, aide, -, salle, direction
        private static void DemanderDesTravaux(int id_equipe, int id_salle, int cout, bool demande_aide, int couronne, string direction, int temps, int capacite, int confort)
        {
            try
            {
                // The pending flag is raised before the outcome is drawn; the answer methods lower
                // it when their event fires.
                Salle_DAO.setEnDemandeDeTravaux(id_equipe, id_salle, true);
                // Avec l'aide demandée, la moitié du coût est à la charge de la ville, qui refuse une fois sur deux
                int cout_club = demande_aide ? cout / 2 : cout;
                FonctionEvenement reponse;
                // The refusal is drawn first, so a request with aid fails half the time before the
                // budget is compared. The budget is checked now, against the club's share only
                // (1001 with aid gives 500), and the accepted handler below debits without
                // checking again.
                if (demande_aide && Partie_Memoire.random.Next(2) == 0) reponse = new SimuAgrandissementSalleRefuse();
                else if (Budgets_SVC.GetBudgetActuelByIdEquipe(id_equipe) < cout_club) reponse = new SimuAgrandissementSalleBudgetInsufisant();
                else reponse = new SimuAgrandissementSalleAccepte();
                // The answer fires seven days after the current game date; the club's share, not
                // the full cost, travels as the cost, and the aid flag as 1 or 0.
                Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(7), reponse, id_equipe, couronne, cout_club, capacite, confort, temps, demande_aide ? 1 : 0, 0, id_salle, direction);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("DemanderDesTravaux"));
            }
        }

        // Travaux acceptés : le club paie, la tribune passe en travaux jusqu'à l'évènement de fin des travaux
        public static void simuAgrandissementSalleAccepte(int id_equipe, int couronne, int cout, int capacite, string direction, int confort, int temps, int demande_aide)
        {
            try
            {
                // Works on the team's in-memory hall; a missing team throws and is logged before
                // any money moves.
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
                SalleXML salle = equipe.Salle;
                // Budget and bank are both debited by the same negative amount.
                Budgets_SVC.MiseAJourBudgetActuelEquipe(equipe, -cout);
                Banque_SVC.addTransaction(id_equipe, Banque_CONSTANTES.TYPE_TRANSAC_TRAVAUX_SALLE, Partie_Memoire.DateActuelle, -cout, true);
                // These stand changes persist only through the UpdateProprietes call further down.
                salle.setEtatTravauxTribune(couronne, direction, true);
                salle.setTempsTravauxTribune(couronne, direction, temps);
                salle.setDateDebutTravauxTribune(couronne, direction, Partie_Memoire.DateActuelle);
                // The pending flag is lowered before the hall is marked as under works.
                Salle_DAO.setEnDemandeDeTravaux(id_equipe, salle.IdSalle, false);
                setEnTravaux(id_equipe, salle.IdSalle, true);
                UpdateProprietes(salle);
                // End of works fires after temps days and carries the target capacity and comfort;
                // the cost and aid slots are sent as 0.
                Evenements_SVC.AjouterEvenement(0, Partie_Memoire.DateActuelle.AddDays(temps), new FinDesTravaux(), id_equipe, couronne, 0, capacite, confort, 0, 0, 0, 0, direction);
                Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_26"), Messagerie_CONSTANTES.TYPE_MESSAGE_26, cout, id_equipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("simuAgrandissementSalleAccepte"));
            }
        }

        public static void simuAgrandissementSalleRefuse(int id_equipe, int id_salle)
        {
            // Refusal and lack of budget only lower the pending flag and mail the player; nothing
            // is charged.
            Salle_DAO.setEnDemandeDeTravaux(id_equipe, id_salle, false);
            Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_27"), Messagerie_CONSTANTES.TYPE_MESSAGE_27, 0, id_equipe);
        }

        public static void simuAgrandissementSalleBudgetInsufisant(int id_equipe, int id_salle, int cout)
        {
            Salle_DAO.setEnDemandeDeTravaux(id_equipe, id_salle, false);
            // The mail carries the cost that was too high for the budget.
            Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT"), LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_30"), Messagerie_CONSTANTES.TYPE_MESSAGE_30, cout, id_equipe);
        }

        #endregion
    }
}
