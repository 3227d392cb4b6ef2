//AutogenerationTranslate

using System;
using System.Collections.Generic;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibSVC.Joueurs;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using TMPro;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using LibMETIER.Messagerie;
using LibMETIER.Calendrier;
using LibMETIER.Matchs;
using LibSVC.Calendriers;
using LibMETIER.Equipes.Clubs.Salle;
using LibSVC.Devises;
using LibCONSTANTES.Competitions;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
	/// Informations match / trousse VIP
	/// </summary>
    public class MessageEmailType74 : HeritageMessageEmail, IMessageInformationEquipe
    {
        /// <summary>
        /// Hides the base class's Type constant, so reading MessageEmailType74.Type gives 74.
        /// </summary>
        public new const int Type = 74;

        #region Constructeurs

        /// <summary>
        /// Constructeur à partir du message
        /// </summary>
        /// <param name="mess">Le message à afficher</param>
        public MessageEmailType74(MessageEmail mess) : base(mess) { }

        #endregion Constructeurs

        #region Methodes

        /// <summary>
        /// La méthode permettant de récupérer le gameObject du contenu du mail = du mail à afficher
        /// </summary>
        /// <param name="control">Le control</param>
        /// <returns>Le gameobject</returns>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            // The body stays empty when the match is unknown or the first steps fail.
            var contenu = string.Empty;
            var hyperlinks = new List<AffichageDesHyperlinks>();

            try
            {
                // Info2 carries the match id used for both the calendar lookup and the attendance
                // lookup.
                var matchId = Convert.ToInt32(this.Info2);
                var calendrierMatch = Calendrier_SVC.RechercherMatchParId(matchId);

                // An unknown match leaves the body empty with no links or images, so a blank block
                // is returned.
                if (calendrierMatch != null)
                {
                    // The home team's sex drives the gendered resource keys and the
                    // parameter-based competition lookup below.
                    var sexeId = Equipes_SVC.RechercherSexeEquipe(calendrierMatch.EquipeHome);
                    var sexeString = LibSVC.Design.Design_SVC.RechercherStringSexe(sexeId);

                    // The header line puts the two team tokens around the two score tokens. Which
                    // team lands on #t1 depends on the display option further down.
                    contenu = Localisation.GetStringFromResources("MESSAGE_74_0") + Localisation.GetColon() + "<BR>#t1    #score1  -  #score2    #t2<BR>";

                    var competitionId = calendrierMatch.IdCompetition;
                    Competition competition = null;

                    // A positive id for a non-friendly match is looked up directly. Friendlies and
                    // ids of zero or less are rebuilt from the match's type, country and the home
                    // team's sex.
                    if (competitionId > 0 && calendrierMatch.Type_competition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE)
                    {
                        competition = Competitions_SVC.RechercherCompetitionParId(competitionId);
                    }
                    else
                    {
                        competition = Competitions_SVC.RechercherCompetitionDepuisLesParametres(competitionId, calendrierMatch.Type_competition, calendrierMatch.Pays_id, sexeId);
                    }                        

                    // The image shows the opponent: the home team by default, swapped to the away
                    // team when the home side is the player's club or national team.
                    var autreEquipeId = calendrierMatch.EquipeHome;

                    if (autreEquipeId == Partie_Memoire.Equipe_id || autreEquipeId == Partie_Memoire.EquipeNationaleId)
                    {
                        autreEquipeId = calendrierMatch.EquipeAway;
                    }

                    // If resultat is null, the property reads below throw, and the catch returns
                    // just the header.
                    var resultat = Calendrier_SVC.RechercherResultatCompletMatch(matchId);

                    var scoreHome = resultat.ScoreHome;
                    var scoreAway = resultat.ScoreAway;
                    // mvp is used only as the first image id; the award lines below take their
                    // players from Info_comple.
                    var mvp = resultat.HommeDuMatch;

                    // Info_comple is a '|'-separated list of at least four blocks, each
                    // "playerId;value;teamId", with empty blocks dropped first. For example,
                    // "12;25;3|15;30;3|18;11;4|9;8;3" gives an MVP of 12 with an evaluation of 25
                    // for team 3.
                    var equipeAvecBest = this.Info_comple.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    //Equipe 1 : choix mvp, equipe 2 : meilleur scoreur...
                    var equipeMvp = equipeAvecBest[0].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    // Block 1 is the top scorer, block 3 the passer and block 2 the rebounder,
                    // which is why the passer reads index 3 and the rebounder index 2.
                    var equipeScorer = equipeAvecBest[1].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    var equipePasseur = equipeAvecBest[3].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    var equipeRbd = equipeAvecBest[2].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    // Field 2 of each block is a team id. A block with fewer than three fields, or
                    // with non-numeric text, throws into the catch.
                    var equipeIdRbd = int.Parse(equipeRbd[2]);
                    var equipeIdScorer = int.Parse(equipeScorer[2]);
                    var equipeIdMvp = int.Parse(equipeMvp[2]);
                    var equipeIdPasse = int.Parse(equipePasseur[2]);

                    // Field 0 of each block is the player id.
                    var joueurRbd = int.Parse(equipeRbd[0]);
                    var joueurScorer = int.Parse(equipeScorer[0]);
                    var joueurMvp = int.Parse(equipeMvp[0]);
                    var joueurPasse = int.Parse(equipePasseur[0]);

                    // Field 1 is the stat: rebounds, assists, points and evaluation, in that order
                    // here.
                    var rbds = int.Parse(equipeRbd[1]);
                    var assists = int.Parse(equipePasseur[1]);
                    var points = int.Parse(equipeScorer[1]);
                    var eval = int.Parse(equipeMvp[1]);

                    // The evaluation figure is added only when a competition was found and its Id
                    // is not Competition.LIGUE_NBA_ID.
                    contenu += "<BR>" + Localisation.GetStringFromResources("HOMME_DU_MATCH" + sexeString) + " : #j1 (#t3)" + (competition != null && competition.Id != Competition.LIGUE_NBA_ID ? " - " + Localisation.GetStringFromResources("CARRIERE_T_13") + " " + eval : string.Empty);
                    contenu += "<BR>" + Localisation.GetStringFromResources("MESSAGE_74_1" + sexeString) + " : #j2 (#t4) - " + points + " " + (points > 1 ? Localisation.GetStringFromResources("CARRIERE_3").ToLower() : Localisation.GetStringFromResources("CARRIERE_3").ToLower());
                    // The unit word follows the count: one rebound uses STAT_RBD, two or more use
                    // the plural key.
                    contenu += "<BR>" + Localisation.GetStringFromResources("MESSAGE_74_2" + sexeString) + " : #j3 (#t5) - " + rbds + " " + (rbds > 1 ? Localisation.GetStringFromResources("STATS_REBOUNDS_ABREV_PLURAL").ToLower() : Localisation.GetStringFromResources("STAT_RBD").ToLower());
                    contenu += "<BR>" + Localisation.GetStringFromResources("MESSAGE_74_3" + sexeString) + " : #j4 (#t6) - " + assists + " " + (assists > 1 ? Localisation.GetStringFromResources("STATS_ASSISTS_ABREV_PLURAL").ToLower() : Localisation.GetStringFromResources("STAT_COLONNE_10").ToLower());

                    // These calls bind the competition, MVP and score tokens used in the header
                    // and the first award line.
                    AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref hyperlinks);
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueurMvp, ref hyperlinks);
                    AffichageDesHyperlinks.AjouterUnScoreHome("#score1", resultat, ref hyperlinks);
                    AffichageDesHyperlinks.AjouterUnScoreAway("#score2", resultat, ref hyperlinks);

                    // Display option 0 keeps the home team on the left as #t1, and option 1 puts
                    // the away team there. Any other value registers no link for #t1 or #t2.
                    switch (Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case 0:
                            AffichageDesHyperlinks.AjouterUneEquipe("#t1", calendrierMatch.EquipeHome, ref hyperlinks);
                            AffichageDesHyperlinks.AjouterUneEquipe("#t2", calendrierMatch.EquipeAway, ref hyperlinks);
                            break;
                        case 1:
                            AffichageDesHyperlinks.AjouterUneEquipe("#t2", calendrierMatch.EquipeHome, ref hyperlinks);
                            AffichageDesHyperlinks.AjouterUneEquipe("#t1", calendrierMatch.EquipeAway, ref hyperlinks);
                            break;
                    }

                    AffichageDesHyperlinks.AjouterUnJoueur("#j2", joueurScorer, ref hyperlinks);
                    AffichageDesHyperlinks.AjouterUnJoueur("#j3", joueurRbd, ref hyperlinks);
                    // #t3 to #t6 link each award winner's team in the order MVP, scorer,
                    // rebounder, passer, matching the text lines above.
                    AffichageDesHyperlinks.AjouterUneEquipe("#t3", equipeIdMvp, ref hyperlinks);

                    AffichageDesHyperlinks.AjouterUnJoueur("#j4", joueurPasse, ref hyperlinks);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t4", equipeIdScorer, ref hyperlinks);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t5", equipeIdRbd, ref hyperlinks);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t6", equipeIdPasse, ref hyperlinks);

                    // Attendance is reported only for home games of the player's club or national
                    // team.
                    if (calendrierMatch.EquipeHome == Partie_Memoire.Equipe_id || calendrierMatch.EquipeHome == Partie_Memoire.EquipeNationaleId)
                    {
                        var affluence = Salle_SVC.getDetailsAffluence(calendrierMatch.IdMatch);

                        // A null result from the attendance lookup skips the whole attendance
                        // section.
                        if (affluence != null)
                        {
                            var equipe = Equipes_SVC.RechercherEquipeParId(affluence.Id_equipe);

                            // The template's #t1 is renamed #t31 because #t1 already names a team
                            // in the match header.
                            contenu += "<BR><BR><BR>" + Localisation.GetStringFromResources("SALLE_AFFLUENCE").ToUpper() + Localisation.GetColon() + "<BR>" + Localisation.GetStringFromResources("MESSAGE_94_0").Replace("#t1", "#t31");
                            contenu = contenu.Replace("#nbfans", Utils.Pointf(affluence.Affluence.Total_affluence) + string.Empty);

                            // This is the fill rate rounded to one decimal, e.g. 4500 of 6000
                            // seats gives 75.0. The 100.0 factor forces floating-point division,
                            // so a hall with zero seats gives Infinity or NaN rather than an
                            // exception.
                            var pourcentage = Math.Round((100.0 * affluence.Affluence.Total_affluence) / affluence.Affluence.TotalPlacesSalle, 1);

                            contenu = contenu.Replace("#nbpourcent", Utils.Pointf(pourcentage) + " %");
                            // Takings are converted into the current currency and followed by its
                            // abbreviation.
                            contenu = contenu.Replace("#nbrecettes", Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(affluence.total_recettes)) + " " + Devises_SVC.GetAbreviationDevise());

                            AffichageDesHyperlinks.AjouterUneEquipe("#t31", equipe, ref hyperlinks);

                            // Adds a link for the #details token, labelled from MESSAGE_94_1, that
                            // calls afficher_infrastructures.
                            var hyperlink = new AffichageDesHyperlinks("#details", Localisation.GetStringFromResources("MESSAGE_94_1"), GameController.This.afficher_infrastructures, 0, 0, true, true);
                            hyperlinks.Add(hyperlink);
                        }
                    }

                    // The images are HommeDuMatch from the result and the opponent team, paired
                    // with 0, 1.
                    var imagesIds = new int[] { mvp, autreEquipeId };

                    control.SetImages(imagesIds, new int[] { 0, 1 });
                }
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed. The body keeps whatever was built before
                // it, e.g. only the header when Info_comple cannot be parsed.
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // Left-aligned block with whatever text and links were gathered.
            return GetDefaultTextBlock(contenu, hyperlinks, TextAlignmentOptions.Left);
        }

        #endregion
    }
}
