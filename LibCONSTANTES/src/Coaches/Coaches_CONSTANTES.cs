namespace LibCONSTANTES.Coaches
{
    public class Coaches_CONSTANTES
    {
        /// <summary>
        /// Attribute ids run from 0 to 8 and are used as indexes below MaxAttributs.
        /// </summary>
        public const byte Attribut_Experience = 0;

        //1-le coach dispose d'un niveau de formation (formation des jeunes equipes de bases)
        //les joueurs augmentent plus vite entre le 1er mars et le 15 janvier.
        //1er mars : date auquel les joueurs s'entrainent avec l'équipe.
        //Ainsi un bon coach au niveau formation tirera mieux de son effectif entre ces 2 dates.
        public const byte Attribut_Formation = 1;

        //2-le coach dispose d'un niveau de tactique
        //Ce niveau permet d'acquérir un bonus ou un malus sur l'autre equipe.
        public const byte Attribut_Tactique = 2;

        //3-le coach dispose d'un niveau de sangfroid
        //Il permet de donner des décharges de puissance aux joueurs de l'équipe (semble t-il)
        public const byte Attribut_Sangfroid = 3;

        //4-le coach demande un niveau de gestion des joueurs
        //Ce niveau permet de savoir si il faut renouveler ses joueurs (contrat) en fin de saison.
        //(souvent utile lorqu'il sagit de joueurs forts)
        //(le niveau de déchet et fait en fonction du nombre de joueurs entrainé en fonction des niveaux des joueurs sur cette grille)
        public const byte Attribut_Gestion_Joueur = 4;

        //5-le coach doit avoir un niveau pris dans le coef de résistance des joueurs
        public const byte Attribut_Entrainement = 5;

        //6-degré de sincérité
        public const byte ATTRIBUT_SINCERITE = 6;

        //7-degré de gestion des arbitres
        public const byte ATTRIBUT_GESTION_ARBITRE = 7;

        public const byte ATTRIBUT_PATIENCE = 8;

        /// <summary>
        /// Number of attributes, not an attribute id. Add any new attribute before this and raise
        /// it by one.
        /// </summary>
        public const byte MaxAttributs = 9;
    }
}
