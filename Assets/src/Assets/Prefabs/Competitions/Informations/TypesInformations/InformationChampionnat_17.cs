/*
 * Builds the display for a monthly league awards notice. A localized template gets its month
 * filled in, then lines name the player of the month, the young-player award and the monthly five.
 * Each player and team is written as a placeholder token and registered in a hyperlink list.
 * GetContenuInformation fetches the awards once and passes the same award list, text and hyperlink
 * list through the three helpers in a fixed order, so each one appends to what the previous one
 * wrote. The two counter fields are shared by all helpers and supply the token numbers. The player
 * returned by the MVP helper decides which images the controller shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions;
using LibTRANSVERSE.Helper;
using LibSVC.Competitions;
using TMPro;
using UnityEngine;
using LibSVC.Joueurs;
using LibLOCA;
using LibSVC.Competitions.Clubs;
using LibSVC.Recompenses;
using LibMETIER.Joueurs;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Recompenses;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    /// <summary>
    /// Message type 17, built from the base message; it takes its parameters from the inherited
    /// LigueId and Info fields.
    /// </summary>
    public class InformationChampionnat_17 : HeritageInformationChampionnat, IMessageRecompenseJoueur
    {
        public const int Type = 17;

        /// <summary>
        /// Starts at 9999 and is decremented together with index_equipe on every entry, so the #j
        /// and #t tokens of one entry always carry the same number and no two entries on this
        /// instance share one. Neither counter is ever reset, so a second build keeps counting
        /// down.
        /// </summary>
        private int index_joueur = 9999;
        private int index_equipe = 9999;

        public InformationChampionnat_17(InformationChampionnat mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            // Declared outside the try so that, if anything throws, the text and links built up to
            // that point are still returned by the last line.
            string txt = string.Empty;
            List<AffichageDesHyperlinks> liste = new List<AffichageDesHyperlinks>();
            try
            {
                Competition competition = Competitions_SVC.RechercherCompetitionParId(LigueId);
                txt = Localisation.GetStringFromResources("INFO_LIGUE_17_0");
                int id_competition = LigueId;
                int id_annee_debut = Info2;
                int nbre_mois = Info3;
                int annee = Info4;
                // The value returned here is passed as the year argument of the DateTime below,
                // while Info6 supplies the month number.
                int mois = Recompenses_SVC.RechercherAnneeAAfficherPourLaRecompenseMensuelle(Info4, Info6);
                int id_groupe = Info5;
                int num_mois = Info6;

                // Info6 must be 1 to 12 and the year must be valid, or the DateTime constructor
                // throws; the catch then returns the template with #mois unfilled. The format
                // gives the full month name, two spaces, then the four-digit year in the current
                // culture.
                txt = txt.Replace("#mois", new DateTime(mois, num_mois, 1).ToString("MMMM  yyyy", Localisation.CurrentCulture));

                // Fetched once and shared by all three helpers, each of which filters it by award
                // type.
                List<RecompenseIndividuelleJoueur> recompenses = RecompensesJoueur_SVC.RechercherToutesLesRecompenses(id_competition, (short)annee, nbre_mois, num_mois, (byte)id_groupe);
                
                List<AffichageDesHyperlinks> liste_info = liste;
                // Registers the #c1 token for the competition; the helpers then add their own
                // tokens to this same list.
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", id_competition, ref liste_info, false, false);
                // Order matters: the MVP lines take the first token numbers (9999, then 9998 and
                // so on), then the young award, then the five. The extra break below separates the
                // five from the two award lines.
                int joueur_id_2 = AjouterLeMVP(competition, recompenses, ref liste_info, ref txt);
                AjouterLeMVPJeune(competition, recompenses, ref liste_info, ref txt);

                txt += "<BR>";
                AjouterLeCinqDuMois(competition, recompenses, ref liste_info, ref txt);

                // Holds two zeros by default; these are sent with the -1 flags when no MVP id came
                // back.
                int[] joueurs_info = new int[2];

                // For example, if the MVP helper returned player 42, the array becomes 42 followed
                // by the team id looked up for that player, and it is shown with flags 0 and 1.
                if (joueur_id_2 > 0)
                {
                    joueurs_info = new int[] { joueur_id_2, Joueurs_SVC.RechercherEquipeIdJoueur(joueur_id_2) };
                }

                if (joueur_id_2 > 0)
                {
                    control.SetImages(joueurs_info, new int[] { 0, 1 });
                }
                else
                {
                    control.SetImages(joueurs_info, new int[] { -1, -1 });
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }
            return GetDefaultTextBlock(txt, liste, TextAlignmentOptions.MidlineLeft);
        }

        private void AjouterLeCinqDuMois(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            try
            {
                // Nothing is appended when no award of this type exists.
                if (recompenses.Count(u => u.Type_recompense == (byte)TypeRecompenseIndividuelle.CinqDuMois) > 0)
                {
                    List<RecompenseIndividuelleJoueur> recompenseJoueur = recompenses.Where(u => u.Type_recompense == (byte)TypeRecompenseIndividuelle.CinqDuMois).ToList();

                    // The heading uses the name of the first matching award for the whole group.
                    // Members follow on the same line, separated by commas, each written as "#jN
                    // (#tN)".
                    txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompenseJoueur[0], true) + Localisation.GetColon();
                    for (int i = 0; i < recompenseJoueur.Count; i++)
                    {
                        string h_j = "#j" + (index_joueur--);
                        string h_t = "#t" + (index_equipe--);
                        txt += (i > 0 ? ", " : string.Empty) + h_j + " (" + h_t + ")";

                        AffichageDesHyperlinks.AjouterUnJoueur(h_j, recompenseJoueur[i].Id_joueur, ref liste, false, false);
                        // The team id is looked up from the player id rather than read from the
                        // award.
                        AffichageDesHyperlinks.AjouterUneEquipe(h_t, Joueurs_SVC.RechercherEquipeIdJoueur(recompenseJoueur[i].Id_joueur), ref liste, true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLeCinqDuMois"));
            }
        }

        /// <summary>
        /// Appends the player-of-the-month line or lines and returns a player id for the images. It
        /// returns 0 when no such award exists, when the split rule is neither 1 nor 2, or when an
        /// exception is thrown before an id is set.
        /// </summary>
        private int AjouterLeMVP(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            int rtn = 0;

            try
            {
                if (recompenses.Count(u => u.Type_recompense == (byte)TypeRecompenseIndividuelle.MeilleurJoueur) > 0)
                {
                    // Only rule values 1 and 2 produce text; any other value appends nothing and
                    // leaves the result at 0.
                    switch (competition.Regles.InformationsRecompenses.TypeRepartitionMVPMois)
                    {
                        case 1:
                            //1 = Par ligue,
                            RecompenseIndividuelleJoueur recompenseJoueur = (recompenses.Where(u => u.Type_recompense == (byte)TypeRecompenseIndividuelle.MeilleurJoueur)).FirstOrDefault();
                            string h_j = "#j" + (index_joueur--);
                            string h_t = "#t" + (index_equipe--);
                            txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompenseJoueur, true) + Localisation.GetColon() + h_j + " (" + h_t + ")";
                            rtn = recompenseJoueur.Id_joueur;

                            AffichageDesHyperlinks.AjouterUnJoueur(h_j, recompenseJoueur.Id_joueur, ref liste, false, false);
                            AffichageDesHyperlinks.AjouterUneEquipe(h_t, Joueurs_SVC.RechercherEquipeIdJoueur(recompenseJoueur.Id_joueur), ref liste, true, false);
                            break;
                        case 2:
                            //2 = Par conférence
                            List<ConferenceChampionnat> _conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(LigueId);
                            // One line per conference, in the order the service returns the
                            // conferences. With two conferences, the lines take token numbers N
                            // and N-1 in turn.
                            for (int i = 0; i < _conferences.Count; i++)
                            {
                                RecompenseIndividuelleJoueur recompenseJoueur2 = (recompenses.Where(u => u.Type_recompense == (byte)TypeRecompenseIndividuelle.MeilleurJoueur && u.IdConference == _conferences[i].Id)).FirstOrDefault();
                                string h_j2 = "#j" + (index_joueur--);
                                string h_t2 = "#t" + (index_equipe--);
                                txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompenseJoueur2, true) + Localisation.GetColon() + h_j2 + " (" + h_t2 + ")";
                                rtn = recompenseJoueur2.Id_joueur;

                                AffichageDesHyperlinks.AjouterUnJoueur(h_j2, recompenseJoueur2.Id_joueur, ref liste, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe(h_t2, Joueurs_SVC.RechercherEquipeIdJoueur(recompenseJoueur2.Id_joueur), ref liste, true, false);
                            }

                            // Overwrites the id set inside the loop, so the images show the MVP
                            // award with the lowest Id, not the last conference's winner.
                            rtn = (recompenses.Where(u => u.Type_recompense == (byte)TypeRecompenseIndividuelle.MeilleurJoueur).OrderBy(u => u.Id)).FirstOrDefault().Id_joueur;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLeMVP"));
            }

            return rtn;
        }

        /// <summary>
        /// Appends the young-player award line or lines, using the same token counters and the same
        /// list as the MVP helper.
        /// </summary>
        private void AjouterLeMVPJeune(Competition competition, List<RecompenseIndividuelleJoueur> recompenses, ref List<AffichageDesHyperlinks> liste, ref string txt)
        {
            try
            {
                // A TypeChoixJeune other than 0 or 1 leaves this at 0, so only awards stored with
                // type 0 would match.
                byte type_recompense = 0;
                switch (competition.Regles.InformationsRecompenses.TypeChoixJeune)
                {
                    case 0:
                        //0 = Meilleur -21 ans
                        type_recompense = (byte)TypeRecompenseIndividuelle.MeilleurJeune21;
                        break;
                    case 1:
                        //1 = Meilleure recrue
                        type_recompense = (byte)TypeRecompenseIndividuelle.MeilleurRecrue;
                        break;
                }

                if (recompenses.Count(u => u.Type_recompense == type_recompense) > 0)
                {
                    // Uses the same split rule as the MVP helper but reads its own setting, and no
                    // player id is returned for the images.
                    switch (competition.Regles.InformationsRecompenses.TypeRepartitionMVPJeuneMois)
                    {
                        case 1:
                            //1 = Par ligue,
                            RecompenseIndividuelleJoueur recompenseJoueur = (recompenses.Where(u => u.Type_recompense == type_recompense)).FirstOrDefault();
                            string h_j = "#j" + (index_joueur--);
                            string h_t = "#t" + (index_equipe--);
                            txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompenseJoueur, true) + Localisation.GetColon() + h_j + " (" + h_t + ")";

                            AffichageDesHyperlinks.AjouterUnJoueur(h_j, recompenseJoueur.Id_joueur, ref liste, false, false);
                            AffichageDesHyperlinks.AjouterUneEquipe(h_t, Joueurs_SVC.RechercherEquipeIdJoueur(recompenseJoueur.Id_joueur), ref liste, true, false);
                            break;
                        case 2:
                            //2 = Par conférence
                            List<ConferenceChampionnat> _conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(LigueId);
                            for (int i = 0; i < _conferences.Count; i++)
                            {
                                // Each conference's award is matched on both the chosen type and
                                // the conference id.
                                RecompenseIndividuelleJoueur recompenseJoueur2 = (recompenses.Where(u => u.Type_recompense == type_recompense && u.IdConference == _conferences[i].Id)).FirstOrDefault();
                                string h_j2 = "#j" + (index_joueur--);
                                string h_t2 = "#t" + (index_equipe--);
                                txt += "<BR>" + Recompenses_SVC.RechercherLeNomDeLaRecompense(recompenseJoueur2, true) + Localisation.GetColon() + h_j2 + " (" + h_t2 + ")";

                                AffichageDesHyperlinks.AjouterUnJoueur(h_j2, recompenseJoueur2.Id_joueur, ref liste, false, false);
                                AffichageDesHyperlinks.AjouterUneEquipe(h_t2, Joueurs_SVC.RechercherEquipeIdJoueur(recompenseJoueur2.Id_joueur), ref liste, true, false);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLeMVPJeune"));
            }
        }
    }
}
