/*
 * Builds nested option trees for ComboBox controls from the competition, country, continent and
 * team services, then hands each finished root list to the box with AddItems. Each public method
 * clears the box first, builds its tree in a local list, and adds it only at the end, so an
 * exception part-way leaves the box empty. Exceptions are logged through Monitoring and not
 * rethrown. RemplirToutesLesCompetitions relies on AjouterMenuItemCompetition to attach each
 * competition leaf to its parent node and to report which leaf matches the current selection.
 */
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMEMOIRE.Options;
using LibSVC;
using LibSVC.Comparaisons;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region Création des menus contextuels pour les ClickEventHyperlink de type ComboBox
/// <summary>
/// Stateless holder of static fillers; every method works only on the ComboBox and arguments it is
/// given.
/// </summary>
public class ContextMenus_SVC
{
    private const string nomClasse = "ContextMenus_SVC";

    #region Remplir menu contextuel Championnat ou Coupe Clubs
    /// <summary>
    /// ComboBox avec les championnats Clubs jouables du pays
    /// </summary>
    public static void RemplirContextChampionnatsToutesLesCompetitionsClubsQuiPeuventEtreJouables(ComboBox cm,
        ClickEventHyperlink onSelected, Pays pays)
    {
        try
        {
            List<ComboBox.OptionData> listMenuItem = new List<ComboBox.OptionData>();
            cm.ClearItems();
            // Holds the first leaf that can be chosen. Only that one item gets isSelected, whether
            // it is a championship without conferences or the first conference of the first
            // championship that has them.
            ComboBox.OptionData menuItemSelected = null;

            //Récup Les championnats du pays courant
            List<CompetitionClub> championnats = CompetitionsClubs_SVC.RechercherChampionnatParPays(pays.Id)
                .Where(u => u.CetteCompetitionPeutElleEtreJouable && Options_Memoire.AutorisationsVersionsDuJeu.EstCeQueCetteCompetitionEstJouable(u.Id)).ToList();

            // At this point only championships marked playable and allowed by the game-version
            // options remain. The next filter keeps positive divisions of association type TOUS or
            // CLUBS, sorted by Sexe then Division, so divisions 2 and 1 of the same Sexe are
            // listed as 1 then 2.
            if (championnats.Count > 0)
            {
                //Ne concerve que les championnats!
                championnats = championnats
                    .Where(u => u.Division > 0 && (u.TypeAssociation == (byte)LibCONSTANTES.Joueurs.TypeAssociation.TOUS || u.TypeAssociation == (byte)LibCONSTANTES.Joueurs.TypeAssociation.CLUBS))
                    .OrderBy(u => u.Sexe)
                    .ThenBy(y => y.Division).ToList();

                foreach (CompetitionClub champ in championnats)
                {
                    ComboBox.OptionData menuItemChampionnat = new ComboBox.OptionData(champ.NomCompetition, ImageExtensions.LoadImage(Joueurs_SVC.RechercherLienSexe(champ.Sexe)), champ, null);
                    // The conference count decides the shape: with none the championship is itself
                    // a selectable leaf, otherwise it becomes a parent whose conferences are the
                    // leaves.
                    List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(champ.Id);
                    if (conferences.Count == 0)
                    {
                        // The constructor passed null as the handler, so OnSelected is set here
                        // only for leaf championships; a parent with conferences never gets it.
                        menuItemChampionnat.Tag = champ;
                        menuItemChampionnat.OnSelected = onSelected;
                        if (menuItemSelected == null)
                        {
                            menuItemChampionnat.isSelected = true;
                            menuItemSelected = menuItemChampionnat;
                        }
                    }
                    else
                    {
                        foreach (ConferenceChampionnat conf in conferences)
                        {
                            // Each conference leaf carries the ConferenceChampionnat object, not
                            // the championship, as its value.
                            ComboBox.OptionData menuItem = new ComboBox.OptionData(conf.Nom, null, conf, onSelected);
                            if (menuItemSelected == null)
                            {
                                menuItem.isSelected = true;
                                menuItemSelected = menuItem;
                            }
                            menuItemChampionnat.children.Add(menuItem);
                        }
                    }
                    listMenuItem.Add(menuItemChampionnat);
                }
            }
            // When no championship survives the filters, the list is empty and the box stays
            // cleared.
            cm.AddItems(listMenuItem);
        }
        catch (Exception e)
        {
            // Anything thrown after ClearItems, such as a null pays, ends here with the box left
            // empty.
            Monitoring.Exception(e, "Calculs > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion

    #region Remplir menu contextuel Toutes les compétitions
    /// <summary>
    /// ComboBox avec toutes les compétitions sélectionnées selon les options
    /// </summary>
    public static void RemplirToutesLesCompetitions(ComboBox cm,
        ClickEventHyperlink onSelected,
        Competition competitionSelected,
        bool Globe,
        bool espoir,
        bool jouable,
        bool seulementChampionnatsQuiPeuventEtreJouables,
        bool uniquementClubs = false)
    {
        // Flow: an optional Globe entry, a fetch filtered by jouable, grouping by continent,
        // merging of sub-continents, and then continent nodes. Each continent node holds its
        // international competitions directly, followed by country nodes with their national
        // competitions. Finally a lone root is unwrapped and the selection is applied.
        try
        {
            List<ComboBox.OptionData> listMenuItem = new List<ComboBox.OptionData>();
            cm.ClearItems();
            if (Globe)
            {
                // The Globe entry's value is 0 and it sits at the root with no children. When any
                // continent is also added, the root holds two or more items and the unwrapping
                // loop below does not run.
                listMenuItem.Add(new ComboBox.OptionData(Localisation.GetStringFromResources("SCOUT_TOUS"), ImageExtensions.LoadImage(Utils.RechercherLePathDeLApplication() + @"\images\pays\Globe.png"), 0, onSelected));
            }
            List<Competition> comps = Competitions_SVC.RechercherToutesLesCompetitions(jouable);
            ComboBox.OptionData menuItemSelected = null;

            if (seulementChampionnatsQuiPeuventEtreJouables)
            {
                comps = comps.Where(u => u.CetteCompetitionPeutElleEtreJouable).ToList();
            }

            // Groups are sorted by continent name, which fixes both the menu order and the order
            // in which the merge loop visits sub-continents.
            var competitions_groupees_par_continent = comps
                .GroupBy(u => u.IdContinent)
                .Select(u => new { IdContinent = u.Key, ContinentObjet = Continents_SVC.RechercherContinentParId(u.Key), Liste = u.ToList() })
                .OrderBy(u => u.ContinentObjet.Nom).ToList();

            //Regroupe les continents par sous-continents (Amérique du sud par exemple)
            for (int i = 0; i < competitions_groupees_par_continent.Count; i++)
            {
                // A sub-continent's competitions are merged into its parent's list, but only if
                // the parent also has competitions of its own in this list. Otherwise the
                // sub-continent group keeps them and stays in the list.
                if (competitions_groupees_par_continent[i].ContinentObjet.IdContinentParent != 0)
                {
                    // AddRange copies the parent's list as it stands at that moment. In a
                    // three-level chain, the lowest group's competitions reach the top group only
                    // if the lowest group is visited before the middle one in name order.
                    int index = competitions_groupees_par_continent.FindIndex(u => u.IdContinent == competitions_groupees_par_continent[i].ContinentObjet.IdContinentParent);
                    if (index > -1)
                    {
                        competitions_groupees_par_continent[index].Liste.AddRange(competitions_groupees_par_continent[i].Liste);
                    }
                }
            }

            // This runs after the merge loop, so indexes stay valid while merging. It removes
            // every group whose parent continent is also in the list, except the group keyed 0. The
            // ContinentObjet of every group must be non-null here, or this throws and the menu is
            // left empty.
            var idsContinentsPresents = competitions_groupees_par_continent.Select(u => u.IdContinent).ToList();
            competitions_groupees_par_continent.RemoveAll(u => u.ContinentObjet.IdContinentParent != 0 && u.IdContinent != 0
                && idsContinentsPresents.Any(id => id == u.ContinentObjet.IdContinentParent));

            for (int i = 0; i < competitions_groupees_par_continent.Count; i++)
            {
                Continent continent = competitions_groupees_par_continent[i].ContinentObjet;
                if (continent != null)
                {
                    ComboBox.OptionData menuItemContinent = new ComboBox.OptionData(continent.Nom);
                    // Continent and country headers are grouping nodes that cannot be chosen; only
                    // competition leaves carry onSelected.
                    menuItemContinent.canItemBeSelected = false;

                    // Competitions with ChampionnatPays 0 belong to no country and are listed
                    // directly under the continent. The others are grouped by country further
                    // down.
                    List<Competition> competitions_du_continent = competitions_groupees_par_continent[i].Liste.Where(u => u.ChampionnatPays == 0).ToList();
                    if (competitions_du_continent != null)
                    {
                        List<Competition> competitions_du_continent_OrdreAlphaNum = competitions_du_continent
                            .OrderBy(u => u.Sexe)
                            .ThenBy(u => u.NomCompetition).ToList();

                        for (int j = 0; j < competitions_du_continent_OrdreAlphaNum.Count; j++)
                        {
                            // These filters run before AjouterMenuItemCompetition, so a skipped
                            // competition never appears and can never become the selected item.
                            if (uniquementClubs && competitions_du_continent_OrdreAlphaNum[j] is not CompetitionClub)
                            {
                                continue;
                            }

                            if (!espoir && competitions_du_continent_OrdreAlphaNum[j].CategorieAgeCalendrier == 1)/*SENIORS uniquement*/
                            {
                                continue;//supprimeOption
                            }

                            // The helper already adds the leaf to menuItemContinent. The returned
                            // item is used only to remember the selection, and it is null if the
                            // helper failed.
                            ComboBox.OptionData menuItemCompetition = AjouterMenuItemCompetition(competitions_du_continent_OrdreAlphaNum[j],
                                onSelected, competitionSelected, menuItemContinent);

                            // Matching is by Id, and a later match overwrites an earlier one.
                            if (competitionSelected != null)
                            {
                                if (competitions_du_continent_OrdreAlphaNum[j].Id == competitionSelected.Id)
                                {
                                    menuItemSelected = menuItemCompetition;
                                }
                            }
                        }
                    }

                    // Each country group needs a non-null Pays, because its NomPays drives both
                    // the sort and the header label.
                    var competitions_groupeePar_pays = competitions_groupees_par_continent[i].Liste.Where(u => u.ChampionnatPays != 0)
                        .GroupBy(u => u.ChampionnatPays)
                        .Select(u => new { IdPays = u.Key, PaysObjet = Pays_SVC.RechercherPaysParId(u.Key), Liste = u.ToList() })
                        .OrderBy(u => u.PaysObjet.NomPays).ToList();

                    for (int j = 0; j < competitions_groupeePar_pays.Count; j++)
                    {
                        ComboBox.OptionData menuItemPays = new ComboBox.OptionData(competitions_groupeePar_pays[j].PaysObjet.NomPays, ImageExtensions.LoadImage(Pays_SVC.GetDrapeauLink(competitions_groupeePar_pays[j].PaysObjet)));
                        menuItemPays.canItemBeSelected = false;

                        List<Competition> competitions_du_pays = competitions_groupeePar_pays[j].Liste;
                        if (competitions_du_pays != null)
                        {
                            // Within a country, leaves are sorted by Sexe, then Division, then
                            // name. International competitions above use only Sexe and name.
                            List<Competition> competitions_du_pays_OrdreAlphaNum = competitions_du_pays
                                .OrderBy(u => u.Sexe)
                                .ThenBy(u => u.Division)
                                .ThenBy(u => u.NomCompetition).ToList();

                            for (int w = 0; w < competitions_du_pays_OrdreAlphaNum.Count; w++)
                            {
                                if (uniquementClubs && competitions_du_pays_OrdreAlphaNum[w] is not CompetitionClub)
                                {
                                    continue;
                                }

                                if (!espoir && competitions_du_pays_OrdreAlphaNum[w].CategorieAgeCalendrier == 1)/*SENIORS uniquement*/
                                {
                                    continue;//supprimeOption
                                }

                                ComboBox.OptionData menuItemCompetition = AjouterMenuItemCompetition(competitions_du_pays_OrdreAlphaNum[w],
                                    onSelected, competitionSelected, menuItemPays);

                                if (competitionSelected != null)
                                {
                                    if (competitions_du_pays_OrdreAlphaNum[w].Id == competitionSelected.Id)
                                    {
                                        menuItemSelected = menuItemCompetition;
                                    }
                                }
                            }
                        }
                        menuItemContinent.children.Add(menuItemPays);
                    }

                    // A continent appears only when it has at least one child, either a
                    // competition leaf or a country node.
                    if (menuItemContinent.children.Count > 0)
                    {
                        listMenuItem.Add(menuItemContinent);
                    }
                }
            }

            //Ne concerver que les fils quand il n'y a qu'un seul enfant
            while (listMenuItem.Count == 1 && listMenuItem[0].children.Count > 0)
            {
                // oldChildren is the same list object as the header's children, so the items are
                // copied out before that list is cleared.
                List<ComboBox.OptionData> oldChildren = listMenuItem[0].children;
                List<ComboBox.OptionData> copyChildren = new List<ComboBox.OptionData>();
                for (int i = 0; i < oldChildren.Count; i++)
                {
                    copyChildren.Add(oldChildren[i]);
                }
                oldChildren.Clear();
                listMenuItem.Clear();
                for (int i = 0; i < copyChildren.Count; i++)
                {
                    ComboBox.OptionData child = copyChildren[i];
                    oldChildren.Remove(child);
                    listMenuItem.Add(child);
                }
            }

            cm.AddItems(listMenuItem);//NOM COMPETITIONS
                                      //désélection le marqueur images de tous les items
            foreach (ComboBox.OptionData menuItem in cm.options)
                menuItem.UnSelect(menuItemSelected);

            cm.Refresh();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, "Calculs > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Creates one competition leaf with the sex icon, the competition Id as its value, the
    /// abbreviation, and the logo as its selected image. It attaches the leaf to menuItemParent and
    /// returns it. On any exception, including a null parent, it logs, adds nothing, and returns
    /// null.
    /// </summary>
    private static ComboBox.OptionData AjouterMenuItemCompetition(Competition competition,
      ClickEventHyperlink onSelected, Competition competitionSelected, ComboBox.OptionData menuItemParent)
    {
        try
        {
            ComboBox.OptionData menuItemCompetition = new ComboBox.OptionData(competition.NomCompetition,
                ImageExtensions.LoadImage(Joueurs_SVC.RechercherLienSexe(competition.Sexe)),
                competition.Id,
                onSelected,
                competition.AbrevChamp)
            {
                // Ids are compared, so a different Competition instance with the same Id still
                // marks this leaf as selected.
                isSelected = competitionSelected != null ? competition.Id == competitionSelected.Id : false
                ,
                imageSelected = ImageExtensions.LoadImage(Competitions_SVC.GetLienLogo(competition))
            };
            menuItemParent.children.Add(menuItemCompetition);

            return menuItemCompetition;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, "ContextMenus_SVC > " + MethodInfoHelper.GetCurrentMethod());
            return null;
        }
    }
    #endregion

    #region Remplir menu contextuel Equipes
    /// <summary>
    /// ComboBox avec toutesles équipes participantes aux compétitions jouables et pratiquables
    /// </summary>
    public static void RemplirContextEquipes(ComboBox combobox, ClickEventHyperlink onSelected, bool jouable, bool peutElleEtreJouee)
    {
        // Builds country, then club championship, then team. A championship is shown only if it
        // has at least one team, and a country only if it kept at least one championship.
        try
        {
            combobox.ClearItems();
            List<ComboBox.OptionData> listMenuItem = new List<ComboBox.OptionData>();

            // Countries are listed in the order the service returns them; this method does not
            // sort them.
            List<Pays> pays = Pays_SVC.RechercherTousLesPays(false);
            foreach (Pays p in pays)
            {
                List<CompetitionClub> comps = CompetitionsClubs_SVC.RechercherChampionnatParPays(p.Id);
                if (comps.Count > 0)
                {
                    // When jouable is set, the whole country is first checked with
                    // EstCeQueUnChampionnatEstJouable over its championships, and each
                    // championship is then checked again on its own below.
                    if (!jouable || Competitions_SVC.EstCeQueUnChampionnatEstJouable(comps))
                    {
                        // The label comes from the resource key "PAYS_" plus the country's Abrev.
                        // Unlike the headers in RemplirToutesLesCompetitions, this country node
                        // carries the Pays and onSelected.
                        ComboBox.OptionData menuItemPays = new ComboBox.OptionData(Localisation.GetStringFromResources("PAYS_" + p.Abrev),
                            ImageExtensions.LoadImage(Pays_SVC.GetDrapeauLink(p)), p, onSelected);
                        comps = comps.OrderBy(u => u.Sexe).ThenBy(w => w.Division).ToList();

                        foreach (CompetitionClub comp in comps)
                        {
                            if (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(comp.Id))
                            {
                                if (!peutElleEtreJouee || comp.CetteCompetitionPeutElleEtreJouable)
                                {
                                    // IsActive is required whatever the two flags are, so inactive
                                    // championships never appear.
                                    if (comp.IsActive)
                                    {
                                        ComboBox.OptionData menuItemChampionnat = new ComboBox.OptionData(comp.NomCompetition,
                                            ImageExtensions.LoadImage(Joueurs_SVC.RechercherLienSexe(comp.Sexe)), comp, onSelected);
                                        List<EquipeClub> equipes = EquipesClubs_SVC.RechercherEquipeParChampionnat(comp.Id);
                                        // List.Sort reorders, in place, the list returned by the
                                        // service.
                                        equipes.Sort(ComparaisonEquipes.TrierEquipesParNomCourtAsc);
                                        foreach (EquipeClub equipe in equipes)
                                        {
                                            ComboBox.OptionData menuItem = new ComboBox.OptionData(equipe.NomCourtEquipe,
                                                ImageExtensions.LoadImage(Equipes_SVC.GetLinkLogo(equipe)), equipe, onSelected);
                                            menuItemChampionnat.children.Add(menuItem);
                                        }

                                        if (menuItemChampionnat.children.Count > 0)
                                        {
                                            menuItemPays.children.Add(menuItemChampionnat);
                                        }
                                    }
                                }
                            }
                        }

                        if (menuItemPays.children.Count > 0)
                        {
                            listMenuItem.Add(menuItemPays);
                        }
                    }
                }
            }

            // All three levels (country, championship, team) carry onSelected with their own
            // object as the value, so the handler receives a Pays, a CompetitionClub or an
            // EquipeClub depending on the item chosen.
            combobox.AddItems(listMenuItem);
        }
        catch (Exception e)
        {
            // A failure inside any lookup drops the whole tree, and the box stays cleared.
            Monitoring.Exception(e, "Calculs > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion
}
#endregion
