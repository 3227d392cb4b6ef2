/*
 * Shows a type 22 league information that links one coach and one team. Its text is a localized
 * template chosen by Info3 and by the string returned for the coach's sex.
 */
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibSVC.Design;
using TMPro;
using UnityEngine;
using LibSVC.Coachs;
using LibSVC.Equipes;
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
  public class InformationChampionnat_22 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageRumeur
  {
    public const int Type = 22;

		public InformationChampionnat_22(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }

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

        // The key is the prefix, then Info3, then the sex string; with Info3 = 2 the lookup is
        // INFO_LIGUE_22_2 followed by that string.
        texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_22_" + Info3 + sexe);
        int[] source_images = { coach.IdCoach, equipe.IdEquipe };

        // The tags are fixed as #t1 and #c1 and the template is not renumbered, so it must contain
        // exactly those tags for the links to match.
        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liens, true, false);
        AffichageDesHyperlinks.AjouterUnCoach("#c1", coach, ref liens, false, false);

        control.SetImages(source_images, new int[] { 3, 1 });
      }
      catch (System.Exception exception)
      {
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
      }

      return GetDefaultTextBlock(texte, liens);
    }

  }
}
