/*
 * Shows one team column of a trade. With no team in its slot, the column offers a combo box of NBA
 * teams not yet in the trade. Otherwise it shows the team's logo, its name, its payroll room and
 * roster size after the trade, one row per player the team sends, and an empty row for adding
 * another. All columns share the Trade_NBA owned by SendTradeController. Picking or removing a
 * team writes to that trade and asks the parent to refresh every column, since each combo list and
 * payroll figure depends on the others. Init must run before remplir, which reads _index and
 * _trade.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UIElements;
using LibCONSTANTES.Competitions.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.NBA;
using LibMETIER.Equipes.Clubs;
using LibSVC;
using LibSVC.Competitions;
using LibSVC.Comparaisons;
using LibSVC.Contrats;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using UnityEngine;

public class TeamTradeController : MonoBehaviour
{
    public ExtendedTextController valeur_ms;
    public ExtendedTextController valeur_effectif;
    public ExtendedTextController label_nb_joueurs;
    public ExtendedTextController label_ms;

    public ComboBox comboBox1;
    public Assets.Scripts.UIElements.ExtendedGrid ConteneurJoueurs;
    public ExtendedButton valider_equipe;
    public ExtendedButton moins;
    public ExtendedImageController logo_equipe;
    public ExtendedTextController nom_equipe;

    public GameObject ListeJoueurs;
    public GameObject InfosEquipe;
    public GameObject ChoixEquipe;

    private Trade_NBA _trade;
    /// <summary>
    /// Teams offered in the combo box, in the same order as its items, so a selected index maps
    /// straight to a team.
    /// </summary>
    private List<EquipeClub> listeEquipesCombo = new List<EquipeClub>();

    private List<string> listeEquipeComboString = new List<string>();

    /// <summary>
    /// True only when the column holds a team other than the user's club; only then can the team be
    /// removed.
    /// </summary>
    private bool _suppr;

    public EquipeClub _me;

    public SendTradeController _reference;
    /// <summary>
    /// Column slot: 0 for the first team, 1 and 2 for Idt2 and Idt3.
    /// </summary>
    int _index;

    /// <summary>
    /// idt 0 leaves _me null, so the column opens in team-picking mode. The validate button starts
    /// disabled and is enabled only by a combo selection.
    /// </summary>
    public void Init(Trade_NBA t, int idt, int index, SendTradeController refer)
    {
        try
        {
            _index = index;
            _reference = refer;
            this._trade = t;
            this._suppr = (idt != Partie_Memoire.Equipe_id && idt > 0);

            this.valider_equipe.SetText(Localisation.GetStringFromResources("VALIDER"));
            this._me = null;
            if (idt > 0)
            {
                this._me = EquipesClubs_SVC.RechercherEquipeParId(idt);
            }

            if (!_suppr)
            {
                this.moins.gameObject.SetActive(false);
            }

            label_ms.Text = Localisation.GetStringFromResources("FINANCE_MS_RESTANTE")+Localisation.GetColon();
            valider_equipe.IsEnabled = false;
            remplir();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void remplir()
    {
        try
        {
            // Columns 1 and 2 reload their team from the trade each time, because another column
            // may have changed it; column 0 keeps the team set in Init.
            if (_index == 1)
            {
                int idt = (_trade.Idt2);
                if (idt > 0)
                {
                    _me = EquipesClubs_SVC.RechercherEquipeParId(idt);
                }
                else
                {
                    _me = null;
                }
            }
            else if (_index == 2)
            {
                int idt = (_trade.Idt3);
                if (idt > 0)
                {
                    _me = EquipesClubs_SVC.RechercherEquipeParId(idt);
                }
                else
                {
                    _me = null;
                }
            }

            // Example: column 1 holding another club shows the minus button, while the user's
            // column or an empty column hides it.
            _suppr = _me != null && _me.IdEquipe != Partie_Memoire.Equipe_id;

            if (!_suppr)
            {
                this.moins.gameObject.SetActive(false);
            }
            else
            {
                this.moins.gameObject.SetActive(true);
            }

            GameController.This.Prefabs.ClearChildren(ConteneurJoueurs.gameObject);
            if (_me == null)
            {
                this.ListeJoueurs.gameObject.SetActive(false);
                this.InfosEquipe.gameObject.SetActive(false);
                this.ChoixEquipe.gameObject.SetActive(true);

                listeEquipeComboString = new List<string>();
                listeEquipesCombo = new List<EquipeClub>();
                List<EquipeClub> liste = EquipesClubs_SVC.RechercherEquipeParChampionnat(Competition.LIGUE_NBA_ID);
                // Teams already in any slot are left out, so one club cannot be picked for two
                // columns.
                int[] idt = new[] {_trade.Idt1, _trade.Idt2, _trade.Idt3};
                for (int i = 0; i < liste.Count; i++)
                {
                    bool keep = true;
                    if(liste[i].IdEquipe == idt[0] || liste[i].IdEquipe == idt[1] || liste[i].IdEquipe == idt[2])  keep = false;
                    if (keep)
                    {
                        listeEquipesCombo.Add(liste[i] as EquipeClub);
                    }
                }

                // Sorted by short name before the items are built in the same order, which keeps
                // the index mapping used by valider_equipe_MouseDown.
                listeEquipesCombo.Sort(ComparaisonEquipes.TrierEquipesParNomCourtAsc);
                comboBox1.ClearItems();
                List<ComboBox.OptionData> listDDataOption = new List<ComboBox.OptionData>();
                for (int i = 0; i < listeEquipesCombo.Count; i++)
                {
                    listDDataOption.Add(new ComboBox.OptionData(listeEquipesCombo[i].NomCourtEquipe));
                }
                comboBox1.AddItems(listDDataOption);

            }
            else
            {
                afficherMasseSalariale();
                this.ListeJoueurs.gameObject.SetActive(true);
                this.InfosEquipe.gameObject.SetActive(true);
                this.ChoixEquipe.gameObject.SetActive(false);

                try
                {
                    // If the logo cannot be set up, it is hidden and the rest of the column still
                    // fills.
                    this.logo_equipe.SetupTeam(_me, true, true);
                }
                catch
                {
                    this.logo_equipe.gameObject.SetActive(false);
                }

                List<AffichageDesHyperlinks> urls = new List<AffichageDesHyperlinks>();
                // The team name is shown as a hyperlink through the #e1 placeholder.
                AffichageDesHyperlinks.AjouterUneEquipe("#e1", _me, ref urls, true, false);

                nom_equipe.GetXamlHyperlink("#e1", urls, false, "remplir", @"C:\LanlaVia\trunk\dev\BPM\PBM2018\PBM2018\Assets\Prefabs\Contracts\trades\TeamTradeController.cs");
                ConteneurJoueurs.Rows.Clear();
                MarginTypes marge = MarginTypes.MarginTopText;
                // Only entries whose sending team is this column's team get a row. Each new grid
                // row's index is the count minus one, so rows stack in list order.
                for (int i = 0; i < _trade.ListeJoueurs.Count; i++)
                {
                    if (_trade.ListeJoueurs[i].IdtEmet == _me.IdEquipe)
                    {
                        ConteneurJoueurs.Rows.Add(new DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto));
                        PlayerTradeController contrat = GameObject.Instantiate(GameController.This.Prefabs.SendTradePlayer).GetComponent<PlayerTradeController>();
                        contrat.Init(_trade, _trade.ListeJoueurs[i], this);
                        RectTransform rt = contrat.transform as RectTransform;
                        rt.anchorMin = new Vector2(0, 1);
                        rt.anchorMax = Vector2.one;
                        rt.pivot = new Vector2(0.5f, 1f);
                        rt.offsetMin = Vector2.zero;
                        rt.offsetMax = Vector2.zero;
                        GridElement ge = contrat.GetComponent<GridElement>();
                        ge.row = ConteneurJoueurs.Rows.Count - 1;
                        ge.column = 0;
                        ge.margin = marge;

                        contrat.transform.SetParent(this.ConteneurJoueurs.transform, false);
                    }
                }
                // After the player rows, one more row is always added, holding a new entry built
                // with all-zero arguments.
                ConteneurJoueurs.Rows.Add(new DefinitionGridRow(Assets.Scripts.UIElements.SizeTypes.Auto));
                {
                    PlayerTradeController contrat = GameObject.Instantiate(GameController.This.Prefabs.SendTradePlayer).GetComponent<PlayerTradeController>();
                    contrat.Init(_trade, new TradeJoueur_NBA(0, 0, 0, 0, 0), this);
                    RectTransform rt = contrat.transform as RectTransform;
                    rt.anchorMin = new Vector2(0, 1);
                    rt.anchorMax = Vector2.one;
                    rt.pivot = new Vector2(0.5f, 1f);
                    rt.offsetMin = Vector2.zero;
                    rt.offsetMax = Vector2.zero;
                    GridElement ge = contrat.GetComponent<GridElement>();
                    ge.row = ConteneurJoueurs.Rows.Count - 1;
                    ge.column = 0;
                    ge.margin = marge;

                    contrat.transform.SetParent(this.ConteneurJoueurs.transform, false);
                }
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Payroll room starts as the salary cap minus the team's salary times 12. Each player the team
    /// sends adds his salary times 12, and each player it receives subtracts it. Entries with Idj 0
    /// or below are skipped and leave the roster count unchanged. Example: cap 100 and team salary
    /// 7 give 100 − 84 = 16. Sending a player paid 2 gives 16 + 24 = 40, and receiving one paid 3
    /// gives 40 − 36 = 4.
    /// </summary>
    private void afficherMasseSalariale()
    {
        if (this._me != null)
        {
            long ms_initiale = Convert.ToInt32(NBA_CONSTANTES.SALARY_CAP) - Budgets_SVC.RechercherSalaireParEquipe(_me.IdEquipe, false) * 12;
            long ms = ms_initiale;
            int nb_joueurs = _me.ListeJoueurs.Count;
            //remove
            for (int i = 0; i < _trade.ListeJoueurs.Count; i++)
            {
                if (_trade.ListeJoueurs[i].IdtEmet == _me.IdEquipe)
                {
                    if (_trade.ListeJoueurs[i].Idj > 0)
                    {
                        ms += (Contrats_SVC.RechercherSalaireEnCoursJoueur(_trade.ListeJoueurs[i].Idj) * 12);
                        nb_joueurs--;
                    }
                }
            }
            //add
            for (int i = 0; i < _trade.ListeJoueurs.Count; i++)
            {
                if (_trade.ListeJoueurs[i].IdtRecep == _me.IdEquipe)
                {
                    if (_trade.ListeJoueurs[i].Idj > 0)
                    {
                        ms -= (Contrats_SVC.RechercherSalaireEnCoursJoueur(_trade.ListeJoueurs[i].Idj) * 12);
                        nb_joueurs++;
                    }
                }
            }

            string moins = string.Empty;
            // A negative room is shown as "- " followed by the absolute value in the current
            // currency.
            if (ms < 0)
            {
                moins = "- ";
            }

            this.valeur_ms.Text = moins
                                + Joueurs_SVC.AfficherValeur((long)Devises_SVC.ConvertirSommeDansMonnaieCourante(Math.Abs(ms), 0))
                                + " " + Devises_SVC.GetAbreviationDevise();
            // Green when the room is non-negative, or no worse than before the trade. Example:
            // from −50, a result of −30 stays green and −60 turns red.
            if (ms >= 0 || ms >= ms_initiale)
            {
                this.valeur_ms.TextColor = GameController.This.StylesResources.ColorGreen;
            }
            else
            {
                this.valeur_ms.TextColor = GameController.This.StylesResources.ColorRed;
            }

            this.label_nb_joueurs.Text = Localisation.GetStringFromResources("TRADE_TAILLE_EFFECTIF").Replace("#x", string.Empty);
            this.valeur_effectif.Text = nb_joueurs.ToString();
            // A roster of 10 to 15 players inclusive is shown in green, any other size in red.
            if (nb_joueurs >= 10 && nb_joueurs <= 15)
            {
                this.valeur_effectif.TextColor = GameController.This.StylesResources.ColorGreen;
            }
            else
            {
                this.valeur_effectif.TextColor = GameController.This.StylesResources.ColorRed;
            }
        }
    }

    /// <summary>
    /// Takes the team at the selected index and writes it into this column's slot. It then
    /// refreshes all columns, so the other combo lists drop that team.
    /// </summary>
    public void valider_equipe_MouseDown()
    {
        try
        {
            if (comboBox1.SelectedIndex > -1)
            {
                _me = listeEquipesCombo[comboBox1.SelectedIndex];
                _trade.UpdateEquipeFromIndex(_index, _me);
                this._reference.remplir();
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void comboBox1_SelectionChanged(ComboBox combobox, ComboBox.OptionData item)
    {
         try
        {
            // SelectedIndex −1 means nothing is chosen, so validation stays disabled.
            if (comboBox1.SelectedIndex == -1)
            {
                valider_equipe.IsEnabled = false;
            }
            else
            {
                valider_equipe.IsEnabled = true;
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Removes this column's team from the trade and refreshes every column. It does nothing for
    /// the user's club or an empty column.
    /// </summary>
    public void moins_MouseDown()
    {
        if (_suppr)
        {
            _trade.SupprimerEquipe(_index);
            _me = null;
            _reference.remplir();
        }
    }
}
