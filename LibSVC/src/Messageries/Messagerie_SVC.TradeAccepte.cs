/*
 * Builds a localized subject line for an accepted trade and sends it through several channels. It
 * sorts the trade's items into four lists by direction (team 1 to team 2 or back) and kind (Ordre
 * 30 or Capital, versus Ordre 29). From the sizes of those lists it gathers a set of candidate
 * template numbers and picks one at random. It then fills that template's placeholders with player
 * and team short names. The subject goes into an email plus the TRADE achievement when the managed
 * team took part, into the league news, and into simulation information when the league's priority
 * is above zero.
 */
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMEMOIRE.Partie;
using LibSVC.Achievements;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using LibLOCA;
using System;
using System.Collections.Generic;
using System.Linq;
namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {

        /// <summary>
        /// Expects trade.Idt1 and Idt2 to resolve to existing teams; Idt3 is 0 for a two-team
        /// trade.
        /// </summary>
        internal static void EnvoyerMessageTradeAccepte(Trade_NBA trade)
        {
            try
            {
                // The suffix comes from team 1's Sexe and is appended to every resource key below,
                // so each template needs one variant per suffix.
                string nomPerso = Design.Design_SVC.RechercherStringSexe(LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt1).Sexe);

                string subject = string.Empty;

                int random = 0;
                // Templates 2 and 5 need only the two team names, so they are always candidates
                // and the list is never empty.
                List<int> listeEntiers = new List<int>() { 2, 5 };

                // Each list is sorted by descending PotentielDouble, so FirstOrDefault below
                // yields the highest-potential item of that group.
                List<Joueur> listJoueurOrdre9 = trade.ListeJoueurs.Where(x => x.IdEquipe == trade.Idt1 && x.IdEquipeRecep == trade.Idt2 && (x.Ordre == 30 || x.TradeItemEnum == TradeItem_NBA.Capital))
                    .Select(x => x.Joueur).OrderByDescending(x => x.Attributs.PotentielDouble).ToList();

                List<Joueur> listJoueurOrdre7 = trade.ListeJoueurs.Where(x => x.IdEquipe == trade.Idt1 && x.IdEquipeRecep == trade.Idt2 && x.Ordre == 29)
                   .Select(x => x.Joueur).OrderByDescending(x => x.Attributs.PotentielDouble).ToList();

                // These two lists hold what team 1 receives from team 2; the two above hold what
                // team 1 sends.
                List<Joueur> listJoueurOrdre5 = trade.ListeJoueurs.Where(x => x.IdEquipe == trade.Idt2 && x.IdEquipeRecep == trade.Idt1 && (x.Ordre == 30 || x.TradeItemEnum == TradeItem_NBA.Capital))
                    .Select(x => x.Joueur).OrderByDescending(x => x.Attributs.PotentielDouble).ToList();

                List<Joueur> listJoueurOrdre3 = trade.ListeJoueurs.Where(x => x.IdEquipe == trade.Idt2 && x.IdEquipeRecep == trade.Idt1 && x.Ordre == 29)
                    .Select(x => x.Joueur).OrderByDescending(x => x.Attributs.PotentielDouble).ToList();



                // Each guard adds a template only when the lists can supply its placeholders.
                // Example: team 2 sends two Ordre 29 items and team 1 sends only Capital gives {2,
                // 5, 1, 4, 7, 8}, and each has a one-in-six chance.
                if (trade.Idt3 > 0)
                    listeEntiers.AddRange(new List<int>() { 9 });

                if (listJoueurOrdre3.Count > 0)
                    listeEntiers.AddRange(new List<int>() { 1, 4, 7 });

                if (listJoueurOrdre3.Count > 1)
                    listeEntiers.AddRange(new List<int>() { 8 });

                // Template 0 needs a player from both of team 1's outgoing lists, so both must be
                // non-empty.
                if (listJoueurOrdre7.Count > 0 && listJoueurOrdre9.Count > 0)
                    listeEntiers.AddRange(new List<int>() { 0 });

                if (listJoueurOrdre3.Count > 3)
                    listeEntiers.AddRange(new List<int>() { 3, 6 });


                // Random.Next's upper bound is exclusive, so any index of the list can be drawn.
                // Every value that can enter the list has a case, so subject is always filled from
                // a template.
                random = listeEntiers[Partie_Memoire.random.Next(0, listeEntiers.Count)];
                switch (random)
                {
                    case 0:

                        // The guard at template 0's insertion ensures that neither list is empty,
                        // so j1 and j2 are not null here.
                        Joueur j1 = listJoueurOrdre9.FirstOrDefault();
                        Joueur j2 = listJoueurOrdre7.FirstOrDefault();
                        // Falls back to team 2 when team 1 sends no Ordre 30 item to team 2.
                        // Capital items do not count here, though they do fill listJoueurOrdre9.
                        Equipe t2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.ListeJoueurs.Where(x => x.IdEquipe == trade.Idt1 && x.IdEquipeRecep == trade.Idt2 && x.Ordre == 30).FirstOrDefault()?.IdtRecep ?? trade.Idt2);

                        // The key is the prefix, then the drawn number, then the suffix, for
                        // example MESSAGE_SUBJECT_TRADE_FINALIZED_0 followed by the suffix.
                        subject= Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + random + nomPerso)
                            .Replace("#j1", j1.EtatCivil.NomCourt)
                            .Replace("#j2", j2.EtatCivil.NomCourt)
                            .Replace("#t2", t2.NomCourtEquipe);                        
                        break;

                    case 1:
                    case 4:
                    case 7: //1 joueur

                        // Templates 1, 4 and 7 are only drawn when team 2 sends at least one Ordre
                        // 29 item, so j1b exists.
                        Joueur j1b = listJoueurOrdre3.FirstOrDefault();
                        // Same lookup as in template 0. Without an Ordre 30 item from team 1 to
                        // team 2 it falls back to team 2.
                        Equipe t2b = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.ListeJoueurs.Where(x => x.IdEquipe == trade.Idt1 && x.IdEquipeRecep == trade.Idt2 && x.Ordre == 30).FirstOrDefault()?.IdtRecep ?? trade.Idt2);

                        subject = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + random + nomPerso)
                            .Replace("#j1", j1b.EtatCivil.NomCourt)
                            .Replace("#t2", t2b.NomCourtEquipe);
                        break;

                    case 2:
                    case 5: //2 equipes
                        Equipe t1 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt1);
                        Equipe t2e = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt2);

                        subject = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + random + nomPerso)
                           .Replace("#t1", t1.NomCourtEquipe)
                           .Replace("#t2", t2e.NomCourtEquipe);
                        break;

                    // Template 3 is drawn only with four or more Ordre 29 items from team 2, so
                    // #nb is at least 4 and j3 is the top-potential one.
                    case 3:
                        Joueur j3 = listJoueurOrdre3.FirstOrDefault();
                        Equipe t2f= LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.ListeJoueurs.Where(x => x.IdEquipe == trade.Idt1 && x.IdEquipeRecep == trade.Idt2 && x.Ordre == 30).FirstOrDefault()?.IdtRecep ?? trade.Idt2);

                        subject = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + random + nomPerso)
                            .Replace("#nb", listJoueurOrdre3.Count.ToString())
                            .Replace("#j1", j3.EtatCivil.NomCourt)
                            .Replace("#t2", t2f.NomCourtEquipe);

                    
                        break;

                    // Template 6 shares template 3's condition, so #nb is again at least 4.
                    case 6:
                        Equipe t1g = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt1);
                        Equipe t2g = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt2);
                        
                        subject = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + random + nomPerso)
                            .Replace("#nb", listJoueurOrdre3.Count.ToString())
                            .Replace("#t1", t1g.NomCourtEquipe)
                            .Replace("#t2", t2g.NomCourtEquipe);
                        break;

                    case 8: // 2 joueurs
                        Joueur j1h = listJoueurOrdre3.FirstOrDefault();
                        // Direct indexing is valid because template 8 is added only when this list
                        // has more than one item.
                        Joueur j2h = listJoueurOrdre3[1];
               
                        subject = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + random + nomPerso)
                            .Replace("#j1", j1h.EtatCivil.NomCourt)
                            .Replace("#j2", j2h.EtatCivil.NomCourt);

                    
                        break;
                    case 9:
                        // Template 9 is only a candidate when Idt3 is positive, so a third team
                        // exists.
                        Equipe t1i = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt1);
                        Equipe t2i = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt2);
                        Equipe t3i = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(trade.Idt3);

                        subject = Localisation.GetStringFromResources("MESSAGE_SUBJECT_TRADE_FINALIZED_" + random + nomPerso)
                            .Replace("#t1", t1i.NomCourtEquipe)
                            .Replace("#t2", t2i.NomCourtEquipe)
                            .Replace("#t3", t3i.NomCourtEquipe);

                        break;
                }


                // The Equipe_id > 0 check matters because Idt3 is 0 in two-team trades; without it
                // an Equipe_id of 0 would match.
                if ((trade.Idt1 == Partie_Memoire.Equipe_id || trade.Idt2 == Partie_Memoire.Equipe_id || trade.Idt3 == Partie_Memoire.Equipe_id) && Partie_Memoire.Equipe_id > 0)
                {
                    Achievements_SVC.AjouterAchievment("TRADE");
                    envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), subject, 100, "", trade.Id, 0, 0, 0, 0, 0, 0, 0);
                }

                int idLigue = 0;
                if (trade.Idt1 > 0)
                {
                    // The league comes from team 1 only; if Idt1 is not positive, idLigue stays 0.
                    idLigue = Equipes.EquipesClubs_SVC.RechercherEquipeParId(trade.Idt1).ChampionnatId;
                }
                // The league news is sent for every accepted trade, whether or not the managed
                // team is involved.
                LibSVC.Competitions.InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, idLigue, subject, 29, trade.Id,  trade.Idt1, trade.Idt2, trade.Idt3, 0, 0, 0, 0, 0, "");

                // Priority is 10 in the player's own league, 9 in another playable league, and 0
                // otherwise.
                byte simulationJouable = 5;
                if (Partie_Memoire.LigueJoueur == idLigue)
                    simulationJouable = 10;
                else if (LibSVC.Competitions.Competitions_SVC.EstCeQueLeChampionnatEstJouable(idLigue))
                    simulationJouable = 9;
                else
                    simulationJouable = 0;

                // A priority of 0 means no simulation information is stored for trades in
                // non-playable leagues.
                if(simulationJouable>0)
                    LibSVC.Simulations.SimulationInformations_SVC.AjouterInformation(new LibMETIER.Simulations.SimulationInformation(trade, subject,simulationJouable));
              

            }



            catch (Exception ex) { Monitoring.Exception(ex, "Messagerie_SVC > " + MethodInfoHelper.GetCurrentMethod()); }
        
        }
    }
}
