/*
 * Declares an empty class in the LibSVC.Steam namespace, with no members.
 */
namespace LibSVC.Steam
{
    public class MyGameSteamWrapper
    {
    }
}
