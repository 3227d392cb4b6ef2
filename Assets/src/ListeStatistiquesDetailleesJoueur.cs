/*
 * Holds one named statistic with its period total and per-match value, each in text and number
 * form, all fixed at construction. ValeurAAfficherStr and ValeurAAfficher read the global
 * IHM_Memoire.TypeAffichageStatistiques on each access: 1 picks the total, while 0 or any other
 * value picks the average.
 */
using LibMEMOIRE.IHM;

public class ListeStatistiquesDetailleesJoueur
{
    private string _nomStatistiques;

    private string _valeurTotaleStr;

    private double _valeurTotale;

    private string _valeurMoyenneStr;

    private double _valeurMoyenne;

    public string NomStatistique
    {
        get
        {
            return this._nomStatistiques;
        }
    }

    public string ValeurTotaleStr
    {
        get
        {
            return this._valeurTotaleStr;
        }
    }

    public double ValeurTotale
    {
        get
        {
            return this._valeurTotale;
        }
    }

    public string ValeurMoyenneStr
    {
        get
        {
            return this._valeurMoyenneStr;
        }
    }

    public double ValeurMoyenne
    {
        get
        {
            return this._valeurMoyenne;
        }
    }

    /// <summary>
    /// Because the global mode is read on every access, a mode switch takes effect without
    /// rebuilding the item.
    /// </summary>
    public string ValeurAAfficherStr
    {
        get
        {
            string result = string.Empty;
            switch (IHM_Memoire.TypeAffichageStatistiques)
            {
                case 1:
                    result = this.ValeurTotaleStr;
                    break;
                case 0:
                default:
                    result = this.ValeurMoyenneStr;
                    break;
            }
            return result;
        }
    }

    public double ValeurAAfficher
    {
        get
        {
            double result = 0.0;
            switch (IHM_Memoire.TypeAffichageStatistiques)
            {
                case 1:
                    result = this.ValeurTotale;
                    break;
                case 0:
                default:
                    result = this.ValeurMoyenne;
                    break;
            }
            return result;
        }
    }

    /// <summary>
    /// Stores the arguments as given, with no checks. Keeping each text in line with its number is
    /// up to the caller.
    /// </summary>
    public ListeStatistiquesDetailleesJoueur(string nom_statistique, string valeur_totale_str, double valeur_totale, string valeur_moyenne_str, double valeur_moyenne)
    {
        this._nomStatistiques = nom_statistique;
        this._valeurMoyenne = valeur_moyenne;
        this._valeurMoyenneStr = valeur_moyenne_str;
        this._valeurTotale = valeur_totale;
        this._valeurTotaleStr = valeur_totale_str;
    }
}
