/*
 * Builds the body text of six kinds of information message for the in-game mail screen. Each class
 * wraps a MessageEmail through the base constructor; its GetContenuEmail reads the numeric fields
 * Info2 to Info5 (and Info_comple for type 118), loads the matching team, competition or player
 * through the service classes, and picks a localized template. It registers a hyperlink for each
 * placeholder token such as "#j…" or "#c…", passes picture ids and picture kinds to the
 * MessagingScript through SetImages, and returns GetDefaultTextBlock built from the text and
 * links. Any exception is logged, and the method still returns whatever text was built before it,
 * which may be empty.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMEMOIRE.Partie;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using LibLOCA;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Nomination en Equipe de France B ou A
    /// </summary>
    public class MessageEmailType118 : HeritageMessageEmail, IMessageInformationEquipe
    {
        //désignation en équipe de France B ou de France A
        public const Int32 Type = 118;
        public MessageEmailType118(MessageEmail mess) : base(mess) { ; }
        /// <summary>
        /// Info2 is the team id, Info3 an optional competition id (only looked up when above 0),
        /// and Info_comple a comma-separated list of player ids; the text lists those players and
        /// ends with an extra paragraph in some cases.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            String sTemp = String.Empty;
            List<AffichageDesHyperlinks> Hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                Equipe equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Info2);
                Competition competition = (Info3 > 0 ? Competitions_SVC.RechercherCompetitionParId(Info3) : null);
                String sMasculin = LibSVC.Design.Design_SVC.RechercherStringSexe(equipe.Sexe);
                Int32 idJoueurHauteMoyenne = 0;
                // RemoveEmptyEntries drops blanks, so "12,,34" yields two ids; a non-numeric entry
                // makes Int32.Parse throw, the catch logs it, and the message shows an empty body.
                String[] sInfo_complementaire = this.Info_comple.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<Int32> ints = new List<Int32>();
                for (Int32 cpt = 0; cpt < sInfo_complementaire.Length; cpt++)
                {
                    ints.Add(Int32.Parse(sInfo_complementaire[cpt]));
                }
                // Key prefix is "MESSAGE_118_4_" when a competition exists and its rules have a
                // cursus, otherwise "MESSAGE_118_6_"; the final key adds "0" or "1" and the sex
                // suffix, e.g. one player and no competition gives "MESSAGE_118_6_0" + sMasculin.
                String sLocalisationBase = competition != null && competition.Regles.AUnCursus ? "MESSAGE_118_4_" : "MESSAGE_118_6_";
                String sLocalisationBase2 = competition != null && competition.Regles.AUnCursus ? "MESSAGE_118_4_" : "MESSAGE_118_6_";
                // Exactly one id takes the singular template; zero or several take the plural one,
                // and with zero ids no player lines are added and idJoueurHauteMoyenne stays 0.
                if (ints.Count == 1)
                {
                    Joueur inf = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(ints[0]);
                    idJoueurHauteMoyenne = inf.EtatCivil.IdJoueur;
                    sTemp = Localisation.GetStringFromResources(sLocalisationBase + "0" + sMasculin);
                    // The singular template carries its own "#j1" token, so the link is registered
                    // directly under it, here from the player id rather than the Joueur object.
                    AffichageDesHyperlinks.AjouterUnJoueur("#j1", idJoueurHauteMoyenne, ref Hyperlinks, false);
                }
                else
                {
                    sTemp = Localisation.GetStringFromResources(sLocalisationBase2 + "1" + sMasculin);
                    // Each player gets a token counted down from 9999 and is appended on its own
                    // line after a blank line: the first is "#j9999", the second "#j9998", and so
                    // on.
                    Int32 index = 9999;
                    Double moy = 0;
                    sTemp += "<BR>";
                    for (Int32 cpt = 0; cpt < ints.Count; cpt++)
                    {
                        String sIndex = "#j" + index.ToString();
                        index--;
                        sTemp += "<BR>" + sIndex;
                        Joueur inf = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(ints[cpt]);
                        // The comparison is strict and moy starts at 0, so on equal averages the
                        // earlier player is kept, and a player whose Moyenne is 0 or less is never
                        // picked; if none is above 0 the picture id stays 0.
                        if (inf.Moyenne > moy)
                        {
                            idJoueurHauteMoyenne = inf.EtatCivil.IdJoueur;
                            moy = inf.Moyenne;
                        }
                        AffichageDesHyperlinks.AjouterUnJoueur(sIndex, inf, ref Hyperlinks, false);

                    }
                }
                // At most one extra link is added: "#c1" wins when the text has both tokens, and
                // "#e1" is only checked when "#c1" is absent.
                if (sTemp.Contains("#c1") == true)
                {
                    AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref Hyperlinks, true);
                }
                else if (sTemp.Contains("#e1") == true)
                {
                    AffichageDesHyperlinks.AjouterUneEquipe("#e1", equipe, ref Hyperlinks, true);
                }

                // The extra paragraph is added only when a team is set in Partie_Memoire.Equipe_id
                // (above 0) and it differs from the message's team; "MESSAGE_118_9" is used for
                // one player and "MESSAGE_118_8" for several.
                if (equipe.IdEquipe != Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0)
                {
                    sTemp += "<BR><BR>";
                    if (ints.Count == 1)
                    {
                        sTemp += LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_9" + sMasculin);
                    }
                    else
                    {
                        sTemp += LibLOCA.Localisation.GetStringFromResources("MESSAGE_118_8" + sMasculin);
                    }
                }



                // Two picture slots: the chosen player with kind 0, and a second slot with id 0
                // and kind -1; with a competition the second slot becomes its id with the
                // COMPETITION loading kind.
                Int32[] img = { idJoueurHauteMoyenne, 0 };
                Int32[] type = { 0, -1 };
                if (competition != null)
                {
                    img = new Int32[] { idJoueurHauteMoyenne, competition.Id };
                    type = new Int32[] { 0, (Int32)LibSVC.Saison.Saison_SVC.eTypeChargementPhotos.COMPETITION };
                }
                control.SetImages(img, type);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            // Reached after an exception too, so links registered before the failure are still
            // returned with the partial text.
            return GetDefaultTextBlock(sTemp, Hyperlinks);
        }

    }
    /// <summary>
    /// Compétition d un joueur
    /// </summary>
    public class MessageEmailType119 : HeritageMessageEmail, IMessageInformationEquipe
    {
        //Compétition sur une année d'un joueur
        public const Int32 Type = 119;
        /// <summary>
        /// Token counters kept on the instance and only ever decremented; a second call on the same
        /// object goes on from the values the previous call left.
        /// </summary>
        Int32 index_joueur = 999, index_equipe = 999, index_competitions = 999, index_coachs = 999, index_scores = 999;
        public MessageEmailType119(MessageEmail mess) : base(mess) { ; }
        /// <summary>
        /// Info2 is the competition id, Info3 the player id, and Info5 the new average that picks
        /// the template.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            String sTemp = String.Empty;
            List<AffichageDesHyperlinks> Hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Info3);
                Int32 oldMoyenne = Info4;
                Int32 newMoyenne = Info5;
                Competition competition = Competitions_SVC.RechercherCompetitionParId(Info2);
                String sMasculin = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // Threshold on the new average: 90 gives "MESSAGE_119_0", 89 gives
                // "MESSAGE_119_1", each followed by the sex suffix.
                if (newMoyenne >= 90)
                {
                    sTemp = Localisation.GetStringFromResources("MESSAGE_119_0" + sMasculin);
                }
                else
                {
                    sTemp = Localisation.GetStringFromResources("MESSAGE_119_1" + sMasculin);
                }
                // The template's "#j1" and "#c1" are renamed to "#j999" and "#c999" before the
                // links are registered, so the link keys match the text exactly.
                sTemp = sTemp.Replace("#j1", "#j" + index_joueur.ToString()).Replace("#c1", "#c" + index_competitions.ToString());
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur.ToString(), joueur, ref Hyperlinks, false);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions.ToString(), competition, ref Hyperlinks, false);
                // Decrementing here means the tokens later produced by ReplaceIndexes start at 998
                // and do not reuse 999.
                index_joueur--;
                index_competitions--;
                Int16 saison = (Int16)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);
                // The career description is requested for the message date; the sentences come
                // back with their own tokens, which ReplaceIndexes then renumbers from the shared
                // counters.
                List<Sentence> sentences = Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, Date, false);
                // The counters are passed by ref, so every renumbered sentence token moves them
                // further down and the fields keep the new values.
                Sentence.ReplaceIndexes(sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // Sentences are appended after a blank line; AjouterLesPhrases returns the
                // extended text and adds their links to Hyperlinks.
                if (sentences != null && sentences.Count > 0)
                {
                    sTemp += "<BR><BR>";
                    sTemp = AffichageDesHyperlinks.AjouterLesPhrases(sTemp, ref Hyperlinks, sentences);
                }
                // Competition picture first with kind 2, then the player with kind 0.
                Int32[] img = { competition.Id, joueur.EtatCivil.IdJoueur };
                control.SetImages(img, new Int32[] { 2, 0 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(sTemp, Hyperlinks);
        }
    }
    /// <summary>
    /// Saison d un joueur
    /// </summary>
    public class MessageEmailType120 : HeritageMessageEmail, IMessageInformationEquipe
    {
        //Saison d'un Joueur
        public const Int32 Type = 120;
        Int32 index_joueur = 999, index_equipe = 999, index_competitions = 999, index_coachs = 999, index_scores = 999;
        public MessageEmailType120(MessageEmail mess) : base(mess) { ; }
        /// <summary>
        /// Same inputs as type 119 (Info2 competition, Info3 player), but always uses the single
        /// template "MESSAGE_120_0" with the sex suffix and appends the player's season
        /// description.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            String sTemp = String.Empty;
            List<AffichageDesHyperlinks> Hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Info3);
                Int32 oldMoyenne = Info4;
                Int32 newMoyenne = Info5;
                Competition competition = Competitions_SVC.RechercherCompetitionParId(Info2);
                String sMasculin = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // The template's "#j1" and "#c1" are renamed to "#j999" and "#c999" in the same
                // expression, before the links are registered under those names.
                sTemp = Localisation.GetStringFromResources("MESSAGE_120_0" + sMasculin).Replace("#j1", "#j" + index_joueur.ToString()).Replace("#c1", "#c" + index_competitions.ToString());
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur.ToString(), joueur, ref Hyperlinks, true);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions.ToString(), competition, ref Hyperlinks, false);
                index_joueur--;
                index_competitions--;
                // The season is named by the year it starts: a date in March 2021 gives 2020, one
                // in September 2021 gives 2021.
                Int16 saison = (Int16)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);
                List<Sentence> sentences = Messagerie_SVC.RechercherDescriptionSaisonJoueur(joueur, saison, Date, true);
                // Renumbering starts from the counters already lowered to 998, keeping sentence
                // tokens apart from the two header tokens.
                Sentence.ReplaceIndexes(sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (sentences != null && sentences.Count > 0)
                {
                    sTemp += "<BR><BR>";
                    sTemp = AffichageDesHyperlinks.AjouterLesPhrases(sTemp, ref Hyperlinks, sentences);
                }
                // Competition picture with kind 2, then the player with kind 0.
                Int32[] img = { competition.Id, joueur.EtatCivil.IdJoueur };
                control.SetImages(img, new Int32[] { 2, 0 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(sTemp, Hyperlinks);
        }
    }
    /// <summary>
    /// Titre Obtenu d un joueur
    /// </summary>
    public class MessageEmailType121 : HeritageMessageEmail, IMessageInformationEquipe
    {
        //Titre obtenu par un Joueur
        public const Int32 Type = 121;
        Int32 index_joueur = 999, index_equipe = 999, index_competitions = 999, index_coachs = 999, index_scores = 999;
        public MessageEmailType121(MessageEmail mess) : base(mess) { ; }
        /// <summary>
        /// Same flow as type 120, with the template key "MESSAGE_121_0"; the appended sentences are
        /// again the season description for the season containing the message date.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            String sTemp = String.Empty;
            List<AffichageDesHyperlinks> Hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Info3);
                Int32 oldMoyenne = Info4;
                Int32 newMoyenne = Info5;
                Competition competition = Competitions_SVC.RechercherCompetitionParId(Info2);
                String sMasculin = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // "#j1" and "#c1" become "#j999" and "#c999" so they line up with the links
                // registered next.
                sTemp = Localisation.GetStringFromResources("MESSAGE_121_0" + sMasculin).Replace("#j1", "#j" + index_joueur.ToString()).Replace("#c1", "#c" + index_competitions.ToString());
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur.ToString(), joueur, ref Hyperlinks, true);
                AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions.ToString(), competition, ref Hyperlinks, false);
                index_joueur--;
                index_competitions--;
                // Month before July counts toward the previous year's season, e.g. February 2022
                // gives 2021.
                Int16 saison = (Int16)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);
                List<Sentence> sentences = Messagerie_SVC.RechercherDescriptionSaisonJoueur(joueur, saison, Date, true);
                Sentence.ReplaceIndexes(sentences, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                if (sentences != null && sentences.Count > 0)
                {
                    sTemp += "<BR><BR>";
                    sTemp = AffichageDesHyperlinks.AjouterLesPhrases(sTemp, ref Hyperlinks, sentences);
                }
                // Competition picture with kind 2, then the player with kind 0.
                Int32[] img = { competition.Id, joueur.EtatCivil.IdJoueur };
                control.SetImages(img, new Int32[] { 2, 0 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(sTemp, Hyperlinks);
        }
    }
    /// <summary>
    /// Niveau d accession des competitions
    /// </summary>
    public class MessageEmailType122 : HeritageMessageEmail, IMessageInformationEquipe
    {
        //Montée d'un Equipe de CCL
        public const Int32 Type = 122;
        public MessageEmailType122(MessageEmail mess) : base(mess) { ; }
        /// <summary>
        /// Info2 is the team id and Info3 the competition id; the template "MESSAGE_122_0" has no
        /// sex suffix and only its "#c1" token is linked.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            String sTemp = String.Empty;
            List<AffichageDesHyperlinks> Hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                Int32 classement = Info4;
                // The team is looked up through Equipes_SVC, whereas type 118 uses
                // EquipesClubs_SVC; here it only supplies the picture id.
                Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Info2);
                Competition competition = Competitions_SVC.RechercherCompetitionParId(Info3);
                sTemp = Localisation.GetStringFromResources("MESSAGE_122_0");
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref Hyperlinks, true);
                // Competition picture with kind 2 and team picture with kind 1.
                Int32[] img = { competition.Id, equipe.IdEquipe };
                control.SetImages(img, new Int32[] { 2, 1 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(sTemp, Hyperlinks);
        }
    }
    /// <summary>
    /// Niveau de descente des competitions
    /// </summary>
    public class MessageEmailType123 : HeritageMessageEmail, IMessageInformationEquipe
    {
        //Descente d'un Equipe de CCL
        public const Int32 Type = 123;
        public MessageEmailType123(MessageEmail mess) : base(mess) { ; }
        /// <summary>
        /// Same flow as type 122, using the template "MESSAGE_123_0": Info2 is the team id and
        /// Info3 the competition id.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            String sTemp = String.Empty;
            List<AffichageDesHyperlinks> Hyperlinks = new List<AffichageDesHyperlinks>();
            try
            {
                Int32 classement = Info4;
                Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(Info2);
                Competition competition = Competitions_SVC.RechercherCompetitionParId(Info3);
                sTemp = Localisation.GetStringFromResources("MESSAGE_123_0");
                // Only "#c1" is linked; the team appears only as the second picture.
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref Hyperlinks, true);
                // Competition picture with kind 2 and team picture with kind 1; a missing team or
                // competition throws here and the body stays as set above.
                Int32[] img = { competition.Id, equipe.IdEquipe };
                control.SetImages(img, new Int32[] { 2, 1 });
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
            }
            return GetDefaultTextBlock(sTemp, Hyperlinks);
        }
    }
}
