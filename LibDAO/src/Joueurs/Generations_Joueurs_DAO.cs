using LibMETIER.Joueurs;
using LibBDD;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibDAO.Joueurs
{
    /// <summary>
    /// Cette classe g#x00E8;re tous les #x00E9;changes de donn#x00E9;es (SELECT, UPDATE, INSERT INTO et DELETE) concernant les generations des joueurs entre l'application et la base de donn#x00E9;es.
    /// </summary>
    public class Generations_Joueurs_DAO
    {
        /// <summary>
        /// This class holds only its name constant and has no query methods.
        /// </summary>
        private const string nomClasse = "Generations_Joueurs_DAO";
    }
}
