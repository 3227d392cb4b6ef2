/*
 * Decides when clubs may sign, renew or trade players under a competition's recruitment periods,
 * and builds those periods from per-competition templates. The checks read a PeriodeRecrutement's
 * overall cap (LimitesNbJoueurs, where 255 means no cap), its per-type caps
 * (LimitesContratsPossibles) and its uncapped types (TypesDeContratsSansLimites), and compare them
 * with contract counts from Contrats_DAO. The RechercherQuand... methods scan a competition's
 * period list and return the date an action opens, measured against Partie_Memoire.DateActuelle.
 * GenererLesPeriodesDeRecrutementTheoriquesManquantes adds default templates where a competition
 * has none. GenererLesPeriodesDeRecrutementExactes then turns templates into dated periods through
 * GetDateFromRules, so a competition without templates gets no periods. State lives in the
 * competition objects and the database.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;
using LibDAO.Competitions.Regles;
using LibDAO.Contrats;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibBDD;
using LibCONSTANTES.Contrats;
using LibSVC.Calendriers;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibTRANSVERSE.Helper;

namespace LibSVC.Competitions.Regles
{
    /// <summary>
    /// Holds no state of its own: every member is static and works on objects passed in or fetched
    /// through DAO and service calls.
    /// </summary>
    public class PeriodesRecrutement_SVC
    {
        /// <summary>
        /// Placed before the method name in every Monitoring.Exception message written by this
        /// class.
        /// </summary>
        private const string nomClasse = "PeriodesRecrutement_SVC";

        /// <summary>
        /// Passes straight through to the DAO; no filtering or date check happens here.
        /// </summary>
        public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutementDeLaCompetition(int id_competition)
        {
            return PeriodesRecrutement_DAO.RechercherLesPeriodesDeRecrutement(id_competition);
        }

        /// <summary>
        /// Today is the date held in Partie_Memoire.DateActuelle, the same date every other check
        /// in this class uses.
        /// </summary>
        public static List<PeriodeRecrutement> RechercherLesPeriodesDeRecrutementQuiDebutentAujourdhui()
        {
            return PeriodesRecrutement_DAO.RechercherLesPeriodesDeRecrutementQuiDebutentACetteDate(Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Gives 255 when the type is in the uncapped list or the period has no per-type table, 0
        /// when the table exists but lacks the type, otherwise the table's value. Example: with
        /// table {3: 2}, asking for type 3 gives 2 and asking for type 5 gives 0.
        /// </summary>
        public static int RechercherLeNombreDeJoueursAutorisePourCeTypeDeContrat(PeriodeRecrutement periode, byte type_contrat)
        {
            var retour = 255;
            // The uncapped list is checked first, so a type listed there wins even when the table
            // gives it a smaller number.
            if (periode.TypesDeContratsSansLimites != null && periode.TypesDeContratsSansLimites.Contains(type_contrat))
                retour = 255;
            else if (periode.LimitesContratsPossibles == null)
            {
                retour = 255;
            }
            else
            {
                // A type missing from a non-null table is allowed zero players rather than being
                // treated as unlimited.
                retour = !periode.LimitesContratsPossibles.ContainsKey(type_contrat) ? 0 : periode.LimitesContratsPossibles[type_contrat];
            }
            return retour;
        }

        public static byte EstCeQueLEquipePeutFaireSignerCeContrat(EquipeClub equipe, Joueur joueur, ContratJoueur contrat)
        {
            byte retour = 0;

            var competition_equipe = equipe.ChampionnatId;
            // A ChampionnatId of 0 means there are no competition rules to apply, so the signing
            // is not blocked.
            if (competition_equipe == 0) return 0;

            // This test runs before any period lookup, so it applies even outside every period.
            // The cast relies on contracts of this type being ContratJoueurPigisteMedical objects.
            if (contrat.TypeContrat == (byte) TypeContrat.PigisteMedical)
            {
                var contrat_joueur = Contrats_DAO.RechercherLePigisteMedicalDeCeJoueur(((ContratJoueurPigisteMedical) contrat).IdJoueurBlesse);
                if (contrat_joueur != null)
                {
                    return 1;
                }
            }

            var competition = Competitions_SVC.RechercherCompetitionParId(competition_equipe);
            // The period is found from the contract's start date, not from today, so a contract
            // starting later is judged by the period in force at that time.
            var periode = competition.Regles.RechercherPeriodeEnCours(contrat.DateDebutContrat);
            // The order of the tests sets precedence. No period gives 0. Next, an own player under
            // Renouvellement 1 gives 4 before any count is read. Then the overall cap is tested,
            // then the per-type cap.
            if (periode == null)
            {
                retour = 0;
            }
            else if (equipe.IdEquipe == joueur.EtatCivil.IdEquipe && (periode.Renouvellement == 1))
                retour = 4;
            else if (periode.LimitesNbJoueurs != 255 && Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(equipe.IdEquipe, periode.DateDebutSignature, periode.DateFin) >= periode.LimitesNbJoueurs && (periode.TypesDeContratsSansLimites == null || !periode.TypesDeContratsSansLimites.Contains(contrat.TypeContrat)))
            {
                // The overall count covers every contract the team signed between
                // DateDebutSignature and DateFin. The test is skipped when the cap is 255 or the
                // contract's type is uncapped. Example: cap 2, two already signed, type not
                // uncapped, so the result is 2.
                retour = 2;
            }
            else
            {
                // Reached only while overall room remains. A null per-type table, or an uncapped
                // type, means the contract is allowed.
                if (periode.LimitesContratsPossibles == null || periode.TypesDeContratsSansLimites.Contains(contrat.TypeContrat)) return 0;
                if (!periode.LimitesContratsPossibles.ContainsKey(contrat.TypeContrat)) return 3;
                var nb_joueur_autorise = periode.LimitesContratsPossibles[contrat.TypeContrat];
                // A per-type value of 255 means no cap, so no count is queried.
                if (nb_joueur_autorise == 255) return 0;
                // Unlike the overall count, this one is filtered by contract type. Example: limit
                // 1 with one contract of this type already signed gives 1 < 1 false, so the result
                // is 3.
                var nb_contrats_deja_signes = Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(equipe.IdEquipe, periode.DateDebutSignature, periode.DateFin, contrat.TypeContrat);
                if (nb_contrats_deja_signes < nb_joueur_autorise) return 0;
                return 3;
            }

            return retour;
        }

        public static bool EstCeQueJePeuxEnvoyerUnContratACeJoueur(Joueur joueur, PeriodeRecrutement periode, EquipeClub monEquipe)
        {
            if (monEquipe.ChampionnatId == 0) return true;
            if (periode == null)
            {
                return true;
            }
            if (monEquipe.IdEquipe == joueur.EtatCivil.IdEquipe && (periode.Renouvellement == 1))
                return false;
            else if (periode.LimitesNbJoueurs != 255 && !(Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(monEquipe.IdEquipe, periode.DateDebutSignature, periode.DateFin) < periode.LimitesNbJoueurs))
            {
                return false;
            }
            else
            {
                // A null per-type table, or a non-empty uncapped list, lets the offer through
                // without further tests.
                if (periode.LimitesContratsPossibles == null || periode.TypesDeContratsSansLimites.Count>0) return true;
                // Three alternatives are combined: a set cap with some uncapped type or some
                // positive per-type limit; a cap of 255 with no uncapped types; or a set cap with
                // a non-empty uncapped list. The result is false only when a cap is set, no type
                // is uncapped and no per-type limit is above zero, that is, when the period leaves
                // no contract type open.
                var joueur_pris_en_compte_dans_au_moins_un_type = (periode.LimitesNbJoueurs != 255 &&
                                                                    ((periode.TypesDeContratsSansLimites != null &&
                                                                      periode.TypesDeContratsSansLimites.Count > 0)||
                                                                     (periode.LimitesContratsPossibles != null && periode.LimitesContratsPossibles.Count((u) => u.Value > 0) > 0)))
                                                                  || periode.LimitesNbJoueurs == 255 && (periode.TypesDeContratsSansLimites == null || periode.TypesDeContratsSansLimites.Count <= 0)
                                                                  || periode.LimitesNbJoueurs != 255 &&periode.TypesDeContratsSansLimites != null && periode.TypesDeContratsSansLimites.Count > 0;
                if (joueur_pris_en_compte_dans_au_moins_un_type) return true;

                return false;
            }
        }

        /// <summary>
        /// Returns the signature start of the first Trades==1 period covering today. Failing that,
        /// it returns the first Trades==1 period in list order, moved a year ahead if that period
        /// has ended. With no such period, or a null competition, it returns today. List order, not
        /// date order, picks the period.
        /// </summary>
        public static DateTime RechercherQuandLesTradesSerontAutorises(Competition competition)
        {
            if (competition != null)
            {
                // A period counts as current when DateDebutSignature <= today < DateFin; the
                // window starts at signatures, not at negotiations.
                var periode_trade_en_cours = competition.Regles.ListePeriodesRecrutement.Where((u) => u.DateDebutSignature <= Partie_Memoire.DateActuelle && u.DateFin > Partie_Memoire.DateActuelle && u.Trades == 1).FirstOrDefault();
                if (periode_trade_en_cours != null) return periode_trade_en_cours.DateDebutSignature;
                periode_trade_en_cours = competition.Regles.ListePeriodesRecrutement.Where((u) => u.Trades == 1).FirstOrDefault();
                if (periode_trade_en_cours != null)
                {
                    // An ended period is projected onto the same calendar dates one year later
                    // instead of being searched again.
                    if (periode_trade_en_cours.DateFin < Partie_Memoire.DateActuelle) return periode_trade_en_cours.DateDebutSignature.AddYears(1);
                    return periode_trade_en_cours.DateDebutSignature;
                }
                return Partie_Memoire.DateActuelle;
            }
            return Partie_Memoire.DateActuelle;
        }
        /// <summary>
        /// Uses the same search shape as for trades but returns DateDebutNegociations. It keeps
        /// only periods that let some contract through: a cap of 255, or a set cap with an uncapped
        /// type or a positive per-type limit. A current period answers only while the team's signed
        /// count is below its cap. Otherwise the first qualifying period in the list answers, and
        /// that may be the same period.
        /// </summary>
        public static DateTime RechercherQuandLesSignaturesSerontAutorisees(Competition competition, EquipeClub equipe)
        {
            if (competition != null)
            {
                var periode_signatures_en_cours = competition.Regles.ListePeriodesRecrutement.Where((u) => (u.DateDebutSignature <= Partie_Memoire.DateActuelle && u.DateFin > Partie_Memoire.DateActuelle) && 
                    ((u.LimitesNbJoueurs != 255 && ((u.TypesDeContratsSansLimites != null && u.TypesDeContratsSansLimites.Count > 0) || (u.LimitesContratsPossibles != null && u.LimitesContratsPossibles.Count(v => v.Value > 0) > 0))) ||
                    (u.LimitesNbJoueurs == 255))).FirstOrDefault();
                if (periode_signatures_en_cours != null)
                {
                    if (periode_signatures_en_cours.DateFin > Partie_Memoire.DateActuelle)
                    {
                        // This count covers all contract types, as in the signing check, so
                        // per-type caps play no part here.
                        var  nbContrats = LibDAO.Contrats.Contrats_DAO.RechercherLeNombreDeContratsDejaSignes(equipe.IdEquipe,
                            periode_signatures_en_cours.DateDebutSignature, periode_signatures_en_cours.DateFin);
                        if (periode_signatures_en_cours.LimitesNbJoueurs == 255 ||
                            nbContrats < periode_signatures_en_cours.LimitesNbJoueurs) return periode_signatures_en_cours.DateDebutNegociations;
                    }
                    else return periode_signatures_en_cours.DateDebutNegociations;
                }

                        // No team count is made on this fallback; only the one-year shift is
                        // applied to an ended period.
                        periode_signatures_en_cours = competition.Regles.ListePeriodesRecrutement.Where((u) => (u.LimitesNbJoueurs != 255 && ((u.TypesDeContratsSansLimites != null && u.TypesDeContratsSansLimites.Count > 0) || (u.LimitesContratsPossibles != null && u.LimitesContratsPossibles.Count(v => v.Value > 0) > 0))) ||
                            (u.LimitesNbJoueurs == 255)).FirstOrDefault();

                        if (periode_signatures_en_cours != null)
                        {
                            if (periode_signatures_en_cours.DateFin < Partie_Memoire.DateActuelle) return periode_signatures_en_cours.DateDebutNegociations.AddYears(1);
                            return periode_signatures_en_cours.DateDebutNegociations;
                        }
                        return Partie_Memoire.DateActuelle;
            }
            else return Partie_Memoire.DateActuelle;
        }
        /// <summary>
        /// Follows the same pattern with periods whose Renouvellement is 0, the value under which
        /// EstCeQueJePeuxRenouvelerCeJoueur allows renewals. No team count is involved.
        /// </summary>
        public static DateTime RechercherQuandLesRenouvellementsSerontAutorises(Competition competition)
        {
            if (competition != null)
            {
                var periode_signatures_en_cours = competition.Regles.ListePeriodesRecrutement.Where((u) => u.DateDebutSignature <= Partie_Memoire.DateActuelle && u.DateFin > Partie_Memoire.DateActuelle && u.Renouvellement == 0).FirstOrDefault();
                if (periode_signatures_en_cours != null) return periode_signatures_en_cours.DateDebutNegociations;
                        periode_signatures_en_cours = competition.Regles.ListePeriodesRecrutement.Where((u) => u.Renouvellement == 0).FirstOrDefault();
                        if (periode_signatures_en_cours != null)
                        {
                            if (periode_signatures_en_cours.DateFin < Partie_Memoire.DateActuelle) return periode_signatures_en_cours.DateDebutNegociations.AddYears(1);
                            return periode_signatures_en_cours.DateDebutNegociations;
                        }
                        return Partie_Memoire.DateActuelle;
            }
            else return Partie_Memoire.DateActuelle;
        }

        /// <summary>
        /// Renewal is allowed when there is no period or Renouvellement is 0. The value 1 blocks
        /// it, just as it yields 4 in the signing check and false in the offer check.
        /// </summary>
        public static bool EstCeQueJePeuxRenouvelerCeJoueur(Joueur _joueur, PeriodeRecrutement periode)
        {
            return periode == null || periode.Renouvellement == 0;
        }

        /// <summary>
        /// Builds one localized line: an optional date range, the limits for the four recruitment
        /// types, then renewal and trade notes joined with ", ". In the date template, #d1 takes
        /// DateDebutNegociations and #d2 takes DateFin, both in the current culture's short date
        /// format.
        /// </summary>
        public static string RechercherLaDescriptionDeLaPeriode(PeriodeRecrutement periodeRecrutement, bool afficher_dates=true)
        {
            StringBuilder retour = new StringBuilder();
            if (afficher_dates)
            {
            retour.Append(Localisation.GetStringFromResources("RECRUIT_DATES_STR").Replace("#d2", periodeRecrutement.DateFin.ToString("d", CultureInfo.CurrentCulture)).Replace("#d1", periodeRecrutement.DateDebutNegociations.ToString("d", CultureInfo.CurrentCulture)) + Localisation.GetColon());
            }
            // This suffix comes from Design_SVC.RechercherStringSexe for the competition's Sexe
            // and is appended to the CONTRACT_LIMIT_1 and CONTRACT_LIMIT_X keys. It is empty when
            // IdCompetition is 0, so the base keys are used, and every suffixed key must exist in
            // the resources.
            var femme = periodeRecrutement.IdCompetition > 0 ? Design_SVC.RechercherStringSexe(Competitions_SVC.RechercherCompetitionParId(periodeRecrutement.IdCompetition).Sexe) : string.Empty;
            switch(periodeRecrutement.TypePeriode)
            {
                case (byte)TypePeriodeRecrutement.Signatures:
                case (byte)TypePeriodeRecrutement.RecrutementEstival:
                case (byte)TypePeriodeRecrutement.RecrutementHivernal:
                case (byte)TypePeriodeRecrutement.RecrutementExceptionnel:
                    {
            // A period with no overall cap and no per-type table gets only the no-limit text.
            // Every other combination goes through AjouterLesLimites.
            if (periodeRecrutement.LimitesNbJoueurs == 255)
            {
                if (periodeRecrutement.LimitesContratsPossibles == null)
                {
                    retour.Append(Localisation.GetStringFromResources("RECRUIT_NO_LIMIT"));
                }
                else
                {
                    AjouterLesLimites(ref retour, femme, periodeRecrutement);
                }
            }
            else
            {
                AjouterLesLimites(ref retour, femme, periodeRecrutement);
            }
            }
                    break;
                // Other period types add no limit text and are logged, but the renewal and trade
                // notes are still appended after them.
                default:
                    Monitoring.Exception(null,"typePeriode missing : "+periodeRecrutement.TypePeriode);
                    break;
            }

            switch (periodeRecrutement.Renouvellement)
            {
                // SignaturesSeulement, and any Renouvellement value not listed, add nothing.
                case (byte)TypeRenouvellementPossible.SignaturesSeulement:
                    break;
                case (byte)TypeRenouvellementPossible.SeulementRenouvellements:
                    retour.Append(", " + Localisation.GetStringFromResources("CONTRACT_LIMIT_RENEW_NOT_POSSIBLE"));
                    break;
            }


            switch (periodeRecrutement.Trades)
            {
                // Only a Trades value of 1 adds a note; other values add nothing.
                case 1:
                    retour.Append(", " + Localisation.GetStringFromResources("CONTRACT_LIMIT_TRADES"));
                    break;
                case 0:
                    break;
            }

            return retour.ToString();
        }

        /// <summary>
        /// Appends up to three parts. First come the uncapped type names followed by the no-limit
        /// label. Next the overall cap is written, using CONTRACT_LIMIT_1 for 1, the no-limit label
        /// for 255, or else CONTRACT_LIMIT_X with #nb replaced. Last comes the per-type table,
        /// grouped by limit.
        /// </summary>
        private static void AjouterLesLimites(ref StringBuilder retour, string femme, PeriodeRecrutement periodeRecrutement)
        {
            if (periodeRecrutement.TypesDeContratsSansLimites != null)
            {
                for (var j = 0; j < periodeRecrutement.TypesDeContratsSansLimites.Count; j++)
                {
                    // Type names are joined with ", " and get no separator before the first.
                    retour.Append((j > 0 ? ", " : "") + Contrats_SVC.RechercherLeNomDuTypeDeContrat(periodeRecrutement.TypesDeContratsSansLimites[j]));
                }
            }

            if (periodeRecrutement.TypesDeContratsSansLimites != null && periodeRecrutement.TypesDeContratsSansLimites.Count > 0)
            {
                retour.Append(" " + Localisation.GetStringFromResources("RECRUIT_TYPE_CONTRACT_NO_LIMIT") + ", ");
                // The CONTRACT_LIMIT_OTHER prefix marks the cap as applying to the remaining
                // types; the prefix is left out when the cap is 255.
                if (periodeRecrutement.LimitesNbJoueurs != 255)
                {
                    retour.Append(Localisation.GetStringFromResources("CONTRACT_LIMIT_OTHER"));
                        if (periodeRecrutement.LimitesNbJoueurs == 1)
                        {
                            retour.Append(Localisation.GetColon() + Localisation.GetStringFromResources("CONTRACT_LIMIT_1" + femme));
                    }
                    else if (periodeRecrutement.LimitesNbJoueurs == 255)
                    {
                        retour.Append(Localisation.GetColon() + Localisation.GetStringFromResources("RECRUIT_TYPE_CONTRACT_NO_LIMIT"));
                    }
                    else
                    {
                        retour.Append(Localisation.GetColon() + Localisation.GetStringFromResources("CONTRACT_LIMIT_X" + femme).Replace("#nb", periodeRecrutement.LimitesNbJoueurs.ToString()));
                    }
                 }
            }
            else
            {
                // With no uncapped types listed, the cap text is written without the prefix or a
                // colon.
                if (periodeRecrutement.LimitesNbJoueurs == 1)
                {
                    retour.Append(Localisation.GetStringFromResources("CONTRACT_LIMIT_1" + femme));
                }
                else if(periodeRecrutement.LimitesNbJoueurs == 255)
                {
                    retour.Append(Localisation.GetStringFromResources("RECRUIT_TYPE_CONTRACT_NO_LIMIT"));
                }
                else
                {
                    retour.Append(Localisation.GetStringFromResources("CONTRACT_LIMIT_X" + femme ).Replace("#nb", periodeRecrutement.LimitesNbJoueurs.ToString()));
                }
            }

            if (periodeRecrutement.LimitesContratsPossibles != null && periodeRecrutement.LimitesContratsPossibles.Count > 0)
            {
                // Parentheses wrap the per-type part only when uncapped types were written before
                // it.
                if (periodeRecrutement.TypesDeContratsSansLimites.Count > 0) retour.Append(" (");
                // Groups the per-type entries by limit value and orders the groups from the
                // largest limit down. Example: {A:2, B:2, C:1} gives "A, B" with the X text for 2,
                // then "; ", then "C" with the text for 1. Order inside a group follows dictionary
                // enumeration.
                var liste_nbjoueurs_contratsautorises =
                    (from u in periodeRecrutement.LimitesContratsPossibles
                     group u by u.Value
                     into j
                     select new
                     {
                         nbjoueurs = j.Key,
                         limites = j.Select(u => u).ToList()
                     }).OrderByDescending((u) => u.nbjoueurs).Select((u) => u).ToList();

                for (var i = 0; i < liste_nbjoueurs_contratsautorises.Count; i++)
                {
                    for (var j = 0; j < liste_nbjoueurs_contratsautorises[i].limites.Count; j++)
                    {
                        retour.Append((j > 0 ? ", " : "") +
                                 Contrats_SVC.RechercherLeNomDuTypeDeContrat(liste_nbjoueurs_contratsautorises[i].limites[j].Key));
                    }

                    if (liste_nbjoueurs_contratsautorises[i].nbjoueurs == 1)
                    {
                        retour.Append(Localisation.GetColon() + Localisation.GetStringFromResources("CONTRACT_LIMIT_1" + femme));
            }
                    else if (liste_nbjoueurs_contratsautorises[i].nbjoueurs == 255)
                    {
                        retour.Append(Localisation.GetColon() + Localisation.GetStringFromResources("RECRUIT_TYPE_CONTRACT_NO_LIMIT"));
                    }
            else
            {
                        retour.Append(Localisation.GetColon() + Localisation.GetStringFromResources("CONTRACT_LIMIT_X" + femme).Replace("#nb", liste_nbjoueurs_contratsautorises[i].nbjoueurs.ToString()));
                    }

                    // Group separator placed between groups only, never after the last.
                    if (i < liste_nbjoueurs_contratsautorises.Count - 1)
                    {
                        retour.Append("; ");
                    }
                }

                if (periodeRecrutement.TypesDeContratsSansLimites.Count > 0) retour.Append(")");
            }
        }

        /// <summary>
        /// Generates periods for every competition returned by CompetitionsClubs_SVC inside one
        /// database transaction, committed after the loop. The per-competition method catches and
        /// logs its own exceptions, so one failing competition stops neither the loop nor the
        /// commit.
        /// </summary>
        public static void GenererLesPeriodesDeRecrutementExactes()
        {
            var transaction = Connexion_Bdd.CommencerTransaction();
            var clubs = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);
            for (var i = 0; i < clubs.Count; i++)
            {
                GenererLesPeriodesDeRecrutementExactesPourLaCompetition(clubs[i]);
            }
            Connexion_Bdd.CommiterTransaction(transaction);
        }

        /// <summary>
        /// Permet de générer les périodes de recrutement exactes pour la competition
        /// Utilise pour cela les périodes de recrutement génériques de la compétition
        /// </summary>
        /// <param name="competition"></param>
        private static void GenererLesPeriodesDeRecrutementExactesPourLaCompetition(Competition competition)
        {
            try
            {
                // Starts at today and anchors every GetDateFromRules call below.
                var date_debut_saison = Partie_Memoire.DateActuelle;
                // Collects the newly built periods; they join the competition's list and are
                // persisted together at the end.
                var liste_type_recrutement_deja_ajoutee = new List<PeriodeRecrutement>();
                // On first generation, templates are dated from today; in the other branch
                // existing periods are re-dated from today.
                if (competition.Regles.ListePeriodesRecrutement.Count == 0)
                {
                    // Each template's Id is stored as IdPeriodeTheorique, which the other branch
                    // uses to find a period's template again.
                    for (var i = 0; i < competition.Regles.ListePeriodesRecrutementTheoriques.Count; i++)
                    {
                            var date_debut_negociations =
                                GetDateFromRules(
                                    competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                        .TypeDateDebutNegociations,
                                    competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                        .DateDebutNegociations, competition, date_debut_saison);
                        var date_debut_signatures =
                            GetDateFromRules(
                                competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                    .TypeDateDebutSignature,
                                competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                    .DateDebutSignature, competition, date_debut_saison);
                        var date_fin_periode =
                            GetDateFromRules(
                                competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                    .TypeDateFin,
                                competition.Regles.ListePeriodesRecrutementTheoriques[i
                                    ].DateFin, competition, date_debut_saison);
                        var periode = new PeriodeRecrutement(competition.Id,
                                competition.Regles.ListePeriodesRecrutementTheoriques[i].Id, date_debut_negociations,
                                date_debut_signatures,
                                date_fin_periode
                                , competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesContratsPossibles
                                , competition.Regles.ListePeriodesRecrutementTheoriques[i].TypesDeContratsSansLimites
                                , competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesNbJoueurs,
                                competition.Regles.ListePeriodesRecrutementTheoriques[i].Renouvellement, 255,
                            competition.Regles.ListePeriodesRecrutementTheoriques[i].Trades,competition.Regles.ListePeriodesRecrutementTheoriques[i].TypePeriode);
                        liste_type_recrutement_deja_ajoutee.Add(periode);
                    }
                    // Moves the anchor one year ahead, so the shared loop below dates the
                    // following season; a first run therefore yields two periods per template.
                    date_debut_saison = date_debut_saison.AddYears(1);
                }
                else
                {
                    for (var i = 0; i < competition.Regles.ListePeriodesRecrutement.Count; i++)
                    {
                        // Periods whose template is no longer found keep their dates and are not
                        // persisted again.
                        var regle =
                            competition.Regles.ListePeriodesRecrutementTheoriques.Where(
                                (u) => u.Id == competition.Regles.ListePeriodesRecrutement[i].IdPeriodeTheorique).FirstOrDefault();
                        if (regle != null)
                        {
                            competition.Regles.ListePeriodesRecrutement[i].DateDebutNegociations =
                                                            GetDateFromRules(regle.TypeDateDebutNegociations,
                                                            regle.DateDebutNegociations,
                                                            competition, date_debut_saison);
                            competition.Regles.ListePeriodesRecrutement[i].DateDebutSignature =
                                GetDateFromRules(regle.TypeDateDebutSignature,
                                regle.DateDebutSignature, competition, date_debut_saison);
                            competition.Regles.ListePeriodesRecrutement[i].DateFin =
                                GetDateFromRules(regle.TypeDateFin,
                                regle.DateFin,
                                competition, date_debut_saison);

                            // Re-dated periods are saved one at a time here; new periods are saved
                            // only in the final loop.
                            PeriodesRecrutement_DAO.PeristerPeriodeRecrutement(
                                            competition.Regles.ListePeriodesRecrutement[i]);
                        }
                    }
                    date_debut_saison = date_debut_saison.AddYears(1);
                }

                // Runs in both branches, so each call adds one new period per template, dated a
                // year after today.
                for (var i = 0; i < competition.Regles.ListePeriodesRecrutementTheoriques.Count; i++)
                {
                        var date_debut_negociations =
                            GetDateFromRules(
                                competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                    .TypeDateDebutNegociations,
                                competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                    .DateDebutNegociations, competition, date_debut_saison);
                    var date_debut_signatures =
                        GetDateFromRules(
                            competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                .TypeDateDebutSignature,
                            competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                .DateDebutSignature, competition, date_debut_saison);
                    var date_fin_periode =
                        GetDateFromRules(
                            competition.Regles.ListePeriodesRecrutementTheoriques[i]
                                .TypeDateFin,
                            competition.Regles.ListePeriodesRecrutementTheoriques[i].DateFin, competition, date_debut_saison);
                    var periode = new PeriodeRecrutement(competition.Id,
                            competition.Regles.ListePeriodesRecrutementTheoriques[i].Id, date_debut_negociations,
                            date_debut_signatures,
                            date_fin_periode
                            , competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesContratsPossibles
                            , competition.Regles.ListePeriodesRecrutementTheoriques[i].TypesDeContratsSansLimites
                            , competition.Regles.ListePeriodesRecrutementTheoriques[i].LimitesNbJoueurs,
                            competition.Regles.ListePeriodesRecrutementTheoriques[i].Renouvellement, 255,
                        competition.Regles.ListePeriodesRecrutementTheoriques[i].Trades,
                        competition.Regles.ListePeriodesRecrutementTheoriques[i].TypePeriode);
                    liste_type_recrutement_deja_ajoutee.Add(periode);
                }


                // Each new period goes into the in-memory rules and into the database, keeping
                // both in step.
                for (var i = 0; i < liste_type_recrutement_deja_ajoutee.Count; i++)
                        {
                    competition.Regles.ListePeriodesRecrutement.Add(liste_type_recrutement_deja_ajoutee[i]);
                    PeriodesRecrutement_DAO.PeristerPeriodeRecrutement(liste_type_recrutement_deja_ajoutee[i]);
                }
            }
            catch (Exception exception)
            {
                // The error is logged and swallowed, and periods persisted before the failure stay
                // inside the caller's transaction.
                Monitoring.Exception(exception,
                    nomClasse + " > " +
                    MethodInfoHelper.GetCurrentMethod("GenererLesPeriodesDeRecrutementExactesPourLaCompetition"));
            }
        }

        /// <summary>
        /// Turns a template date rule into a date. Type 0 reads "day;month"; types 1 and 2 read
        /// "pj;idc;days" as an offset from a match. Any other type, a wrong field count, a failed
        /// parse, no match found, or an exception falls back to date_debut_saison.
        /// </summary>
        private static DateTime GetDateFromRules(byte type_date, string dateRules,
            Competition competition, DateTime date_debut_saison)
        {

            try
            {
                switch (type_date)
                {
                    case 0: //fixe
                        {
                                var split = dateRules.Split(';');
                                if (split.Length == 2)
                                {
                                    var day = 0;
                                    var mon = 0;
                                    if (int.TryParse(split[0], out day) && int.TryParse(split[1], out mon))
                                    {
                                // Uses the anchor's year and time of day. An impossible day/month
                                // pair throws and falls back through the catch. Example: with the
                                // anchor on day 15 of month 8, rule "1;7" gives day 1 of month 7
                                // of that year, which is earlier, so it moves a year on. The
                                // result is never before the anchor.
                                var date = new DateTime(date_debut_saison.Year, mon, day, date_debut_saison.Hour, date_debut_saison.Minute, date_debut_saison.Second);
                                        if (date < date_debut_saison)
                                            date = date.AddYears(1);
                                return date;
                                    }
                                }
                        }
                        break;
                    case 1: //date du match x de la competition y+ xx jours
                        {
                            var split = dateRules.Split(';');
                            if (split.Length == 3)
                            {
                                var idc = 0;
                                var pj = 0;
                                var day = 0;
                                if (int.TryParse(split[0], out pj) && int.TryParse(split[1], out idc) && int.TryParse(split[2], out day))
                                {
                                    // The first number goes in as pj and the second as idc,
                                    // alongside competition.Id. The latest returned match is
                                    // taken, and the third number is added in days.
                                    var date = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, pj, idc)
                                        .OrderByDescending(u => u.DateDuMatch).FirstOrDefault();
                                    if (date != null)
                                        return date.DateDuMatch.AddDays(day);
                                }
                            }
                        }
                        break;
                    case 2: //date du match x de la competition y- xx jours
                        {
                            var split = dateRules.Split(';');
                            if (split.Length == 3)
                            {
                                var idc = 0;
                                var pj = 0;
                                var day = 0;
                                if (int.TryParse(split[0], out pj) && int.TryParse(split[1], out idc) && int.TryParse(split[2], out day))
                                {
                                    // Same lookup as type 1, but the days are subtracted from the
                                    // latest match date.
                                    var date = Calendrier_SVC.RechercherMatchParChampionnat(competition.Id, pj, idc).OrderByDescending(u => u.DateDuMatch).FirstOrDefault();
                                    if (date != null)
                                        return date.DateDuMatch.AddDays(-day);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetDateFromRules"));
            }
            return date_debut_saison;
        }

        /// <summary>
        /// The per-competition method catches its own errors, so this catch only sees failures from
        /// fetching the list. No transaction wraps these writes.
        /// </summary>
        public static void GenererLesPeriodesDeRecrutementTheoriquesManquantes()
        {
            try
            {
                var competitions = CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);
                for (var i = 0; i < competitions.Count; i++)
                {
                    GenererLesPeriodesDeRecrutementTheoriesManquantesPourLaCompetition(competitions[i]);
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererLesPeriodesDeRecrutementTheoriquesManquantes"));
            }
        }

        public static void GenererLesPeriodesDeRecrutementTheoriesManquantesPourLaCompetition(Competition competition)
        {
            try
            {
                // Acts only on competitions that have no templates and whose ChampionnatPays or
                // NationaliteJoueursNationaux is above 0, so existing templates are never
                // replaced.
                if (competition.Regles.ListePeriodesRecrutementTheoriques.Count == 0 &&
                    (competition.ChampionnatPays > 0 || competition.Regles.NationaliteJoueursNationaux > 0))
                {
                    // Only Professionnels_Espoirs receives defaults; other categories stay without
                    // templates, so exact generation creates no periods for them.
                    switch (competition.CategorieAgeCalendrier)
                    {
                        case (byte) CategorieAgeCalendrier.Professionnels_Espoirs:

                            // Date strings are built as day;month from Contrats_CONSTANTES, the
                            // form GetDateFromRules reads for fixed dates. This template runs from
                            // the summer start to the winter end.
                            var defaut = new PeriodeRecrutementTheorique(competition.Id, 0,
                                Contrats_CONSTANTES.DateDebutRecrutementEstival.Day + ";" +Contrats_CONSTANTES.DateDebutRecrutementEstival.Month,
                                0, Contrats_CONSTANTES.DateDebutRecrutementEstival.Day + ";" + Contrats_CONSTANTES.DateDebutRecrutementEstival.Month,
                                0, Contrats_CONSTANTES.DateFinRecrutementHivernal.Day + ";" +Contrats_CONSTANTES.DateFinRecrutementHivernal.Month,
                                null, new List<byte>(), 255, 0, 255,0,0);
                            var permis_medical = new List<byte>();
                            if (competition.Regles.DureeMinPigistesMedicauxEnSemaines!=255 && competition.Regles.DureeMinPigistesMedicauxEnSemaines>0)
                                permis_medical.Add((byte) TypeContrat.PigisteMedical);
                            // Runs from the winter start to "30;6". Apart from its dates, it
                            // differs from the summer template in its contract type list and in
                            // passing 2 where the summer one passes 255.
                            var hivernal = new PeriodeRecrutementTheorique(competition.Id, 0, 
                            Contrats_CONSTANTES.DateDebutRecrutementHivernal.Day + ";" + Contrats_CONSTANTES.DateDebutRecrutementHivernal.Month
                                , 0, Contrats_CONSTANTES.DateDebutRecrutementHivernal.Day+ ";" + Contrats_CONSTANTES.DateDebutRecrutementHivernal.Month, 0, "30;6",
                                null, permis_medical, 2, 0, 255,0,0);
                            // Each template is added to the in-memory rules and persisted, so
                            // exact generation run afterwards in the same session can read it.
                            var listes = new List<PeriodeRecrutementTheorique>() { defaut, hivernal };
                            for (var j = 0; j < listes.Count; j++)
                            {
                                competition.Regles.ListePeriodesRecrutementTheoriques.Add(listes[j]);
                                PeriodesRecrutement_DAO.PeristerPeriodeRecrutement(listes[j]);
                            }
                            break;
                    } 
                }
            }
            catch (Exception exception)
            {
                Monitoring.Exception(exception, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererLesPeriodesDeRecrutementTheoriesManquantesPourLaCompetition"));
            }
        }
    }
}
