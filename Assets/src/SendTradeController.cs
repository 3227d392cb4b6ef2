/*
 * Drives the page where the user's club builds and sends an NBA trade proposal involving up to
 * three teams. One of three Init overloads first checks that the current recruitment period allows
 * trades. It then prepares the shared static _trade: a blank draft, a draft listing a chosen
 * player, or a copy of an earlier trade with the user's club moved to the first slot. Remplir
 * builds one TeamTradeController per team column, each working on that same _trade, and remplir
 * refreshes them after any change. image_valider_MouseDown validates and persists the trade,
 * schedules a follow-up event two days ahead, and clears _trade so the next opening starts fresh.
 */
using System;
using Assets.Scripts.UIElements;
using LibCONSTANTES.Competitions.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.NBA;
using LibMETIER.Competitions.Regles;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Random = System.Random;

public class SendTradeController : MonoBehaviour, LibMETIER.IHM.IPageBPM
{
    /// <summary>
    /// Static, so a draft outlives the page being rebuilt: InitialiserPage(0) keeps an existing
    /// draft instead of creating a new one. It is set back to null only after a successful send.
    /// </summary>
    public static Trade_NBA _trade = null;

    public GameObject GridEquipe1;
    public GameObject GridEquipe2;
    public GameObject GridEquipe3;
    public GameObject Conteneur;
    public ExtendedButton button_valider;

    /// <summary>
    /// Read only when _tradeACopier is set, to choose between a counter-proposal and a new offer
    /// when sending.
    /// </summary>
    private bool _estCeUneContreProposition;

    private TeamTradeController _et1;
    private TeamTradeController _et2;
    private TeamTradeController _et3;

    /// <summary>
    /// Earlier trade this page was opened from; null for a blank draft or a player-targeted one.
    /// </summary>
    private Trade_NBA _tradeACopier;

    /// <summary>
    /// Cleared when trades are closed, or when the user's club is absent from a copied trade;
    /// Remplir then builds nothing.
    /// </summary>
    public bool aEteCharge = true;

    /// <summary>
    /// Holds the localised message saying when trades reopen; stays empty when the page loaded
    /// normally.
    /// </summary>
    public string txtError = string.Empty;

    /// <summary>
    /// Opening by trade id: 0 reuses the pending static draft or starts a blank one, and a positive
    /// id loads the stored trade.
    /// </summary>
    public void Init(int id_trade)
    {
        _tradeACopier = null;
        InitialiserPage(id_trade);
    }

    /// <summary>
    /// Trades are allowed when no recruitment period is running, or the running one has Trades
    /// equal to 1. Example: with id_trade 0 and a draft already in _trade, neither branch replaces
    /// it, so the user resumes that draft. Only this method sets aEteCharge back to true.
    /// </summary>
    private void InitialiserPage(int id_trade)
    {
        this.button_valider.SetText(Localisation.GetStringFromResources("TRADE_ENVOYER"));
        this.txtError = string.Empty;

        Competition c = Competitions_SVC.RechercherCompetitionParId(Competition.LIGUE_NBA_ID);
        PeriodeRecrutement periodeCourante = c.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
        if (periodeCourante == null || periodeCourante.Trades == 1)
        {
            if (id_trade == 0 && _trade == null)
            {
                _trade = new Trade_NBA(Partie_Memoire.Equipe_id, 0, 0, 0, 0, 0, DateTime.Today, 0, 0);
            }
            else
            {
                if (id_trade > 0)
                {
                    _trade = ContratNBA_SVC.rechercherTradeParId(id_trade);
                }
            }
            this.aEteCharge = true;
        }
        else
        {
            // The #d1 placeholder receives the date trades become allowed, as asked from the
            // recruitment-period service, formatted as a short date in the current culture.
            this.txtError = Localisation.GetStringFromResources("CONTRACT_LIMIT_TRADES_SEND").Replace("#d1", LibSVC.Competitions.Regles.PeriodesRecrutement_SVC.RechercherQuandLesTradesSerontAutorises(c).ToString("d", Localisation.CurrentCulture));
            this.Conteneur.gameObject.SetActive(false);
            this.aEteCharge = false;
        }
    }

    /// <summary>
    /// Starts a new trade aimed at one player. The player's current team fills the second slot, and
    /// one entry is added carrying the player, that team and the user's club. If the lookup returns
    /// no team (0 or less), the draft stays blank. Any exception is logged and the page keeps
    /// whatever state it reached.
    /// </summary>
    public void Init(int id_trade, int id_joueur)
    {
        try
        {
            this.txtError = string.Empty;

            this.button_valider.SetText(Localisation.GetStringFromResources("TRADE_ENVOYER"));

            _tradeACopier = null;

            Competition c = Competitions_SVC.RechercherCompetitionParId(Competition.LIGUE_NBA_ID);
            PeriodeRecrutement periodeCourante = c.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
            if (periodeCourante == null || periodeCourante.Trades == 1)
            {
                _trade = new Trade_NBA(Partie_Memoire.Equipe_id, 0, 0, 0, 0, 0, DateTime.Today, 0, 0);

                int id_equ = LibSVC.Joueurs.Joueurs_SVC.RechercherEquipeIdJoueur(id_joueur);
                if (id_equ > 0)
                {
                    _trade.Idt2 = id_equ;
                    _trade.ListeJoueurs.Add(new TradeJoueur_NBA(0, id_joueur, 0, id_equ, Partie_Memoire.Equipe_id));
                }
            }
            else
            {
                // Here the reopening date is the day after the current period ends.
                this.txtError = Localisation.GetStringFromResources("CONTRACT_LIMIT_TRADES_SEND").Replace("#d1", periodeCourante.DateFin.AddDays(1).ToString("d", Localisation.CurrentCulture));
                this.Conteneur.gameObject.SetActive(false);
                this.aEteCharge = false;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds a trade from an earlier one so the user's club always sits in slot 1, while the
    /// other two teams keep their relative order. Example: old slots A, B (user), C become user, A,
    /// C. Each old player entry is passed to the TradeJoueur_NBA constructor to make the new list.
    /// </summary>
    public void Init(Trade_NBA ancien_trade, bool estCeUneContreProposition)
    {
        try
        {
            this.button_valider.SetText(Localisation.GetStringFromResources("TRADE_ENVOYER"));

            _tradeACopier = ancien_trade;
            this._estCeUneContreProposition = estCeUneContreProposition;

            Competition c = Competitions_SVC.RechercherCompetitionParId(Competition.LIGUE_NBA_ID);
            PeriodeRecrutement periodeCourante = c.Regles.RechercherPeriodeEnCours(Partie_Memoire.DateActuelle);
            if (periodeCourante == null || periodeCourante.Trades == 1)
            {
                // The > 0 checks keep an empty slot (id 0) from being matched.
                if (ancien_trade.Idt1 == Partie_Memoire.Equipe_id && ancien_trade.Idt1 > 0)
                {
                    _trade = new Trade_NBA(Partie_Memoire.Equipe_id, ancien_trade.Idt2, ancien_trade.Idt3, 0, 0, 0, DateTime.Today, 0, 0);
                    for (int i = 0; i < ancien_trade.ListeJoueurs.Count; i++)
                    {
                        _trade.ListeJoueurs.Add(new TradeJoueur_NBA(ancien_trade.ListeJoueurs[i]));
                    }
                }
                else
                {
                    if (ancien_trade.Idt2 == Partie_Memoire.Equipe_id && ancien_trade.Idt2 > 0)
                    {
                        _trade = new Trade_NBA(Partie_Memoire.Equipe_id, ancien_trade.Idt1, ancien_trade.Idt3, 0, 0, 0, DateTime.Today, 0, 0);
                        for (int i = 0; i < ancien_trade.ListeJoueurs.Count; i++)
                        {
                            _trade.ListeJoueurs.Add(new TradeJoueur_NBA(ancien_trade.ListeJoueurs[i]));
                        }
                    }
                    else
                    {
                        if (ancien_trade.Idt3 == Partie_Memoire.Equipe_id && ancien_trade.Idt3 > 0)
                        {
                            _trade = new Trade_NBA(Partie_Memoire.Equipe_id, ancien_trade.Idt1, ancien_trade.Idt2, 0, 0, 0, DateTime.Today, 0, 0);
                            for (int i = 0; i < ancien_trade.ListeJoueurs.Count; i++)
                            {
                                _trade.ListeJoueurs.Add(new TradeJoueur_NBA(ancien_trade.ListeJoueurs[i]));
                            }
                        }
                        else
                        {
                            // The user's club is in none of the three slots. The page is hidden
                            // with no error text, and _trade keeps its previous value.
                            this.Conteneur.gameObject.SetActive(false);
                            this.aEteCharge = false;
                        }
                    }
                }
            }
            else
            {
                this.txtError = Localisation.GetStringFromResources("CONTRACT_LIMIT_TRADES_SEND").Replace("#d1", periodeCourante.DateFin.AddDays(1).ToString("d", Localisation.CurrentCulture));
                this.Conteneur.gameObject.SetActive(false);
                this.aEteCharge = false;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Opens the add-condition popup above the page for team idt, passing it the shared trade and
    /// this controller.
    /// </summary>
    public void ajouterJoueur(int idt)
    {
        TradeAddConditionController csc = GameObject.Instantiate(GameController.This.Prefabs.SendTradeAddCondition).GetComponent<TradeAddConditionController>();
        csc.Init(_trade, idt, this);
        GameController.This.AddWindowOver(csc.gameObject, csc);
    }

    /// <summary>
    /// Closes a popup opened over the page; when refresh is true, the existing columns reload their
    /// contents from _trade.
    /// </summary>
    public void fermerAjouterJoueur(bool refresh, GameObject go)
    {
        GameController.This.RemoveWindowOver(go);
        GameController.This.HideBackgroundPopup();
        if (refresh)
        {
            this.remplir();
        }
    }

    //------------------ Interface
    #region implementer_LibMETIER.IHM.IPageBPM

    public void RemplirBack(LibMETIER.IHM.StateUserControl state)
    {
        // Going back re-runs initialisation with id 0, which keeps the static draft, then rebuilds
        // the columns.
        this.InitialiserPage(0);
        this.Remplir();
    }

    public LibMETIER.IHM.StateUserControl GetState()
    {
        // No page state is saved; the draft lives in the static _trade.
        return new LibMETIER.IHM.StateUserControl();
    }

    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void Remplir()
    {
        // Skipped when loading failed, so the column grids are left as they were.
        if (aEteCharge)
        {
            GameController.This.Prefabs.ClearChildren(GridEquipe1);
            GameController.This.Prefabs.ClearChildren(GridEquipe2);
            GameController.This.Prefabs.ClearChildren(GridEquipe3);

            // Columns get indexes 0, 1 and 2; TeamTradeController uses the index to reread Idt2 or
            // Idt3 on refresh. The anchor and offset values stretch each column over its grid
            // cell, and SetParent with false keeps those local values.
            _et1 = GameObject.Instantiate(GameController.This.Prefabs.SendTradeTeam).GetComponent<TeamTradeController>();
            _et1.Init(_trade, _trade.Idt1, 0, this);
            RectTransform rt1 = _et1.transform as RectTransform;
            rt1.anchorMin = Vector2.zero;
            rt1.anchorMax = Vector2.one;
            rt1.pivot = new Vector2(0.5f, 0.5f);
            rt1.offsetMin = Vector2.zero;
            rt1.offsetMax = Vector2.zero;

            _et1.transform.SetParent(GridEquipe1.transform, false);

            _et2 = GameObject.Instantiate(GameController.This.Prefabs.SendTradeTeam).GetComponent<TeamTradeController>();
            _et2.Init(_trade, _trade.Idt2, 1, this);
            RectTransform rt2 = _et2.transform as RectTransform;
            rt2.anchorMin = Vector2.zero;
            rt2.anchorMax = Vector2.one;
            rt2.pivot = new Vector2(0.5f, 0.5f);
            rt2.offsetMin = Vector2.zero;
            rt2.offsetMax = Vector2.zero;
            _et2.transform.SetParent(GridEquipe2.transform, false);

            _et3 = GameObject.Instantiate(GameController.This.Prefabs.SendTradeTeam).GetComponent<TeamTradeController>();
            _et3.Init(_trade, _trade.Idt3, 2, this);
            RectTransform rt3 = _et3.transform as RectTransform;
            rt3.anchorMin = Vector2.zero;
            rt3.anchorMax = Vector2.one;
            rt3.pivot = new Vector2(0.5f, 0.5f);
            rt3.offsetMin = Vector2.zero;
            rt3.offsetMax = Vector2.zero;
            _et3.transform.SetParent(GridEquipe3.transform, false);
        }
    }

    /// <summary>
    /// Only refreshes columns already created by Remplir; if none exist yet, the resulting
    /// exception is logged.
    /// </summary>
    public void remplir()
    {
        try
        {
            this._et1.remplir();
            this._et2.remplir();
            this._et3.remplir();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    #endregion

    /// <summary>
    /// Send handler. A valid trade is persisted, then a trade rumour is posted one time in three,
    /// since Next(0, 3) returns 0, 1 or 2.
    /// </summary>
    public void image_valider_MouseDown()
    {
        try
        {
            if (ContratNBA_SVC.isTradeValide(_trade))
            {
                ContratNBA_SVC.PersisterUnTrade(_trade);
                Random r = Partie_Memoire.random;
                if (r.Next(0, 3) == 1)
                {
                    Messagerie_SVC.EnvoyerRumeurDeTrade(_trade);
                }

                // Only trades built from an earlier trade are linked back to it, as a
                // counter-proposal or a new offer.
                if (this._tradeACopier != null)
                {
                    if (this._estCeUneContreProposition)
                    {
                        ContratNBA_SVC.FaireUneContreProposition(_trade, _tradeACopier, Partie_Memoire.Equipe_id);
                    }
                    else
                    {
                        ContratNBA_SVC.FaireUneNouvelleOffre(_trade, _tradeACopier, Partie_Memoire.Equipe_id);
                    }
                }

                // A ChoisirTrade event is queued two days after the current game date, using the
                // trade's Id read after persisting.
                DateTime date = Partie_Memoire.DateActuelle.AddDays(2);
                Evenements_SVC.AjouterEvenement(0, date.Day, date.Month, date.Year, new ChoisirTrade(),
                    _trade.Id);

                // Clearing the static draft makes the next opening with id 0 start a blank trade.
                _trade = null;

                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("TRADE_SENT"), Localisation.GetStringFromResources("POPUP_INFO"), null, null);
                GameController.This.DisplayMessaging();
            }
            else
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("TRADE_INVALIDE"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null);

                // An invalid trade is kept as drafted, and the columns are refreshed so the user
                // can edit it.
                this.remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Does nothing; present to satisfy the page interface.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public override string ToString()
    {
        // Name identifying this page.
        return "nba_envoyer_trade";
    }

    #region implementer_LibMETIER.IHM.IPageBPM

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }

    #endregion
}
