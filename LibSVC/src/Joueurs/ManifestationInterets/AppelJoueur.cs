/*
 * Models a phone call from a team to a player as one kind of interest manifestation, and computes
 * its effect and the player's spoken reply. SimulerLEffetDeLaManifestation sets _effet from the
 * team's reputation influence plus a random change. CalculerEffetManifestationInteret switches on
 * the conversation topic to one private method per topic. Each of these looks up the player and
 * the team through the service classes, then sets _effet and _reponseDuJoueur from a localized key
 * that ends with the player's sex string. The role and playing-time topics also save a pending
 * contract. Each private method logs and swallows its own exceptions.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.ManifestationInterets;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibTRANSVERSE.Helper;

#endregion

namespace LibSVC.Joueurs.ManifestationInterets {
    /// <summary>
    /// A phone call to a player. The conversation topic picks which effect rule applies.
    /// </summary>
    public class AppelJoueur : ManifestationInteret {
        /// <summary>
        /// information_complementaire defaults to 255. The role topic sends 255 to its default
        /// case. The playing-time topic leaves _effet unchanged for 255 but still saves 255 as the
        /// promise.
        /// </summary>
        public AppelJoueur(int id_joueur, int id_equipe, DateTime date, byte sujet_conversation, byte information_complementaire = 255)
            : base(id_joueur, id_equipe, date, 3, 1, 0, sujet_conversation, information_complementaire) {
        }


        /// <summary>
        /// Applies the reputation influence, then a random change. About 7 in 11 calls raise the
        /// effect; the rest lower it.
        /// </summary>
        public override void SimulerLEffetDeLaManifestation(EquipeClub equipe) {
            // _effet is assigned here, not added to, so any effect computed earlier by a topic
            // method is replaced.
            _effet = RechercherInfluenceDeLaRenommee(equipe);
            if (Partie_Memoire.random.Next(0, 11) < 7) {
                // Next(10, 20) gives 10 to 19, so 8 in 10 draws take the smaller change.
                if (Partie_Memoire.random.Next(10, 20) < 18) {
                    // Next(2, 9) adds 2 to 8. For example, draws of 3, 12 and 5 give the
                    // reputation influence plus 5.
                    _effet += (byte)Partie_Memoire.random.Next(2, 9);
                } else {
                    // Next(8, 14) adds 8 to 13. This is the rarer, larger increase.
                    _effet += (byte)Partie_Memoire.random.Next(8, 14);
                }
            } else {
                // The same 8-in-10 split picks between a small and a large decrease.
                if (Partie_Memoire.random.Next(10, 20) < 18) {
                    // Next(1, 5) subtracts 1 to 4.
                    _effet -= (byte)Partie_Memoire.random.Next(1, 5);
                } else {
                    // Next(8, 16) subtracts 8 to 15.
                    _effet -= (byte)Partie_Memoire.random.Next(8, 16);
                }
            }
        }

        #region ManifestationInteret implementation

        /// <summary>
        /// A topic other than 0 to 4 leaves _effet and _reponseDuJoueur unchanged.
        /// </summary>
        public override void CalculerEffetManifestationInteret() {
            // Topic 1 is the only one whose result depends on the value _effet already holds. The
            // others assign _effet outright, or leave it alone in the playing-time case.
            switch (_orientationSujetConversation) {
                case 0:
                    CalculerEffetSujetConversationCoequipiers();
                    break;
                case 1:
                    CalculerEffetSujetConversationDistance();
                    break;
                case 2:
                    CalculerEffetSujetConversationRenommee();
                    break;
                case 3:
                    CalculerEffetSujetConversationRole();
                    break;
                case 4:
                    CalculerEffetSujetConversationTempsJeu();
                    break;
            }
        }

        #endregion

        private void CalculerEffetSujetConversationRenommee() {
            try {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                // The sex string is appended to every resource key, so each reply key needs one
                // entry per value this lookup can return.
                string sexeJoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(_idEquipe);

                // Either reputation above 60 is enough. The bigger bonus needs a reputation above
                // 80 and also an interest in reputation above 2.5.
                if (equipe.Renomee > 60 || equipe.RenomeeNationale > 60) {
                    if (joueur.Mental.InteretPourRenommeeEquipe > 2.5) {
                        if (equipe.Renomee > 80 || equipe.RenomeeNationale > 80) {
                            // The (short) cast truncates. For example, an interest of 4.2 gives
                            // 25.2, which becomes 25.
                            _effet = (short)(joueur.Mental.InteretPourRenommeeEquipe * 6);
                            _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_OUI" + sexeJoueur);
                        } else {
                            // Example: a reputation of 70, a national reputation of 50 and an
                            // interest of 3.0 pass the 60 test but fail the 80 test, so _effet is
                            // 9 with the BOF reply.
                            _effet = (short)(joueur.Mental.InteretPourRenommeeEquipe * 3);
                            _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_BOF" + sexeJoueur);
                        }
                    } else {
                        // Here the effect is taken from the interest in the city, not from the
                        // interest in reputation.
                        _effet = (short)(joueur.Mental.InteretPourVille * 2);
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_OUIMAIS" + sexeJoueur);
                    }
                } else {
                    // A team below 61 on both reputations always costs a fixed 15, whatever the
                    // player's interests.
                    _effet = -15;
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_RENOMMEE_NON" + sexeJoueur);
                }
            } catch (Exception ex) {
                // Any exception is logged and swallowed. _effet and _reponseDuJoueur keep whatever
                // was assigned before the throw, which may be their values from before the call.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void CalculerEffetSujetConversationCoequipiers() {
            try {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                string sexeJoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(_idEquipe);

                // Looks for the strongest affinity above 80 held by someone already on the team.
                Affinite affiniteTrouvee = joueur.EtatDuJoueur.ListeDAffinites.Where(u => (u.ValeurAffinite > 80) && (equipe.ListeJoueurs.Contains(u.IdPersonneAimee))).OrderByDescending(u => u.ValeurAffinite).FirstOrDefault();
                // Only whether a match exists decides the result: -7 without one and 15 with one.
                if (affiniteTrouvee == null) {
                    _effet = -7;
                    // #j1 is replaced with the called player's own full name, not the name of the
                    // liked teammate.
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_AMIS_NON" + sexeJoueur).Replace("#j1", joueur.EtatCivil.NomComplet);
                } else {
                    _effet = 15;
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_AMIS_OUI" + sexeJoueur).Replace("#j1", joueur.EtatCivil.NomComplet);
                }
            } catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void CalculerEffetSujetConversationDistance() {
            try {
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(_idEquipe);
                // The team's city is resolved once and is compared with every candidate city
                // below.
                Ville villeEquipe = Villes_SVC.RechercherVilleParId(equipe.IdVille);
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                string sexeJoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                bool villeTrouve = false;
                Ville villeJoueur = Villes_SVC.RechercherVilleParId(joueur.EtatCivil.IdVilleNaissance);

                // The birth city is tested first. Affinity cities are tested only if the birth
                // city is not within 80.
                villeTrouve = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeEquipe, villeJoueur) < 80;

                // villeFonctionne is null whenever villeTrouve is false. It is only dereferenced
                // in the villeTrouve branch.
                Ville villeFonctionne = villeTrouve ? villeJoueur : null;
                // Only affinities whose runtime type is AffiniteJoueurVille are kept. For these,
                // IdPersonneAimee is read as a city id.
                List<Affinite> listeAffiniteJoueurVille = joueur.EtatDuJoueur.ListeDAffinites.Where(u => u is AffiniteJoueurVille).ToList();
                // If the birth city already matched, the loop condition is false at once, and
                // villeFonctionne stays the birth city.
                for (int i = 0; (i < listeAffiniteJoueurVille.Count) && (!villeTrouve); i++) {
                    Ville villeTempo = Villes_SVC.RechercherVilleParId(listeAffiniteJoueurVille[i].IdPersonneAimee);
                    villeTrouve = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(villeEquipe, villeTempo) < 80;
                    // The loop stops at the first city that matches, so villeFonctionne keeps that
                    // city.
                    villeFonctionne = villeTrouve ? villeTempo : null;
                }

                if (villeTrouve) {
                    if (joueur.Mental.InteretPourVille > 2.5) {
                        // Example: an interest in the city of 3.0 gives 15 here, and an interest
                        // of 2.0 gives 4 in the branch below.
                        _effet = (short)(joueur.Mental.InteretPourVille * 5);
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_DISTANCE_OUI" + sexeJoueur).Replace("#town", villeFonctionne.RechercherNomDeLaVille());
                    } else {
                        _effet = (short)(joueur.Mental.InteretPourVille * 2);
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_DISTANCE_BOF" + sexeJoueur).Replace("#town", villeFonctionne.RechercherNomDeLaVille());
                    }
                } else {
                    // This subtracts from the current _effet instead of setting it, unlike the
                    // other topics.
                    _effet -= 15;
                    // With _effet at 0 the result is -15. With 20 left from an earlier calculation
                    // it becomes 5.
                    _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_DISTANCE_NON" + sexeJoueur);
                }
            } catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// No team lookup is needed. _informationsComplementaires is both the switch value and the
        /// promise that is saved.
        /// </summary>
        private void CalculerEffetSujetConversationTempsJeu() {
            try {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                string sexeJoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // Values outside 1 to 7 leave _effet and the response unchanged, but the promise
                // is still saved below.
                switch (_informationsComplementaires) {
                    // Values 5 to 7 give 15, 3 and 4 give 10, and 1 and 2 give 5. The last two
                    // groups share the NOTE reply key.
                    case 5:
                    case 6:
                    case 7:
                        _effet = 15;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_TEMPSJEU_OUI" + sexeJoueur);
                        break;
                    case 3:
                    case 4:
                        _effet = 10;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_TEMPSJEU_NOTE" + sexeJoueur);
                        break;
                    case 1:
                    case 2:
                        _effet = 5;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_TEMPSJEU_NOTE" + sexeJoueur);
                        break;
                }

                // Updates the promise on a pending contract with this team, or creates a new one
                // carrying the promise.
                ContratJoueur contrat = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(_idJoueur, _idEquipe);
                // Only the promise is changed on an existing pending contract for this player and
                // team. Its other terms are persisted as they were.
                if (contrat != null) {
                    contrat.Promesse = _informationsComplementaires;
                    Contrats_SVC.PersistContratJoueur(contrat);
                } else {
                    // The promise goes in as the eighth argument, and the current game date is
                    // passed twice.
                    contrat = new ContratJoueurEspoir(_idJoueur, _idEquipe, 0, Partie_Memoire.DateActuelle, 0, 7, 6, _informationsComplementaires, 2, Partie_Memoire.DateActuelle, 0, 2);
                    Contrats_SVC.PersistContratJoueur(contrat);
                }
            } catch (Exception ex) {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        private void CalculerEffetSujetConversationRole() {
            try {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(_idJoueur);
                string sexeJoueur = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

                // Any value other than 0 to 3 falls into the default case. Case 5 also lands
                // there.
                switch (_informationsComplementaires) {
                    // Values 0 and 1 give 15, 2 and 3 give 7, and every other value gives 3,
                    // including the default 255.
                    case 0:
                    case 1:
                        _effet = 15;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_ROLE_OUI" + sexeJoueur);
                        break;
                    case 2:
                    case 3:
                        _effet = 7;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_ROLE_BOF" + sexeJoueur);
                        break;
                    case 5:
                    default:
                        _effet = 3;
                        _reponseDuJoueur = Localisation.GetStringFromResources("JOUEUR_DETAILS_ACTION_APPELER_ROLE_NOTE" + sexeJoueur);
                        break;
                }

                // Saves the role as the status of the pending contract, or creates a new one with
                // that status.
                ContratJoueur contrat = Contrats_SVC.rechercherContratsPendingsJoueurEquipe(_idJoueur, _idEquipe);
                if (contrat != null) {
                    // The raw value is stored as the status, even when it fell to the default
                    // case, so 255 can be saved here.
                    contrat.Statut = _informationsComplementaires;
                    Contrats_SVC.PersistContratJoueur(contrat);
                } else {
                    // Compared with the playing-time contract, the role value takes the sixth
                    // argument where that call passes 7, and the eighth argument is 0 instead of a
                    // promise.
                    contrat = new ContratJoueurEspoir(_idJoueur, _idEquipe, 0, Partie_Memoire.DateActuelle, 0, _informationsComplementaires, 6, 0, 2, Partie_Memoire.DateActuelle, 0, 2);
                    Contrats_SVC.PersistContratJoueur(contrat);
                }
            } catch (Exception ex) {
                // As in the other topics, a failure here can occur after the reply is set but
                // before the contract is persisted.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
