/*
 * Builds the end-of-season text for a league. It names the champion from the final standings of
 * the year held in Info2, then lists promoted teams and relegated teams, each grouped by the
 * competition they move to. Each team and competition is linked through a numbered marker. The
 * text and hyperlinks are built in local variables and copied to the returned values only at the
 * end, so an exception, which is logged, yields an empty block. The images show the competition
 * and its champion.
 */
using LibLOCA;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Competitions.Regles;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Assets.Prefabs.Competitions.Informations.TypesInformations
{
    public class InformationChampionnat_30 : HeritageInformationChampionnat, IMessageCalendrier
    {
        public const int Type = 30;

        public InformationChampionnat_30(InformationChampionnat mess) : base(mess)
        {
        }

        public override GameObject GetContenuInformation(InformationsCompetitionController control)
        {
            String lien = string.Empty;
            List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();
            try
            {
                int idl = this.LigueId;
                Int16 annee = (Int16)this.Info2;

                Competition c = Competitions_SVC.RechercherCompetitionParId(idl);
                List<ClassementFinal> cl = Classements_SVC.RechercherClassementFinalDepuisCompetition(idl, annee);

                // The champion is the entry with Position 1. If the standings have none,
                // FirstOrDefault yields null, the dereference throws, and the catch leaves the
                // text empty.
                int idt_champion = cl.Where(u => u.Position == 1).FirstOrDefault().IdEquipe;
                string phrase = Localisation.GetStringFromResources("MESSAGE_113_0");
                List<AffichageDesHyperlinks> hyperliens_phrase = new List<AffichageDesHyperlinks>();
                // #c1 and #t1 are registered for the competition and the champion. The later
                // destination messages replace their own #c1 with a numbered marker so they don't
                // clash with this one.
                AffichageDesHyperlinks.AjouterUneCompetition("#c1", c, ref hyperliens_phrase);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", idt_champion, ref hyperliens_phrase);

                phrase += "<BR>";

                List<CompetitionEquipeQualifiee> qlifs = Phases_SVC.RechercherToutesLesEquipesDeLaCompetitionQuiSontQualifiees(idl, byte.MaxValue);

                phrase += "<BR>";

                // Both counters start at 9999 and are shared by the promotion and relegation
                // blocks, so markers stay distinct across them. For example, two promotion groups
                // get #c9999 and #c9998, and the first relegation group with a destination gets
                // #c9997.
                int index = 9999;
                int index_comp = 9999;
                List<CompetitionRelegationPromotion> rps = c.Regles.RechercherPromotions();
                // Promotions are listed only when the rules define some and the year shown is the
                // one Calculs.GetAnneeDebut returns.
                if (rps.Count > 0 && annee == Calculs.GetAnneeDebut())
                {
                    // The same service is called with 1 here and with 0 in the relegation block.
                    // Each result pairs a team id (Item1) with an entry whose IdCompetitionFuture
                    // gives the destination.
                    var monteesDescentes = MonteesDescentes_SVC.RechercherLesEquipesPromuesOuReleguees((CompetitionClub)c, 1, cl, true, annee);
                    // Grouping by destination competition yields one message line per destination,
                    // followed by its teams.
                    var monteesDescentes_grouped = monteesDescentes.GroupBy(u => new
                    {
                        u.Item2.IdCompetitionFuture
                    }).Select(u => new
                    {
                        u.Key.IdCompetitionFuture,
                        Liste = u.ToList()
                    }).ToList();

                    for (int i = 0; i < monteesDescentes_grouped.Count; i++)
                    {
                        string hyp = "#c" + index_comp;
                        index_comp--;
                        // Singular or plural wording follows the group's size, which also counts
                        // entries whose team id is 0 or less.
                        string message = monteesDescentes_grouped[i].Liste.Count == 1 ? Localisation.GetStringFromResources("PHASE_EQUIPE_PROMUE_SINGULIER") : Localisation.GetStringFromResources("PHASE_EQUIPES_PROMUES_PLURIEL");
                        message = message.Replace("#c1", hyp);
                        message += Localisation.GetColon();
                        phrase += "<BR>" + message;
                        AffichageDesHyperlinks.AjouterUneCompetition(hyp, Competitions_SVC.RechercherCompetitionParId(monteesDescentes_grouped[i].IdCompetitionFuture), ref hyperliens_phrase);
                        for (int j = 0; j < monteesDescentes_grouped[i].Liste.Count; j++)
                        {
                            int idte = monteesDescentes_grouped[i].Liste[j].Item1;
                            // Entries with no team id are skipped. Every entry after the first in
                            // the group is preceded by a comma.
                            if (idte > 0)
                            {
                                string hyps = "#e" + index;
                                if (j > 0)
                                    phrase += ", ";
                                phrase += hyps;
                                index--;
                                AffichageDesHyperlinks.AjouterUneEquipe(hyps, idte, ref hyperliens_phrase);
                            }
                        }
                    }
                }

                phrase += "<BR>";

                // Relegations are listed whenever the rules define some, with no condition on the
                // year.
                if (c.Regles.RechercherRelegations().Count > 0)
                {
                    var descentes = MonteesDescentes_SVC.RechercherLesEquipesPromuesOuReleguees((CompetitionClub)c, 0, cl, true, annee);
                    var descentes_grouped = descentes.GroupBy(u => new { u.Item2.IdCompetitionFuture }).Select(u => new { u.Key.IdCompetitionFuture, Liste = u.ToList() }).ToList();
                    for (int i = 0; i < descentes_grouped.Count; i++)
                    {
                        string message = string.Empty;
                        // A destination id of 0 has no competition to link. Separate wording
                        // without a competition marker is used, and index_comp is not consumed.
                        if (descentes_grouped[i].IdCompetitionFuture == 0)
                        {
                            message = descentes_grouped[i].Liste.Count == 1 ? Localisation.GetStringFromResources("PHASE_EQUIPES_RELEGUEES_0_SINGULIER") : Localisation.GetStringFromResources("PHASE_EQUIPES_RELEGUEES_0_PLURIEL");
                            message += Localisation.GetColon();
                        }
                        else
                        {
                            string hyp = "#c" + index_comp;
                            index_comp--;
                            message = descentes_grouped[i].Liste.Count == 1 ? Localisation.GetStringFromResources("PHASE_EQUIPE_RELEGUEE_SINGULIER") : Localisation.GetStringFromResources("PHASE_EQUIPES_RELEGUEES_PLURIEL");
                            message = message.Replace("#c1", hyp);
                            message += Localisation.GetColon();
                            AffichageDesHyperlinks.AjouterUneCompetition(hyp, Competitions_SVC.RechercherCompetitionParId(descentes_grouped[i].IdCompetitionFuture), ref hyperliens_phrase);
                        }
                        phrase += "<BR>" + message;
                        for (int j = 0; j < descentes_grouped[i].Liste.Count; j++)
                        {
                            int idte = descentes_grouped[i].Liste[j].Item1;
                            if (idte > 0)
                            {
                                string hyps = "#e" + index;
                                if (j > 0)
                                    phrase += ", ";
                                phrase += hyps;
                                index--;
                                AffichageDesHyperlinks.AjouterUneEquipe(hyps, idte, ref hyperliens_phrase);
                            }
                        }
                    }
                }

                // Copied only after every step succeeded, so a failure anywhere above returns an
                // empty text rather than a partial one.
                lien = phrase;
                hyperliens = hyperliens_phrase;
                // Competition image (kind 2) beside the champion team (kind 1).
                control.SetImages(new int[] { idl, idt_champion }, new int[] { 2, 1 });
            }
            catch (Exception exce)
            {
                Monitoring.Exception(exce, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetContenuInformation"));
            }
            return this.GetDefaultTextBlock(lien, hyperliens);
        }
    }
}
