/*
 * Declares Coupes_DAO as an empty class in the clubs namespace.
 */
namespace LibDAO.Competitions.Clubs
{
    public class Coupes_DAO
    {
    }
}
