/*
 * Keeps a back/forward history of visited pages, like a browser. A PageMemory records how to
 * rebuild one page: its callback, the calling function, focus tag, an associated object and
 * player, team, competition and coach ids. It also holds either the live UI GameObject or a saved
 * StateUserControl. PageMemory_Services stores these in a static list with a cursor.
 * InitialiserPagesMemoire must run before anything else. Adding a page drops all forward entries.
 * The oldest half is dropped when the cursor reaches the limit. Dropped pages are disposed, which
 * disposes the components of their live UI.
 */
using UnityEngine;
using LibBDD;
using LibCONSTANTES;
using LibMEMOIRE.Options;
using System;
using System.Collections;
using LibMETIER.IHM;
using System.Collections.Generic;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Equipes;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Coachs;
using UnityEngine.UI;
using LibTRANSVERSE.Helper;

//Variables globales de l'IHM
public class PageMemory : IDisposable
{
    /// <summary>
    /// Handler signature that receives a page entry.
    /// </summary>
    public delegate void PageMemoireHandler(PageMemory page_memoire);
    // Propriétés
    private ClickEventHyperlink _fonction = null;
    private object _objetAssocie = null;

    private int _idJoueur;
    private int _idEquipe;
    private int _idCompetition;
    private int _idCoach;
    private string _fonctionAppelante;
    private int _tagFocus;

    private GameObject _usercontrol = null;
    private StateUserControl _usercontrolState = null;


    //Constructeurs
    public PageMemory(ClickEventHyperlink fonction, string fonction_appelante, int tag_focus, object objet_associe, GameObject usercontrol, int id_joueur, int id_equipe , int id_competition, int id_coach)
    {
        _fonction = fonction;
        _tagFocus = tag_focus;
        // The associated object is kept as is; Dispose does not clear it.
        _objetAssocie = objet_associe; //joueur, equipe, team, agent

        _idJoueur = id_joueur;
        _idEquipe = id_equipe;
        _idCompetition = id_competition;
        _idCoach = id_coach;

        _fonctionAppelante = fonction_appelante;
        _usercontrol = usercontrol;
        // No saved state yet; SaveUCState fills it from the live control.
        _usercontrolState = null;
    }

    /// <summary>
    /// Shares references to the callback, object and saved state, but never holds the live
    /// GameObject. Disposing the copy therefore cannot dispose the page's components.
    /// </summary>
    public PageMemory(PageMemory copie)
    {
        _fonction = copie.Fonction;
        _objetAssocie = copie.ObjetAssocie;
        _idJoueur = copie.IdJoueur;
        _tagFocus = copie.TagFocus;
        _idEquipe = copie.IdEquipe;
        _idCompetition = copie.IdCompetition;
        _idCoach = copie.IdCoach;
        _fonctionAppelante = copie.FonctionAppelante;
        _usercontrol = null;
        _usercontrolState = copie._usercontrolState;
    }

    //Getter
    public ClickEventHyperlink Fonction { get { return _fonction; } }
    public object ObjetAssocie { get { return _objetAssocie; } }
    public int IdJoueur { get { return _idJoueur; } set { _idJoueur = value; } }
    public int IdEquipe { get { return _idEquipe; } set { _idEquipe = value; } }
    public int IdCompetition { get { return _idCompetition; } set { _idCompetition = value; } }
    public int IdCoach { get { return _idCoach; } set { _idCoach = value; } }
    public int TagFocus { get { return _tagFocus; } }
    public string FonctionAppelante { get { return _fonctionAppelante; } }
    public GameObject UserControlAssocie { get { return _usercontrol; } set { _usercontrol = value; } }

    public StateUserControl UserControlState { get { return _usercontrolState; } }


    /// <summary>
    /// Asks an IPageBPM on the control itself, or failing that on one of its children, for its
    /// state, then releases the GameObject.
    /// </summary>
    public void SaveUCState()
    {
        try
        {
            if (_usercontrol != null)
            {
                var typePageBPM = _usercontrol.GetComponent<IPageBPM>();
                if (typePageBPM != null)
                {
                    _usercontrolState = typePageBPM.GetState();
                }
                else
                {
                    typePageBPM = _usercontrol.GetComponentInChildren<IPageBPM>();
                    if (typePageBPM != null)
                    {
                        _usercontrolState = typePageBPM.GetState();
                    }
                }
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        // Cleared even if GetState threw. After this, Dispose has no control left to dispose.
        _usercontrol = null;
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips components on inactive objects.
    /// </summary>
    public void Dispose()
    {

        if (UserControlAssocie != null)
        {
            IDisposable[] disposables = UserControlAssocie.GetComponentsInChildren<IDisposable>();
            foreach (IDisposable disposable in disposables)
            {
                disposable.Dispose();
            }
        }

        _usercontrol = null;
        _usercontrolState = null;
        // The ids and the associated object remain readable after disposal.
        _fonction = null;
    }
}

// Gère les pagesMemory et l'historique
public class PageMemory_Services
{
    private const string nomClasse = "PageMemory_Services";

    // GARDER EN MEMOIRE LES DERNIERS USERCONTROL AFFICHE. PERMET ACCELERATION VITESSE AFFICHAGE
    // Les pages mémoires stockées
    protected static List<PageMemory> ArrayArriere;
    /// <summary>
    /// Index of the current page; -1 means the history is empty.
    /// </summary>
    protected static int ActuelArriere = -1;
    public static object[] ComplementArriere = new object[100];
    public static Hashtable _tables = new Hashtable();

    /// <summary>
    /// Cursor value at which the oldest entries are dropped.
    /// </summary>
    private const int nb_page_max = 26;

    public PageMemory_Services()
    {
    }

    public static void InitialiserPagesMemoire()
    {
        ArrayArriere = new List<PageMemory>();
    }

    public static void AddPageMemory(ClickEventHyperlink fonction, string fonction_appelante, int tag_focus, object objet, GameObject userControl, int id_joueur = 0, int id_competition = 0, int id_equipe = 0, int id_coach = 0)
    {
        // The optional parameters list competition before team, but the constructor takes team
        // before competition; the arguments are passed in the order the constructor needs.
        AddPageMemory(new PageMemory(fonction, fonction_appelante, tag_focus, objet, userControl, id_joueur, id_equipe, id_competition , id_coach));
    }

    public static void AddPageMemory(PageMemory pm)
    {
        try
        {
            // After going back, opening a new page discards the forward pages. For example, with 5
            // pages and the cursor at 2, entries 3 and 4 are disposed and removed, and the new
            // page becomes index 3.
            if (ArrayArriere.Count > ActuelArriere + 1)
            {
                for (int i = ActuelArriere + 1; i < ArrayArriere.Count; i++)
                {
                    ArrayArriere[i].Dispose();
                }
                ArrayArriere.RemoveRange(ActuelArriere + 1, ArrayArriere.Count - ActuelArriere - 1);
            }

            ArrayArriere.Add(pm);
            ActuelArriere++;
            // Called after every forward move, because the cursor only grows one step at a time
            // and so reaches the limit exactly.
            MAJArrierre();
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public static void MAJArrierre() // Nettoye ArrayArrière quand il dépasse un nombre max de pages pour éviter l'effet Memory Leak
    {
        try
        {
            // At cursor 26 there are at least 27 entries. The first 13 are disposed and removed
            // and the cursor drops to 13, on the same page as before.
            if (ActuelArriere == nb_page_max)
            {
                int size = 13;
                for (int i = 0; i < ArrayArriere.Count && i < size; i++)
                {
                    ArrayArriere[i].Dispose();
                }
                ArrayArriere.RemoveRange(0, size);
                ActuelArriere -= size;
            }
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public static PageMemory GetPageSuivante()
    {
        // Moves forward only when a later entry exists and the cursor is under the limit; the
        // MAJArrierre call then trims if this step reached it.
        if (ActuelArriere >= 0 && ActuelArriere < nb_page_max && ActuelArriere < ArrayArriere.Count - 1 && ArrayArriere[ActuelArriere + 1] != null)
        {
            ActuelArriere++;
            MAJArrierre();

            return ArrayArriere[ActuelArriere];
        }
        // Failure gives an empty placeholder page with a null Fonction rather than null.
        return new PageMemory(null, string.Empty, 0, null, null,0,0,0,0);
    }

    public static PageMemory GetPagePrecedente()
    {
        // Going back never trims; the entries after the cursor stay available for forward moves.
        if (ActuelArriere > 0 && ArrayArriere[ActuelArriere - 1] != null)
        {
            ActuelArriere--;

            return ArrayArriere[ActuelArriere];
        }
        return new PageMemory(null, string.Empty, 0, null, null, 0, 0, 0, 0);
    }

    /// <summary>
    /// Returns the stored entry itself, not a copy, and does not move the cursor.
    /// </summary>
    public static PageMemory GetCopiePagePrecedente()
    {
        if (ActuelArriere > 0 && ArrayArriere[ActuelArriere - 1] != null)
        {
            return ArrayArriere[ActuelArriere - 1];
        }
        return new PageMemory(null, string.Empty, 0, null, null, 0, 0, 0, 0);
    }

    /// <summary>
    /// Returns a new copy made with the copy constructor, so the copy holds no live GameObject.
    /// </summary>
    public static PageMemory GetCopiePageActuelle()
    {
        if (ActuelArriere > -1 && ArrayArriere.Count > ActuelArriere && ArrayArriere[ActuelArriere] != null)
        {
            return new PageMemory(ArrayArriere[ActuelArriere]);
        }
        return new PageMemory(null, string.Empty, 0, null,null, 0, 0, 0, 0);
    }

    public static PageMemory GetPageActuelle()
    {
        if (ArrayArriere != null && ActuelArriere > -1 && ArrayArriere.Count > ActuelArriere && ArrayArriere[ActuelArriere] != null)
        {
            return ArrayArriere[ActuelArriere];
        }
        // Unlike the other getters, this one returns null when there is no current page.
        return null;
    }

    /// <summary>
    /// Matches by reference on the live GameObject, so a page whose control was released by
    /// SaveUCState or Dispose is never found.
    /// </summary>
    public static PageMemory GetPageFromUC(GameObject element)
    {
        for (int i = 0; i < ArrayArriere.Count; i++)
        {
            if (ArrayArriere[i].UserControlAssocie != null && object.ReferenceEquals(element, ArrayArriere[i].UserControlAssocie))
            {
                return ArrayArriere[i];
            }
        }
        return null;
    }

    public static void NettoyerLesPagesEnMemoire()
    {
        try
        {
            for (int i = 0; i < ArrayArriere.Count; i++)
            {
                ArrayArriere[i].Dispose();
            }

            ArrayArriere.Clear();
            // Resets to the empty state, so the next page added lands at index 0.
            ActuelArriere = -1;
        }
        catch (Exception e)
        {
            Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Same condition as GetPagePrecedente, so the back arrow is enabled exactly when going back
    /// would move.
    /// </summary>
    public static bool IsFlecheBackEnabled()
    {
        return ActuelArriere > 0 && ArrayArriere[ActuelArriere - 1] != null;
    }

    /// <summary>
    /// Same condition as GetPageSuivante, so the next arrow is enabled exactly when going forward
    /// would move.
    /// </summary>
    public static bool IsFlecheNextEnabled()
    {
        return ActuelArriere >= 0 &&
               ActuelArriere < nb_page_max &&
               ActuelArriere < ArrayArriere.Count - 1 &&
               ArrayArriere[ActuelArriere + 1] != null;
    }
}
