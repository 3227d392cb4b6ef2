/*
 * Builds the competition-winner message for competition Info2 and year Info3. It names the team
 * ranked first in the final standings and may add the final position of team Info4 when that team
 * is the player's club or national team. It then lists teams moving to other competitions under
 * the competition's rules: promotions only for the year from Calculs.GetAnneeDebut, relegations
 * for any year. Each destination competition and each moved team gets its own token from two local
 * counters starting at 9999, shared by both lists so no token repeats. The competition and winner
 * are sent as images.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Messagerie;
using LibSVC;
using LibSVC.Classements;
using LibSVC.Competitions;
using System;
using LibMETIER.Equipes;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Prefabs.Emails.TypesEmails
{
    /// <summary>
    ///     Gagnant de compétition
    /// </summary>
    public class MessageEmailType113 : HeritageMessageEmail, IMessageInformationEquipe
    {
        public const int Type = 113;

        public MessageEmailType113(MessageEmail mess)
            : base(mess)
        {
        }

        public override GameObject GetContenuEmail(MessagingScript control)
        {
            var result = string.Empty;

            var liste_hyperliens_messages = new System.Collections.Generic.List<AffichageDesHyperlinks>();
            try
            {
                var id_competition = Info2;
                var annee = (short)Info3;
                var id_equipe_controlee = Info4;

                var competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                var classements = Classements_SVC.RechercherClassementFinalDepuisCompetition(id_competition, annee);
                // The winner is the entry with Position 1. If the standings have none,
                // FirstOrDefault gives null, the property access throws, and the catch logs it
                // while the message is still empty.
                var id_equipe_gagnante = classements.Where(u => u.Position == 1).FirstOrDefault().IdEquipe;

                result = Localisation.GetStringFromResources("MESSAGE_113_0");

                AffichageDesHyperlinks.AjouterUneCompetition("#c1", competition, ref liste_hyperliens_messages, false);
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", id_equipe_gagnante, ref liste_hyperliens_messages);

                // The rank line needs team Info4 to be positive, to be the current club or
                // national team, and to appear in the standings. For position 3 of 16 it reads the
                // label, a colon, then 3/16.
                if (id_equipe_controlee > 0)
                {
                    if (id_equipe_controlee == Partie_Memoire.Equipe_id || id_equipe_controlee == Partie_Memoire.EquipeNationaleId)
                    {
                        var classement = classements.Where(u => u.IdEquipe == id_equipe_controlee).FirstOrDefault();
                        if (classement != null)
                        {
                            result += "<BR>" + Localisation.GetStringFromResources("CLASSEMENT_FINAL_EQUIPE_JOUEUR") + Localisation.GetColon() + classement.Position + "/" + classements.Count;
                        }
                    }
                }
                result += "<BR>";

                // Counting down from 9999 keeps these tokens apart from the fixed #c1 and #t1 used
                // above.
                var compteurIndexEquipes = 9999;
                var compteurIndexCompetitions = 9999;
                result += "<BR>";

                var promotions = competition.Regles.RechercherPromotions();
                // Promotions are listed only when the rules define some and the year equals the
                // starting year. The competition is cast to CompetitionClub, so a competition of
                // another kind throws, the catch logs it, and the text built so far is returned.
                if (promotions.Count > 0 && annee == Calculs.GetAnneeDebut())
                {
                    //promotions:
                    var promusOuReleguees = LibSVC.Competitions.Regles.MonteesDescentes_SVC.RechercherLesEquipesPromuesOuReleguees((CompetitionClub)(object)competition, 1, classements, true, annee);

                    // Entries are grouped by the competition they move to, in first-seen order.
                    // Each group becomes a tuple of that competition id and its list of (team id,
                    // rule) pairs.
                    var groupesDejoues = promusOuReleguees.GroupBy(u => new { u.Item2.IdCompetitionFuture })
                                                          .Select(u => new Tuple<int, List<Tuple<int, CompetitionRelegationPromotion>>>(u.Key.IdCompetitionFuture, u.ToList()))
                                                          .ToList();

                    for (int i = 0; i < groupesDejoues.Count; i++)
                    {
                        var refCompetition = "#c" + compteurIndexCompetitions;
                        compteurIndexCompetitions--;

                        //Competition future (promu):
                        var texte = groupesDejoues[i].Item2.Count == 1 ?
                                                                        Localisation.GetStringFromResources("PHASE_EQUIPE_PROMUE_SINGULIER") :
                                                                        Localisation.GetStringFromResources("PHASE_EQUIPES_PROMUES_PLURIEL");
                        // The singular or plural label is chosen by the group's entry count, and
                        // its #c1 is renamed to this group's token. For example, two teams
                        // promoted to one competition give the plural label with #c9999, followed
                        // by #e9999, #e9998.
                        texte = texte.Replace("#c1", refCompetition) + Localisation.GetColon();

                        result += "<BR>" + texte;

                        AffichageDesHyperlinks.AjouterUneCompetition(refCompetition, Competitions_SVC.RechercherCompetitionParId(groupesDejoues[i].Item1), ref liste_hyperliens_messages, false);

                        for (int j = 0; j < groupesDejoues[i].Item2.Count; j++)
                        {
                            var id_equipe = groupesDejoues[i].Item2[j].Item1;
                            // Entries with a team id of 0 or less get no token and no link.
                            if (id_equipe > 0)
                            {
                                var refEquipe = "#e" + compteurIndexEquipes;
                                if (j > 0)
                                    result += ", ";

                                result += refEquipe;
                                compteurIndexEquipes--;

                                AffichageDesHyperlinks.AjouterUneEquipe(refEquipe, id_equipe, ref liste_hyperliens_messages);
                            }
                        }
                    }
                }


                result += "<BR>";
                // Relegations are listed for every year whenever the rules define some, and they
                // continue the counters left by the promotions.
                var relegations = competition.Regles.RechercherRelegations();
                if (relegations.Count > 0)
                {
                    //relegations:
                    var relegationsefs = LibSVC.Competitions.Regles.MonteesDescentes_SVC.RechercherLesEquipesPromuesOuReleguees((CompetitionClub)(object)competition, 0, classements, true, annee);

                    // The grouping is the same as for promotions, but this call passes 0 where the
                    // promotion call passes 1.
                    var groupesRejoues = relegationsefs.GroupBy(u => new { u.Item2.IdCompetitionFuture })
                                                        .Select(u => new Tuple<int, List<Tuple<int, CompetitionRelegationPromotion>>>(u.Key.IdCompetitionFuture, u.ToList()))
                                                        .ToList();

                    for (int i = 0; i < groupesRejoues.Count; i++)
                    {
                        var texte = string.Empty;
                        // A destination id of 0 means there is no next competition. The group gets
                        // the _0_ label with no competition token or link, and the competition
                        // counter is left unchanged.
                        if (groupesRejoues[i].Item1 == 0)
                        {
                            texte = groupesRejoues[i].Item2.Count == 1 ?
                                                                            Localisation.GetStringFromResources("PHASE_EQUIPES_RELEGUEES_0_SINGULIER") :
                                                                            Localisation.GetStringFromResources("PHASE_EQUIPES_RELEGUEES_0_PLURIEL");
                            texte += Localisation.GetColon();
                        }
                        else
                        {
                            var refCompetition = "#c" + compteurIndexCompetitions;
                            compteurIndexCompetitions--;

                            //Competition future (relegation)
                            texte = groupesRejoues[i].Item2.Count == 1 ?
                                                                            Localisation.GetStringFromResources("PHASE_EQUIPE_RELEGUEE_SINGULIER") :
                                                                            Localisation.GetStringFromResources("PHASE_EQUIPES_RELEGUEES_PLURIEL");
                            texte = texte.Replace("#c1", refCompetition) + Localisation.GetColon();

                            AffichageDesHyperlinks.AjouterUneCompetition(refCompetition, Competitions_SVC.RechercherCompetitionParId(groupesRejoues[i].Item1), ref liste_hyperliens_messages, false);
                        }

                        result += "<BR>" + texte;

                        for (int j = 0; j < groupesRejoues[i].Item2.Count; j++)
                        {
                            var id_equipe = groupesRejoues[i].Item2[j].Item1;
                            if (id_equipe > 0)
                            {
                                var refEquipe = "#e" + compteurIndexEquipes;
                                if (j > 0)
                                    result += ", ";

                                result += refEquipe;
                                compteurIndexEquipes--;

                                AffichageDesHyperlinks.AjouterUneEquipe(refEquipe, id_equipe, ref liste_hyperliens_messages);
                            }
                        }
                    }
                }

                // The competition id goes with image code 2 and the winner with code 1.
                var ids = new[] { id_competition, id_equipe_gagnante };
                var indexes = new[] { 2, 1 };
                control.SetImages(ids, indexes);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }

            return GetDefaultTextBlock(result, liste_hyperliens_messages, TMPro.TextAlignmentOptions.Justified);
        }
    }
}
