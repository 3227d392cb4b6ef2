/*
 * Builds the text of a league message that lists one season's individual awards: MVP, young MVP,
 * coach award, defender and sixth-man awards, then the season team grouped by award types 30, 31
 * and 32. GetContenuInformation loads the competition and its player and coach awards, keyed by
 * the message's Info fields, then calls the Ajouter helpers in a fixed order. Each helper appends
 * "<BR>" lines to the shared text and registers the matching hyperlink placeholders in the shared
 * list. Placeholder numbers come from three instance counters that only count down and are never
 * reset. Every helper catches and logs its own exceptions, so one failing section keeps earlier
 * text and later sections still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibLOCA;
using LibMETIER.Messagerie;
using LibMETIER.Recompenses;
using LibSVC.Competitions;
using LibSVC.Recompenses;
using LibTRANSVERSE.Helper;
using UnityEngine;
using Assets.Prefabs.Competitions.Informations;
using Assets.Prefabs.Competitions.Informations.TypesInformations;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Competitions.Clubs;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    /// <summary>
    /// Message type whose content is the awards summary; the MVP player and that player's team are
    /// also handed to the controller as images.
    /// </summary>
    public class InformationChampionnat_18 : HeritageInformationChampionnat
      , IMessageRecompenseJoueur
    {
        /// <summary>
        /// Public constant equal to the suffix in the class name.
        /// </summary>
        public const int Type = 18;

        /// <summary>
        /// Placeholder counters start at 9999 and drop by one per placeholder. With one MVP (case
        /// 1) and one young MVP, then a coach, the tokens are "#j9999 (#t9999)", "#j9998 (#t9998)"
        /// and "#coach9999 (#t9997)", because coach teams share index_equipe with player teams.
        /// </summary>
        private int index_joueur = 9999;
        private int index_equipe = 9999;
        private int index_coach = 9999;

        /// <summary>
        /// Passes the stored message to the base class, which exposes LigueId and Info2 to Info6.
        /// </summary>
        public InformationChampionnat_18(InformationChampionnat mess)
            : base(mess)
        {
        }

        /// <summary>
        /// Returns a text block even when a step throws, so a partial summary is shown instead of
        /// nothing.
        /// </summary>
        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            // Declared outside the try so that any text and links built before an exception are
            // still returned by the final call.
            String txt = String.Empty;
            List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();

            try
            {
                // Starting text; every section below appends to this localized template.
                txt = Localisation.GetStringFromResources("INFO_LIGUE_18_0");

                // Info3 to Info6, together with the league id, select the season's awards; Info2
                // is read but not used further.
                int ligueId = LigueId;
                int info2 = Info2;
                int info3 = Info3;
                int info4 = Info4;
                int info5 = Info5;
                int info6 = Info6;

                Competition competition = Competitions_SVC.RechercherCompetitionParId(ligueId);
                String sexe = Design_SVC.RechercherStringSexe(competition.Sexe);

                // The casts to short and byte do not check range, so out-of-range Info values are
                // truncated before the lookup.
                List<RecompenseIndividuelleJoueur> recompenses = RecompensesJoueur_SVC.RechercherToutesLesRecompenses(ligueId, (short)info4, info3, info6, (byte)info5);
                List<RecompenseIndividuelleCoach> recompensesCoachs = RecompensesCoachs_SVC.RechercherToutesLesRecompenses(ligueId, (short)info4, info3, info6, (byte)info5);

                // links refers to the same list object as liste, so items added through ref links
                // end up in the list returned at the end.
                List<AffichageDesHyperlinks> links = liste;
                // No section appends "#c1"; a competition link for this token can only match if
                // the template itself contains it.
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", ligueId, ref links, false, false);

                // The returned player id drives the images below; it is 0 when no MVP case applies
                // or the lookup fails early.
                int idJoueurMVP = AjouterLeMVP(competition, recompenses, ref links, ref txt);

                AjouterLeMVPJeune(competition, recompenses, ref links, ref txt);
                // Call order sets the line order in the message and the placeholder numbers: coach
                // award type 150, then defender type 6, then sixth-man type 5.
                AjouterRecompenseCoach(competition, recompensesCoachs, ref links, ref txt, competition.Regles.InformationsRecompenses.TypeRepartitionCoachAnnee, 150);
                AjouterRecompenseJoueur(competition, recompenses, ref links, ref txt, competition.Regles.InformationsRecompenses.TypeRepartitionDefenseurAnnee, 6);
                AjouterRecompenseJoueur(competition, recompenses, ref links, ref txt, competition.Regles.InformationsRecompenses.TypeRepartition6emeHommeAnnee, 5);
                AjouterLeCinqDeLAnnee(competition, recompenses, ref links, ref txt);
                // Final line is a link that opens the full award list for this competition through
                // GameController.
                txt += "<BR><BR>#aqw";

                AffichageDesHyperlinks hyp = new AffichageDesHyperlinks("#aqw", Localisation.GetStringFromResources("MESSAGE_54_1"), GameController.This.afficher_recompenses_competition, competition.Id, 0, true, true);
                links.Add(hyp);

                // If idJoueurMVP is 0, that 0 is passed unchanged both as the player id and to the
                // team lookup.
                int[] idsObjets = new int[2]
                {
                    idJoueurMVP,
                    Joueurs_SVC.RechercherEquipeIdJoueur(idJoueurMVP)
                };

                // Second array matches idsObjets by position and gives the kind of each id.
                control.SetImages(idsObjets, new int[2]
                {
                    /*MVP*/ 0,
                    /*Equipe*/ 1
                });
            }
            catch (Exception ex)
            {
                // Logged and swallowed; execution continues to the return with whatever was built.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Text and links are combined into the displayed block, left-aligned and vertically
            // centred.
            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
        }

        /// <summary>
        /// Writes up to three lines, one for award types 30, 31 and 32. Each line is headed by the
        /// first award's name, followed by comma-separated "#jN (#tN)" pairs. With index_joueur at
        /// 9995 and index_equipe at 9994, two type-31 awards give "#j9995 (#t9994), #j9994
        /// (#t9993)".
        /// </summary>
        void AjouterLeCinqDeLAnnee(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            try
            {
                // The count guard ensures gardiens[0] exists before its name is read; an empty
                // group adds no line.
                int numberGardiens = recompenses.Count(u => u.Type_recompense == 30);
                if (numberGardiens > 0)
                {
                    List<RecompenseIndividuelleJoueur> gardiens = recompenses.Where(u => u.Type_recompense == 30).ToList();
                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(gardiens[0], true) + Localisation.GetColon();

                    for (int i = 0; i < gardiens.Count; i++)
                    {
                        string link = "#j" + index_joueur;
                        index_joueur--;
                        string linkEquipe = "#t" + index_equipe;
                        index_equipe--;

                        // The comma goes before every entry except the first, so the list has no
                        // leading separator.
                        txt += (i > 0 ? ", " : string.Empty) + link + " (" + linkEquipe + ")";
                        AffichageDesHyperlinks.AjouterUnJoueur(link, gardiens[i].Id_joueur, ref liste, false, false);
                        // The team is looked up from the player's current team, not stored on the
                        // award, unlike the coach awards below.
                        AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(gardiens[i].Id_joueur), ref liste, true, false);
                    }
                }

                // Same pattern as the previous block, for award type 31.
                int numberDefenseurs = recompenses.Count(u => u.Type_recompense == 31);
                if (numberDefenseurs > 0)
                {
                    List<RecompenseIndividuelleJoueur> defenseurs = recompenses.Where(u => u.Type_recompense == 31).ToList();
                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(defenseurs[0], true) + Localisation.GetColon();

                    for (int i = 0; i < defenseurs.Count; i++)
                    {
                        string link = "#j" + index_joueur;
                        index_joueur--;
                        string linkEquipe = "#t" + index_equipe;
                        index_equipe--;

                        txt += (i > 0 ? ", " : string.Empty) + link + " (" + linkEquipe + ")";
                        AffichageDesHyperlinks.AjouterUnJoueur(link, defenseurs[i].Id_joueur, ref liste, false, false);
                        AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(defenseurs[i].Id_joueur), ref liste, true, false);
                    }
                }

                // Same pattern again, for award type 32.
                int numberAttaquants = recompenses.Count(u => u.Type_recompense == 32);
                if (numberAttaquants > 0)
                {
                    List<RecompenseIndividuelleJoueur> attaquants = recompenses.Where(u => u.Type_recompense == 32).ToList();
                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(attaquants[0], true) + Localisation.GetColon();

                    for (int i = 0; i < attaquants.Count; i++)
                    {
                        string link = "#j" + index_joueur;
                        index_joueur--;
                        string linkEquipe = "#t" + index_equipe;
                        index_equipe--;

                        txt += (i > 0 ? ", " : string.Empty) + link + " (" + linkEquipe + ")";
                        AffichageDesHyperlinks.AjouterUnJoueur(link, attaquants[i].Id_joueur, ref liste, false, false);
                        AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(attaquants[i].Id_joueur), ref liste, true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops any later group from being written, but earlier groups
                // stay in txt.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Dispatches on TypeRepartitionMVPAnnee: 1 shows one type-0 award, 2 shows one type-0
        /// award per conference, and 40 shows a type-4 award then a type-3 award. Any other value
        /// appends nothing and returns 0.
        /// </summary>
        int AjouterLeMVP(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            // Default result when no case matches or an exception is thrown before assignment.
            int idJoueurMVP = 0;

            try
            {
                switch (competition.Regles.InformationsRecompenses.TypeRepartitionMVPAnnee)
                {
                    case 1:
                        {
                            // There is no null check in this method; when no award matches,
                            // reading mvp throws, the catch logs it, and the counters may already
                            // have been decremented.
                            RecompenseIndividuelleJoueur mvp = recompenses.Where(u => u.Type_recompense == 0).FirstOrDefault();

                            string link = "#j" + index_joueur;
                            index_joueur--;
                            string linkEquipe = "#t" + index_equipe;
                            index_equipe--;

                            txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";
                            idJoueurMVP = mvp.Id_joueur;
                            AffichageDesHyperlinks.AjouterUnJoueur(link, mvp.Id_joueur, ref liste, false, false);
                            AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(mvp.Id_joueur), ref liste, true, false);
                            break;
                        }
                    case 2:
                        {
                            // Conferences come from the server in its own order, which sets the
                            // line order.
                            List<ConferenceChampionnat> _conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(LigueId);

                            for (int i = 0; i < _conferences.Count; i++)
                            {
                                RecompenseIndividuelleJoueur mvp = recompenses.Where(u => u.Type_recompense == 0 && u.IdConference == _conferences[i].Id).FirstOrDefault();

                                string link = "#j" + index_joueur;
                                index_joueur--;
                                string linkEquipe = "#t" + index_equipe;
                                index_equipe--;

                                txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";
                                // Overwritten on each pass and then replaced after the loop, so it
                                // only matters if the final query throws.
                                idJoueurMVP = mvp.Id_joueur;
                                AffichageDesHyperlinks.AjouterUnJoueur(link, mvp.Id_joueur, ref liste, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(mvp.Id_joueur), ref liste, true, false);
                            }

                            // The id returned is the player of the type-0 award with the smallest
                            // award Id across all conferences. For example, with award Ids 12 and
                            // 7 this is the player of award 7, even if that one was listed first.
                            idJoueurMVP = recompenses
                                        .Where(u => u.Type_recompense == 0)
                                        .OrderBy(u => u.Id)
                                        .FirstOrDefault().Id_joueur;

                            break;
                        }
                    case 40:
                        {
                            RecompenseIndividuelleJoueur mvp = recompenses.Where(u => u.Type_recompense == 4).FirstOrDefault();

                            string link = "#j" + index_joueur;
                            index_joueur--;
                            string linkEquipe = "#t" + index_equipe;
                            index_equipe--;

                            txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";
                            idJoueurMVP = mvp.Id_joueur;
                            AffichageDesHyperlinks.AjouterUnJoueur(link, mvp.Id_joueur, ref liste, false, false);
                            AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(mvp.Id_joueur), ref liste, true, false);

                            // Reuses the same variables for the type-3 award; idJoueurMVP keeps
                            // the type-4 player.
                            mvp = recompenses.Where(u => u.Type_recompense == 3).FirstOrDefault();

                            link = "#j" + index_joueur;
                            index_joueur--;
                            linkEquipe = "#t" + index_equipe;
                            index_equipe--;

                            txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";

                            AffichageDesHyperlinks.AjouterUnJoueur(link, mvp.Id_joueur, ref liste, false, false);
                            AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(mvp.Id_joueur), ref liste, true, false);

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return idJoueurMVP;
        }

        /// <summary>
        /// Maps TypeChoixJeune to an award type: 0 gives 2 and 1 gives 1. Any other value keeps 0,
        /// which AjouterRecompenseJoueur then matches against award type 0, the type AjouterLeMVP
        /// reads in cases 1 and 2.
        /// </summary>
        void AjouterLeMVPJeune(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            try
            {
                byte type = 0;
                switch (competition.Regles.InformationsRecompenses.TypeChoixJeune)
                {
                    case 0:
                        {
                            type = 2;
                            break;
                        }
                    case 1:
                        {
                            type = 1;
                            break;
                        }
                }

                AjouterRecompenseJoueur(competition, recompenses, ref liste, ref txt, competition.Regles.InformationsRecompenses.TypeRepartitionMVPJeuneAnnee, type);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Repartition 1 shows the first award of the given type. Repartition 2 shows at most one
        /// per conference, in conference order. Other values write nothing.
        /// </summary>
        void AjouterRecompenseJoueur(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt, byte type_repartition, byte type_recompense)
        {
            try
            {
                switch (type_repartition)
                {
                    case 1:
                        {
                            RecompenseIndividuelleJoueur mvp = recompenses.Where(u => u.Type_recompense == type_recompense).FirstOrDefault();
                            // A missing award is skipped before the counters are decremented, so
                            // no unused placeholder numbers are consumed.
                            if (mvp != null)
                            {
                                string link = "#j" + index_joueur;
                                index_joueur--;
                                string linkEquipe = "#t" + index_equipe;
                                index_equipe--;

                                txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";

                                AffichageDesHyperlinks.AjouterUnJoueur(link, mvp.Id_joueur, ref liste, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(mvp.Id_joueur), ref liste, true, false);
                            }
                            break;
                        }
                    case 2:
                        {
                            // The conference list is fetched again on each call; it is not cached
                            // between sections.
                            List<ConferenceChampionnat> _conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(LigueId);

                            for (int i = 0; i < _conferences.Count; i++)
                            {
                                // FirstOrDefault keeps only the first matching award per
                                // conference; any further ones are not shown.
                                RecompenseIndividuelleJoueur mvp = recompenses.Where(u => u.Type_recompense == type_recompense && u.IdConference == _conferences[i].Id).FirstOrDefault();

                                if (mvp != null)
                                {
                                    string link = "#j" + index_joueur;
                                    index_joueur--;
                                    string linkEquipe = "#t" + index_equipe;
                                    index_equipe--;

                                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";

                                    AffichageDesHyperlinks.AjouterUnJoueur(link, mvp.Id_joueur, ref liste, false, false);
                                    AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, Joueurs_SVC.RechercherEquipeIdJoueur(mvp.Id_joueur), ref liste, true, false);
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Logged only; the caller carries on with the next section.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Coach version of AjouterRecompenseJoueur. It uses "#coach" placeholders with their own
        /// counter and takes the team from the award's Id_equipe. It still uses the shared
        /// index_equipe, so team tokens stay distinct across players and coaches.
        /// </summary>
        void AjouterRecompenseCoach(Competition competition, List<RecompenseIndividuelleCoach> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt, byte type_repartition, byte type_recompense)
        {
            try
            {
                switch (type_repartition)
                {
                    case 1:
                        {
                            // The same null check as for players means a missing coach award adds
                            // no line and uses no numbers.
                            RecompenseIndividuelleCoach mvp = recompenses.Where(u => u.Type_recompense == type_recompense).FirstOrDefault();
                            if (mvp != null)
                            {
                                string link = "#coach" + index_coach;
                                index_coach--;
                                string linkEquipe = "#t" + index_equipe;
                                index_equipe--;

                                txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(mvp, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";

                                AffichageDesHyperlinks.AjouterUnCoach(link, mvp.Id_Coach, ref liste, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, mvp.Id_equipe, ref liste, true, false);
                            }
                            break;
                        }
                    case 2:
                        {
                            List<ConferenceChampionnat> _conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(LigueId);

                            for (int i = 0; i < _conferences.Count; i++)
                            {
                                // Matching is by award type and conference id; only the first
                                // coach award found per conference is used.
                                RecompenseIndividuelleCoach coach = recompenses.Where(u => u.Type_recompense == type_recompense && u.IdConference == _conferences[i].Id).FirstOrDefault();

                                if (coach != null)
                                {
                                    string link = "#coach" + index_coach;
                                    index_coach--;
                                    string linkEquipe = "#t" + index_equipe;
                                    index_equipe--;

                                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(coach, true) + Localisation.GetColon() + link + " (" + linkEquipe + ")";

                                    AffichageDesHyperlinks.AjouterUnCoach(link, coach.Id_Coach, ref liste, false, false);
                                    AffichageDesHyperlinks.AjouterUneEquipe(linkEquipe, coach.Id_equipe, ref liste, true, false);
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed like the other helpers, so the remaining sections in
                // GetContenuInformation still run.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
