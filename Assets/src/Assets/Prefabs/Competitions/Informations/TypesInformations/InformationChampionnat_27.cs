/*
 * Builds the text for a type 27 league information about one player and the competition identified
 * by LigueId. The header comes from the MESSAGE_97_0 template and is followed by the player's
 * career description, with each tag linked. The player's and competition's images are set last.
 * All tag numbers are drawn from countdown counters kept on the instance.
 */
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
  public class InformationChampionnat_27 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageTransfert
  {
    public const int Type = 27;

    /// <summary>
    /// The counters start at 999 and are decremented after use, which keeps the header tags and the
    /// career-sentence tags distinct.
    /// </summary>
    private int index_joueur = 999;
    private int index_equipe = 999;
    private int index_competitions = 999;
    private int index_coachs = 999;
    private int index_scores = 999;

		public InformationChampionnat_27(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }

    public override GameObject GetContenuInformation(InformationsCompetitionController control)
    {
      string texte = string.Empty;
      List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
      try
      {
        string sexe = string.Empty;
        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(Info1);
        LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(LigueId);

        sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

        // The template's #j1 and #c1 are rewritten to the current counter values, 999 on a fresh
        // instance, and the same numbers are used to register the two links.
        texte = LibLOCA.Localisation.GetStringFromResources("MESSAGE_97_0" + sexe).Replace("#j1", "#j" + this.index_joueur)
            .Replace("#c1", "#c" + this.index_competitions);
        AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, joueur, ref liens, false, false);
        AffichageDesHyperlinks.AjouterUneCompetition("#c" + this.index_competitions, competition, ref liens, false, false);
        this.index_joueur--;
        this.index_competitions--;

        short saison = (short)(this.Date.Month < 7 ? this.Date.Year - 1 : this.Date.Year);
        List<Sentence> listSentences = Messagerie_SVC.RechercherDescriptionCarriereJoueur(joueur, this.Date);
        // Passing the counters by reference lets the sentence tags start below those already used
        // by the header and leaves the counters at the next free values.
        Sentence.ReplaceIndexes(listSentences, ref this.index_equipe, ref this.index_competitions, ref this.index_scores, ref this.index_coachs, ref this.index_joueur);
        // An empty or null sentence list adds nothing, so the text is then the header only.
        if (listSentences != null && listSentences.Count > 0)
        {
          texte = texte + "<BR><BR>";
          texte = AffichageDesHyperlinks.AjouterLesPhrases(texte, ref liens, listSentences, true);
        }

        // This step runs only if every step above succeeded; on an exception the caught error is
        // logged and no images are set.
        int[] source_images = { joueur.EtatCivil.IdJoueur, competition.Id };

        control.SetImages(source_images, new int[] { 0, 2 });
      }
      catch (System.Exception exception)
      {
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
      }

      return GetDefaultTextBlock(texte, liens);
    }

  }
}
