/*
 * Builds the rich text for a type 2 league information about one player and one team, along with
 * the hyperlinks that make its tags clickable. The player, the team, a comparison team id and an
 * optional contract id are read from the inherited Info fields. Comparing the team's id with Info3
 * picks one of two localized headers, and each header is followed by a career description whose
 * tags continue the same countdown. Any failure is logged, and a text block is still returned from
 * whatever text and links exist at that point.
 */
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
  public class InformationChampionnat_2 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageTransfert
  {
    public const int Type = 2;

    /// <summary>
    /// The counters start at 999 and drop after each use, so every link in one text gets its own
    /// tag number. Because they are fields, a second call on the same instance continues from the
    /// lower values.
    /// </summary>
    private int index_joueur = 999;
    private int index_equipe = 999;
    private int index_competitions = 999;
    private int index_coachs = 999;
    private int index_scores = 999;

		public InformationChampionnat_2(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }

    public override GameObject GetContenuInformation(InformationsCompetitionController control)
    {
      string texte = string.Empty;
      List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
      try
      {
        string sexe = string.Empty;
        var joueur = Joueurs_SVC.RechercherJoueurParId(Info1);
        var equipe = Equipes_SVC.RechercherEquipeParId(Info2);
        int id_equipe_jou = Info3;

        sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

        int[] source_images = { joueur.EtatCivil.IdJoueur, equipe.IdEquipe };

        // When the ids match, the INFO_LIGUE_2_1 header and the in-team career description are
        // used; otherwise INFO_LIGUE_2_0 and the description built by
        // RechercherDescriptionCarriereJoueurLorsSignature are used.
        if (equipe.IdEquipe == Info3)
        {
          ContratJoueur contrat = null;
          // Info4 is treated as a contract id only when it is positive; with zero or less, no
          // contract sentence is appended.
          if (Info4 > 0)
            contrat = Contrats_SVC.RechercherContratJoueurParId(Info4);
          texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_2_1" + sexe).Replace("#j1", "#j" + this.index_joueur)
            .Replace("#t1", "#t" + this.index_equipe);
          AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref liens, false, false);
          AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref liens, true, false);
          this.index_joueur--;
          this.index_equipe--;

          if (contrat != null)
          {
            // The contract sentence shows the contract's end year and links the same team under
            // the next, lower team tag.
            texte = texte + " "
              + LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_2_2" + sexe).Replace("#year", contrat.DateFinContrat.Year.ToString())
              .Replace("#t1", "#t" + this.index_equipe);
            AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref liens, true, false);
          }
          // This decrement runs whether or not the contract sentence was added. On a fresh
          // instance the header uses #t999, the contract sentence #t998, and ReplaceIndexes
          // receives 997.
          this.index_equipe--;

          //les derniers résultats en liste
          List<LibMETIER.IHM.Sentence> listSentences = Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(joueur, equipe, this.Date);
          // ReplaceIndexes gets the counters by reference, so it can number the sentence tags from
          // the current values and leave the counters advanced.
          LibMETIER.IHM.Sentence.ReplaceIndexes(listSentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
          if (listSentences != null && listSentences.Count > 0)
          {
            texte = texte + "<BR><BR>";
            texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref liens, listSentences, true);
          }
        }
        else
        {
          texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_2_0" + sexe).Replace("#j1", "#j" + this.index_joueur)
            .Replace("#t1", "#t" + this.index_equipe);
          AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref liens, true, false);
          AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, equipe, ref liens, true, false);
          this.index_joueur--;
          this.index_equipe--;

          //les derniers résultats en liste
          List<LibMETIER.IHM.Sentence> listSentences = Messagerie_SVC.RechercherDescriptionCarriereJoueurLorsSignature(joueur, (EquipeClub)equipe, this.Date);
          LibMETIER.IHM.Sentence.ReplaceIndexes(listSentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
          if (listSentences != null && listSentences.Count > 0)
          {
            texte = texte + "<BR><BR>";
            texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref liens, listSentences, true);
          }
        }

        // Images are set last, so an exception in any earlier step leaves them unset.
        control.SetImages(source_images, new int[] { 0, 1 });
      }
      catch (System.Exception exception)
      {
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
      }

      return GetDefaultTextBlock(texte, liens);
    }

  }
}
