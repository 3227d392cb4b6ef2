/*
 * Shows a type 23 league information about a coach and a team, using the single template
 * INFO_LIGUE_23_0 with the coach's sex string appended to the key.
 */
using LibMETIER.Coachs;
using LibMETIER.Equipes;
using LibSVC.Coachs;
using LibSVC.Design;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
  public class InformationChampionnat_23 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageTransfert
  {
    public const int Type = 23;

		public InformationChampionnat_23(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }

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

        texte = LibLOCA.Localisation.GetStringFromResources("INFO_LIGUE_23_0" + sexe);
        int[] source_images = { coach.IdCoach, equipe.IdEquipe };

        // The links use the literal tags #t1 and #c1 because the template text is used as loaded,
        // without renumbering.
        AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref liens, true, false);
        AffichageDesHyperlinks.AjouterUnCoach("#c1", coach, ref liens, false, false);

        control.SetImages(source_images, new int[] { 3, 1 });
      }
      catch (System.Exception exception)
      {
        // A failed lookup, for example a null coach, ends up here, and the returned block then
        // holds empty text and no links.
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
      }

      return GetDefaultTextBlock(texte, liens);
    }

  }
}
