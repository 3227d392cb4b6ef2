/*
 * Shows a type 24 league information naming a coach and a team. The text is the INFO_LIGUE_24_0
 * template with the coach's sex string appended to the key, linked under fixed tags, and the
 * images come from the coach id and the team id.
 */
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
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
  public class InformationChampionnat_24 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageTransfert
  {
    public const int Type = 24;

		public InformationChampionnat_24(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }

    public override GameObject GetContenuInformation(InformationsCompetitionController control)
    {
      string texte = string.Empty;
      List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
      try
      {
        string sexe = string.Empty;
        Coach coach = Coachs_SVC.RechercherCoachParId(Info1);
        Equipe equipe = Equipes_SVC.RechercherEquipeParId(Info2);

        sexe = Design_SVC.RechercherStringSexe(coach.Sexe);

        texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_24_0" + sexe);
        int[] source_images = { coach.IdCoach, equipe.IdEquipe };

        // No renumbering is done here, so the template has to contain #t1 and #c1 for these links
        // to attach.
        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liens, true, false);
        AffichageDesHyperlinks.AjouterUnCoach("#c1", coach, ref liens, false, false);

        control.SetImages(source_images, new int[] { 3, 1 });
      }
      catch (System.Exception exception)
      {
        // Errors are logged here and the method still returns a block, empty if the failure came
        // before the template was loaded.
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
      }

      return GetDefaultTextBlock(texte, liens);
    }

  }
}
