/*
 * Two row types for finance lists. ListeFinance holds one dated, coloured entry. Its amount is
 * either given directly or taken from a Banque record and converted into the current currency.
 * PrixStr puts "+ " before positive amounts and adds the currency abbreviation after them.
 * ListeFinances pairs a label with a value and picks green or red from the game's style resources
 * by the value's sign; it converts the value only when ValeurDonneeStr is read.
 */
using UnityEngine;
using System;

using LibTRANSVERSE.Helper;

using LibMEMOIRE.Partie;

using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Competitions;
using LibSVC.Joueurs;

using LibLOCA;

using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;

namespace Assets.Prefabs.Teams
{
  public class ListeFinance
  {
    private double _prix;
    private string _legende;
    private Color _Backcolor;
    private DateTime _date;

    /// <summary>
    /// Stores the amount exactly as given, with no conversion, so callers must pass a value already
    /// in the displayed currency.
    /// </summary>
    public ListeFinance(double _prix, string _legende, Color _Backcolor, DateTime date)
    {
      this._Backcolor = _Backcolor;
      this._legende = _legende;
      this._prix = _prix;
      this._date = date;
    }

    public ListeFinance(string _legende, Banque banque, Color _Backcolor)
    {
      this._Backcolor = _Backcolor;
      this._legende = _legende;
      // Converted once here with 2 decimals; PrixStr displays it as is.
      this._prix = Devises_SVC.ConvertirSommeDansMonnaieCourante(banque.Prix, 2);
      this._date = banque.Date;
    }

    public string PrixStr
    {
      get
      {
        string signe = string.Empty;

        // Only strictly positive amounts get "+ ", so zero and negative amounts get no prefix from
        // this code.
        if (Prix > 0)
          signe = "+ ";

        // The cast to long drops the fractional part toward zero, so an amount of 12.75 is
        // formatted as 12.
        return signe + Utils.Pointf((long)_prix) + " " + Devises_SVC.GetAbreviationDevise();
      }
    }

    public double Prix
    {
      get { return this._prix; }
      set { this._prix = value; }
    }

    public string Legende
    {
      get { return this._legende; }
      set { this._legende = value; }
    }

    public Color BackColor
    {
      get { return this._Backcolor; }
      set { this._Backcolor = value; }
    }

    public DateTime Date
    {
      get { return this._date; }
    }

    public string DateStr
    {
      get { return this._date.ToString("d", Localisation.CurrentCulture); }
    }
  }// eof class ListeFinance

  public class ListeFinances
  {
    private string _type;
    private double _valeur;
    private Color _brushValeur;

    public ListeFinances(string type, double valeur)
    {
      this._type = type;
      this._valeur = valeur;
      // Zero is not positive, so a zero value gets the red colour. GameController.This must be
      // available when this constructor runs.
      if (valeur > 0)
        this._brushValeur = GameController.This.StylesResources.ColorGreen;
      else
        this._brushValeur = GameController.This.StylesResources.ColorRed;
    }

    public string TypeDonnee
    {
      get { return this._type; }
    }

    public double ValeurDonnee
    {
      get { return this._valeur; }
    }

    public string ValeurDonneeStr
    {
      // Conversion to the current currency, with 1 decimal, happens on every read, while
      // ValeurDonnee keeps returning the unconverted value.
      get { return Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(this._valeur, 1)) + " " + Devises_SVC.GetAbreviationDevise(); }
    }

    public Color BrushDonnee
    {
      get { return this._brushValeur; }
    }
  }// END CLASS LISTFINANCES
}
