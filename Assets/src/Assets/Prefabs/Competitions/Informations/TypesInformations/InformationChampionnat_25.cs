/*
 * Shows a type 25 league information about a coach and a team: the INFO_LIGUE_25 template with the
 * coach's sex string appended, with both entities linked and their images shown.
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
  public class InformationChampionnat_25 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageTransfert
  {
    public const int Type = 25;

    public InformationChampionnat_25(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }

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

        // This key has no variant number before the sex string, unlike the keys used for types 22
        // to 24.
        texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_25" + sexe);
        int[] source_images = { coach.IdCoach, equipe.IdEquipe };

        // The team and coach are linked under the fixed tags #t1 and #c1, which the loaded
        // template must contain as written.
        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liens, true, false);
        AffichageDesHyperlinks.AjouterUnCoach("#c1", coach, ref liens, false, false);

        control.SetImages(source_images, new int[] { 3, 1 });
      }
      catch (System.Exception exception)
      {
        // An exception from either lookup is logged here, and an empty text block is returned.
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
      }

      return GetDefaultTextBlock(texte, liens);
    }

  }
}
