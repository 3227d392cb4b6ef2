/*
 * Holds one row of a player record ranking: its rank, the numeric record value, its preformatted
 * text and the player fetched by id. A failed lookup is logged rather than thrown, which leaves
 * the player null while rank and values are already stored.
 */
using LibLOCA;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;

public class ListeJoueurRecord
{
    private int _rank;
    private LibMETIER.Joueurs.Joueur _joueur;
    private double _valeur;
    private string _valeurStr;

    private int _tagHyperlinkJoueur;
    private int _tagHyperlinkEquipe;


    public ListeJoueurRecord(int id_joueur, int rank, double valeur_record, string valeur_record_str)
    {
        try
        {
            _rank = rank;
            _valeur = valeur_record;
            _valeurStr = valeur_record_str;
            _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);
            SetTagHyperlinks(id_joueur);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }

    private void SetTagHyperlinks(int id_joueur)
    {
    }

    public LibMETIER.Joueurs.Joueur JoueurObjet
    {
        get { return this._joueur; }
    }
    /// <summary>
    /// Calls ToString on the stored string, so a null valeur_record_str makes this getter throw
    /// NullReferenceException.
    /// </summary>
    public string ValeurStr
    {
        get { return this._valeurStr.ToString(); }
    }
    public double Valeur
    {
        get { return this._valeur; }
    }
    public int Rank
    {
        get { return this._rank; }
    }
    /// <summary>
    /// Both tags start at 0, and only these setters change them, parsing with Convert.ToInt32 so
    /// null becomes 0.
    /// </summary>
    public string TagHyperlinkEquipe
    {
        get { return this._tagHyperlinkEquipe.ToString(); }
        set { this._tagHyperlinkEquipe = Convert.ToInt32(value); }
    }
    public string TagHyperlinkJoueur
    {
        get { return this._tagHyperlinkJoueur.ToString(); }
        set { this._tagHyperlinkJoueur = Convert.ToInt32(value); }
    }
}
