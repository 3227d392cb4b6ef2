/*
 * Holds one title or final placement of a club team for display. The constructor copies ids,
 * season bounds, position and name into fields and precomputes a season label from the two years.
 * Every property is a plain get/set over its field.
 */
using System.Windows;
using System.Windows.Controls;
using LibMETIER.Joueurs;
using LibTRANSVERSE;


namespace DataEditor
{
   public class TitresEquipeClub
   {
       private int _id_equipe;
       /// <summary>
       /// Public field with no property. It is filled from the last constructor argument, aid, not
       /// the first.
       /// </summary>
       public int _id;
       private int _pays_id;
       private int _coupe;
       private int _id_championnat;
       private int _saison_debut;
       private int _saison_fin;
       private int _position;
       private string _saison;
       private string _nom;
       
       /// <summary>
       /// The argument order differs from the field order: idt goes to the team id and aid, the
       /// last argument, goes to _id.
       /// </summary>
       public TitresEquipeClub(int idt,int pid,int cou,int idchamp,int saisondeb,int saisonfin,int pos,string nom,int aid)
        {
              _id_equipe =idt;
              _id = aid;
              _pays_id =pid;
              _coupe =cou;
              _id_championnat = idchamp;
              _saison_debut = saisondeb;
              _saison_fin = saisonfin;
              _position = pos;
              _nom = nom;

              // For example, 2019 and 2020 give "2019 - 2020".
              _saison = saisondeb + " - "+ saisonfin;
        }


       public int IdEquipeClub
       {
           get { return _id_equipe; }
           set { _id_equipe = value; }
       }

       public int PaysId
       {
           get { return _pays_id; }
           set { _pays_id = value; }
       }

       public int Coupe
       {
           get { return _coupe; }
           set { _coupe = value; }
       }

       public int IdChampionnat
       {
           get { return _id_championnat; }
           set { _id_championnat = value; }
       }

       public int SaisonDebut
       {
           get { return _saison_debut; }
           set { _saison_debut = value; }
       }

       public int SaisonFin
       {
           get { return _saison_fin; }
           set { _saison_fin = value; }
       }

       public int Position
       {
           get { return _position; }
           set { _position = value; }
       }

       /// <summary>
       /// Computed once in the constructor, so changing SaisonDebut or SaisonFin later leaves this
       /// label stale.
       /// </summary>
       public string Saison
       {
           get { return _saison; }
           set { _saison = value; }
       }

       public string Nom
       {
           get { return _nom; }
           set { _nom = value; }
       }

    }
}
