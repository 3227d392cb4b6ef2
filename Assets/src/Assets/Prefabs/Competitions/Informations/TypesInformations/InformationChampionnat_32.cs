/*
 * Builds the text for a league news item about a player (Info1) and a team (Info2). It chooses
 * between two localized messages depending on whether the player is still under contract with that
 * team and was refused a renewal to test the market. The message gets player and team links,
 * followed by any sentences describing the player's career in that team. Those sentences take
 * their marker numbers from counters shared with the main message. The images show the player and
 * the team.
 */
using LibSVC.Competitions;
using LibMETIER.Messagerie;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Contrats;
using LibMETIER.Contrats.RaisonsRefus;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_32 : HeritageInformationChampionnat, IMessageTransfert
    {
        public const int Type = 32;
        /// <summary>
        /// Marker-number counters that count down from 999. They are passed by reference to
        /// Sentence.ReplaceIndexes, so the career sentences continue the numbering instead of
        /// reusing it.
        /// </summary>
        private int index_joueur = 999;
        private int index_equipe = 999;
        private int index_competitions = 999;
        private int index_coachs = 999;
        private int index_scores = 999;
        public InformationChampionnat_32(InformationChampionnat mess) : base(mess)
        {
        }
        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            String lien = string.Empty;
            List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();
            try
            {
                int idc = this.LigueId;
                int idj = this.Info1;
                int idte = this.Info2;
                Joueur j = Joueurs_SVC.RechercherJoueurParId(idj);
                Equipe e = Equipes_SVC.RechercherEquipeParId(idte);
                // The label chosen from the player's sex is appended to the resource key, so the
                // wording can differ by sex.
                string label = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
                Competition c = Competitions_SVC.RechercherCompetitionParId(idc);

                List<RaisonRefus> refus = new List<RaisonRefus>();
                // Info10 optionally holds serialized refusal reasons. An empty string, a null
                // result or an object of any other type leaves the list empty.
                if (this.Info10.Length > 0)
                {
                    object o = String_Utils.DeserializeObject(this.Info10);
                    if (o != null && o is List<RaisonRefus>)
                        refus = (List<RaisonRefus>)o;
                }

                ContratJoueur ctj = Contrats_SVC.RechercherContratJoueurEnCours(idj);
                // The first wording needs three things: a current contract, with this very team,
                // and a refusal of type RenouvellementRefusePourTesterLeMarche. It also fills #d
                // with the contract's end date formatted in the current culture.
                if (ctj != null && (ctj.Id_equipe == idte) && (refus.Where(u => u is RenouvellementRefusePourTesterLeMarche).Count() > 0))
                {
                    lien = Localisation.GetStringFromResources("INFO_COMPETITION_32" + label);
                    // The resource's #j1 and #t1 are renumbered to the counters' current values,
                    // which match the hyperlinks added below.
                    lien = lien.Replace("#j1", "#j" + index_joueur);
                    lien = lien.Replace("#t1", "#t" + index_equipe);
                    DateTime date_fin = ctj.DateFinContrat;
                    string date_fin_string = date_fin.ToString(Localisation.CurrentCulture);
                    lien = lien.Replace("#d", date_fin_string);
                }
                else
                {
                    lien = Localisation.GetStringFromResources("INFO_COMPETITION_32_0" + label);
                    lien = lien.Replace("#j1", "#j" + index_joueur);
                    lien = lien.Replace("#t1", "#t" + index_equipe);
                }
                AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j, ref hyperliens);
                AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, e, ref hyperliens);
                // Decremented before the career sentences are numbered, so their markers start at
                // 998.
                index_joueur--;
                index_equipe--;

                List<Sentence> phrases = Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(j, e, this.Date);
                Sentence.ReplaceIndexes(phrases, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);
                // The blank lines and sentences are added only when the search returned some.
                if (phrases != null && phrases.Count > 0)
                {
                    lien += "<BR><BR>";
                    lien = AffichageDesHyperlinks.AjouterLesPhrases(lien, ref hyperliens, phrases);
                }

                // Player image (kind 0) beside team image (kind 1).
                control.SetImages(new int[] { idj, idte }, new int[] { 0, 1 });
            }
            catch (Exception exce)
            {
                Monitoring.Exception(exce, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }
            return this.GetDefaultTextBlock(lien, hyperliens);
        }
    }
}
