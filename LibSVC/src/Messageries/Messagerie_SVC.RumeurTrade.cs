/*
 * Builds and posts a league news item announcing a rumour about an NBA trade. The single method
 * gathers the players each team sends, sorted by average with the highest first. It then picks at
 * random one rumour text from those whose placeholders the player counts can fill, with separate
 * rules for two-team and three-team trades. Separately, and also at random, it picks a message
 * model number and packs the player and team ids that model uses into a semicolon-separated
 * string. The text, model, trade and team ids and that string all go to
 * InformationsChampionnat_SVC.envoyerInformationLigue, dated with the game's current date.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LibLOCA;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibMETIER.Joueurs;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibSVC.Design;
using LibMETIER.Equipes;
using LibMETIER.Competitions.NBA;
using LibCONSTANTES.Competitions;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {

		/// <summary>
		/// Reads Id, Idt1, Idt2, Idt3 and ListeJoueurs from _trade, and an Idt3 above zero selects
		/// the three-team path. Player ids are resolved through Joueurs_SVC.RechercherJoueurParId
		/// and team ids through Equipes_SVC.RechercherEquipeParId. Their results are then read
		/// without null checks, except in the three-team default branch. Nothing is returned; the
		/// only effect is the posted league item.
		/// </summary>
		public static void EnvoyerRumeurDeTrade(Trade_NBA _trade)
        {
            // Any id the chosen model does not fill keeps its 0 here, so that slot reads 0 in the
            // packed string built at the end.
            int modele = 0, rumeur = 0, type_trade = 0, id_j1_message = 0, id_j2_message = 0, id_j3_message = 0, id_eqp1_message = 0;
            int id_eqp2_message = 0, id_eqp3_message = 0;

            // Stays empty for rumours whose resource key carries no gender suffix.
            string sexe_joueur_sujet = string.Empty;
            string contenu_lettre = string.Empty;

            // Each list keeps only entries with Idj above zero and orders them by Moyenne
            // descending, so index 0 holds the highest average. The t1, t2 and t3 lists filter on
            // the sending team, and the last list mixes players from every team. Example: t1 sends
            // averages 8 and 15 and t2 sends 20, so the t1 list is [15, 8] and the combined list
            // is [20, 15, 8].
            List<Joueur> liste_joueurs_moins_cotes_t1 = _trade.ListeJoueurs.Where(u => u.Idj > 0 && u.IdtEmet == _trade.Idt1).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();
            List<Joueur> liste_joueurs_moins_cotes_t2 = _trade.ListeJoueurs.Where(u => u.Idj > 0 && u.IdtEmet == _trade.Idt2).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();
            List<Joueur> liste_joueurs_moins_cotes_t3 = _trade.ListeJoueurs.Where(u => u.Idj > 0 && u.IdtEmet == _trade.Idt3).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();
            List<Joueur> liste_joueurs_moins_cotes = _trade.ListeJoueurs.Where(u => u.Idj > 0).Select(u => Joueurs_SVC.RechercherJoueurParId(u.Idj)).OrderByDescending(u => u.Moyenne).ToList();

            // Model 6 is added on both paths, so this list is never empty when an index is drawn
            // from it below.
            List<int> liste_modeles_possibles = new List<int>();

            // Three-team trade: rumour keys use type 3, and models come from 6 and the values 50
            // to 54.
            if (_trade.Idt3 > 0)
            {
                type_trade = 3;
                liste_modeles_possibles.Add(6);

                // The thresholds follow what each model reads later. 51 and 53 read the top
                // player, 52 reads the top two and 54 the top three, while 50 reads only team ids
                // but shares the three-player threshold.
                if (liste_joueurs_moins_cotes.Count > 0)
                {
                    liste_modeles_possibles.AddRange(new List<int>
                    {
                        51,
                        53
                    });
                }

                if (liste_joueurs_moins_cotes.Count > 1)
                {
                    liste_modeles_possibles.AddRange(new List<int>
                    {
                        52
                    });
                }

                if (liste_joueurs_moins_cotes.Count > 2)
                {
                    liste_modeles_possibles.AddRange(new List<int>
                    {
                        50,
                        54
                    });
                }

                // Rumour 4 is always eligible here. Rumours 0 and 1 read the first player, so they
                // need at least one. Rumour 3 needs more than five players.
                List<int> liste_rumeurs_possibles = new List<int> { 4 };
                if (liste_joueurs_moins_cotes.Count > 0)
                {
                    liste_rumeurs_possibles.AddRange(new List<int> { 0, 1 });
                }
                if (liste_joueurs_moins_cotes.Count > 5)
                {
                    liste_rumeurs_possibles.Add(3);
                }

                // Next's upper bound is exclusive, so each entry has the same chance. Example:
                // with six players the list is [4, 0, 1, 3], and each rumour has a one in four
                // chance.
                rumeur = liste_rumeurs_possibles[Partie_Memoire.random.Next(0, liste_rumeurs_possibles.Count)];

                // The resource key is built from type_trade, an underscore and the rumour number.
                // Only rumours 0 and 1, which name a single player, append the gender suffix, so
                // rumour 1 reads MESSAGE_RUMOR_TRADE_SUBJECT_3_1 followed by that suffix.
                switch (rumeur)
                {
                    // Names only the top player across all three teams.
                    case 0:
                        var j1_t1_t2 = liste_joueurs_moins_cotes.FirstOrDefault();
                        sexe_joueur_sujet = Design_SVC.RechercherStringSexe(j1_t1_t2.EtatCivil.Sexe);
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur + sexe_joueur_sujet).Replace("#j1", j1_t1_t2.EtatCivil.NomCourt);
                        break;
                    case 1:
                        var j1_t3 = liste_joueurs_moins_cotes.FirstOrDefault();
                        // Looks up the trade entry of that top player to find the team receiving
                        // them through IdtRecep, which fills #t2.
                        var eq2_t33 = Equipes_SVC.RechercherEquipeParId(_trade.ListeJoueurs.Where(u => u.Idj == j1_t3.EtatCivil.IdJoueur).FirstOrDefault().IdtRecep);
                        sexe_joueur_sujet = Design_SVC.RechercherStringSexe(j1_t3.EtatCivil.Sexe);
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur + sexe_joueur_sujet)
                            .Replace("#j1", j1_t3.EtatCivil.NomCourt).Replace("#t2", eq2_t33.NomCourtEquipe);
                        break;
                    // #nb becomes the count of all traded players across the three teams, which is
                    // above five whenever this rumour is drawn.
                    case 3:
                        var j1_t1_c1_c2 = liste_joueurs_moins_cotes.FirstOrDefault();
                        sexe_joueur_sujet = Design_SVC.RechercherStringSexe(j1_t1_c1_c2.EtatCivil.Sexe);
                        var t1_t1_c1_c2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                        var t2_t1_c1_c2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                        var t3_t1_c1_c2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt3);
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur)
                            .Replace("#nb", liste_joueurs_moins_cotes.Count.ToString())
                            .Replace("#t1", t1_t1_c1_c2.NomCourtEquipe)
                            .Replace("#t2", t2_t1_c1_c2.NomCourtEquipe)
                            .Replace("#t3", t3_t1_c1_c2.NomCourtEquipe);
                        break;
                    // Only rumour 4 reaches here. Its key has no gender suffix, so the
                    // null-checked suffix does not reach the text, and only the three team names
                    // are filled.
                    default:
                        var j1_j2_j3_d1_t1_t2 = liste_joueurs_moins_cotes.FirstOrDefault();
                        sexe_joueur_sujet = j1_j2_j3_d1_t1_t2 != null ? Design_SVC.RechercherStringSexe(j1_j2_j3_d1_t1_t2.EtatCivil.Sexe) : string.Empty;
                        var t1_j1_j2_j3_d1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                        var t2_j1_j2_j3_d1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                        var t3_j1_j2_j3_d1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt3);
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur)
                            .Replace("#t1", t1_j1_j2_j3_d1_t1_t2.NomCourtEquipe)
                            .Replace("#t2", t2_j1_j2_j3_d1_t1_t2.NomCourtEquipe)
                            .Replace("#t3", t3_j1_j2_j3_d1_t1_t2.NomCourtEquipe);
                        break;
                }
            }
            else
            {
                // Two-team trade. Models 1, 2, 4 and 5 are offered once any player is traded, 3
                // once more than three are, and 0 only when both sides send a player.
                liste_modeles_possibles.Add(6);

                if (liste_joueurs_moins_cotes.Count > 0)
                {
                    liste_modeles_possibles.AddRange(new List<int>
                    {
                        1,
                        2,
                        4,
                        5
                    });
                }

                if (liste_joueurs_moins_cotes.Count > 3)
                {
                    liste_modeles_possibles.Add(3);
                }

                if (liste_joueurs_moins_cotes_t1.Count > 0 && liste_joueurs_moins_cotes_t2.Count > 0)
                {
                    liste_modeles_possibles.Add(0);
                }

                // Prefix used in every two-team resource key.
                type_trade = 2;

                // Rumours 2 and 5 are always eligible. Rumours 1, 7 and 8 read the best player
                // of both t1 and t2, and 3 is handled by the default branch, which does the same.
                List<int> liste_rumeurs_possibles = new List<int> { 2, 5 };
                if (liste_joueurs_moins_cotes_t1.Count > 0 && liste_joueurs_moins_cotes_t2.Count > 0)
                {
                    liste_rumeurs_possibles.AddRange(new List<int>
                    {
                        0,
                        4,
                        1,
                        3,
                        7,
                        8
                    });
                }

                // Rumour 6 is offered only when t1 sends a player and t2 sends at least three.
                if (liste_joueurs_moins_cotes_t1.Count > 0 && liste_joueurs_moins_cotes_t2.Count > 2 && liste_joueurs_moins_cotes_t1.Count + liste_joueurs_moins_cotes_t2.Count >= 3)
                {
                    liste_rumeurs_possibles.Add(6);
                }

                // Same uniform draw as on the three-team path; the list holds at least rumours 2
                // and 5.
                rumeur = liste_rumeurs_possibles[Partie_Memoire.random.Next(0, liste_rumeurs_possibles.Count)];

                switch (rumeur)
                {
                    // Names the best player sent by each side, #j1 from t1 and #j2 from t2, with
                    // the gender suffix taken from the t1 player.
                    case 0:
                    case 4:
                        var j1_j1_j2 = liste_joueurs_moins_cotes_t1.FirstOrDefault();
                        var j2_j1_j2 = liste_joueurs_moins_cotes_t2.FirstOrDefault();
                        sexe_joueur_sujet = Design_SVC.RechercherStringSexe(j1_j1_j2.EtatCivil.Sexe);
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur + sexe_joueur_sujet)
                            .Replace("#j1", j1_j1_j2.EtatCivil.NomCourt).Replace("#j2", j2_j1_j2.EtatCivil.NomCourt);
                        break;
                    case 6:
                        var j1_nb = liste_joueurs_moins_cotes_t1.FirstOrDefault();
                        var j2_nb = liste_joueurs_moins_cotes_t2.FirstOrDefault();
                        sexe_joueur_sujet = Design_SVC.RechercherStringSexe(j1_nb.EtatCivil.Sexe);
                        int nb_joueurs = 0;

                        // The roles swap when t2's best has the higher EtatCivil.Moyenne and t1
                        // sends more than two players. In that case #j1 names t2's best and #nb
                        // counts t1's players; otherwise #j1 is t1's best and #nb counts t2's.
                        // Example: t1 sends three players topped by 10 and t2 four topped by 14,
                        // so #j1 is t2's player and #nb is 3.
                        if (j2_nb.EtatCivil.Moyenne > j1_nb.EtatCivil.Moyenne && liste_joueurs_moins_cotes_t1.Count > 2)
                        {
                            j1_nb = j2_nb;
                            j2_nb = liste_joueurs_moins_cotes_t1.FirstOrDefault();
                            nb_joueurs = liste_joueurs_moins_cotes_t1.Count;
                        }
                        else
                        {
                            nb_joueurs = liste_joueurs_moins_cotes_t2.Count;
                        }
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur + sexe_joueur_sujet)
                            .Replace("#nb", nb_joueurs.ToString()).Replace("#j1", j1_nb.EtatCivil.NomCourt);
                        break;
                    // Team-only rumours fill just the two short team names, with no gender suffix
                    // in the key.
                    case 2:
                    case 5:
                        var t1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                        var t2_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur)
                            .Replace("#t1", t1_t1_t2.NomCourtEquipe).Replace("#t2", t2_t1_t2.NomCourtEquipe);
                        break;
                    case 8:
                        var j1_j1_t1_t2 = liste_joueurs_moins_cotes_t1.FirstOrDefault();
                        var j2_j1_t1_t2 = liste_joueurs_moins_cotes_t2.FirstOrDefault();
                        var eq1_j1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                        var eq2_j1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                        sexe_joueur_sujet = Design_SVC.RechercherStringSexe(j1_j1_t1_t2.EtatCivil.Sexe);

                        // The player with the higher EtatCivil.Moyenne becomes #j1, and #t1
                        // becomes that player's sending team. On a swap, Idt2 fills #t1 and Idt1
                        // fills #t2.
                        if (j2_j1_t1_t2.EtatCivil.Moyenne > j1_j1_t1_t2.EtatCivil.Moyenne)
                        {
                            j1_j1_t1_t2 = j2_j1_t1_t2;
                            j2_j1_t1_t2 = liste_joueurs_moins_cotes_t1.FirstOrDefault();
                            eq2_j1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                            eq1_j1_t1_t2 = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                        }
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur + sexe_joueur_sujet)
                            .Replace("#j1", j1_j1_t1_t2.EtatCivil.NomCourt).Replace("#t2", eq2_j1_t1_t2.NomCourtEquipe).Replace("#t1", eq1_j1_t1_t2.NomCourtEquipe);
                        break;
                    // Rumours 1, 3 and 7 land here. #j1 is the better of the two sides' best
                    // players. #t2 is the team that did not send them: Idt2 by default and Idt1
                    // after a swap.
                    default:
                        var j1_defaut_or_j2 = liste_joueurs_moins_cotes_t1.FirstOrDefault();
                        var j2_defaut_or_j2 = liste_joueurs_moins_cotes_t2.FirstOrDefault();
                        var eq2_defaut = Equipes_SVC.RechercherEquipeParId(_trade.Idt2);
                        sexe_joueur_sujet = Design_SVC.RechercherStringSexe(j1_defaut_or_j2.EtatCivil.Sexe);

                        if(j2_defaut_or_j2.EtatCivil.Moyenne > j1_defaut_or_j2.EtatCivil.Moyenne)
                        {
                            j1_defaut_or_j2 = j2_defaut_or_j2;
                            j2_defaut_or_j2 = liste_joueurs_moins_cotes_t1.FirstOrDefault();
                            eq2_defaut = Equipes_SVC.RechercherEquipeParId(_trade.Idt1);
                        }
                        contenu_lettre = Localisation.GetStringFromResources("MESSAGE_RUMOR_TRADE_SUBJECT_" + type_trade + "_" + rumeur + sexe_joueur_sujet)
                                .Replace("#j1", j1_defaut_or_j2.EtatCivil.NomCourt).Replace("#t2", eq2_defaut.NomCourtEquipe);
                        break;
                }
            }

            // The model is drawn independently of the rumour. It decides which ids are packed into
            // the string and the model number sent, not the text.
            modele = liste_modeles_possibles[Partie_Memoire.random.Next(0, liste_modeles_possibles.Count)];
            switch (modele)
            {
                // Packs the best player of each side with both team ids; this model is offered
                // only when t1 and t2 each send a player.
                case 0:
                    id_j1_message = liste_joueurs_moins_cotes_t1.FirstOrDefault().EtatCivil.IdJoueur;
                    id_j2_message = liste_joueurs_moins_cotes_t2.FirstOrDefault().EtatCivil.IdJoueur;
                    id_eqp1_message = _trade.Idt1;
                    id_eqp2_message = _trade.Idt2;
                    break; 
                // Packs the overall top player with the first two team ids.
                case 1:
                case 2:
                case 5:
                    id_j1_message = liste_joueurs_moins_cotes.FirstOrDefault().EtatCivil.IdJoueur;
                    id_eqp1_message = _trade.Idt1;
                    id_eqp2_message = _trade.Idt2;
                    break; 
                // Packs the overall top player and, in the second team slot, the team that
                // receives them; the first team slot stays 0.
                case 3:
                    id_j1_message = liste_joueurs_moins_cotes.FirstOrDefault().EtatCivil.IdJoueur;
                    id_eqp2_message = _trade.ListeJoueurs.Where(u => u.Idj == id_j1_message).FirstOrDefault().IdtRecep;
                    break; 
                // Team ids only, so this model is valid for any player count.
                case 6:
                    id_eqp1_message = _trade.Idt1;
                    id_eqp2_message = _trade.Idt2;
                    break; 
                // Same packing as model 3: the top player and the team that receives them.
                case 4:
                    id_j1_message = liste_joueurs_moins_cotes.FirstOrDefault().EtatCivil.IdJoueur;
                    id_eqp2_message = _trade.ListeJoueurs.Where(u => u.Idj == id_j1_message).FirstOrDefault().IdtRecep;
                    break; 
                // All three team ids and no player.
                case 50:
                    id_eqp1_message = _trade.Idt1;
                    id_eqp2_message = _trade.Idt2;
                    id_eqp3_message = _trade.Idt3;
                    break;
                // Packs the top two players overall with all three teams; this model is offered
                // only when more than one player is traded.
                case 52:
                    id_j1_message = liste_joueurs_moins_cotes.FirstOrDefault().EtatCivil.IdJoueur;
                    id_j2_message = liste_joueurs_moins_cotes[1].EtatCivil.IdJoueur;
                    id_eqp1_message = _trade.Idt1;
                    id_eqp2_message = _trade.Idt2;
                    id_eqp3_message = _trade.Idt3;
                    break;
                // Packs the top three players by index; this model is offered only when more than
                // two are traded.
                case 54:
                    id_j1_message = liste_joueurs_moins_cotes[0].EtatCivil.IdJoueur;
                    id_j2_message = liste_joueurs_moins_cotes[1].EtatCivil.IdJoueur;
                    id_j3_message = liste_joueurs_moins_cotes[2].EtatCivil.IdJoueur;
                    id_eqp1_message = _trade.Idt1;
                    id_eqp2_message = _trade.Idt2;
                    id_eqp3_message = _trade.Idt3;
                    break; 
                // Packs the top player and the team receiving them, as models 3 and 4 do, on the
                // three-team path.
                case 51:
                case 53:
                    id_j1_message = liste_joueurs_moins_cotes.FirstOrDefault().EtatCivil.IdJoueur;
                    id_eqp2_message = _trade.ListeJoueurs.Where(u => u.Idj == id_j1_message).FirstOrDefault().IdtRecep;
                    break;
            }
            // Six slots in fixed order: three player ids, then three team ids. Example: model 3
            // with top player 12 received by team 7 gives 12;0;0;0;7;0.
            string type_message = id_j1_message + ";" + id_j2_message + ";" + id_j3_message + ";" + id_eqp1_message + ";" + 
                id_eqp2_message + ";" + id_eqp3_message;

            // Envoyer le message à l'utilisateur
            InformationsChampionnat_SVC.envoyerInformationLigue(
                    Partie_Memoire.DateActuelle, Competitions_CONSTANTES.ID_NBA,
                    contenu_lettre, 28, _trade.Id, _trade.Idt1, _trade.Idt2,
                    _trade.Idt3,
                    modele, 0, 0, 0, Equipes_SVC.RechercherEquipeParId(_trade.Idt1).Sexe,
                    type_message);
        }
	}
}
