/*
 * Currency codes and exchange rates, with a factory that builds a Devise for a code, a reverse
 * lookup of the code, and a US-dollar-to-euro conversion. Rates act as units of the currency per
 * euro, since the conversion divides by the rate.
 */
using UnityEngine;
using System;
using LibCONSTANTES.Competitions;

namespace LibCONSTANTES.Devises
{
public class Devises_CONSTANTES
{
    public const int DEVISE_EURO = 1;
    public const int DEVISE_US_DOLLAR = 2;
    public const int DEVISE_CANADIAN_DOLLAR = 3;
    public const int DEVISE_YEN = 4;
    public const int DEVISE_LIVRE = 5;
    public const int DEVISE_YUAN = 6;

    /// <summary>
    /// The reference currency is the euro, whose rate in GetDevise is 1.
    /// </summary>
    public enum DevisesReference { EUROS = DEVISE_EURO }

    public const double VALEUR_DEVISE_US_DOLLAR_EN_EUROS = 1.14943;
    public const double VALEUR_DEVISE_CAN_DOLLAR_EN_EUROS = 1.50;
    public const double VALEUR_DEVISE_JAPAN_YEN_EN_EUROS = 129.34;
    public const double VALEUR_DEVISE_LIVRE_EN_EUROS = 0.88;
    public const double VALEUR_DEVISE_YUAN_EN_EUROS = 7.97;

    /// <summary>
    /// Builds a new Devise on each call from the matching rate constant and code; an unknown code
    /// returns null, so callers must check for it. Both dollars use "$", and yen and yuan both use
    /// "¥", so the symbol alone does not identify the currency.
    /// </summary>
    public static Devise GetDevise(int monnaie)
    {
        Devise o = null;
        switch(monnaie)
        {
        case Devises_CONSTANTES.DEVISE_EURO:
            o = new LibCONSTANTES.Devises.Devise("Euros", "Eur", "€", 1, Devises_CONSTANTES.DEVISE_EURO);
            break;
        case Devises_CONSTANTES.DEVISE_US_DOLLAR:
            o = new LibCONSTANTES.Devises.Devise("US Dollars", "USD", "$", VALEUR_DEVISE_US_DOLLAR_EN_EUROS, Devises_CONSTANTES.DEVISE_US_DOLLAR);
            break;
        case Devises_CONSTANTES.DEVISE_CANADIAN_DOLLAR:
            o = new LibCONSTANTES.Devises.Devise("CAN Dollars", "CAD", "$", VALEUR_DEVISE_CAN_DOLLAR_EN_EUROS, Devises_CONSTANTES.DEVISE_CANADIAN_DOLLAR);
            break;
        case Devises_CONSTANTES.DEVISE_YEN:
            o = new LibCONSTANTES.Devises.Devise("Japan Yens", "JPY", "¥", VALEUR_DEVISE_JAPAN_YEN_EN_EUROS, Devises_CONSTANTES.DEVISE_YEN);
            break;
        case Devises_CONSTANTES.DEVISE_LIVRE:
            o = new LibCONSTANTES.Devises.Devise("Pound sterlings", "GBP", "£", VALEUR_DEVISE_LIVRE_EN_EUROS, Devises_CONSTANTES.DEVISE_LIVRE);
            break;
        case Devises_CONSTANTES.DEVISE_YUAN:
            o = new LibCONSTANTES.Devises.Devise("Chinese Yuans", "CNY", "¥", VALEUR_DEVISE_YUAN_EN_EUROS, Devises_CONSTANTES.DEVISE_YUAN);
            break;
        }
        return o;
    }

    /// <summary>
    /// Reads the code back from the Devise; a null argument throws NullReferenceException.
    /// </summary>
    public static int GetDeviseNumber(Devise devise)
    {
        return devise.TypeDevise;
    }

    /// <summary>
    /// Divides by the dollars-per-euro rate and rounds to 10 decimals: 1149.43 USD / 1.14943 gives
    /// 1000 EUR.
    /// </summary>
    public static double ConvertirEnEurosDepuisUSDollars(double somme_en_usd)
    {
        return Math.Round(somme_en_usd / VALEUR_DEVISE_US_DOLLAR_EN_EUROS, 10);
    }
}
}
