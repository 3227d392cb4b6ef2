/*
 * Builds the body of the in-game messages for types 130 to 142, with one class per type. Each
 * GetContenuEmail reads ids from the message's Info2, Info3, Info4 or Info_comple fields and looks
 * up the matching entities. It loads a localized template whose key often ends with a sex suffix,
 * then replaces placeholders and registers hyperlink objects for link tokens. Several types also
 * append career sentences, set images on the MessagingScript control and return
 * GetDefaultTextBlock. Any exception is logged through Monitoring, and the block is still built
 * from whatever text and links were gathered before the failure.
 */
using System;
using System.Linq;
using UnityEngine;
using LibMETIER.Messagerie;
using TMPro;
using LibSVC.Messageries;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibLOCA;
using LibTRANSVERSE.Helper;
namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    /// Message type 130 shows a player-centred note. Info2 is the player id, and the template is
    /// used as loaded, so its own "#j1" token is the one linked to the player.
    /// </summary>
    public class MessageEmailType130 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 130;
        public MessageEmailType130(MessageEmail mess) : base(mess) { }
        /// <summary>
        /// The text and link list start empty, so a failure before the template loads still yields
        /// a block, but an empty one.
        /// </summary>
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                // If the lookup returns null, the EtatCivil access on the next line throws into
                // the catch and texte_1 stays empty.
                Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Info2);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                // Registering the link before the text exists is fine here, because the text and
                // the list only meet in the GetDefaultTextBlock call at the end.
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", joueur, ref liste_hyperlinks, true, false);
                // The resource key is the fixed prefix plus the string returned for the player's
                // sex, so each sex value needs its own resource entry.
                texte_1 = Localisation.GetStringFromResources("MESSAGE_130_0" + sexe_string);
                // One image id is passed with a two-entry second array; the values are handed over
                // as they are.
                control.SetImages(new System.Int32[1] { joueur.EtatCivil.IdJoueur }, new System.Int32[2] { 0, -1 });
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 131 reports a scouting operation in a country. Info2 is the scout id and Info3
    /// is the operation id, and the link label comes from SCOUT_LINK.
    /// </summary>
    public class MessageEmailType131 : HeritageMessageEmail, IMessageRapport
    {
        public const int Type = 131;
        public MessageEmailType131(MessageEmail mess) : base(mess) { }
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                // Each lookup feeds the next: the operation gives PaysId, which gives the country.
                // A null at any step throws into the catch.
                LibMETIER.Equipes.Staffs.Scout scout = LibSVC.Equipes.Staffs.Staff_SVC.RechercherScoutParId(Info2);
                LibMETIER.Scouting.ScoutingPays operation = LibSVC.Scouting.Scouting_SVC.RechercherUneOperationDeScoutingDansUnPays(Info3);
                LibMETIER.Geographie.Pays pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(operation.PaysId);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(scout.Sexe);
                texte_1 = Localisation.GetStringFromResources("MESSAGE_131_0" + sexe_string);
                // The scout's name and the country name are inserted as plain text, with no
                // hyperlink object, unlike the "#link" token below.
                texte_1 = texte_1.Replace("#sc1", scout.NomComplet);
                texte_1 = texte_1.Replace("#p1", pays.NomPays);
                // No ids are shown as images, yet a one-entry second array { 0 } is still passed.
                System.Int32[] ids_equipe = new System.Int32[] { };
                // Two breaks put the link on its own paragraph after the template. The appended
                // "#link" string must match the first argument of the AffichageDesHyperlinks
                // created just after.
                texte_1 = texte_1 + "<BR>";
                texte_1 = texte_1 + "<BR>";
                texte_1 = texte_1 + ("#link");

                // Ajout du lien hypertexte vers le repérage
                liste_hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("SCOUT_LINK"), GameController.This.afficher_reperage_pays, Info3, 0, true, true));
                // SetImages runs only if every lookup above succeeded; an exception skips it.
                control.SetImages(ids_equipe, new int[1] { 0 });
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // On success this returns the template plus the link token; after a caught exception
            // it returns whatever texte_1 held at that point.
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }


    /// <summary>
    /// Message type 132 follows the same flow as 131, with its own template key. Its link calls
    /// afficher_reperage with operation.Id instead of afficher_reperage_pays with Info3.
    /// </summary>
    public class MessageEmailType132 : HeritageMessageEmail, IMessageRapport
    {
        public const int Type = 132;
        public MessageEmailType132(MessageEmail mess) : base(mess) { }
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                // Info2 gives the scout and Info3 the operation, and the country is reached
                // through the operation's PaysId.
                LibMETIER.Equipes.Staffs.Scout scout = LibSVC.Equipes.Staffs.Staff_SVC.RechercherScoutParId(Info2);
                LibMETIER.Scouting.ScoutingPays operation = LibSVC.Scouting.Scouting_SVC.RechercherUneOperationDeScoutingDansUnPays(Info3);
                LibMETIER.Geographie.Pays pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(operation.PaysId);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(scout.Sexe);
                texte_1 = Localisation.GetStringFromResources("MESSAGE_132_0" + sexe_string);
                texte_1 = texte_1.Replace("#sc1", scout.NomComplet);
                texte_1 = texte_1.Replace("#p1", pays.NomPays);
                // The empty id array with layout { 0 } matches types 131 and 133.
                System.Int32[] ids_equipe = new System.Int32[] { };
                // The "#link" token appended here is the key the hyperlink below is registered
                // under.
                texte_1 = texte_1 + "<BR>";
                texte_1 = texte_1 + "<BR>";
                texte_1 = texte_1 + ("#link");

                // Ajout du lien hypertexte vers le repérage
                liste_hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("SCOUT_LINK"), GameController.This.afficher_reperage, operation.Id, 0, true, true));
                // If a lookup above failed, this call is skipped and only the log entry records
                // the failure.
                control.SetImages(ids_equipe, new int[1] { 0 });
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 133 is identical to 132 except for its template key and its link label, which
    /// comes from SCOUT_MENU_TITRE instead of SCOUT_LINK.
    /// </summary>
    public class MessageEmailType133 : HeritageMessageEmail, IMessageRapport
    {
        public const int Type = 133;
        public MessageEmailType133(MessageEmail mess) : base(mess) { }
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                // A null scout or operation throws when Sexe or PaysId is read, leaving the text
                // empty.
                LibMETIER.Equipes.Staffs.Scout scout = LibSVC.Equipes.Staffs.Staff_SVC.RechercherScoutParId(Info2);
                LibMETIER.Scouting.ScoutingPays operation = LibSVC.Scouting.Scouting_SVC.RechercherUneOperationDeScoutingDansUnPays(Info3);
                LibMETIER.Geographie.Pays pays = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(operation.PaysId);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(scout.Sexe);
                texte_1 = Localisation.GetStringFromResources("MESSAGE_133_0" + sexe_string);
                texte_1 = texte_1.Replace("#sc1", scout.NomComplet);
                texte_1 = texte_1.Replace("#p1", pays.NomPays);
                // As in 131 and 132, no image ids are given.
                System.Int32[] ids_equipe = new System.Int32[] { };
                texte_1 = texte_1 + "<BR>";
                texte_1 = texte_1 + "<BR>";
                texte_1 = texte_1 + ("#link");

                // Ajout du lien hypertexte vers le repérage
                liste_hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("SCOUT_MENU_TITRE"), GameController.This.afficher_reperage, operation.Id, 0, true, true));
                // This runs only after the link and text are complete.
                control.SetImages(ids_equipe, new int[1] { 0 });
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 134 describes a player's move between teams. Info2 is the player, Info3 the
    /// departure team and Info4 the arrival team.
    /// </summary>
    public class MessageEmailType134 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 134;
        /// <summary>
        /// These link-token counters are instance fields that start at 999 and are never reset. A
        /// second call on the same instance therefore continues from the lowered values.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        public MessageEmailType134(MessageEmail mess) : base(mess) { }
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                System.Int32 joueur_id = Info2;
                System.Int32 equipe_id_depart = Info3;
                System.Int32 equipe_id_arrivee = Info4;


                // The departure and arrival teams are both looked up even though only one of them
                // is linked in the header.
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(joueur_id);
                LibMETIER.Equipes.Equipe equipe_depart = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipe_id_depart);
                LibMETIER.Equipes.Equipe equipe_arrivee = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipe_id_arrivee);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                System.Boolean depart_base_team = false;
                System.Boolean arrivee_base_team = false;

                // If the player has no base team, both flags stay false and the else branch with
                // the arrival-team template is used.
                LibMETIER.Equipes.Equipe equipe_base = LibSVC.Equipes.EquipesBaseJoueurs_SVC.RechercherEquipeBasePourUnJoueur(joueur_id);
                if (equipe_base != null)
                {
                    depart_base_team = equipe_base.IdEquipe == equipe_id_depart;
                    arrivee_base_team = equipe_base.IdEquipe == equipe_id_arrivee;
                }

                // When the departure team is the player's base team, template MESSAGE_134_1 links
                // the departure team. Otherwise template MESSAGE_134_0 links the arrival team.
                if (depart_base_team)
                {
                    texte_1 = Localisation.GetStringFromResources("MESSAGE_134_1" + sexe_string);
                    // The template's "#j1" and "#t1" are renamed to the counter values, for
                    // example "#j999" and "#t999". The tokens registered just below use the same
                    // strings, so each link finds its text.
                    texte_1 = texte_1.Replace("#j1", "#j" + index_joueur);
                    texte_1 = texte_1.Replace("#t1", "#t" + index_equipe);

                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref liste_hyperlinks, true, false);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe_depart, ref liste_hyperlinks, true, false);
                    // After the header, index_joueur and index_equipe are 998 while the other
                    // three counters remain 999. This is the state handed to ReplaceIndexes.
                    index_joueur--;
                    index_equipe--;
                }
                else
                {
                    texte_1 = Localisation.GetStringFromResources("MESSAGE_134_0" + sexe_string);
                    texte_1 = texte_1.Replace("#j1", "#j" + index_joueur);
                    texte_1 = texte_1.Replace("#t1", "#t" + index_equipe);

                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref liste_hyperlinks, true, false);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe_arrivee, ref liste_hyperlinks, true, false);
                    index_joueur--;
                    index_equipe--;
                }

                // The career sentences are built for the arrival team at the message's Date.
                System.Collections.Generic.List<LibMETIER.IHM.Sentence> sentences = LibSVC.Messageries.Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(joueur, equipe_arrivee, base.Date, false);
                // The counters go by ref, so ReplaceIndexes starts from the values left by the
                // header and can advance them for the sentence tokens.
                LibMETIER.IHM.Sentence.ReplaceIndexes(sentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                // The breaks and sentences are added only when at least one sentence exists, so a
                // message with no career text has no trailing blank lines.
                if (sentences != null && sentences.Count > 0)
                {
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = AffichageDesHyperlinks.AjouterLesPhrases(texte_1, ref liste_hyperlinks, sentences, true);
                }

                // Despite its name, ids_equipe holds the player id and the departure-team id, and
                // both arrays have two entries.
                System.Int32[] ids_equipe = new System.Int32[] { joueur_id, equipe_id_depart };
                control.SetImages(ids_equipe, new System.Int32[2] { 0, 1 });
            }
            catch (Exception exp_general)
            {
                // A failure after the header was built still returns that header and its links,
                // because texte_1 and the list keep what was already added.
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 135 announces a player's signing. Info2 is the player, Info3 the team, and
    /// Info_comple holds a number as text.
    /// </summary>
    public class MessageEmailType135 : HeritageMessageEmail, IMessageTransfert
    {
        public const int Type = 135;
        /// <summary>
        /// These counters start at 999 and drop by one for each header token. They are then passed
        /// on to ReplaceIndexes.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        public MessageEmailType135(MessageEmail mess) : base(mess) { }
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                System.Int32 joueur_id = Info2;
                System.Int32 equipe_id = Info3;
                // Int32.Parse throws on a null or non-numeric Info_comple, which sends control to
                // the catch before any text is set.
                System.Int32 age_joueur = System.Int32.Parse(Info_comple);
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(joueur_id);
                LibMETIER.Equipes.Equipe equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipe_id);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // A zero value selects template MESSAGE_135_0 with no date. Any other value
                // selects MESSAGE_135_1, which also has a "#d1" date.
                if (age_joueur == 0)
                {
                    texte_1 = Localisation.GetStringFromResources("MESSAGE_135_0" + sexe_string);
                    texte_1 = texte_1.Replace("#j1", "#j" + index_joueur);
                    texte_1 = texte_1.Replace("#t1", "#t" + index_equipe);

                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref liste_hyperlinks, true, false);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref liste_hyperlinks, true, false);
                    index_joueur--;
                    index_equipe--;
                }
                else
                {
                    // The parsed number is turned into a date by RechercherDateDepuisSecondes and
                    // is not used as an age.
                    System.DateTime date_naissance = LibMETIER.Dates.DateMetier.RechercherDateDepuisSecondes(age_joueur);

                    texte_1 = Localisation.GetStringFromResources("MESSAGE_135_1" + sexe_string);
                    // The date uses the short-date pattern "d" of the current localization
                    // culture, so its layout follows the player's language setting.
                    texte_1 = texte_1.Replace("#d1", date_naissance.ToString("d", Localisation.CurrentCulture));
                    texte_1 = texte_1.Replace("#j1", "#j" + index_joueur);
                    texte_1 = texte_1.Replace("#t1", "#t" + index_equipe);

                    AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref liste_hyperlinks, true, false);
                    AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref liste_hyperlinks, true, false);
                    index_joueur--;
                    index_equipe--;
                }

                // The explicit cast throws InvalidCastException if the team is not an EquipeClub.
                // The header built above is then returned without career sentences.
                System.Collections.Generic.List<LibMETIER.IHM.Sentence> sentences = LibSVC.Messageries.Messagerie_SVC.RechercherDescriptionCarriereJoueurLorsSignature(joueur, (LibMETIER.Equipes.Clubs.EquipeClub)equipe, base.Date);
                // The ref counters start at 998 for players and teams here, because one token of
                // each kind was used above.
                LibMETIER.IHM.Sentence.ReplaceIndexes(sentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                if (sentences != null && sentences.Count > 0)
                {
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = AffichageDesHyperlinks.AjouterLesPhrases(texte_1, ref liste_hyperlinks, sentences, true);
                }

                // The player id and the signing team id are shown, with two layout entries.
                System.Int32[] ids_equipe = new System.Int32[] { joueur_id, equipe_id };
                control.SetImages(ids_equipe, new System.Int32[2] { 0, 1 });
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 136 shows a player's career. Info2 is the player and Info3 chooses between two
    /// templates.
    /// </summary>
    public class MessageEmailType136 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 136;
        /// <summary>
        /// No header token is registered in this class, so all five counters reach ReplaceIndexes
        /// still at 999.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        public MessageEmailType136(MessageEmail mess) : base(mess) { }
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Info2);
                // The sex is fetched by id through RechercherSexeJoueur rather than read from
                // joueur.EtatCivil as in the other classes.
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(LibSVC.Joueurs.Joueurs_SVC.RechercherSexeJoueur(Info2));

                // Info3 equal to 1 or 2 picks a template. Any other value leaves texte_1 empty, so
                // the message can consist of the career sentences alone, preceded by two breaks.
                if (Info3 == 1)
                {
                    texte_1 = Localisation.GetStringFromResources("MESSAGE_136_0" + sexe_string);

                }
                else if (Info3 == 2)
                {
                    texte_1 = Localisation.GetStringFromResources("MESSAGE_136_1" + sexe_string);
                }

                // The player-wide career description is used here, not the team-specific one used
                // by 134 and 142.
                System.Collections.Generic.List<LibMETIER.IHM.Sentence> sentences = LibSVC.Messageries.Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, base.Date, false);
                LibMETIER.IHM.Sentence.ReplaceIndexes(sentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                // The sentences are appended only when the list is non-null and non-empty.
                if (sentences != null && sentences.Count > 0)
                {
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = AffichageDesHyperlinks.AjouterLesPhrases(texte_1, ref liste_hyperlinks, sentences, true);
                }

                // Info2 is passed straight through as the single image id.
                System.Int32[] ids_equipe = new System.Int32[1] { Info2 };
                control.SetImages(ids_equipe, new System.Int32[1] { 0 });
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 138 works like 136 with a single template, whose "#j1" token is renamed and
    /// linked to the player before the career sentences are added.
    /// </summary>
    public class MessageEmailType138 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 138;
        /// <summary>
        /// Only index_joueur is used in the header, so ReplaceIndexes receives 998 for players and
        /// 999 for the rest.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;

        public MessageEmailType138(MessageEmail mess) : base(mess) { }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Info2);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(LibSVC.Joueurs.Joueurs_SVC.RechercherSexeJoueur(Info2));
                texte_1 = Localisation.GetStringFromResources("MESSAGE_138_0"+sexe_string);
                // Renaming "#j1" to "#j999" keeps the header token in the same numbering space as
                // the sentence tokens.
                texte_1 = texte_1.Replace("#j1", "#j" + index_joueur);
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref liste_hyperlinks, true, false);
                index_joueur--;

                // The career sentences depend on the message's Date, so the same player can
                // produce different text for messages dated at different times.
                System.Collections.Generic.List<LibMETIER.IHM.Sentence> sentences = LibSVC.Messageries.Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, base.Date, false);
                LibMETIER.IHM.Sentence.ReplaceIndexes(sentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                if (sentences != null && sentences.Count > 0)
                {
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = AffichageDesHyperlinks.AjouterLesPhrases(texte_1, ref liste_hyperlinks, sentences, true);
                }
                // The image id comes from the loaded player record rather than from Info2
                // directly.
                System.Int32[] ids_equipe = new System.Int32[1] { joueur.EtatCivil.IdJoueur };
                control.SetImages(ids_equipe, new System.Int32[1] { 0 });
            }
            catch(Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 139 reads no message ids. It shows a fixed template and may add a link to the
    /// infrastructure screen.
    /// </summary>
    public class MessageEmailType139 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 139;

        public MessageEmailType139(MessageEmail mess) : base(mess) {}

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                texte_1 = Localisation.GetStringFromResources("MESSAGE_139_0");

                // Ajout du lien hypertexte vers l'écran des travaux.
                if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id>0)
                {
                    // The condition reads shared game state at display time, not data stored in
                    // the message. The link therefore appears only while a team is set, that is
                    // while Equipe_id is greater than zero.
                    texte_1 += "<BR>";
                    texte_1 += "<BR>";
                    texte_1 += ("#link");
                    // The callback argument is null because the infrastructure screen needs no id
                    // from this message.
                    liste_hyperlinks.Add(new AffichageDesHyperlinks("#link", Localisation.GetStringFromResources("SOUS_MENU_INFRA"), GameController.This.afficher_infrastructures, null, 0, true, true));
                }
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }

    /// <summary>
    /// Message type 142 reports a contract outcome with a team. Info2 is the player, Info3 the
    /// team, and Info_comple may hold a serialized list of refusal reasons.
    /// </summary>
    public class MessageEmailType142 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 142;
        /// <summary>
        /// The counters start at 999, the header uses one player token and one team token, and the
        /// rest are handed to ReplaceIndexes.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        public MessageEmailType142(MessageEmail mess) : base(mess) { }
        public override GameObject GetContenuEmail(MessagingScript control)
        {
            string texte_1 = string.Empty;
            System.Collections.Generic.List<AffichageDesHyperlinks> liste_hyperlinks = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                System.Int32 joueur_id = Info2;
                System.Int32 equipe_id_arrivee = Info3;
                LibMETIER.Joueurs.Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(joueur_id);
                // The team is looked up through Equipes_SVC, whereas 134 and 135 use
                // EquipesClubs_SVC.
                LibMETIER.Equipes.Equipe equipe_arrivee = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(equipe_id_arrivee);
                string sexe_string = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // The list starts empty, so when Info_comple is empty or holds another type the
                // renewal condition below is false.
                System.Collections.Generic.List<LibMETIER.Contrats.RaisonsRefus.RaisonRefus> raisonres_refus = new System.Collections.Generic.List<LibMETIER.Contrats.RaisonsRefus.RaisonRefus>();
                // A null Info_comple would throw here, and the error would be logged with empty
                // text.
                if (Info_comple.Length > 0)
                {
                    object list_raison_refus = LibTRANSVERSE.Helper.String_Utils.DeserializeObject(Info_comple);
                    // The type check drops any deserialized object that is not a list of
                    // RaisonRefus and keeps the empty list instead.
                    if (list_raison_refus != null && list_raison_refus is System.Collections.Generic.List<LibMETIER.Contrats.RaisonsRefus.RaisonRefus>)
                    {
                        raisonres_refus = list_raison_refus as System.Collections.Generic.List<LibMETIER.Contrats.RaisonsRefus.RaisonRefus>;
                    }
                }

                // The contract currently in force decides the template, not the team that made the
                // offer.
                LibMETIER.Contrats.ContratJoueur contrat_en_cours = LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(joueur_id);
                // For example, with a current contract at team 12, Info3 equal to 12 and a
                // RenouvellementRefusePourTesterLeMarche reason in the list, INFO_COMPETITION_32
                // is used and "#d" gets the contract end date. With a contract at team 7,
                // INFO_COMPETITION_32_0 is used.
                if (contrat_en_cours != null && contrat_en_cours.Id_equipe == equipe_id_arrivee && raisonres_refus.Where(u => u is LibMETIER.Contrats.RaisonsRefus.RenouvellementRefusePourTesterLeMarche).Count() > 0)
                    texte_1 = Localisation.GetStringFromResources("INFO_COMPETITION_32" + sexe_string).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#d", contrat_en_cours.DateFinContrat.ToString("d", Localisation.CurrentCulture));
                else
					texte_1 = Localisation.GetStringFromResources("INFO_COMPETITION_32_0" + sexe_string).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe);

                // The player link is registered with false as its third argument, while every
                // other class in this file passes true.
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref liste_hyperlinks, false, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe_arrivee, ref liste_hyperlinks, true, false);
                // Both counters drop to 998 before ReplaceIndexes continues the numbering for the
                // sentence tokens.
                index_joueur--;
                index_equipe--;

                // The career text is built for the team named in Info3 at the message's Date.
                System.Collections.Generic.List<LibMETIER.IHM.Sentence> sentences = LibSVC.Messageries.Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(joueur, equipe_arrivee, base.Date, false);
                LibMETIER.IHM.Sentence.ReplaceIndexes(sentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
                if (sentences != null && sentences.Count > 0)
                {
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = texte_1 + "<BR>";
                    texte_1 = AffichageDesHyperlinks.AjouterLesPhrases(texte_1, ref liste_hyperlinks, sentences, true);
                }

                // The player id and Info3's team id are shown, with two layout entries.
                control.SetImages(new System.Int32[2] { joueur_id, equipe_id_arrivee }, new System.Int32[2] { 0, 1 });
            }
            catch (Exception exp_general)
            {
                Monitoring.Exception(exp_general, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // Whether the build succeeded or failed partway, the returned block pairs the
            // collected text with the links registered so far.
            return GetDefaultTextBlock(texte_1, liste_hyperlinks);
        }
    }
}
