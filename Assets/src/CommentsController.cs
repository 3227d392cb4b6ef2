using System;
using System.Collections.Generic;
using Assets.Scripts.UIElements;
using Guid = System.Guid;
using LibMETIER.IHM;
using LibLOCA;
using LibMETIER;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMEMOIRE;
using LibTRANSVERSE.Helper;
using UnityEngine;
using MatchJoue = LibMETIER.Matchs.Joue.MatchJoue;


public class CommentsController : MonoBehaviour, IPageMatch
{
	public ExtendedTextController titleWindow;
	public Datagrid dataGrid1;

	public List<Commentaire> _Data { get; set; }

	MatchJoue _M;

	/// <summary>
	/// Non-zero default sizes mean the window keeps its size instead of growing to fit the grid.
	/// </summary>
	private float _wantedHeight = 250;

	public float WantedWidth
	{
		get
		{
			return this._wantedWidth;
		}
		set
		{
			this._wantedWidth = value;
		}
	}

	public float WantedHeight
	{
		get
		{
			return this._wantedHeight;
		}
		set
		{
			this._wantedHeight = value;
		}
	}

	private float _wantedWidth = 350;

	/// <summary>
	/// Static lists are shared by every instance and persist when the window is closed, so
	/// reopening shows past comments.
	/// </summary>
	static List<Commentaire> commentsToAdd = new List<Commentaire>();
    static List<Commentaire> commentsAlreadyAdded = new List<Commentaire>();

	public void Init(MatchJoue M)
	{
		try
		{
			_M = M;

			this.dataGrid1.gameController = GameController.This;
			this.dataGrid1.ClearColumns();
			// Time column has a fixed width of 60; the comment column fills the rest with at least
			// 140.
			this.dataGrid1.AddColumn("columnTime", string.Empty, null, false, SizeTypes.Custom, 60, 0, true, SortType.Ascending, false);
			this.dataGrid1.AddColumn("columnComment", string.Empty, null, false, SizeTypes.Star, 1, 140, true, SortType.Ascending, false);
			this.titleWindow.SetText(Localisation.GetStringFromResources("MATCH_COMMENTAIRE"));
			this.RemplirDatagrid();
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
		}
	}

	void Awake()
	{

	}
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

    /// <summary>
    /// Méthode static permettance d'ajouter des commentaires dans le bloc
    /// </summary>
    public static void AddComment(Commentaire com)
    {
        try
        {
            // Comments are only queued here; they appear when DisplayNewComments runs.
            commentsToAdd.Add(com);
        }
        catch(Exception ex)
        {
            Monitoring.Exception(ex, "Commentaires_Match_UC > " + MethodInfoHelper.GetCurrentMethod("AddComment"));
        }
    }


	public void RemplirDatagrid()
	{
		try
		{
			this.dataGrid1.ClearRows();
			this._Data = new List<Commentaire>();

            // fill liste already showed
            for (int i = 0; i < commentsAlreadyAdded.Count; i++)
            {
                this.AddRowDatagrid(commentsAlreadyAdded[i]);
                this._Data.Add(commentsAlreadyAdded[i]);
            }

			//init scrollbar
			this.dataGrid1.DefaultVerticalScrollbar = 0;
		}
		catch (Exception ex)
		{
			Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RemplirDatagrid"));
		}
	}

    /// <summary>
    /// Mise à jour de la page
    /// </summary>
    public void UpdateGUI(bool maj_ihm, bool after_long_simulation, int delay_compared_to_simulation, int encours)
    {
        
    }

    private void AddRowDatagrid(Commentaire commentaire)
    {
        RowData rowOpponentOut = dataGrid1.AddRow(commentaire, null);

        // Temps écoulé
        rowOpponentOut.AddCellText(commentaire._MinuteStr);

        // On insere le libellé du commentaire comme c'est stocké dans le bdd
        rowOpponentOut.AddCellText(commentaire.TexteDuCommentaire);
    }

    /// <summary>
    /// Retourne le type de la page courante.
    /// </summary>
    /// <returns></returns>
    public string GetTypePage()
    {
        return this.ToString();
    }

    /// <summary>
    /// Retourne le type de la page courante.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return "page_match_liste_commentaires";
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
        this._M = null;
        if (_Data != null)
            this._Data.Clear();
    }


	public void UpdateGUIAfterChanges()
	{
	}

	public void StopRefresh()
	{
	}

	public void Resizing()
	{
	}

    public void HasBeenResized()
    {
        dataGrid1.SetDirty();
    }

    public void DisplayNewComments()
    {
        // Without this check an empty queue would still be replaced by a new list.
        if (commentsToAdd.Count > 0)
        {
            for (int i = 0; i < commentsToAdd.Count; i++) 
            {
                // History, grid rows and _Data are all appended in arrival order.
                commentsAlreadyAdded.Add(commentsToAdd[i]);
                this.AddRowDatagrid(commentsToAdd[i]);
                this._Data.Add(commentsToAdd[i]);
            }
            // Replaced, not cleared, after the loop; comments added during the loop go into the
            // old list and are dropped.
            commentsToAdd = new List<Commentaire>();
        } 
    }
    
}
