/*
 * Renders a type 28 trade rumour for the trade looked up by Info1. Info5 selects the template
 * variant, Info9 the sex string, and Info10 carries up to three player ids and three team ids
 * separated by semicolons. The three player/team slots of the template are renamed to descending
 * tags and linked. Depending on the status, a count of traded entries is then filled in or a
 * per-team breakdown is appended by AfficherDetailsDuTrade, which keeps using the same counters.
 * The two images chosen depend on which slots are filled and whether the trade has a third team.
 */
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
  public class InformationChampionnat_28 : HeritageInformationChampionnat, LibMETIER.Messagerie.IMessageRumeur
  {
    public const int Type = 28;

    /// <summary>
    /// These counters start at 999 and only decrease. They are shared between GetContenuInformation
    /// and AfficherDetailsDuTrade, so the breakdown's tags never reuse a slot's tag.
    /// </summary>
    private int index_joueur = 999;
    private int index_equipe = 999;

    public InformationChampionnat_28(LibMETIER.Competitions.InformationChampionnat mess) : base(mess) { }

    public override GameObject GetContenuInformation(InformationsCompetitionController control)
    {
      string texte = string.Empty;
      List<AffichageDesHyperlinks> liens = new List<AffichageDesHyperlinks>();
      try
      {
        int status = Info5;
        string details = Info10;
        byte sexe = (byte)Info9;

        string texte_sexe = Design_SVC.RechercherStringSexe(sexe);

        Trade_NBA trade = ContratNBA_SVC.rechercherTradeParId(Info1);

        int id_j_recep1 = 0;
        int id_j_recep2 = 0;
        int id_j_recep3 = 0;
        int id_t_recep1 = 0;
        int id_t_recep2 = 0;
        int id_t_recep3 = 0;

        // The position in the split list decides the meaning: 0 to 2 are player ids and 3 to 5 are
        // team ids. Later fields are ignored, and a field that fails to parse leaves 0. For
        // example, "12;0;;5;7;" gives players 12, 0, 0 and teams 5, 7, 0.
        if (details.Length > 0)
        {
          string[] det = details.Split(';');
          for (int i = 0; i < det.Length; i++)
          {
            switch (i)
            {
              //J1
              case 0:
                int.TryParse(det[i], out id_j_recep1);
                break;
              case 1:
                int.TryParse(det[i], out id_j_recep2);
                break;
              case 2:
                int.TryParse(det[i], out id_j_recep3);
                break;
              //T1
              case 3:
                int.TryParse(det[i], out id_t_recep1);
                break;
              case 4:
                int.TryParse(det[i], out id_t_recep2);
                break;
              case 5:
                int.TryParse(det[i], out id_t_recep3);
                break;
            }
          }
        }

        texte = LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_2_" + status + texte_sexe)
          .Replace("#website", "www.game-site.example")
          .Replace("#j1", "#j" + this.index_joueur).Replace("#t1", "#t" + this.index_equipe);
        // A link is added only for a positive id, but both counters drop after every slot anyway.
        // On a fresh instance, #j2/#t2 therefore become #j998/#t998 and #j3/#t3 become
        // #j997/#t997.
        if (id_j_recep1 > 0)
          AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, id_j_recep1, ref liens, true, false);
        if (id_t_recep1 > 0)
          AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, id_t_recep1, ref liens, true, false);
        this.index_joueur -= 1;
        this.index_equipe -= 1;

        texte = texte.Replace("#j2", "#j" + this.index_joueur).Replace("#t2", "#t" + this.index_equipe);
        if (id_j_recep2 > 0)
          AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, id_j_recep2, ref liens, true, false);
        if (id_t_recep2 > 0)
          AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, id_t_recep2, ref liens, true, false);
        this.index_joueur -= 1;
        this.index_equipe -= 1;

        texte = texte.Replace("#j3", "#j" + this.index_joueur).Replace("#t3", "#t" + this.index_equipe);
        if (id_j_recep3 > 0)
          AffichageDesHyperlinks.AjouterUnJoueur("#j" + this.index_joueur, id_j_recep3, ref liens, true, false);
        if (id_t_recep3 > 0)
          AffichageDesHyperlinks.AjouterUneEquipe("#t" + this.index_equipe, id_t_recep3, ref liens, true, false);
        this.index_joueur -= 1;
        this.index_equipe -= 1;

        //nb
        switch (status)
        {
          case 50:
          case 3:
            texte = texte.Replace("#nb", trade.ListeJoueurs.Where(u => u.Idj > 0).Count().ToString());
            break;
          case 6:
            texte += "<BR><BR>" + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_4_1") + LibLOCA.Localisation.GetColon() + "<BR>";
            texte = AfficherDetailsDuTrade(trade, texte, liens);
            break;
        }

        // The images are the first slot's player and the second slot's team when both ids are
        // positive. Otherwise they are the trade's second and third teams when a third exists,
        // else its first two teams.
        if (id_j_recep1 > 0 && id_t_recep2 > 0)
          control.SetImages(new int[] { id_j_recep1, id_t_recep2 }, new int[] { 0, 1 });
        else if (trade.Idt3 > 0)
          control.SetImages(new int[] { trade.Idt2, trade.Idt3 }, new int[] { 1, 1 });
        else
          control.SetImages(new int[] { trade.Idt1, trade.Idt2 }, new int[] { 1, 1 });
      }
      catch (System.Exception exception)
      {
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
      }

      return GetDefaultTextBlock(texte, liens);
    }

    /// <summary>
    /// Appends one section per positive team id, in the order Idt1, Idt2, Idt3: the team's tag,
    /// then one line for every trade entry received by that team. An entry with a positive IdDraft
    /// is shown as a draft pick with its displayed year, its round and a tag for its original team.
    /// Any other entry is shown as a player tag followed by the tag of its sending team (IdtEmet).
    /// Each tag takes a fresh counter value, continuing from 996 on a fresh instance. On an
    /// exception, the text built so far is returned.
    /// </summary>
    private string AfficherDetailsDuTrade(LibMETIER.Competitions.NBA.Trade_NBA trade , string txt, List<AffichageDesHyperlinks> liens)
    {
      try
      {
        int[] equipes = { trade.Idt1, trade.Idt2, trade.Idt3 };
        // Teams are fetched once here and then matched by id through GetEquipe while the sections
        // are written.
        List<Equipe> liste_equipe = new List<Equipe>() {  };
        if (trade.Idt1 > 0) liste_equipe.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt1));
        if (trade.Idt2 > 0) liste_equipe.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt2));
        if (trade.Idt3 > 0) liste_equipe.Add(Equipes_SVC.RechercherEquipeParId(trade.Idt3));

        //informations triées par equipe
        double meilleur_moyenne = 0;
        int meilleur_j = 0;
        int meilleur_t = 0;
        for (int i = 0; i < equipes.Length; i++)
        {
          if (equipes[i] > 0)
          {
            txt += "<BR>#t" + index_equipe;
            AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, GetEquipe(liste_equipe, equipes[i]), ref liens, true, false); index_equipe--;
            txt += "<BR>";
            for (int k = 0; k < trade.ListeJoueurs.Count; k++)
            {
              if (trade.ListeJoueurs[k].IdtRecep == equipes[i])
              {
                if (trade.ListeJoueurs[k].IdDraft > 0)
                {
                  DraftPick pick = Drafts_SVC.rechercherDraftPickById(trade.ListeJoueurs[k].IdDraft);
                  txt += LibLOCA.Localisation.GetStringFromResources("TRADE_PICK") + " (" + Drafts_SVC.RechercherAnneeAAfficher(pick) + " - " + LibLOCA.Localisation.GetStringFromResources("TRADE_DRAFT_TOUR") + " " + pick.tour + " - #t" + index_equipe + ")";
                  AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, Equipes_SVC.RechercherEquipeParId(pick.idt_initiale), ref liens, true, false);
                  index_equipe--;
                }
                else
                {
                  Joueur j = Joueurs_SVC.RechercherJoueurParId(trade.ListeJoueurs[k].Idj);
                  txt += "#j" + index_joueur + " (#t" + index_equipe + ")";
                  AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, GetEquipe(liste_equipe, trade.ListeJoueurs[k].IdtEmet), ref liens, true, false);
                  AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, j, ref liens, false, false);
                  index_joueur--;
                  index_equipe--;

                  double moy = Joueurs_SVC.RechercherJoueurMoyenne(trade.ListeJoueurs[k].Idj);
                  if (moy > meilleur_moyenne)
                  {
                    meilleur_moyenne = moy;
                    meilleur_j = trade.ListeJoueurs[k].Idj;
                    meilleur_t = trade.ListeJoueurs[k].IdtEmet;
                  }
                }
                txt += "<BR>";
              }
            }
            txt += "<BR><BR>";
          }
        }
      }
      catch (System.Exception exception)
      {
        Monitoring.Exception(exception, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AfficherDetailsDuTrade"));
      }
      return txt;
    }

    /// <summary>
    /// Returns the first team in the list with that id, or null when none matches.
    /// </summary>
    private Equipe GetEquipe(List<Equipe> liste, int id_equipe)
    {
      return liste.Where(u => u.IdEquipe == id_equipe).FirstOrDefault();
    }

  }
}
