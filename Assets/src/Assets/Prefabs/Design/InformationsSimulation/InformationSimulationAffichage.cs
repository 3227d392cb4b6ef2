using System;
using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibMEMOIRE.Options;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.NBA;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Messagerie;
using LibMETIER.Simulations;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibSVC.Simulations;
using LibTRANSVERSE.Helper;
using Object = UnityEngine.Object;

namespace Assets.Prefabs.Design.InformationsSimulation
{
    /// <summary>
    /// Builds the feed card matching an event's type from the prefab templates held by the game
    /// controller.
    /// </summary>
    public class InformationSimulationAffichage
    {
        #region Constantes et membres

        /// <summary>
        /// Nom de la classe
        /// </summary>
        private const string nomClasse = "InformationSimulationAffichage";

        /// <summary>
        /// Détection des doublons
        /// </summary>
        private bool disposedValue;

        #endregion Constantes et membres

        #region Constructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        public InformationSimulationAffichage()
        {
        }

        #endregion Constructeur

        #region Méthodes pubiques

        /// <summary>
        /// Création d'une information à afficher
        /// </summary>
        /// <param name="info">Information</param>
        /// <returns>Objet à afficher</returns>
        public static UnityEngine.GameObject CreerInformationAAfficher(SimulationInformation info)
        {
            // Stays null when the data is missing or any step throws; callers receive null in that
            // case.
            UnityEngine.GameObject output = null;
            try
            {
                switch (info.TypeInformation)
                {
                    case TypeInformation.RESULTAT_MATCH:
                        // A match result carries an object array; only its second slot, the
                        // scheduled match, is read here, and a shorter array throws into the catch
                        // below.
                        object[] parametres = (object[])info.AssociatedObject;
                        CalendrierMatch cm = (CalendrierMatch)parametres[1];
                        InformationSimulationAffichageResultatMatch resultat = Object.Instantiate(GameController.This.Prefabs.InformationSimulationGameResultTemplate).GetComponent<InformationSimulationAffichageResultatMatch>();
                        resultat.Init(info, cm);
                        output = resultat.gameObject;
                        break;

                    case TypeInformation.RECORD:
                        // For a record the associated object holds a player id; the card is built
                        // only when that player still exists, otherwise nothing is returned.
                        int id = Convert.ToInt32(info.AssociatedObject);
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id);
                        if (joueur != null)
                        {
                            InformationSimulationAffichageRecord record = Object.Instantiate(GameController.This.Prefabs.InformationSimulationRecordTemplate).GetComponent<InformationSimulationAffichageRecord>();
                            record.Init(info);
                            output = record.gameObject;
                        }
                        break;

                    case TypeInformation.EMAIL_PERSONNEL:
                        MessageEmail message = (MessageEmail)info.AssociatedObject;
                        if (message != null)
                        {
                            InformationSimulationAffichageEmail email = Object.Instantiate(GameController.This.Prefabs.InformationSimulationEmailTemplate).GetComponent<InformationSimulationAffichageEmail>();
                            email.Init(info, message);
                            output = email.gameObject;
                        }
                        break;

                    case TypeInformation.BLESSURE:
                        // An injury carries a two-slot array: the player first, then the injury
                        // history entry.
                        object[] parametresBlessure = (object[])info.AssociatedObject;
                        Joueur joueurBlesse = (Joueur)parametresBlessure[0];
                        BlessureHistorique blessure = (BlessureHistorique)parametresBlessure[1];
                        InformationSimulationAffichageBlessure injury = Object.Instantiate(GameController.This.Prefabs.InformationSimulationInjuryTemplate).GetComponent<InformationSimulationAffichageBlessure>();
                        injury.Init(info, joueurBlesse, blessure);
                        output = injury.gameObject;
                        break;

                    case TypeInformation.TRADE_REUSSI:
                        Trade_NBA trade = (Trade_NBA)info.AssociatedObject;
                        if (trade != null)
                        {
                            InformationSimulationAffichageTradeReussi tradeReussi = Object.Instantiate(GameController.This.Prefabs.InformationSimulationTradeSuccessfulTemplate).GetComponent<InformationSimulationAffichageTradeReussi>();
                            tradeReussi.Init(info, trade);
                            output = tradeReussi.gameObject;
                        }
                        break;

                    // Staff and player signings share the player-signature card.
                    case TypeInformation.SIGNATURE_STAFF:
                    case TypeInformation.SIGNATURE_JOUEUR:
                        ContratJoueur contrat = (ContratJoueur)info.AssociatedObject;
                        // Both ids must be positive, because the card looks up the player and the
                        // team from them.
                        if (contrat != null && contrat.Id_joueur > 0 && contrat.Id_equipe > 0)
                        {
                            InformationSimulationAffichageSignatureJoueur signature = Object.Instantiate(GameController.This.Prefabs.InformationSimulationSignaturePlayerTemplate).GetComponent<InformationSimulationAffichageSignatureJoueur>();
                            signature.Init(info, contrat);
                            output = signature.gameObject;
                        }
                        break;

                    case TypeInformation.STAT:
                        // A null associated object makes ToString throw here, so the statistic
                        // card is skipped through the catch.
                        string txtStat = info.AssociatedObject.ToString();
                        if (!string.IsNullOrEmpty(txtStat))
                        {
                            InformationSimulationAffichageStat affichageStat = Object.Instantiate(GameController.This.Prefabs.InformationSimulationStatTemplate).GetComponent<InformationSimulationAffichageStat>();
                            affichageStat.Init(info);
                            output = affichageStat.gameObject;
                        }
                        break;

                    case TypeInformation.STAT_JOUEUR:
                        Joueur joueurStat = (Joueur)info.AssociatedObject;
                        if (joueurStat != null)
                        {
                            // A retired player gets the plain statistic card without a photo.
                            if (joueurStat.EtatCivil.Retraite == 1)
                            {
                                InformationSimulationAffichageStat affichageStatJoueurRetraite = Object.Instantiate(GameController.This.Prefabs.InformationSimulationStatTemplate).GetComponent<InformationSimulationAffichageStat>();
                                affichageStatJoueurRetraite.Init(info);
                                output = affichageStatJoueurRetraite.gameObject;
                            }
                            else
                            {
                                InformationSimulationAffichageStatJoueur affichageStatJoueur = Object.Instantiate(GameController.This.Prefabs.InformationSimulationStatPlayerTemplate).GetComponent<InformationSimulationAffichageStatJoueur>();
                                affichageStatJoueur.Init(info, joueurStat);
                                output = affichageStatJoueur.gameObject;
                            }
                        }
                        break;

                    case TypeInformation.STAT_EQUIPE:
                        Equipe equipeStat = (Equipe)info.AssociatedObject;
                        if (equipeStat != null)
                        {
                            InformationSimulationAffichageStatEquipe affichageStatEquipe = Object.Instantiate(GameController.This.Prefabs.InformationSimulationStatTeamTemplate).GetComponent<InformationSimulationAffichageStatEquipe>();
                            affichageStatEquipe.Init(info, equipeStat);
                            output = affichageStatEquipe.gameObject;

                        }
                        break;

                    // Any type without its own card falls back to the title-only card.
                    default:
                        InformationSimulationAffichageDefault previewDefault = Object.Instantiate(GameController.This.Prefabs.InformationSimulationDefaultTemplate).GetComponent<InformationSimulationAffichageDefault>();
                        previewDefault.Init(info);
                        output = previewDefault.gameObject;
                        break;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed so one bad event does not stop the feed.
                Monitoring.Exception(e, $"{nomClasse} > {MethodInfoHelper.GetCurrentMethod("CreerInformationAAfficher")}");
            }
            return output;
        }

        #endregion Méthodes pubiques

        #region Libérer les ressources

        /// <summary>
        /// Méthode de libération des ressources (remplace le destructeur)
        /// </summary>
        /// <param name="disposing">Disposer les ressources managées</param>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against running the release twice.
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Méthode de libération des ressources (remplace le destructeur, version publique)
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion Libérer les ressources
    }
}
