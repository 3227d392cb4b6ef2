/*
 * Byte codes that choose draft options: strict or lottery order, sorting by ranking position or by
 * wins, same or different competition, and entry by age or cursus rule.
 */
namespace LibCONSTANTES.Competitions.Clubs.Draft
{
    public class Drafts_CONSTANTES
    {
        public const byte TYPE_TIRAGE_AU_SORT_POSITION_STRICTE = 0;
         public const byte TYPE_TIRAGE_AU_SORT_POSITION_LOTTERIE = 1;

         public const byte TYPE_TRI_CLASSEMENT_POSITION = 0;
         public const byte TYPE_TRI_CLASSEMENT_VICTOIRES = 1;

         public const byte TYPE_ASSOCIATION_COMPETITION_EGALE = 0;
         public const byte TYPE_ASSOCIATION_COMPETITION_DIFFERENTE = 1;

         public const byte TYPE_INSCRIPTION_REGLE_AGE = 0;
         public const byte TYPE_INSCRIPTION_REGLE_CURSUS = 1;
    }
}
